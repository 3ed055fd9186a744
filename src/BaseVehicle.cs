/*
 * Holds the state every vehicle shares. MostlyStopped compares the speed a subclass keeps with
 * minParkingSpeed, Stop zeroes that speed and the rigidbody's motion, and SoundOn restores the
 * engine mute from the game settings.
 */
using UnityEngine;

public class BaseVehicle : MonoBehaviour
{
	public AudioSource engineSound;
	public AudioSource crashSound;
	public float minParkingSpeed = 0.5f;
	public bool godMode; // Carried crates may hit obstacles

	[HideInInspector]
	public float speed;

	public virtual bool MostlyStopped()
	{
		return Mathf.Abs(speed) < minParkingSpeed;
	}

	public virtual void ResumeFromContinue()
	{
		gameObject.SetActive(true);
		enabled = true;
	}

	public void SoundOff()
	{
		engineSound.mute = true;
	}

	public void SoundOn()
	{
		engineSound.mute = GameManager.instance.settings.muteFX;
	}

	public void Stop()
	{
		speed = 0;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
	}
}
