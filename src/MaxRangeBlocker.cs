using UnityEngine;

/// <summary>
/// How far from the map's centre a chopper may fly.
/// </summary>
public class MaxRangeBlocker : MonoBehaviour
{
	public Vector3 mapCenterOffset = Vector3.zero;
	public float maxRange = 500.0f;
}
