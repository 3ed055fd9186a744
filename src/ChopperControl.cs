/*
 * Flies the player's helicopter. Each physics step it eases its rotation toward the touch-steering
 * heading offset and moves along its tilt. It cancels gravity and eases its climb toward gas minus
 * brake. Update watches the distance from the map centre, showing a progress bar near the limit
 * and exploding past it; obstacle hits explode it too. Explode hides the helicopter and later asks
 * for the continue screen, and ResumeFromContinue restores it one checkpoint back.
 */
using UnityEngine;

public class ChopperControl : BaseVehicle
{	
	public		GameObject	mainRotor;
	public		GameObject	tailRotor;
	
	public		float		forwardMultiplier = 20.0f;
	public		float		changeSpeed = 0.8f;
	public		float		movementSpeed = 40.0f;

	public		AnimationCurve	strafeMultiplier = null;
	public		AnimationCurve	turnMultiplier = null;

	public		float		mainRotorRotationSpeed = 37.0f;
	public		float		tailRotorRotationSpeed = 38.0f;
	
	public		float		respawnOffset = 20.0f;
	public		float		climbingMultiplier = 1.0f;

	/// <summary>
	/// Current climb rate, eased toward gas minus brake; it also drives engine volume and pitch.
	/// </summary>
	private		float		climbing = 0.0f;

	[Range(0.0f, 1.0f)]
	public		float		volumeMultiplier = 1.0f;

	private		Vector2		headingPoint = Vector2.zero;
	private		MaxRangeBlocker maxRangeBlocker;
	public		GameObject	explosionPrefab;

	/// <summary>
	/// The engine starts silent and FixedUpdate's formula sets its volume. The range limiter may be
	/// null, in which case Update does nothing.
	/// </summary>
	void Awake ()
	{
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
		engineSound.volume = 0.0f;

		maxRangeBlocker = SingletonBehaviour<GameManager>.instance.GetComponent<MaxRangeBlocker>();
	}

	void Start ()
	{
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
		engineSound.loop = true;
		engineSound.Play();
	}
	
	void FixedUpdate ()
	{
		headingPoint.x = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.x;
		headingPoint.y = SingletonBehaviour<TouchSteering>.instance.headingPointOffset.y;

		// Target pitch is heading y times forwardMultiplier. Yaw adds heading x scaled by
		// turnMultiplier, and roll is minus heading x scaled by strafeMultiplier, both curves
		// sampled at |heading y|. With changeSpeed 0.8 and a 0.02 s step, it closes 1.6% of the
		// gap per step.
		transform.rotation = Quaternion.Slerp(transform.rotation,
		  Quaternion.Euler(headingPoint.y * forwardMultiplier,
		  			   	   transform.rotation.eulerAngles.y + headingPoint.x * turnMultiplier.Evaluate(Mathf.Abs(headingPoint.y)),
						   -headingPoint.x * strafeMultiplier.Evaluate(Mathf.Abs(headingPoint.y))),
		  Time.deltaTime * changeSpeed);
		  
		// Horizontal drift comes from the tilted up vector passed through
		// GnatMisc.ProjectOntoPlane against world up, at movementSpeed per second.
		rigidbody.MovePosition(rigidbody.position + GnatMisc.ProjectOntoPlane(transform.up, Vector3.up )* Time.fixedDeltaTime * movementSpeed);

		// An upward force equal to the weight cancels gravity, so height changes only through
		// climbing.
		rigidbody.AddForce(-Physics.gravity * rigidbody.mass);
		
		// rotors
		// Rotor angles advance a fixed amount per physics step, not per second.
		mainRotor.transform.Rotate(Vector3.up, mainRotorRotationSpeed, Space.Self);
		tailRotor.transform.Rotate(Vector3.right, tailRotorRotationSpeed, Space.Self);
		
		// change height
		// Climbing eases toward gas minus brake at a rate of 2 + sensitivity / 2 per second;
		// sensitivity 4 gives a rate of 4.
		climbing = Mathf.Lerp (climbing, SingletonBehaviour<TouchSteering>.instance.gasValue - SingletonBehaviour<TouchSteering>.instance.breakValue, Time.deltaTime * (2 + SingletonBehaviour<GameManager>.instance.settings.sensitivity / 2) );
		rigidbody.MovePosition(rigidbody.position + climbing * Vector3.up * Time.fixedDeltaTime * climbingMultiplier);
		
		// engine sound
		// Volume and pitch rise with climbing and with the larger stick axis. At full climb and
		// full stick, pitch is 0.9 + 0.02 + 0.08 = 1.0, and volume is 1.0 before volumeMultiplier.
		engineSound.volume = (0.8f + 0.1f * climbing + 0.1f * Mathf.Max(Mathf.Abs(headingPoint.x), Mathf.Abs(headingPoint.y))) * volumeMultiplier;
		engineSound.pitch = 0.9f + 0.02f * climbing + 0.08f * Mathf.Max(Mathf.Abs(headingPoint.x), Mathf.Abs(headingPoint.y));
	}

