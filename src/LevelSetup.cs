using UnityEngine;

public class LevelSetup : MonoBehaviour
{
	public int additionalCrates; // Crates in the level that are not needed to park
	public Transform startPoint; // Where the car starts
}
