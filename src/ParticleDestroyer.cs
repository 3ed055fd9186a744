using UnityEngine;

/// <summary>
/// Removes an effect once it has played.
/// </summary>
public class ParticleDestroyer : MonoBehaviour
{
	public float lifetime = 3.0f; // Seconds

	void Start()
	{
		Destroy(gameObject, lifetime);
	}
}
