using UnityEngine;

/// <summary>
/// A script with one object in the scene, reached through instance; it is found in the scene the
/// first time it is asked for, unless it has set _instance itself.
/// </summary>
public class SingletonBehaviour<T> : MonoBehaviour where T : MonoBehaviour
{
	protected static T _instance;

	public static T instance
	{
		get
		{
			if (_instance == null)
				_instance = FindObjectOfType(typeof(T)) as T;
			return _instance;
		}
	}
}
