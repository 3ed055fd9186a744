/*
 * Each frame, keeps this object at height distance above the current vehicle, and the ground drops
 * just above the ground beneath it.
 */
using UnityEngine;

public class RainBehaviour : MonoBehaviour {
	public float distance;

	Vector3 position;
	public GameObject groundDrops;

	void Update() {
		if (SingletonBehaviour<VehicleManager>.instance.currentVehicle) {
			position = SingletonBehaviour<VehicleManager>.instance.currentVehicle.transform.position;
			position.y = distance;
			transform.position = position;
			position.y = 0.1f;
			groundDrops.transform.position = position;
		}
	}
}
