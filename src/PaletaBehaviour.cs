/*
 * Runs a crate that the player can grab, carry and drop into collector zones. Each frame its tint
 * eases back and forth between two saved colours, and while it is held it tracks the nearest
 * collector in range. GrabMe, ReleaseMe and ResetCrate switch the ConfigurableJoint and rigidbody
 * drag between a held setup and a loose one. Entering or leaving a "CrateCollector" trigger
 * updates the ParkingArea count, with the added flag keeping the two calls paired. Hitting an
 * obstacle while held can end the run through GameManager.
 */
using UnityEngine;

public class PaletaBehaviour : MonoBehaviour 
{
	public enum AnimationStates{
		ascending,
		descending
	}

	/// <summary>
	/// Sets which colour Update eases the tint toward; Update flips it every second of game time.
	/// </summary>
	public AnimationStates animState = AnimationStates.descending;
	public float animationSpeed = 1.0f;

	/// <summary>
	/// The pose Awake captures, which ResetCrate puts the crate back into.
	/// </summary>
	Vector3 startPosition;
	Quaternion startRotation;

	[HideInInspector]
	public bool imPicked = false;

	public GameObject pointerParticle;

	public MeshRenderer crateRenderer;

	public Color startColor;
	public Color endColor;
	public Color renderColor;

	ConfigurableJoint myJoint;

	/// <summary>
	/// Awake copies these from the rigidbody's starting drag values, and GrabMe puts them back;
	/// while the crate is loose, drag is 0 and angular drag is 0.05.
	/// </summary>
	float grabbedDrag;
	float grabbedAngularDrag;
	float animTime = 0.0f;

	/// <summary>
	/// Set by Update only while the crate is held, and read by FixedUpdate to turn the crate toward
	/// that collector.
	/// </summary>
	Transform nearestCollector;

	[HideInInspector]
	public bool added = false;

	/// <summary>
	/// Editor context-menu helpers that copy the material's current _TintColor into the start or
	/// end colour.
	/// </summary>
	[ContextMenu("SaveStartColor")]
	void SaveStartColor()
	{
		startColor = crateRenderer.material.GetColor("_TintColor");
	}

	[ContextMenu("SaveEndColor")]
	void SaveEndColor()
	{
		endColor = crateRenderer.material.GetColor("_TintColor");
	}

	void Awake()
	{
		myJoint = GetComponent<ConfigurableJoint>();
		startRotation = rigidbody.rotation;
		startPosition = rigidbody.position;
		grabbedAngularDrag = rigidbody.angularDrag;
		grabbedDrag = rigidbody.drag;

		// The tint starts from the material's own colour, not from startColor.
		renderColor = crateRenderer.material.GetColor("_TintColor");

		rigidbody.drag = 0.0f;
		rigidbody.angularDrag = 0.05f;
	}

	public void ResetCrate()
	{
		imPicked = false;
		added = false;
		crateRenderer.gameObject.SetActive(true);
		pointerParticle.SetActive(true);
		myJoint.connectedBody = null;
		rigidbody.drag = 0.0f;
		rigidbody.angularDrag = 0.05f;
		myJoint.xMotion = ConfigurableJointMotion.Free;
		myJoint.yMotion = ConfigurableJointMotion.Free; 
		myJoint.zMotion = ConfigurableJointMotion.Free;
		myJoint.angularXMotion = ConfigurableJointMotion.Free;
		myJoint.angularYMotion = ConfigurableJointMotion.Free;
		myJoint.angularZMotion = ConfigurableJointMotion.Free;
		JointDrive xDrive = myJoint.angularXDrive;
		xDrive.mode = JointDriveMode.None;
		myJoint.angularXDrive = xDrive;
		JointDrive yzDrive = myJoint.angularYZDrive;
		yzDrive.mode = JointDriveMode.None;
		myJoint.angularYZDrive = yzDrive;
		myJoint.targetPosition = Vector3.zero;
		myJoint.targetRotation = Quaternion.identity;
		myJoint.targetVelocity = Vector3.zero;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		// Sets both the rigidbody and the transform so the jump back to the start pose takes
		// effect at once, rather than on the next physics step.
		rigidbody.position = transform.position = startPosition;
		rigidbody.rotation = transform.rotation = startRotation;
	}
	
	// Update is called once per frame
	void Update () 
	{
		switch(animState)
		{
		case AnimationStates.descending:
			// Lerp with t = deltaTime * speed moves a fixed fraction of the remaining gap each
			// frame. At 60 fps and speed 1, t is about 0.017, so the tint slows as it nears a
			// colour and the flip usually comes before it gets there.
			renderColor = Color.Lerp(renderColor, endColor, Time.deltaTime * animationSpeed);
			break;
			
		case AnimationStates.ascending:
			renderColor = Color.Lerp(renderColor, startColor, Time.deltaTime * animationSpeed);
			break;
		}

		animTime += Time.deltaTime;
		
		// animTime is reset to zero instead of having 1 subtracted, so any time past 1 second is
		// dropped on each flip.
		if(animTime >= 1.0f)
		{
			animTime = 0.0f;
			
			if(animState == AnimationStates.descending)
			{
				animState = AnimationStates.ascending;
			}
			else
			{
				animState = AnimationStates.descending;
			}
		}

		crateRenderer.material.SetColor("_TintColor", renderColor); 
	
		if(imPicked)
		{
			// Looks only at colliders on layer 27 within 5 units of the crate. If there are none,
			// nearestCollector is cleared.
			Collider[] overlappedObjects = Physics.OverlapSphere(transform.position, 5.0f, 1 << 27);
			
			if(overlappedObjects.Length > 0)
			{
				float nearestDistance = float.PositiveInfinity;
				
				foreach(Collider c in overlappedObjects)
				{
					float dist = Vector3.Distance(transform.position, c.transform.position);
					
					if(dist < nearestDistance)
					{
						nearestDistance = dist;
						nearestCollector = c.transform;
					}
				}
			}
			else
			{
				nearestCollector = null;
			}
		}
	}

