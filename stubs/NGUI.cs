// A plain stand-in of NGUI, not NGUI: the widgets and events the scripts use. Nothing is drawn; a
// widget shows while it is enabled on an active object.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
	public float pixelSizeAdjustment = 1f;
}

public class UILabel : MonoBehaviour
{
	public string text = "";
}

public class UISprite : MonoBehaviour
{
	public float fillAmount = 1f;
}

/// <summary>Hands the object's press and drag events on to delegates.</summary>
public class UIEventListener : MonoBehaviour
{
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);
	public BoolDelegate onPress;
	public VectorDelegate onDrag;

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}

	void OnPress(bool isPressed) { if (onPress != null) onPress(gameObject, isPressed); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }
}

public static class UICamera
{
	/// <summary>The object last pressed.</summary>
	public static GameObject selectedObject;
}

/// <summary>There is no audio here: playing does nothing.</summary>
public class UIPlaySound : MonoBehaviour
{
	public void Play() { }
}

public static class RealTime
{
	/// <summary>Frame time that runs on while Time.timeScale is 0.</summary>
	public static float deltaTime { get { return Time.unscaledDeltaTime; } }
}
