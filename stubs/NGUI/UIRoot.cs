// NGUI stand-in: UIRoot, the root of the UI tree, and UIFollowTarget (a field type only).
using UnityEngine;

public class UIRoot : MonoBehaviour { }

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
}