	public void GrabMe()
	{
		imPicked = true;
		pointerParticle.SetActive(false);
		rigidbody.angularDrag = grabbedAngularDrag;
		rigidbody.drag = grabbedDrag;
		// Locks all linear motion and angular X, limits Y and Z rotation, and turns on the angular
		// position drives. ReleaseMe and ResetCrate undo all of this.
		myJoint.xMotion = ConfigurableJointMotion.Locked;
		myJoint.yMotion = ConfigurableJointMotion.Locked; 
		myJoint.zMotion = ConfigurableJointMotion.Locked;
		myJoint.angularXMotion = ConfigurableJointMotion.Locked;
		myJoint.angularYMotion = ConfigurableJointMotion.Limited;
		myJoint.angularZMotion = ConfigurableJointMotion.Limited;
		JointDrive xDrive = myJoint.angularXDrive;
		xDrive.mode = JointDriveMode.Position;
		myJoint.angularXDrive = xDrive;
		JointDrive yzDrive = myJoint.angularYZDrive;
		yzDrive.mode = JointDriveMode.Position;
		myJoint.angularYZDrive = yzDrive;
	}

	void OnCollisionEnter(Collision other)
	{
		// Only counts while the crate is held and god mode is off. The crash sound respects
		// muteFX, and in baby mode the crash plays no continue screen.
		if(other.gameObject.layer == TagManager.obstacleLayer &&
		   	!SingletonBehaviour<VehicleManager>.instance.currentVehicle.godMode &&
		   	imPicked == true)
		{ 
			if(!SingletonBehaviour<GameManager>.instance.settings.muteFX)
			{
				SingletonBehaviour<VehicleManager>.instance.currentVehicle.crashSound.Play();
			}

			if(SingletonBehaviour<GameManager>.instance.selectedMode != GameManager.GameModes.baby)
			{
				SingletonBehaviour<GameManager>.instance.ShowContinue(false);
			}
		}
	}

	void OnTriggerEnter(Collider other)
	{
		// The added flag stops overlapping or repeated trigger entries from counting one crate
		// twice.
		if(other.tag == "CrateCollector" && !added)
		{
			SingletonBehaviour<GUIController>.instance.ShowCrateOnPlace();
			crateRenderer.gameObject.SetActive(false);
			pointerParticle.SetActive(false);
			added = true;
			SingletonBehaviour<ParkingArea>.instance.AddCollectedCrate();
		}
	}

	public void ReleaseMe()
	{
		imPicked = false;

		// A crate already in a collector keeps its pointer hidden.
		if(!added)
		{
			pointerParticle.SetActive(true);
		}

		// Zeroing velocity first means a dropped crate falls straight instead of keeping the speed
		// it was carried at.
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		rigidbody.drag = 0.0f;
		rigidbody.angularDrag = 0.05f;
		JointDrive xDrive = myJoint.angularXDrive;
		xDrive.mode = JointDriveMode.None;
		myJoint.angularXDrive = xDrive;
		JointDrive yzDrive = myJoint.angularYZDrive;
		yzDrive.mode = JointDriveMode.None;
		myJoint.angularYZDrive = yzDrive;
		myJoint.xMotion = ConfigurableJointMotion.Free;
		myJoint.yMotion = ConfigurableJointMotion.Free; 
		myJoint.zMotion = ConfigurableJointMotion.Free;
		myJoint.angularXMotion = ConfigurableJointMotion.Free;
		myJoint.angularYMotion = ConfigurableJointMotion.Free;
		myJoint.angularZMotion = ConfigurableJointMotion.Free;
	}

	void OnTriggerExit(Collider other)
	{
		// The removal only happens after a matching add, so the ParkingArea count cannot drop
		// below what this crate added.
		if(other.tag == "CrateCollector" && added)
		{
			crateRenderer.gameObject.SetActive(true);
			added = false;
			SingletonBehaviour<ParkingArea>.instance.RemoveCollectedCrate();

			if(imPicked == false)
			{
				pointerParticle.SetActive(true);
			}
		}
	}

	void FixedUpdate()
	{
		// Once a physics step, so the pull does not depend on the frame rate.
		// Pulls the crate back upright in proportion to its tilt and damps the spin. Acceleration
		// mode ignores mass, so the 25 and 5 gains behave the same for any crate weight.
		rigidbody.AddTorque(-Vector3.Cross(Vector3.up, transform.up) * 25.0f - 
		                         rigidbody.angularVelocity * 5.0f, ForceMode.Acceleration);

		// Each step turns the crate a fraction of the way (deltaTime * 1.4) toward the collector's
		// forward direction.
		if(imPicked && nearestCollector != null)
		{
			rigidbody.MoveRotation(
				Quaternion.Slerp(rigidbody.rotation, 
				                 Quaternion.LookRotation(nearestCollector.forward), Time.deltaTime * 1.4f));
		}
	}

	void OnCollisionExit(Collision other)
	{

	}
}
