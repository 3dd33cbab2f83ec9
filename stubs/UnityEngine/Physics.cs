// Unity engine stand-in: Physics queries (raycasts and sphere overlaps against box and sphere bounds), colliders, bounds and raycast hits.
using System;
using System.Collections.Generic;
namespace UnityEngine
{
	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);

		// The enabled colliders of active objects on the layers of the mask.
		internal static List<Collider> Colliders(int layerMask)
		{
			List<Collider> r = new List<Collider>();
			foreach (GameObject go in Host.Scene())
				if (go.activeInHierarchy && (layerMask & 1 << go.layer) != 0)
					foreach (Component c in go.components)
						if (c is Collider && ((Collider)c).enabled && !c.destroyed) r.Add((Collider)c);
			return r;
		}

		// The nearest hit within maxDistance; a collider that holds the ray's origin is not hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
		{
			hitInfo = new RaycastHit();
			hitInfo.distance = float.PositiveInfinity;
			foreach (Collider c in Colliders(layerMask))
			{
				float t;
				Vector3 n;
				if (c.Cast(ray, out t, out n) && t <= maxDistance && t < hitInfo.distance)
				{
					hitInfo.distance = t;
					hitInfo.normal = n;
					hitInfo.point = ray.GetPoint(t);
					hitInfo.collider = c;
				}
			}
			return hitInfo.collider != null;
		}
		public static bool Raycast(Ray ray, float maxDistance, int layerMask) { RaycastHit hit; return Raycast(ray, out hit, maxDistance, layerMask); }
		// Without a mask: every layer but Ignore Raycast (2), as Unity's DefaultRaycastLayers.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { return Raycast(ray, out hitInfo, maxDistance, ~(1 << 2)); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			return Colliders(layerMask).FindAll(c => (c.ClosestPoint(position) - position).sqrMagnitude <= radius * radius).ToArray();
		}
	}

	/// <summary>
	/// Only point, normal, distance and collider exist here; Unity's RaycastHit also gives
	/// transform, rigidbody and more.
	/// </summary>
	public struct RaycastHit
	{
		public Vector3 point, normal;
		public float distance;
		public Collider collider;
	}

	/// <summary>
	/// Only center, extents, min and max exist here; Unity's Bounds also has size, Contains,
	/// Encapsulate and more.
	/// </summary>
	public struct Bounds
	{
		public Vector3 center, extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	// A collider's world shape is its axis-aligned bounds, or a sphere for SphereCollider.
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;

		public Bounds bounds { get { return WorldBounds(); } }
		internal virtual Bounds WorldBounds() { return new Bounds(transform.position, Vector3.zero); }

		public Rigidbody attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
					if (t.GetComponent<Rigidbody>() != null) return t.GetComponent<Rigidbody>();
				return null;
			}
		}

		// The world box of a local box at center with the given size: the bounds of its eight corners.
		internal Bounds Box(Vector3 center, Vector3 size)
		{
			Vector3 lo = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue), hi = -lo;
			for (int i = 0; i < 8; i++)
			{
				Vector3 p = transform.TransformPoint(center + Vector3.Scale(size * 0.5f, new Vector3((i & 1) * 2 - 1, (i & 2) - 1, (i & 4) / 2 - 1)));
				lo = new Vector3(Mathf.Min(lo.x, p.x), Mathf.Min(lo.y, p.y), Mathf.Min(lo.z, p.z));
				hi = new Vector3(Mathf.Max(hi.x, p.x), Mathf.Max(hi.y, p.y), Mathf.Max(hi.z, p.z));
			}
			return new Bounds((lo + hi) * 0.5f, hi - lo);
		}

		/// <summary>
		/// This is internal here, while Unity's Collider.ClosestPoint is public.
		/// </summary>
		internal virtual Vector3 ClosestPoint(Vector3 p)
		{
			Bounds b = WorldBounds();
			return new Vector3(Mathf.Clamp(p.x, b.min.x, b.max.x), Mathf.Clamp(p.y, b.min.y, b.max.y), Mathf.Clamp(p.z, b.min.z, b.max.z));
		}

		// Slab test: the distance where the ray enters the box, and the entered face's normal.
		internal virtual bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			Bounds b = WorldBounds();
			float[] o = { ray.origin.x, ray.origin.y, ray.origin.z }, d = { ray.direction.x, ray.direction.y, ray.direction.z };
			float[] lo = { b.min.x, b.min.y, b.min.z }, hi = { b.max.x, b.max.y, b.max.z };
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			for (int i = 0; i < 3; i++)
			{
				if (Math.Abs(d[i]) < 1e-8f)
				{
					if (o[i] < lo[i] || o[i] > hi[i]) { near = far + 1f; break; }
					continue;
				}
				float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
				if (Math.Min(t1, t2) > near) { near = Math.Min(t1, t2); axis = i; }
				far = Math.Min(far, Math.Max(t1, t2));
			}
			distance = near;
			float s = d[axis] > 0f ? -1f : 1f;
			normal = axis == 0 ? new Vector3(s, 0f, 0f) : axis == 1 ? new Vector3(0f, s, 0f) : new Vector3(0f, 0f, s);
			return near >= 0f && near <= far;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;

		internal override Bounds WorldBounds() { return Box(center, size); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f, height = 2f;

		/// <summary>
		/// The capsule always stands along local Y; Unity's CapsuleCollider also has a direction
		/// field that picks the X, Y or Z axis.
		/// </summary>
		internal override Bounds WorldBounds() { return Box(center, new Vector3(radius * 2f, Mathf.Max(height, radius * 2f), radius * 2f)); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center;
		public float radius = 0.5f;

		Vector3 Centre() { return transform.TransformPoint(center); }
		float Radius() { Vector3 s = transform.lossyScale; return radius * Mathf.Max(Math.Abs(s.x), Mathf.Max(Math.Abs(s.y), Math.Abs(s.z))); }

		internal override Bounds WorldBounds() { return new Bounds(Centre(), Vector3.one * Radius() * 2f); }

		internal override Vector3 ClosestPoint(Vector3 p)
		{
			Vector3 d = p - Centre();
			return d.magnitude <= Radius() ? p : Centre() + d.normalized * Radius();
		}

		internal override bool Cast(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 oc = ray.origin - Centre();
			float b = Vector3.Dot(oc, ray.direction), c = oc.sqrMagnitude - Radius() * Radius(), disc = b * b - c;
			distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
			normal = (ray.GetPoint(distance) - Centre()).normalized;
			return c > 0f && disc >= 0f && distance >= 0f;
		}
	}
}
