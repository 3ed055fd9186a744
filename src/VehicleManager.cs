using UnityEngine;

public class VehicleManager : SingletonBehaviour<VehicleManager>
{
	public enum VehicleTypes
	{
		cars,
		boats,
		choppers,
		planes
	}

	public BaseVehicle[] vehicles;         // By car index
	public VehicleTypes[] vehicleTypes;    // By car index
	public CamSmoothFollow playerCamera;

	[HideInInspector]
	public VehicleTypes vehicleType;
	[HideInInspector]
	public BaseVehicle currentVehicle;

	/// <summary>
	/// Puts the selected car still at the start point and leaves the others out of the game.
	/// </summary>
	public void PlaceVehicle(Transform startPoint)
	{
		int selected = GameManager.instance.selectedCar;
		for (int i = 0; i < vehicles.Length; i++)
			vehicles[i].gameObject.SetActive(i == selected);

		currentVehicle = vehicles[selected];
		vehicleType = vehicleTypes[selected];
		currentVehicle.enabled = true;
		currentVehicle.transform.position = startPoint.position;
		currentVehicle.transform.rotation = startPoint.rotation;
		currentVehicle.Stop();
		currentVehicle.SoundOn();

		playerCamera.target = currentVehicle.transform;
		playerCamera.TurnCameraAuto();
		playerCamera.ResetCameraPosition();
	}
}
