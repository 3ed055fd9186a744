using UnityEngine;

/// <summary>
/// The side a panel's content slides in to.
/// </summary>
public class PanelAnimation : MonoBehaviour
{
	public enum AnimationDirections
	{
		right,
		left,
		top,
		down
	}

	public AnimationDirections animationDirection;
}
