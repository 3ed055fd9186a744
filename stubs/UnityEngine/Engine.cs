// A plain stand-in of the Unity engine, not the engine: time, input, physics values, settings
// and the other engine services the scripts call. There is no collision detection, joint drive,
// rendering or audio: the host reports collisions and triggers with SendMessage.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		internal static float frameDeltaTime;
		internal static bool inFixedStep;
		public static float timeScale = 1f;
		public static float fixedDeltaTime = Host.FrameStep;
		/// <summary>Game time since the start; stands still while timeScale is 0.</summary>
		public static float time { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float deltaTime { get { return inFixedStep ? fixedDeltaTime : frameDeltaTime; } }
	}

	public enum KeyCode
	{
		None, Escape, UpArrow, DownArrow, LeftArrow, RightArrow,
		A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		Keypad2, Keypad7, Keypad8, Keypad9, KeypadPlus, KeypadMinus
	}

	public static class Input
	{
		/// <summary>The device's tilt; set by the host.</summary>
		public static Vector3 acceleration;
		public static bool GetKey(KeyCode key) { return Host.keysHeld.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return Host.keysDown.Contains(key); }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Application
	{
		/// <summary>
		/// Always true here, while Unity gives false in the editor outside play mode.
		/// </summary>
		public static bool isPlaying { get { return true; } }
		/// <summary>
		/// Only sets the host's flag, which ends the program's input loop. Unity closes the player,
		/// and in the editor it ignores the call.
		/// </summary>
		public static void Quit() { Host.QuitRequested = true; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Host.Log.Add(message.ToString());
			Console.WriteLine(message);
		}
	}

	/// <summary>Kept in memory for the run.</summary>
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void DeleteAll() { values.Clear(); }
	}

	public enum ForceMode { Force, Acceleration, Impulse, VelocityChange }

	/// <summary>Moves only when code moves it; forces change the stored velocities.</summary>
	public class Rigidbody : Component
	{
		public Vector3 velocity, angularVelocity;
		public float mass = 1f, drag, angularDrag = 0.05f;
		public bool useGravity = true, isKinematic;

		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
		/// <summary>
		/// Sets the transform at once, unlike Unity, which carries out the move during the next
		/// physics step.
		/// </summary>
		public void MovePosition(Vector3 p) { position = p; }
		public void MoveRotation(Quaternion r) { rotation = r; }

		static Vector3 Change(Vector3 v, ForceMode mode, float mass)
		{
			switch (mode)
			{
				case ForceMode.Force: return v / mass * Time.fixedDeltaTime;
				case ForceMode.Acceleration: return v * Time.fixedDeltaTime;
				case ForceMode.Impulse: return v / mass;
				default: return v;
			}
		}

		public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) { velocity += Change(force, mode, mass); }
		public void AddTorque(Vector3 torque, ForceMode mode = ForceMode.Force) { angularVelocity += Change(torque, mode, mass); }

		/// <summary>A push away from the point, fading to nothing at the radius.</summary>
		public void AddExplosionForce(float force, Vector3 explosionPosition, float radius)
		{
			Vector3 away = position - explosionPosition;
			if (away.magnitude <= radius) AddForce(away.normalized * force * (1f - away.magnitude / radius));
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		/// <summary>Enabled colliders of active objects on a layer in the mask whose position is within the radius.</summary>
		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			// Measures to each collider's transform position, unlike Unity, which tests the
			// collider's shape against the sphere. A large collider whose centre lies outside the
			// radius is missed here.
			return Object.FindObjectsOfType<Collider>()
				.Where(c => c.enabled && (layerMask & (1 << c.gameObject.layer)) != 0 && Vector3.Distance(c.transform.position, position) <= radius)
				.ToArray();
		}
	}

	public class Collider : Component
	{
		public bool enabled = true, isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
	}

	/// <summary>What the engine hands OnCollisionEnter: the other object.</summary>
	public class Collision
	{
		public Collision(GameObject other) { gameObject = other; }
		public GameObject gameObject { get; private set; }
	}

	public enum JointDriveMode { None, Position, Velocity, PositionAndVelocity }
	public enum ConfigurableJointMotion { Locked, Limited, Free }
	public struct JointDrive { public JointDriveMode mode; }

	/// <summary>Holds its settings; there is no joint drive.</summary>
	public class ConfigurableJoint : Component
	{
		public Quaternion targetRotation = Quaternion.identity;
		public Vector3 targetPosition, targetVelocity;
		public Rigidbody connectedBody;
		public ConfigurableJointMotion xMotion, yMotion, zMotion, angularXMotion, angularYMotion, angularZMotion;
		public JointDrive angularXDrive, angularYZDrive;
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	public class AnimationCurve
	{
		public Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }

		/// <summary>Linear between keys, flat past the ends.</summary>
		public float Evaluate(float time)
		{
			// Unity blends between keys along their tangents, so its values between keys can
			// differ from this straight line.
			if (keys.Length == 0) return 0f;
			if (time <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (time <= keys[i].time)
					return Mathf.Lerp(keys[i - 1].value, keys[i].value, (time - keys[i - 1].time) / (keys[i].time - keys[i - 1].time));
			return keys[keys.Length - 1].value;
		}
	}

	public static class Resources
	{
		/// <summary>There are no assets here.</summary>
		public static Object Load(string path, Type type) { return null; }
	}

	public class LightmapData { public Texture2D lightmapFar; }
	public static class LightmapSettings { public static LightmapData[] lightmaps = new LightmapData[0]; }
	public static class RenderSettings
	{
		public static Color fogColor, ambientLight;
		public static Material skybox;
	}

	public class NavMeshPath { }
	public struct NavMeshHit { }

	public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : Attribute { }
	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string name) { } }
	public class ExecuteInEditMode : Attribute { }
}
