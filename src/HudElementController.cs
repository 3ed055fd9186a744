using UnityEngine;

/// <summary>
/// A HUD element kept at its offset inside its GUIPositionController.
/// </summary>
public class HudElementController : MonoBehaviour
{
	public Vector3 PositionOffset = Vector3.zero;

	public void UpdateElement()
	{
		transform.localPosition = PositionOffset;
	}
}
