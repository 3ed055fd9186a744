/*
 * Shows a native Android message box with one button. Create stores the title, message and button
 * text on a new GameObject and at once calls init, which passes them to the native call. When
 * onPopUpCallBack arrives, the popup dispatches "complete" and destroys its GameObject.
 */
using UnityEngine;


public class MNAndroidMessage : MNPopup {

		public string ok;


	static public MNAndroidMessage Create(string title, string message) {
		return MNAndroidMessage.Create(title, message, "Ok");
	}


	static public MNAndroidMessage Create(string title, string message, string ok) {

		MNAndroidMessage popup = new GameObject("AndroidPopUp").AddComponent<MNAndroidMessage>();
		popup.title = title;
		popup.message = message;

		popup.ok = ok;

		popup.init();

		return popup;
	}


	public void init() {
		MNAndroidNative.showMessage (title, message, ok);
	}



	//--------------------------------------
	// EVENTS
	//--------------------------------------
	public void onPopUpCallBack(string buttonIndex) {
		
		// buttonIndex is not read; listeners get "complete" before the object is destroyed.
		dispatch ("complete");
		GameObject.Destroy(gameObject);
	}
}
