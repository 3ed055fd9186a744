/*
 * Shows the star total for one car and, when pressed, selects that car and opens the level list.
 */
using UnityEngine;
using System.Linq;

public class SelectCarButton : MonoBehaviour {
	public int carIndex;

	public UILabel stars;

	void OnEnable() {
		if(Application.isPlaying && SingletonBehaviour<GameManager>.instance.everythingSet){
			// Skipped in the editor and until GameManager reports everythingSet, because
			// levelStars is read here.
			stars.text = SingletonBehaviour<GameManager>.instance.levelStars[carIndex].Sum() + "/30";
		}
	}

	void OnPress (bool pressed)
	{
		if(pressed){
			if(!SingletonBehaviour<GameManager>.instance.settings.muteFX) GetComponent<UIPlaySound>().Play();
			SingletonBehaviour<GameManager>.instance.selectedCar = carIndex;
			SingletonBehaviour<GUIController>.instance.EnterLevels();
		}
	}
}
