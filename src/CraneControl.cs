/*
 * Drives a jointed crane from numeric keypad keys or the steering vector: y rotates the base, x
 * extends or retracts telescoping parts, and z moves the boom. Each physics step it also keeps the
 * boom's target rotation z within a ceiling. The ceiling is -0.1 while the current vehicle's
 * grabber holds something and -0.025 otherwise. It then aligns the visual base with the boom and
 * moves the hook body to the hook point.
 */
using UnityEngine;

public class CraneControl : MonoBehaviour
{
	public float rotationSpeed = 45.0f;

	public ConfigurableJoint rotatitingPart;

	public ConfigurableJoint upDownPart;
	public Transform upDownBase;
	private Quaternion upDownBaseStartRot;

	public Transform hook;
	public Rigidbody realHook;

	private Graber	grabber
	{
		get
		{
			return ((CarControl)SingletonBehaviour<VehicleManager>.instance.currentVehicle).grabber;
		}
	}
	
	public ConfigurableJoint[] craneParts;

	public Vector3 steering = Vector3.zero;
		
	void Awake ()
	{
		upDownBaseStartRot = upDownBase.localRotation;
		rotatitingPart = GetComponent<ConfigurableJoint>();
	}
	
	void FixedUpdate ()
	{
		if (Input.GetKey(KeyCode.Keypad7) || steering.y > 0.0f)
		{
			rotatitingPart.targetRotation *= Quaternion.Euler(0.0f, rotationSpeed * Time.deltaTime, 0.0f);
		}
		
		if (Input.GetKey(KeyCode.Keypad9) || steering.y < 0.0f)
		{
			rotatitingPart.targetRotation *= Quaternion.Euler(0.0f, -rotationSpeed * Time.deltaTime, 0.0f);
		}

		if (Input.GetKey(KeyCode.Keypad8) || steering.x > 0.0f)
		{
			// Only the first part not yet at -1.8 moves, so parts slide out one after another.
			for (int i = 0; i < craneParts.Length; i++)
			{
				if (craneParts[i].targetPosition.x > -1.8f)
				{
					craneParts[i].targetPosition = new Vector3(craneParts[i].targetPosition.x - Time.deltaTime * 1.5f, 0.0f, 0.0f);
					break;
				}
			}
		}
		
		if (Input.GetKey(KeyCode.Keypad2) || steering.x < 0.0f)
		{
			for (int i = craneParts.Length - 1; i >= 0; i--)
			{
				// Walking from the last part, positive targets clamp to zero and parts at zero are
				// skipped, so the outermost extended part retracts first.
				if (craneParts[i].targetPosition.x > 0)
				{
					craneParts[i].targetPosition = Vector3.zero;
				}
				if (craneParts[i].targetPosition.x != 0)
				{
					craneParts[i].targetPosition = new Vector3(craneParts[i].targetPosition.x + Time.deltaTime * 1.5f, 0.0f, 0.0f);
					break;
				}
			}
		}
		
		if (Input.GetKey(KeyCode.KeypadPlus) || steering.z > 0.0f)
		{
			if (upDownPart.targetRotation.z > -0.25f)
			{
				upDownPart.targetRotation *= Quaternion.Euler(0.0f, 0.0f, -Time.deltaTime * 5.0f);
			}
		}
		
		if (Input.GetKey(KeyCode.KeypadMinus) || steering.z < 0.0f)
		{
			if (upDownPart.targetRotation.z < (grabber.grabbed ? -0.1f : -0.025f))
			{
				upDownPart.targetRotation *= Quaternion.Euler(0.0f, 0.0f, Time.deltaTime * 5.0f);
			}
		}
		
		// Pushes z back under the ceiling every step, so when a grab lowers the ceiling the boom
		// moves to match.
		if (grabber.grabbed)
		{
			if (upDownPart.targetRotation.z > -0.1f)
			{
				upDownPart.targetRotation *= Quaternion.Euler(0.0f, 0.0f, -Time.deltaTime * 5.0f);
			}
		}
		else
		{
			if (upDownPart.targetRotation.z > -0.025f)
			{
				upDownPart.targetRotation *= Quaternion.Euler(0.0f, 0.0f, -Time.deltaTime * 5.0f);
			}
		}
		
		upDownBase.rotation = upDownPart.transform.rotation * upDownBaseStartRot;
		
		realHook.MovePosition(hook.position);
	}
}
