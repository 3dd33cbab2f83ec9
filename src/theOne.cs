/*
 * Holds scene-wide references, such as the camera, UI root, shooter root, effect prefabs, audio,
 * layer masks and materials, behind the static oneThis. Awake keeps this object and the UI root
 * alive across scene loads.
 */
using UnityEngine;

public class theOne : MonoBehaviour
{
	public enum GOCode{
		none,
		randomKeyA,
		keySign,
		explosionSimple,
		explosionSmall,
		/// <summary>
		/// itemCaseC is fixed at 6, so value 5 is skipped and HealthKit becomes 8.
		/// </summary>
		itemCaseC = 6,
		itemCaseD,
		HealthKit
	}
	
	public Camera MainCamera;
	public static theOne oneThis;
	public UIRoot oneUIRoot;
	public shooterRoot oneShooterRoot;
	internal MobsManager oneMobsManager;
	
	public GameObject effect_lockOn;
	public GameObject effect_simpleHit_original;
	public GameObject effect_explosionSmall_original;
	public GameObject effect_explosionBig_original;
	
	public GameObject effect_bulletHole_concrete;
	public GameObject effect_bulletHole_metal;
	public GameObject effect_bulletHole_softBody;

	public GameObject[] theSBPCs;
	public GameObject[] effects;
	public GameObject[] gos;
	
	public AudioClip audio_hitBarrel;
	public AudioClip audio_hitChainlink;
	
	public LayerMask[] layerMasks;
	
	public AudioClip[] audioClips;
	public Material[] materials;
	
	void Awake()
	{
		oneThis = this;
		DontDestroyOnLoad (gameObject);
		DontDestroyOnLoad (oneUIRoot.gameObject);
	}

	/// <summary>
	/// With isXZ set, y is zeroed before normalizing. For example, (3,5,4) becomes (0.6,0,0.8).
	/// </summary>
	public static Vector3 SetDirection(Vector3 direction, bool isXZ)
	{
		if (isXZ) {
			direction.y = 0f;
		}
		direction.Normalize();
		return direction;
	}
}