	void Update ()
	{
		if (maxRangeBlocker != null)
		{
			float	distanceToMapCenter = Vector3.Distance(transform.position, maxRangeBlocker.mapCenterOffset);
			
			// The bar shows within 50 units of maxRange. With maxRange 1000 it appears beyond 950,
			// and the helicopter explodes beyond 1000.
			if (distanceToMapCenter > maxRangeBlocker.maxRange - 50.0f)
			{
				SingletonBehaviour<GUIController>.instance.progressBar.SetActive(true);
				
				if (distanceToMapCenter > maxRangeBlocker.maxRange)
				{
					enabled = false;

					if (explosionPrefab != null)
					{
						GameObject	bangSound = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
						bangSound.AddComponent<ParticleDestroyer>();
						if (bangSound.GetComponent<AudioSource>() != null)
						{
							bangSound.GetComponent<AudioSource>().mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
							bangSound.GetComponent<AudioSource>().Play();
						}
					}
					Explode();
				}
			}
			else
				SingletonBehaviour<GUIController>.instance.progressBar.SetActive(false);
		}
	}

		
	public override bool MostlyStopped()
	{
		if (rigidbody.velocity.magnitude < minParkingSpeed)
			return true;
		return false;
	}

	void OnCollisionEnter(Collision collision)
	{
		if (collision.gameObject.layer == TagManager.obstacleLayer)
		{
			enabled = false;

			// transform.position minus Vector3.down puts the force origin one unit above the
			// helicopter, within a 15-unit radius.
			rigidbody.AddExplosionForce (100.0f, transform.position - Vector3.down, 15.0f);
			if (explosionPrefab != null)
			{
				GameObject	bangSound = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
				bangSound.AddComponent<ParticleDestroyer>();
				if (bangSound.GetComponent<AudioSource>() != null)
				{
					bangSound.GetComponent<AudioSource>().mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
					bangSound.GetComponent<AudioSource>().Play();
				}
			}
			Explode();
		}
	}

	/// <summary>
	/// Sets the flag every step while inside, but only for collider-type areas. OnTriggerExit
	/// clears it for any area type.
	/// </summary>
	void OnTriggerStay (Collider other)
	{
		if (( other.tag == TagManager.parkingArea)
			  && (SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.collider) )
		{
			SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = true;
		}
	}
	
	void OnTriggerExit (Collider other)
	{
		if (other.tag == TagManager.parkingArea)
		{
			SingletonBehaviour<ParkingArea>.instance.playerInParkingArea = false;
		}
	}

	/// <summary>
	/// Undoes Explode and clears steering and velocities. It steps the checkpoint back, then places
	/// the helicopter respawnOffset units behind the now-current checkpoint, facing along it.
	/// </summary>
	public override void ResumeFromContinue ()
	{
		gameObject.SetActive(true);
		enabled = true;

		SingletonBehaviour<TouchSteering>.instance.headingPointOffset = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;

		SingletonBehaviour<ParkingArea>.instance.BackOneCheckpoint();
		
		rigidbody.MovePosition(SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().position - SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward * respawnOffset);
		// The transform is written directly, so the new position holds at once instead of waiting
		// for the physics step that applies MovePosition.
		transform.position = rigidbody.position;
		transform.forward = SingletonBehaviour<ParkingArea>.instance.CurrentCheckpoint().forward;
		SingletonBehaviour<VehicleManager>.instance.playerCamera.ResetCameraPosition();
		
		engineSound.mute = SingletonBehaviour<GameManager>.instance.settings.muteFX;
	}

	void OnTriggerEnter (Collider other)
	{
		if (other.tag == TagManager.checkpoint)
		{
			if (SingletonBehaviour<ParkingArea>.instance.TryToCheckPoint (other.transform))
			{
				other.gameObject.SetActive(false);
			}
		}
		else if (other.tag == TagManager.parkingArea)
		{
			// Entering a pass-through area ends the game as a win once canPark is set.
			if (SingletonBehaviour<ParkingArea>.instance.parkingAreaType == ParkingArea.ParkingAreaTypes.passThrough && SingletonBehaviour<ParkingArea>.instance.canPark)
			{
				SingletonBehaviour<GameManager>.instance.GameOver(true);
			}
		}
	}
	
	void Explode ()
	{
		enabled = false;
		gameObject.SetActive(false);
		engineSound.mute= true;
		// DelayedContinue is invoked by name, 0.75 s after the helicopter is hidden.
		Invoke("DelayedContinue", 0.75f);
	}
	
	void DelayedContinue ()
	{
		SingletonBehaviour<GameManager>.instance.ShowContinue(false);
	}
}
