using UnityEngine;

/// <summary>
/// The minimap: marks the parking area's place around the vehicle.
/// </summary>
public class Map : MonoBehaviour
{
	public Transform parkingAreaMarker;
	public float mapScale = 2.0f; // Map units per world unit

	Transform parkingArea;

	public void Init()
	{
		parkingArea = ParkingArea.instance.parkingAreaCenter;
	}

	public void ShowParkingArea()
	{
		parkingAreaMarker.gameObject.SetActive(true);
	}

	public void HideParkingArea()
	{
		parkingAreaMarker.gameObject.SetActive(false);
	}

	void Update()
	{
		BaseVehicle vehicle = VehicleManager.instance.currentVehicle;
		if (parkingArea == null || vehicle == null) return;

		Vector3 offset = parkingArea.position - vehicle.transform.position;
		parkingAreaMarker.localPosition = new Vector3(offset.x, offset.z, 0) * mapScale;
	}
}
