/*
 * Moves the camera each LateUpdate toward a spot around target and then aims it at the target. The
 * spot depends on the current view, and each move eases by deltaTime times smooth. The public
 * methods only set the view or the turn state. turnAngle accumulates from held turn buttons or, in
 * the gameOver view, at a steady rate. It rotates the chase, top and front spots about the
 * target's heading.
 */
using UnityEngine;

/// <summary>
/// The player camera: eases each frame to its view of the current vehicle.
/// </summary>
public class CamSmoothFollow : MonoBehaviour
{
	public enum GameOverCameraTypes
	{
		normal
	}

	enum Views
	{
		chase,
		top,
		front,
		cabin,
		gameOver
	}

	[HideInInspector]
	public Transform target;
	public float distance = 12.0f;
	public float height = 6.0f;
	public float topHeight = 30.0f;
	public float smooth = 4.0f;
	public float turnSpeed = 90.0f;         // Degrees per second while a turn button is held
	public float gameOverTurnSpeed = 20.0f;

	Views view = Views.chase;
	float turnAngle;
	int turning;

	public void TurnCameraLeft(bool pressed) { turning = pressed ? -1 : 0; }
	public void TurnCameraRight(bool pressed) { turning = pressed ? 1 : 0; }
	public void TopCamera() { view = Views.top; }
	public void CarFrontCamera() { view = Views.front; }

	public void TurnCameraAuto()
	{
		view = Views.chase;
		turnAngle = 0;
	}

	public void ToggleCameraMode() { view = view == Views.front ? Views.chase : Views.front; }
	public void SwitchCabinMode() { view = view == Views.cabin ? Views.chase : Views.cabin; }
	public void SwitchToGameOverCamera(GameOverCameraTypes type) { view = Views.gameOver; }

	public void ResetCameraPosition()
	{
		Follow(1);
	}

	void LateUpdate()
	{
		// turning is -1, 0 or 1, so holding right for 0.5 seconds at 90 adds 45 degrees; only
		// TurnCameraAuto resets the angle.
		turnAngle += (view == Views.gameOver ? gameOverTurnSpeed : turning * turnSpeed) * Time.deltaTime;
		Follow(Time.deltaTime * smooth);
	}

	/// <summary>
	/// An ease of 1, as ResetCameraPosition passes, snaps to the spot. Smaller values move that
	/// fraction of the way: a 0.02 second frame times 4 moves 8 percent.
	/// </summary>
	void Follow(float ease)
	{
		if (target == null) return;

		// A chopper brings its own chase distances.
		ChopperCamera chopper = target.GetComponent<ChopperCamera>();
		float back = chopper != null ? chopper.distance : distance;
		float up = chopper != null ? chopper.height : height;
		Quaternion around = Quaternion.Euler(0, target.rotation.eulerAngles.y + turnAngle, 0);
		Vector3 lookAt = target.position;
		Vector3 place;

		switch (view)
		{
			case Views.top:
				place = target.position + Vector3.up * (chopper != null ? chopper.topCameraOffset : topHeight) - around * Vector3.forward;
				break;
			case Views.front:
				place = target.position + around * new Vector3(0, up, back);
				break;
			case Views.cabin:
				// The cabin view needs a CarControl on the target.
				CraneControl crane = target.GetComponent<CarControl>().crane;
				place = crane.transform.position + Vector3.up * up / 2;
				lookAt = crane.hook.position;
				break;
			default:
				place = target.position + around * new Vector3(0, up, -back);
				break;
		}
		transform.position = Vector3.Lerp(transform.position, place, ease);
		transform.LookAt(lookAt, Vector3.up);
	}
}
