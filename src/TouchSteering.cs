using UnityEngine;

/// <summary>
/// The driver's controls on screen: pedals and, by the steering type in settings, turn buttons,
/// a wheel or the device's tilt. Disabled, as in crane mode, it gives no input.
/// </summary>
public class TouchSteering : SingletonBehaviour<TouchSteering>
{
	public GameObject gasPedal;
	public GameObject breakPedal;
	public GameObject wheel;
	public GameObject turnButtons;
	public Transform pedals;           // Moved to the hand side
	public Transform steeringControls; // Moved to the other side
	public float wheelMaxAngle = 90.0f;

	[HideInInspector]
	public Vector3 headingPointOffset; // x: steering, y: forward stick, each -1 to 1
	[HideInInspector]
	public float gasValue;
	[HideInInspector]
	public float breakValue;
	[HideInInspector]
	public bool turnLeft;
	[HideInInspector]
	public bool turnRight;

	bool gasHeld;
	bool breakHeld;
	float wheelAngle;

	void Awake()
	{
		UIEventListener.Get(gasPedal).onPress += HandleButtons;
		UIEventListener.Get(breakPedal).onPress += HandleButtons;
		UIEventListener.Get(wheel).onPress += HandleButtons;
		UIEventListener.Get(wheel).onDrag += DragWheel;
	}

	/// <summary>
	/// Settings are applied each time the controls show, so at each game start.
	/// </summary>
	void OnEnable()
	{
		GameManager.Settings settings = GameManager.instance.settings;
		wheel.SetActive(settings.wheelSteering);
		turnButtons.SetActive(settings.buttonSteering);
		if (settings.rightHanded) ChangeToRightHanded();
		else ChangeToLeftHanded();
	}

	void OnDisable()
	{
		gasHeld = breakHeld = turnLeft = turnRight = false;
		gasValue = breakValue = 0;
		headingPointOffset = Vector3.zero;
	}

	void HandleButtons(GameObject button, bool pressed)
	{
		if (button == gasPedal) gasHeld = pressed;
		if (button == breakPedal) breakHeld = pressed;
		if (button == wheel && !pressed) wheelAngle = 0; // The wheel springs back when let go
	}

	void DragWheel(GameObject go, Vector2 delta)
	{
		wheelAngle = Mathf.Clamp(wheelAngle - delta.x, -wheelMaxAngle, wheelMaxAngle);
		wheel.transform.localRotation = Quaternion.Euler(0, 0, wheelAngle);
	}

	void Update()
	{
		GameManager.Settings settings = GameManager.instance.settings;
		gasValue = gasHeld || Input.GetKey(KeyCode.UpArrow) ? 1 : 0;
		breakValue = breakHeld || Input.GetKey(KeyCode.DownArrow) ? 1 : 0;

		float steer;
		if (settings.tiltSteering)
		{
			steer = Input.acceleration.x;
			headingPointOffset.y = Mathf.Clamp(Input.acceleration.y, -1, 1);
		}
		else
		{
			if (settings.wheelSteering)
				steer = -wheelAngle / wheelMaxAngle;
			else
				steer = (turnRight || Input.GetKey(KeyCode.RightArrow) ? 1 : 0) - (turnLeft || Input.GetKey(KeyCode.LeftArrow) ? 1 : 0);
			headingPointOffset.y = (Input.GetKey(KeyCode.W) ? 1 : 0) - (Input.GetKey(KeyCode.S) ? 1 : 0);
		}
		// A higher sensitivity follows the input faster.
		headingPointOffset.x = Mathf.Lerp(headingPointOffset.x, Mathf.Clamp(steer, -1, 1), Time.deltaTime * (2 + settings.sensitivity));
	}

	public void ChangeToRightHanded()
	{
		PlaceOnSide(pedals, 1);
		PlaceOnSide(steeringControls, -1);
	}

	public void ChangeToLeftHanded()
	{
		PlaceOnSide(pedals, -1);
		PlaceOnSide(steeringControls, 1);
	}

	void PlaceOnSide(Transform control, float side)
	{
		control.localPosition = new Vector3(side * Mathf.Abs(control.localPosition.x), control.localPosition.y, control.localPosition.z);
	}

	public void TurnCameraLeft(bool pressed)
	{
		VehicleManager.instance.playerCamera.TurnCameraLeft(pressed);
	}

	public void TurnCameraRight(bool pressed)
	{
		VehicleManager.instance.playerCamera.TurnCameraRight(pressed);
	}

	public void TopCamera()
	{
		VehicleManager.instance.playerCamera.TopCamera();
	}

	public void CarFrontCamera()
	{
		VehicleManager.instance.playerCamera.CarFrontCamera();
	}

	public void TurnCameraAuto()
	{
		VehicleManager.instance.playerCamera.TurnCameraAuto();
	}
}
