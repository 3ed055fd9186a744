/*
 * Plays a video ad on press, or shows a notice when ShowVideo returns false.
 */
using UnityEngine;

public class WatchVideo : MonoBehaviour {

	void OnPress(bool pressed){
		if(pressed){
			if(!AdsManager.instance.ShowVideo()) SingletonBehaviour<GUIController>.instance.VideoNotAvailable();
		}
	}
}
