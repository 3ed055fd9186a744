// A stand-in of the ad services, not an ad network: shows no ad and logs the placement asked for,
// nothing once the "remove ads" purchase is made. It has no video to show.
using UnityEngine;

public class AdsManager : SingletonBehaviour<AdsManager>
{
	public enum AdPlacement { Banner, MainMenu, GamePass, GameOver }

	public void ShowAd(AdPlacement placement)
	{
		if (!GameManager.instance.removeAds) Debug.Log("Ad: " + placement);
	}

	public void HideBannerAd() { }

	/// <summary>Asks for a rewarded video; false: none is available.</summary>
	public bool ShowVideo()
	{
		Debug.Log("Video: not available");
		return false;
	}
}
