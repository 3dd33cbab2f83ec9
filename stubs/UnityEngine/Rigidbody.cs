// Unity engine stand-in: Rigidbody (velocities integrated each fixed step; no collisions).
namespace UnityEngine
{
	public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f;
		public bool isKinematic, useGravity = true;

		// Forces act over one fixed step; impulses and velocity changes at once. A kinematic body ignores them.
		public void AddForce(Vector3 force, ForceMode mode)
		{
			if (!isKinematic) velocity += Change(force, mode);
		}
		// The inertia about every axis is taken as the mass.
		public void AddTorque(Vector3 torque, ForceMode mode)
		{
			if (!isKinematic) angularVelocity += Change(torque, mode);
		}
		Vector3 Change(Vector3 v, ForceMode mode)
		{
			if (mode == ForceMode.Force || mode == ForceMode.Impulse) v /= mass;
			return mode == ForceMode.Force || mode == ForceMode.Acceleration ? v * Time.fixedDeltaTime : v;
		}

		// After each FixedUpdate every body on an active object takes one step.
		static Rigidbody()
		{
			Host.FixedStep += () =>
			{
				foreach (GameObject go in Host.Scene())
					if (go.activeInHierarchy)
						foreach (Component c in go.components.ToArray())
							if (c is Rigidbody && !c.destroyed) ((Rigidbody)c).Step(Time.fixedDeltaTime);
			};
		}

		void Step(float dt)
		{
			if (isKinematic) return;
			if (useGravity) velocity += Physics.gravity * dt;
			transform.position += velocity * dt;
			if (angularVelocity != Vector3.zero)
				transform.rotation = Quaternion.AngleAxis(angularVelocity.magnitude * dt * Mathf.Rad2Deg, angularVelocity) * transform.rotation;
		}
	}
}
