/*
 * Each frame sets canGrab by searching grabRange for the nearest crate, and Grab repeats that
 * search and ties the found crate's ConfigurableJoint to the crane's hook body. Release, run as a
 * coroutine, unties it and clears grabbed half a second later; each game start also clears
 * grabbed.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// On the crane's hook: grabs the nearest crate within reach.
/// </summary>
public class Graber : MonoBehaviour
{
	public CraneControl crane;
	public float grabRange = 3.0f;

	[HideInInspector]
	public bool grabbed;
	[HideInInspector]
	public bool canGrab;

	PaletaBehaviour crate;

	void Awake()
	{
		GameManager.OnGameStart += OnGameStart;
	}

	void OnDestroy()
	{
		GameManager.OnGameStart -= OnGameStart;
	}

	// Each game's crates start loose.
	void OnGameStart()
	{
		grabbed = false;
	}

	void Update()
	{
		canGrab = NearestCrate() != null;
	}

	// Crates are on layer 28, as PaletaBehaviour finds collectors on layer 27.
	PaletaBehaviour NearestCrate()
	{
		PaletaBehaviour nearest = null;
		float nearestDistance = float.PositiveInfinity;
		// Only colliders on layer 28 are searched, and one without a PaletaBehaviour never becomes
		// the nearest, however close it is.
		foreach (Collider c in Physics.OverlapSphere(transform.position, grabRange, 1 << 28))
		{
			PaletaBehaviour found = c.GetComponent<PaletaBehaviour>();
			float dist = Vector3.Distance(transform.position, c.transform.position);
			if (dist < nearestDistance && found != null)
			{
				nearestDistance = dist;
				nearest = found;
			}
		}
		return nearest;
	}

	public void Grab()
	{
		crate = NearestCrate();
		if (crate == null) return;
		crate.GetComponent<ConfigurableJoint>().connectedBody = crane.realHook;
		crate.GrabMe();
		grabbed = true;
	}

	public IEnumerator Release()
	{
		crate.ReleaseMe();
		crate.GetComponent<ConfigurableJoint>().connectedBody = null;
		yield return new WaitForSeconds(0.5f);
		grabbed = false;
	}
}
