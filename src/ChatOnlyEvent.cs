using UnityEngine;

/// <summary>
/// A talk-only event, played once its object starts: line a of myStringStore after a wait of
/// array[a].x, shown for array[a].y (autoplay "ChatOnly", which then destroys this object).
/// </summary>
public class ChatOnlyEvent : MonoBehaviour {

	public Vector2[] array;
	public StringStore myStringStore;

	void Start () {
		theOne.oneThis.oneShooterRoot.thisChatOnlyEvent = this;
		theOne.oneThis.oneShooterRoot.StartAutoPlay("ChatOnly");
	}
}
