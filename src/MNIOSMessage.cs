/*
 * Shows a native iOS message box using the same steps. Create builds an "IOSPopUp" object, stores
 * the title, message and button label, and init sends them to the native iOS call. The callback
 * then dispatches "complete" and destroys the object.
 */
using UnityEngine;


public class MNIOSMessage : MNPopup {

		public string ok;


	static public MNIOSMessage Create(string title, string message) {
		return MNIOSMessage.Create(title, message, "Ok");
	}


	static public MNIOSMessage Create(string title, string message, string ok) {

		MNIOSMessage popup = new GameObject("IOSPopUp").AddComponent<MNIOSMessage>();
		popup.title = title;
		popup.message = message;

		popup.ok = ok;

		popup.init();

		return popup;
	}


	public void init() {
		MNIOSNative.showMessage (title, message, ok);
	}


	//--------------------------------------
	// EVENTS
	//--------------------------------------
	public void onPopUpCallBack(string buttonIndex) {

		dispatch ("complete");
		GameObject.Destroy(gameObject);
	}
}
