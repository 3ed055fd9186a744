/*
 * Sets the TouchSteering turn flag for its direction while the button is held.
 */
using UnityEngine;

public class TurnButtons : MonoBehaviour {
	public enum TurnDirections{
		left,
		right
	}
	public TurnDirections turnDirection;

	void OnPress (bool pressed)
	{
		switch(turnDirection){
		case TurnDirections.left:
			// The flag is written on both press and release, so it is true only while the button
			// is down.
			SingletonBehaviour<TouchSteering>.instance.turnLeft = pressed;
			break;
		case TurnDirections.right:
			SingletonBehaviour<TouchSteering>.instance.turnRight = pressed;
			break;
		}
	}
}
