using UnityEngine;
using System.Collections;

/// <summary>
/// Camera tilt.
/// </summary>
public class CameraTilt : MonoBehaviour {
	
	//반동 x 축
	private Vector3 toEulerAnglesX;
	public float xPower = 50.0f;
	public float yPower = 50.0f;
	
	//반동 Y 축
	private Vector3 toEulerAnglesY;
	
	//가속도 센서의 값 저장
	private float xx, yy;
	
	//리셋 모드
	private bool isReset = false;
	// Use this for initialization
	void Start () 
	{
		toEulerAnglesX = transform.localEulerAngles;
		// Needs at least one child: yaw goes to the child, pitch to this transform.
		toEulerAnglesY = transform.GetChild(0).localEulerAngles;

		xx = Input.acceleration.x;
		yy = Input.acceleration.y;
	}
	
	void FixedUpdate () 
	{
		if (!gameObject.activeSelf)
		{
			return;
		}

		//반동 X Axis
		float accelerationX = Input.acceleration.x;
		// Baseline trails the sensor by at most 0.6, so reading 1.0 against baseline 0 moves it to
		// 0.4 and leaves offset 0.6.
		if (xx > accelerationX + 0.6f) {
			xx = accelerationX + 0.6f;
		} else if (xx < accelerationX - 0.6f) {
			xx = accelerationX - 0.6f;
		}
		//변한 값 만큼만 적용
		accelerationX -= xx;
		
		//리셋 모드이면 Valuse을 새로 설정
		if(isReset){
			// During reset the baseline follows the sensor, easing the view back to centre.
			accelerationX = 0.0f;
			xx = Input.acceleration.x;
		}

		// Offset of at most 0.6 times 50 gives up to 30 degrees; the lerp moves 10% of the way per
		// step.
		accelerationX *= xPower;
		//Y Lerp 0.1f
		toEulerAnglesY.y = Mathf.LerpAngle (toEulerAnglesY.y, accelerationX, 0.1f);
		//신호 보내기
		transform.GetChild(0).localEulerAngles = toEulerAnglesY;
		
		
		
		//반동 Y Axis
		float accelerationY = Input.acceleration.y;
		if (yy > accelerationY + 0.6f) {
			yy = accelerationY + 0.6f;
		} else if (yy < accelerationY - 0.6f) {
			yy = accelerationY - 0.6f;
		}
		accelerationY -= yy;
		
		if(isReset){
			accelerationY = 0.0f;
			yy = Input.acceleration.y;
		}
		
		//Y 값 전체에 적용될 Angle1 회전축 보정값
		//y 값 * 증폭 = 보정값
		//현재 값 * 증폭 * 보정 = 출력값
		accelerationY *= yPower;
		toEulerAnglesX.x = Mathf.LerpAngle (toEulerAnglesX.x, accelerationY , 0.1f);

		transform.localEulerAngles = toEulerAnglesX;

	}
	
	/// <summary>
	/// Starts the reset a second.
	/// </summary>
	public void StartResetASecond(){

		if (!gameObject.activeSelf)
		{
			return;
		}

		// Repeated requests are ignored while a reset second runs.
		if(isReset){
			return;
		}

		StartCoroutine(ResetASecond());
	}
	
	/// <summary>
	/// Resets the a second.
	/// </summary>
	/// <returns>The a second.</returns>
	IEnumerator ResetASecond() {
		isReset = true;
		yield return new WaitForSeconds (1.0f);
		isReset = false;
	}
}
