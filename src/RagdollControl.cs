using UnityEngine;

/// <summary>
/// Switches a character's bones between the animated body (kinematic) and a ragdoll corpse.
/// </summary>
public class RagdollControl : MonoBehaviour {

	public Collider[] ragdollBones;

	public void MakeMonster () {
		SetKinematic(true);
	}

	public void MakeCorpse () {
		SetKinematic(false);
	}

	void SetKinematic (bool isKinematic) {
		for (int i = 0; i < ragdollBones.Length; i++) {
			ragdollBones[i].rigidbody.isKinematic = isKinematic;
		}
	}
}
