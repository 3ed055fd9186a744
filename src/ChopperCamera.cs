/*
 * Holds distance, height and offset settings for a helicopter camera.
 */
using UnityEngine;

public class ChopperCamera : MonoBehaviour
{
	public float	distance = 17.0f;
	public float	height = 8.0f;
	public float	heightRatio = 0.5f;
	public float	topCameraOffset = 30.0f;
}
