// A plain stand-in of the Unity engine, not the engine: the object model, the scene and the frame
// loop as Unity runs them, with only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		string objectName;
		internal bool destroyed;

		public virtual string name { get { return objectName; } set { objectName = value; } }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		/// <summary>Destroyed at the end of the frame (or after t seconds of game time).</summary>
		public static void Destroy(Object o, float t = 0f)
		{
			if (t > 0) Host.timers.Add(new Host.Timer { due = Time.time + t, action = () => Destroy(o) });
			else if (!IsNull(o)) Host.pendingDestroy.Add(o);
		}

		public static void DestroyImmediate(Object o)
		{
			if (IsNull(o)) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				if (go.activeInHierarchy) Host.Activate(go, false);
				foreach (Transform child in go.transform.children.ToArray()) DestroyImmediate(child.gameObject);
				go.transform.SetParentRaw(null);
				Host.objects.Remove(go);
				foreach (Component c in go.components) { OnDestroy(c); c.destroyed = true; }
			}
			else
			{
				Component c = (Component)o;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.enabledCalled) { mb.enabledCalled = false; mb.Call("OnDisable"); }
				OnDestroy(c);
				c.gameObject.components.Remove(c);
			}
			o.destroyed = true;
		}

		// Scripts that were awoken hear of their end.
		static void OnDestroy(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && mb.awoken) mb.Call("OnDestroy");
		}

		/// <summary>
		/// Does nothing here, whereas in Unity the object would be kept when a new scene loads.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) { }

		public static Object Instantiate(Object original) { return Instantiate(original, null); }

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			return Instantiate(original, (Transform t) => { t.position = position; t.rotation = rotation; });
		}

		/// <summary>Copies the object with its children and components; references inside the copy point into the copy.</summary>
		static Object Instantiate(Object original, Action<Transform> place)
		{
			GameObject source = original as GameObject ?? ((Component)original).gameObject;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject copy = Copy(source, map);
			foreach (Object o in map.Values)
				if (o is Component && !(o is Transform))
					for (Type t = o.GetType(); t != typeof(Component); t = t.BaseType)
						foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						{
							Object value = f.GetValue(o) as Object;
							if (!ReferenceEquals(value, null) && map.ContainsKey(value)) f.SetValue(o, map[value]);
						}
			copy.transform.localPosition = source.transform.position;
			copy.transform.localRotation = source.transform.rotation;
			if (place != null) place(copy.transform);
			if (source.activeSelf) copy.SetActive(true);
			return map[original];
		}

		static GameObject Copy(GameObject source, Dictionary<Object, Object> map)
		{
			// Every copied child also gets the (Clone) suffix here, so FindChild with the source's
			// child names fails on a copy; in Unity only the root copy is renamed.
			GameObject copy = new GameObject(source.name + "(Clone)", false) { tag = source.tag, layer = source.layer };
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c is Transform) continue;
				// All fields, private ones included, are copied shallowly here, so arrays and
				// lists stay shared with the source; Unity copies serialized fields into new
				// arrays and lists and leaves unserialized fields at their defaults.
				Component cc = (Component)c.MemberwiseClone();
				MonoBehaviour mb = cc as MonoBehaviour;
				if (mb != null) mb.awoken = mb.enabledCalled = mb.started = false;
				cc.Attach(copy);
				map[c] = cc;
			}
			foreach (Transform child in source.transform.children)
			{
				GameObject cg = Copy(child.gameObject, map);
				cg.transform.SetParentRaw(copy.transform);
				cg.transform.localPosition = child.localPosition;
				cg.transform.localRotation = child.localRotation;
				cg.activeSelf = child.gameObject.activeSelf;
			}
			return copy;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
		}

		public static Object FindObjectOfType(Type type)
		{
			return Host.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
		}

		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; }

		public GameObject(string name) : this(name, true) { }

		internal GameObject(string name, bool active)
		{
			this.name = name;
			activeSelf = active;
			ownTransform = new Transform();
			ownTransform.Attach(this);
			Host.objects.Add(this);
		}

		public Transform transform { get { return ownTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			activeSelf = value;
			if (activeInHierarchy != was) Host.Activate(this, !was);
		}

		public T AddComponent<T>() where T : Component
		{
			T c = (T)Activator.CreateInstance(typeof(T));
			c.Attach(this);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Host.Awaken(mb);
			return c;
		}

		public T GetComponent<T>() where T : class { return components.OfType<T>().FirstOrDefault(); }

		public T[] GetComponentsInChildren<T>() where T : class
		{
			List<T> found = new List<T>();
			if (activeInHierarchy)
			{
				found.AddRange(components.OfType<T>());
				foreach (Transform child in transform.children) found.AddRange(child.gameObject.GetComponentsInChildren<T>());
			}
			return found.ToArray();
		}

		/// <summary>Calls the named method, public or not, on every script of this object, as Unity's messages do; none reach an inactive object.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			if (!activeInHierarchy) return;
			// A script without the method is passed over silently, and so is an object where no
			// script has it; Unity's default SendMessage reports an error that the message has no
			// receiver.
			foreach (MonoBehaviour mb in components.OfType<MonoBehaviour>().ToArray())
				mb.Call(methodName, value);
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// Any tag that no active object carries gives null here, even one never defined, for
			// which Unity throws instead.
			return Host.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
		}

		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object
	{
		GameObject owner;
		internal void Attach(GameObject go) { owner = go; go.components.Add(this); }

		public GameObject gameObject { get { return owner; } }
		public Transform transform { get { return owner.transform; } }
		public string tag { get { return owner.tag; } set { owner.tag = value; } }
		public override string name { get { return owner.name; } set { owner.name = value; } }
		public T GetComponent<T>() where T : class { return owner.GetComponent<T>(); }
		public T[] GetComponentsInChildren<T>() where T : class { return owner.GetComponentsInChildren<T>(); }
		public Rigidbody rigidbody { get { return owner.rigidbody; } }
		public Renderer renderer { get { return owner.renderer; } }
	}

	public class Behaviour : Component
	{
		bool isEnabled = true;
		public bool enabled
		{
			get { return isEnabled; }
			set
			{
				if (isEnabled == value) return;
				isEnabled = value;
				MonoBehaviour mb = this as MonoBehaviour;
				if (mb == null || !gameObject.activeInHierarchy || !mb.awoken) return;
				if (value && !mb.enabledCalled) { mb.enabledCalled = true; mb.Call("OnEnable"); }
				else if (!value && mb.enabledCalled) { mb.enabledCalled = false; mb.Call("OnDisable"); }
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, enabledCalled, started;
		static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

		internal void Call(string methodName, object value = null)
		{
			string key = GetType().FullName + "." + methodName;
			MethodInfo m;
			if (!methods.TryGetValue(key, out m))
			{
				for (Type t = GetType(); m == null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
				methods[key] = m;
			}
			if (m == null) return;
			try
			{
				m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				// The script's own exception is rethrown, so it ends the frame and RunFrames;
				// Unity logs such an exception and goes on with the other scripts.
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		public void Invoke(string methodName, float time)
		{
			Host.timers.Add(new Host.Timer { due = Time.time + time, owner = this, action = () => Call(methodName) });
		}

		/// <summary>Runs to the first yield now; yield 0 or null waits a frame, WaitForSeconds waits game time.</summary>
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			// On an inactive object the routine still runs to its first yield here and is dropped
			// the next frame, while Unity refuses to start it and logs an error.
			Host.Timer step = new Host.Timer { owner = this, routine = routine };
			Host.Resume(step);
			return new Coroutine();
		}
	}

	public class Coroutine { }
	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		Transform parentTransform;
		internal List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		Vector3 lossyScale { get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); } }

		public Vector3 position
		{
			get { return parentTransform == null ? localPosition : parentTransform.position + parentTransform.rotation * Vector3.Scale(parentTransform.lossyScale, localPosition); }
			set
			{
				if (parentTransform == null) { localPosition = value; return; }
				Vector3 s = parentTransform.lossyScale;
				Vector3 p = Quaternion.Inverse(parentTransform.rotation) * (value - parentTransform.position);
				localPosition = new Vector3(p.x / s.x, p.y / s.y, p.z / s.z);
			}
		}

		public Quaternion rotation
		{
			get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
			set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
		}

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 right { get { return rotation * Vector3.right; } }

		/// <summary>Setting the parent keeps the world pose.</summary>
		public Transform parent
		{
			get { return parentTransform; }
			set
			{
				// World position and rotation are kept, but localScale is left unchanged, so the
				// world scale follows the new parent; Unity's parent setter keeps the world scale
				// too.
				Vector3 p = position;
				Quaternion r = rotation;
				bool was = gameObject.activeInHierarchy;
				SetParentRaw(value);
				position = p;
				rotation = r;
				if (gameObject.activeInHierarchy != was) Host.Activate(gameObject, !was);
			}
		}

		internal void SetParentRaw(Transform value)
		{
			if (parentTransform != null) parentTransform.children.Remove(this);
			parentTransform = value;
			if (value != null) value.children.Add(this);
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		/// <summary>A child by name, or by a path of names separated by '/'.</summary>
		public Transform FindChild(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self)
		{
			if (relativeTo == Space.Self) localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			rotation = Quaternion.LookRotation(worldPosition - position, worldUp);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material material;
	}
	public class MeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }

	public class Material : Object
	{
		Dictionary<string, Color> colors = new Dictionary<string, Color>();
		public Color GetColor(string property) { Color c; colors.TryGetValue(property, out c); return c; }
		public void SetColor(string property, Color color) { colors[property] = color; }
	}

	public class Texture2D : Object { }

	public class Camera : Behaviour
	{
		public static Camera main
		{
			get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.tag == "MainCamera"); }
		}
	}

	public class AudioSource : Behaviour
	{
		public bool mute, loop;
		public float volume = 1f, pitch = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true from here on and nothing sounds, whereas in Unity it turns false
		/// again when a non-looping clip ends.
		/// </summary>
		public void Play() { isPlaying = true; }
	}

	/// <summary>
	/// The stand-in's own class for the host's part (the program that Unity would be): runs frames
	/// and holds keys. Each frame is 1/60 s of game time, scaled by Time.timeScale.
	/// </summary>
	public static class Host
	{
		public const float FrameStep = 1f / 60f;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<Timer> timers = new List<Timer>();
		internal static HashSet<KeyCode> keysHeld = new HashSet<KeyCode>(), keysDown = new HashSet<KeyCode>();

		/// <summary>True once the game has called Application.Quit.</summary>
		public static bool QuitRequested;
		/// <summary>Every line the game has logged with Debug.Log.</summary>
		public static List<string> Log = new List<string>();

		internal class Timer
		{
			public float due;
			public int frame;
			public MonoBehaviour owner;
			public Action action;
			public IEnumerator routine;
		}

		public static void HoldKey(KeyCode key) { if (keysHeld.Add(key)) keysDown.Add(key); }
		public static void ReleaseKey(KeyCode key) { keysHeld.Remove(key); }

		internal static void Awaken(MonoBehaviour mb)
		{
			if (!mb.awoken) { mb.awoken = true; mb.Call("Awake"); }
			if (mb.enabled && !mb.enabledCalled && mb.gameObject.activeInHierarchy) { mb.enabledCalled = true; mb.Call("OnEnable"); }
		}

		/// <summary>Awake and OnEnable, or OnDisable, for the scripts of an object and its active children.</summary>
		internal static void Activate(GameObject go, bool on)
		{
			foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
			{
				if (go.activeInHierarchy != on) return;
				if (on) Awaken(mb);
				else if (mb.enabledCalled) { mb.enabledCalled = false; mb.Call("OnDisable"); }
			}
			foreach (Transform child in go.transform.children.ToArray())
				if (child.gameObject.activeSelf) Activate(child.gameObject, on);
		}

		/// <summary>Enabled scripts of active objects, each checked as it is reached, so one turned off earlier in a phase is skipped.</summary>
		static IEnumerable<MonoBehaviour> Live()
		{
			foreach (GameObject go in objects.ToArray())
				foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
					if (mb.enabled && go.activeInHierarchy && !mb.destroyed) yield return mb;
		}

		static void Each(string message)
		{
			foreach (MonoBehaviour mb in Live())
				if (mb.started) mb.Call(message);
		}

		internal static void Resume(Timer step)
		{
			if (!step.routine.MoveNext()) return;
			WaitForSeconds wait = step.routine.Current as WaitForSeconds;
			// Any yielded value other than WaitForSeconds, a Coroutine included, waits just one
			// frame here; in Unity yielding a coroutine waits until it finishes.
			step.due = wait != null ? Time.time + wait.seconds : 0f;
			step.frame = frameIndex;
			timers.Add(step);
		}

		static int frameIndex;

		public static void RunFrames(int count)
		{
			for (int i = 0; i < count; i++) Frame();
		}

		static void Frame()
		{
			frameIndex++;
			Time.unscaledDeltaTime = FrameStep;
			Time.frameDeltaTime = FrameStep * Time.timeScale;
			Time.time += Time.frameDeltaTime;

			foreach (MonoBehaviour mb in Live())
				if (!mb.started) { mb.started = true; mb.Call("Start"); }

			// FixedUpdate runs exactly once per frame while time runs, whereas Unity runs it once
			// per whole fixed step that has passed, which can be zero or several times.
			if (Time.timeScale > 0)
			{
				Time.inFixedStep = true;
				Each("FixedUpdate");
				foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
					if (body.useGravity && !body.isKinematic) body.velocity += Physics.gravity * Time.fixedDeltaTime;
				Time.inFixedStep = false;
			}

			Each("Update");

			// Invoke timers run on game time whatever the object's state; coroutines stop with their object.
			foreach (Timer t in timers.ToArray())
			{
				if (!ReferenceEquals(t.owner, null) && t.owner.destroyed) { timers.Remove(t); continue; }
				if (t.routine != null && !t.owner.gameObject.activeInHierarchy) { timers.Remove(t); continue; }
				if (t.due > Time.time || t.frame == frameIndex) continue;
				timers.Remove(t);
				if (t.routine != null) Resume(t);
				else t.action();
			}

			Each("LateUpdate");

			foreach (Object o in pendingDestroy.ToArray()) Object.DestroyImmediate(o);
			pendingDestroy.Clear();
			keysDown.Clear();
		}
	}
}
