using UnityEngine;

/// <summary>
/// The test character: button A gives a speed burst instead of a tumble.
/// </summary>
public class SBPC_test : SBPC {

	public float speedUpMultiply = 2f;
	public float speedUpDuration = 2f;
	float timeTo_stopSpeedUp;

	public void StartSpeedUp () {
		timeTo_stopSpeedUp = Time.time + speedUpDuration;
	}

	public override float MoveSpeedMultiply () {
		if (Time.time < timeTo_stopSpeedUp) {
			return moveSpeedMultiply * speedUpMultiply;
		}
		return moveSpeedMultiply;
	}
}
