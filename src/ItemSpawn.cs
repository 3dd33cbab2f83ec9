using UnityEngine;

/// <summary>
/// Marks an item waiting in the scene; its TriggerDo hands it over.
/// </summary>
public class ItemSpawn : MonoBehaviour {
}
