using UnityEngine;

/// <summary>
/// Runs in edit mode too, so the HUD placement is visible in the editor.
/// </summary>
[AddComponentMenu("GUI/GUIPositionController")]
[ExecuteInEditMode]
public class GUIPositionController : MonoBehaviour {

	//Camera followed by HUD controller
	public Camera guiCamera;
	
	//Distance in world space from camera to translate HUD controller
	public Vector3 PositionOffset = Vector3.zero;

	// Use this for initialization
	void Start () {
	    //If camera for GUI isn't set, set it to main camara
		if(guiCamera == null)
			guiCamera = Camera.main;
		//Start controller following main camera
		Vector3 pos = guiCamera.transform.position;
		// Places the controller one unit in front of the camera before the HUD elements update.
		pos += guiCamera.transform.forward;
		transform.position = pos;
		//Update all HUD elements in controller before moving them with controller
		HudElementController[] hudElements = GetComponentsInChildren<HudElementController>();
		// Elements are updated while the controller is still unparented, before it is attached to
		// the camera.
		foreach(HudElementController _hudElement in hudElements)
			_hudElement.UpdateElement();
		//Move all HUD elements with controller
		SetControllerPosition();
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Update and move this controller with all HUD elements
	/// </summary>
	public void SetControllerPosition(){
		//Start controller following main camera
		UpdateController();
		//Move all HUD elements with controller
		transform.parent = guiCamera.transform;
	}
	/// <summary>
	/// Update controller position with current caemra target and position offset
	/// </summary>
	public void UpdateController(){
		//Start controller following main camera
		if(guiCamera!=null){
			//Find controller position with offset in world space
			Vector3 newPos = guiCamera.transform.position;
			// The offset is in the camera's local axes, added on top of a point one unit ahead.
			newPos += guiCamera.transform.forward;
			newPos += PositionOffset.x*guiCamera.transform.right 
						+ PositionOffset.y*guiCamera.transform.up 
						+ PositionOffset.z*guiCamera.transform.forward;
			//Move this controller with HUD elemenst to final position
			transform.position = newPos;
			//Update controller rotation to face camera view
			transform.LookAt(transform.position-guiCamera.transform.forward, guiCamera.transform.up);

		}
	}
}
