/*
 * Turns on-screen button presses into crane steering and grab commands for the current vehicle,
 * and keeps the grab buttons in step with the grabber. Awake hooks one press handler onto each
 * control. HandleButtons writes one axis of the crane's steering vector per button pair, or starts
 * a grab or a release. Update polls the grabber every frame to pick which grab button is visible.
 * OnDisable zeroes steering so the crane stops once this GUI is switched off.
 */
using UnityEngine;

public class CraneControlGUI : MonoBehaviour {

	public GameObject rotateLeft;
	public GameObject rotateRight;
	public GameObject heightUp;
	public GameObject heightDown;
	public GameObject lengthUp;
	public GameObject lengthDown;
	public GameObject grabButtonOn;
	public GameObject grabButtonOff;
	public GameObject grabButtonRelease;

	/// <summary>
	/// Both properties look up the vehicle again on every access, so the controls follow whichever
	/// vehicle is current. The cast requires that vehicle to be a CarControl.
	/// </summary>
	private CraneControl crane{
		get{
			return ((CarControl)SingletonBehaviour<VehicleManager>.instance.currentVehicle).crane;
		}
	}

	private Graber grabber{
		get{
			return ((CarControl)SingletonBehaviour<VehicleManager>.instance.currentVehicle).grabber;
		}
	}

	void Awake(){
		UIEventListener.Get(rotateLeft).onPress += HandleButtons;
		UIEventListener.Get(rotateRight).onPress += HandleButtons;
		UIEventListener.Get(heightUp).onPress += HandleButtons;
		UIEventListener.Get(heightDown).onPress += HandleButtons;
		UIEventListener.Get(lengthUp).onPress += HandleButtons;
		UIEventListener.Get(lengthDown).onPress += HandleButtons;
		UIEventListener.Get(grabButtonOn).onPress += HandleButtons;
		UIEventListener.Get (grabButtonRelease).onPress += HandleButtons;
	}

	void HandleButtons(GameObject button, bool pressed){
		// Grab and release act only on the press, not the release, and only when the grabber's
		// state allows it, so a repeated press does nothing.
		if(button == grabButtonOn && !grabber.grabbed && pressed) grabber.Grab();
		if(button == grabButtonRelease && grabber.grabbed && pressed) StartCoroutine(grabber.Release());
		// Each pair drives one axis: y rotates, z changes height and x changes length. A press
		// writes +1 or -1 and a release writes 0; for example, pressing heightDown sets z to -1.
		// The two buttons of a pair share an axis, so the last event on either one wins.
		if(button == rotateLeft) crane.steering.y = (pressed ? 1 : 0);
		if(button == rotateRight) crane.steering.y = (pressed ? -1 : 0);
		if(button == heightUp) crane.steering.z = (pressed ? 1 : 0);
		if(button == heightDown) crane.steering.z = (pressed ? -1 : 0);
		if(button == lengthUp) crane.steering.x = (pressed ? 1 : 0);
		if(button == lengthDown) crane.steering.x = (pressed ? -1 : 0);	
	}

	void OnDisable(){
		crane.steering = Vector3.zero;
	}

	void Update(){
		if(grabber.grabbed){
			grabButtonOff.SetActive(false);
			grabButtonOn.SetActive(false);
			grabButtonRelease.SetActive(true);
		}else{
			grabButtonRelease.SetActive(false);
			if(grabber.canGrab){
				grabButtonOn.SetActive(true);
				grabButtonOff.SetActive(false);
			}
			else{
				grabButtonOn.SetActive(false);
				grabButtonOff.SetActive(true);
			}
		}
	}
}
