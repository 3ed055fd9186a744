/*
 * Draws a minimap for the current vehicle's crane. Each frame it turns a crane icon to match the
 * crane's rotating part, stretches an arm icon by the hook's distance, and places one marker for
 * each nearby crate. When enabled, a sphere overlap on layer 28 with radius maxHookDistance
 * gathers crates and adds a marker under targetsParent for each one, so both lists stay paired by
 * index. When disabled, both lists are cleared and every marker is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class CraneMiminapController : MonoBehaviour {

	private CraneControl craneControl {
		get {
			// The crane is looked up again on every access through the current vehicle, which must
			// be a CarControl or the cast throws.
			return ((CarControl)SingletonBehaviour<VehicleManager>.instance.currentVehicle).crane;
		}
	}

    public GameObject crane;
    public GameObject craneArm;
    public GameObject targetCratePrefab;
    public GameObject targetsParent;
    public Transform cranbodyreal;

    private List<Transform> cratesInVicinity = new List<Transform>();
    private List<GameObject> targets = new List<GameObject>();

    float minHookDistance = 9.587f;
    float maxHookDistance = 15.065f;

    void OnEnable() {
        SearchForTargets();
    }

    void OnDisable() {
        cratesInVicinity.Clear();
        ClearTargets();
    }

    void SearchForTargets() {
        Collider[] crates = Physics.OverlapSphere(craneControl.transform.position, maxHookDistance, 1 << 28);
        foreach (Collider crate in crates) {
            AddToCrateList(crate.transform);
        }
    }

    void AddToCrateList(Transform crateTransform) {
        // Skipping crates already in the list keeps one marker per crate, so targets and
        // cratesInVicinity keep equal length and matching indices.
        if (cratesInVicinity.Contains(crateTransform)) {
            return;
        }
        cratesInVicinity.Add(crateTransform);

        GameObject target = Instantiate(targetCratePrefab) as GameObject;
        target.transform.parent = targetsParent.transform;
        target.transform.localPosition = Vector3.zero;
        target.transform.localRotation = targetCratePrefab.transform.rotation;
        target.transform.localScale = Vector3.one;
        targets.Add(target);
    }

    void Update() {

        crane.transform.localRotation = Quaternion.Euler(0,0,-craneControl.rotatitingPart.transform.localRotation.eulerAngles.y);
        // The arm grows linearly with the distance to the hook; for example, a hook 10 units away
        // gives 0.6024 + 0.4225 ≈ 1.025.
        craneArm.transform.localScale = new Vector3(1.0f, 0.06024f * Vector3.Distance(craneControl.hook.position, craneControl.transform.position) + 0.42247912f , 1);

        // The crate loop indexes both lists with the same i, so it only runs while their counts
        // match.
        if (targets.Count != cratesInVicinity.Count) {
            return;
        }

        transform.localRotation = Quaternion.Euler(0f,0f,SingletonBehaviour<VehicleManager>.instance.currentVehicle.transform.rotation.eulerAngles.y);
        // This is the opposite of the vehicle yaw applied to this transform above.
        cranbodyreal.localRotation = Quaternion.Euler(0f,0f,-SingletonBehaviour<VehicleManager>.instance.currentVehicle.transform.rotation.eulerAngles.y);

        for (int i = cratesInVicinity.Count - 1; i >= 0; --i) {
            // Crate distance is scaled by 19 into minimap units, so a crate 5 units away places
            // its marker 95 local units out, in the crate's direction.
            float distanceToCrate = Vector3.Distance(craneControl.transform.position, cratesInVicinity[i].position) * 19.0f;
            targets[i].transform.localPosition = (cratesInVicinity[i].position - craneControl.transform.position).normalized * distanceToCrate;
        }
    }

    void ClearTargets(int i) {
        Destroy(targets[i]);
        targets.RemoveAt(i);
    }

    void ClearTargets() {
        foreach (GameObject target in targets)
        {
            Destroy(target);
        }
        targets.Clear();
    }
}
