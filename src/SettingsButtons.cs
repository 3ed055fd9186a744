/*
 * Drives one settings button, chosen by its button field, that both shows and changes a
 * GameManager setting. OnEnable and every change call UpdateButtonSprite, which lights the sprite
 * when its setting is active. The steering options and the handedness pair are exclusive choices:
 * picking one sets the flags, lights this sprite and hides every sprite in twinButtonsSprites.
 * Music and sound effects are on/off toggles.
 */
using UnityEngine;

public class SettingsButtons : MonoBehaviour {
	public enum SettingsButtonTypes{
		wheel,
		buttons,
		tilt,
		music,
		sfx,
		rightHanded,
		leftHanded
	}
	public SettingsButtonTypes button;

	public UISprite buttonSprite;
	public UISprite[] twinButtonsSprites;

	void OnEnable() {
		// Skipped outside play mode and before GameManager exists, because the sprite state is
		// read from its settings.
		if(Application.isPlaying && SingletonBehaviour<GameManager>.instance != null) UpdateButtonSprite();
	}

	/// <summary>
	/// For music and sfx the sprite shows when the sound is not muted, the inverse of the flag.
	/// leftHanded shows its sprite when rightHanded is false, so both handedness buttons read the
	/// one flag.
	/// </summary>
	void UpdateButtonSprite(){
		switch(button){
		case SettingsButtonTypes.wheel: 
			if(SingletonBehaviour<GameManager>.instance.settings.wheelSteering) buttonSprite.enabled = true;
			else buttonSprite.enabled = false;
			break;
		case SettingsButtonTypes.buttons: 
			if(SingletonBehaviour<GameManager>.instance.settings.buttonSteering) buttonSprite.enabled = true;
			else buttonSprite.enabled = false;
			break;
		case SettingsButtonTypes.tilt:
			if(SingletonBehaviour<GameManager>.instance.settings.tiltSteering) buttonSprite.enabled = true;
			else buttonSprite.enabled = false;
			break;
		case SettingsButtonTypes.music:
			if(SingletonBehaviour<GameManager>.instance.settings.muteMusic) buttonSprite.enabled = false;
			else buttonSprite.enabled = true;
			break;
		case SettingsButtonTypes.sfx: 
			if(SingletonBehaviour<GameManager>.instance.settings.muteFX) buttonSprite.enabled = false;
			else buttonSprite.enabled = true;
			break;
		case SettingsButtonTypes.rightHanded: 
			if(SingletonBehaviour<GameManager>.instance.settings.rightHanded) buttonSprite.enabled = true;
			else buttonSprite.enabled = false;
			break;
		case SettingsButtonTypes.leftHanded: 
			if(SingletonBehaviour<GameManager>.instance.settings.rightHanded) buttonSprite.enabled = false;
			else buttonSprite.enabled = true;
			break;
		}
	}

	void OnPress(bool pressed){
		if(pressed){
			switch(button){
			case SettingsButtonTypes.wheel: WheelSteering();
				break;
			case SettingsButtonTypes.buttons: ButtonsSteering();
				break;
			case SettingsButtonTypes.tilt: TiltSteering();
				break;
			case SettingsButtonTypes.music: Music();
				break;
			case SettingsButtonTypes.sfx: Sfx();
				break;
			case SettingsButtonTypes.rightHanded: RightHanded();
				break;
			case SettingsButtonTypes.leftHanded: LeftHanded();
				break;
			}
		}
	}

	/// <summary>
	/// The three steering flags are written together, so exactly one of them is true after any of
	/// these three methods runs.
	/// </summary>
	void WheelSteering(){
		SingletonBehaviour<GameManager>.instance.settings.wheelSteering = true;
		SingletonBehaviour<GameManager>.instance.settings.buttonSteering = false;
		SingletonBehaviour<GameManager>.instance.settings.tiltSteering = false;
		UpdateButtonSprite();
		// Only this button's sprite is recomputed. The sprites of the other choices are switched
		// off directly rather than refreshed from settings.
		DisableTwinSprites();
	}

	void ButtonsSteering(){
		SingletonBehaviour<GameManager>.instance.settings.wheelSteering = false;
		SingletonBehaviour<GameManager>.instance.settings.buttonSteering = true;
		SingletonBehaviour<GameManager>.instance.settings.tiltSteering = false;
		UpdateButtonSprite();
		DisableTwinSprites();
	}

	void TiltSteering(){
		SingletonBehaviour<GameManager>.instance.settings.wheelSteering = false;
		SingletonBehaviour<GameManager>.instance.settings.buttonSteering = false;
		SingletonBehaviour<GameManager>.instance.settings.tiltSteering = true;
		UpdateButtonSprite();
		DisableTwinSprites();
	}
	
	void Music(){
		// The flag is flipped before the sprite is refreshed, and then GameManager reacts through
		// MusicToggle.
		SingletonBehaviour<GameManager>.instance.settings.muteMusic = !SingletonBehaviour<GameManager>.instance.settings.muteMusic;
		UpdateButtonSprite();
		SingletonBehaviour<GameManager>.instance.MusicToggle();
	}

	void Sfx(){
		// No follow-up call is made here. The buttons in these files read muteFX each time before
		// they play a sound.
		SingletonBehaviour<GameManager>.instance.settings.muteFX = !SingletonBehaviour<GameManager>.instance.settings.muteFX;
		UpdateButtonSprite();
	}

	void RightHanded(){
		SingletonBehaviour<GameManager>.instance.settings.rightHanded = true;
		UpdateButtonSprite();
		DisableTwinSprites();
		// The touch controls are rearranged only while a game is running. Outside a game only the
		// flag is stored.
		if(SingletonBehaviour<GameManager>.instance.inGame) SingletonBehaviour<TouchSteering>.instance.ChangeToRightHanded();
	}

	void LeftHanded(){
		SingletonBehaviour<GameManager>.instance.settings.rightHanded = false;
		UpdateButtonSprite();
		DisableTwinSprites();
		if(SingletonBehaviour<GameManager>.instance.inGame) SingletonBehaviour<TouchSteering>.instance.ChangeToLeftHanded();
	}

	void DisableTwinSprites(){
		foreach(UISprite sprite in twinButtonsSprites){
			sprite.enabled = false;
		}
	}
}
