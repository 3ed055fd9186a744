/*
 * Sends presses on an on-screen camera button to the camera controls, according to the action the
 * button is set to. The turn buttons pass on both press and release, so turning starts and stops
 * with the finger. The other actions fire only on press.
 */
using UnityEngine;

public class CameraButtons : MonoBehaviour
{
	public enum CameraButtonTypes
	{
		turnLeft,
		turnRight,
		center,
		front,
		auto
	}
	
	public CameraButtonTypes	button;

	void OnPress(bool pressed)
	{
		switch (button)
		{
		case CameraButtonTypes.turnLeft:
			SingletonBehaviour<TouchSteering>.instance.TurnCameraLeft(pressed);
			break;
		case CameraButtonTypes.turnRight:
			SingletonBehaviour<TouchSteering>.instance.TurnCameraRight(pressed);
			break;
		}
		
		if (pressed)
		{
			switch (button)
			{
			case CameraButtonTypes.center:
				SingletonBehaviour<TouchSteering>.instance.TopCamera();
				break;
			case CameraButtonTypes.front:
				// Planes toggle the player camera's mode instead of using the car front view.
				if (SingletonBehaviour<VehicleManager>.instance.vehicleType == VehicleManager.VehicleTypes.planes)
				{
					SingletonBehaviour<VehicleManager>.instance.playerCamera.ToggleCameraMode();
				}
				else
				{
					SingletonBehaviour<TouchSteering>.instance.CarFrontCamera();
				}
				break;
			case CameraButtonTypes.auto:
				SingletonBehaviour<TouchSteering>.instance.TurnCameraAuto();
				break;
			}
		}
	}
}
