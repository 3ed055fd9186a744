// A stand-in of the rest of the native-popup plugin and of the device's dialogs, not the plugin:
// a dialog stays open, shown by the host, and waits for the host's answer, which reaches the popup
// as the device's callback (onPopUpCallBack) would.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public delegate void DataEventHandlerFunction(CEvent e);

public class CEvent
{
	public string name;
	public object data;
	public EventDispatcher dispatcher;
}

public class EventDispatcher : MonoBehaviour
{
	Dictionary<string, List<DataEventHandlerFunction>> listeners = new Dictionary<string, List<DataEventHandlerFunction>>();

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (!listeners.ContainsKey(eventName)) listeners[eventName] = new List<DataEventHandlerFunction>();
		listeners[eventName].Add(handler);
	}

	public void removeEventListener(string eventName, DataEventHandlerFunction handler)
	{
		if (listeners.ContainsKey(eventName)) listeners[eventName].Remove(handler);
	}

	public void clearEvents() { listeners.Clear(); }

	public void dispatch(string eventName, object data = null)
	{
		if (!listeners.ContainsKey(eventName)) return;
		foreach (DataEventHandlerFunction handler in listeners[eventName].ToArray())
			handler(new CEvent { name = eventName, data = data, dispatcher = this });
	}
}

public enum MNDialogResult { YES, NO }

/// <summary>A yes/no dialog on the device; dispatches "complete" with the MNDialogResult.</summary>
public class MobileNativeDialog
{
	MNDialogPopup popup;

	public MobileNativeDialog(string title, string message)
	{
		popup = new GameObject("DialogPopUp").AddComponent<MNDialogPopup>();
		popup.title = title;
		popup.message = message;
		NativeDevice.Show(title, message, "YES / NO");
	}

	public void addEventListener(string eventName, DataEventHandlerFunction handler)
	{
		popup.addEventListener(eventName, handler);
	}
}

public class MNDialogPopup : MNPopup
{
	public void onPopUpCallBack(string buttonIndex)
	{
		dispatch("complete", (int)(buttonIndex == "0" ? MNDialogResult.YES : MNDialogResult.NO));
		Destroy(gameObject);
	}
}

public static class MNAndroidNative
{
	public static void showMessage(string title, string message, string ok) { NativeDevice.Show(title, message, ok); }
}

public static class MNIOSNative
{
	public static void showMessage(string title, string message, string ok) { NativeDevice.Show(title, message, ok); }
}

/// <summary>The device's side: the dialog on screen, answered by the host.</summary>
public static class NativeDevice
{
	/// <summary>The dialog on screen, or null.</summary>
	public static string openDialog;

	public static void Show(string title, string message, string buttons)
	{
		openDialog = title + " | " + message + " [" + buttons + "]";
	}

	/// <summary>The player's answer to the open dialog: yes is the first button (index "0").</summary>
	public static void Answer(bool yes)
	{
		MNPopup popup = UnityEngine.Object.FindObjectsOfType<MNPopup>().LastOrDefault();
		openDialog = null;
		if (popup != null) popup.gameObject.SendMessage("onPopUpCallBack", yes ? "0" : "1");
	}
}
