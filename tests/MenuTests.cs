/*
 * Exercises the menus, settings, shop, ads and native popups through Play's helpers. FirstScreen
 * opens the ride choice, Run presses named buttons, keys and dialog answers, and the asserts read
 * panel visibility and the game's settings and progress. They also read PlayerPrefs and what Host
 * and NativeDevice record about quits, ad calls and open dialogs. A store purchase takes effect
 * here only after Billing.MarkPaid names its product, so each unpaid attempt is checked to change
 * nothing.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class MenuTests
{
	[Fact]
	public void MenusGoForwardAndBack()
	{
		FirstScreen();
		PlayerPrefsX.SetBool("FirstSteering", false);
		Assert.True(Shown("ChooseRide"));
		Run("Shop");
		Assert.True(Shown("ShopPanel") && !Shown("ChooseRide"));
		Run("ShopBack");
		Assert.True(Shown("ChooseRide") && !Shown("ShopPanel"));
		Run("Settings");
		Assert.True(Shown("SettingsPanel"));
		// Escape acts as back from each panel; from the ride choice it asks the host to quit.
		Run("key Escape 1");
		Assert.True(Shown("ChooseRide") && !Shown("SettingsPanel"));

		// Escape from the truck's levels shows the steering prompt, SteeringOk leads to the mode
		// choice, and picking normal returns to the levels.
		Run("SelectTruck");
		Assert.True(Shown("Levels"));
		Run("key Escape 1");
		Assert.True(Shown("FirstSteering"));
		Run("SteeringOk");
		Assert.True(Shown("ChooseMode"));
		Run("normal");
		Assert.True(Shown("Levels"));
		Run("key Escape 1");
		Assert.True(Shown("ChooseMode"));
		Run("key Escape 1");
		Assert.True(Shown("ChooseRide"));
		Run("key Escape 1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void LevelListShowsTheSelectedCarsProgress()
	{
		FirstScreen();
		// Car 0 has levels 0 and 1 open and level 2 locked, with level 1 at 80 points and two
		// stars. Pressing the locked entry stays on the list. Car 1 has only level 0 open, so the
		// chopper's Level01 shows its lock.
		game.levelsUnlocked[0] = new[] { 1, 1, 0 };
		game.levelScores[0][1] = 80;
		game.levelStars[0][1] = 2;
		game.levelsUnlocked[1] = new[] { 1, 0, 0 };
		Run("SelectTruck");
		Assert.Equal("80", At("Level01").FindChild("Info/Label - score").GetComponent<UILabel>().text);
		Assert.Equal(2, StarsLit("Level01"));
		Assert.False(At("Level01").FindChild("Info/Lock").gameObject.activeSelf);
		Assert.True(At("Level02").FindChild("Info/Lock").gameObject.activeSelf);

		Run("Level02");
		Assert.False(game.inGame);
		Assert.True(Shown("Levels"));
		Run("Level01");
		Assert.True(game.inGame);
		Assert.Equal(1, game.currentLevel);

		FirstScreen();
		Run("SelectChopper");
		Assert.True(At("Level01").FindChild("Info/Lock").gameObject.activeSelf);
	}

	[Fact]
	public void SettingsChangeWhatTheGameUses()
	{
		FirstScreen();
		// Picking Wheel turns off the other two steering options and their lit sprites.
		Run("Settings", "Wheel");
		Assert.True(game.settings.wheelSteering && !game.settings.buttonSteering && !game.settings.tiltSteering);
		Assert.True(Get<UISprite>("WheelLit").enabled && !Get<UISprite>("ButtonsLit").enabled && !Get<UISprite>("TiltLit").enabled);
		// Music toggles both the setting and the music source's mute; a second press unmutes.
		Run("Music");
		Assert.True(game.settings.muteMusic && game.music.mute);
		Run("Music", "Sfx");
		Assert.True(!game.music.mute && game.settings.muteFX);
		Run("LeftHanded");
		Assert.True(!game.settings.rightHanded && !Get<UISprite>("RightHandedLit").enabled);

		// Sensitivity stays within 0 to 10: Up at 10 and Down at 0 change nothing, and Up from 0
		// gives 1.
		game.settings.sensitivity = 10;
		Run("SensitivityUp");
		Assert.Equal(10, game.settings.sensitivity);
		game.settings.sensitivity = 0;
		Run("SensitivityDown");
		Assert.Equal(0, game.settings.sensitivity);
		Run("SensitivityUp");
		Assert.Equal(1, game.settings.sensitivity);

		// The controls follow the settings at the game's start.
		game.levelsUnlocked[0][1] = 1;
		Run("key Escape 1", "SelectTruck", "Level01");
		// Left-handed places the pedals at negative x. Dragging the wheel by -45 brings the
		// heading offset near -0.5, and right-handed in the pause settings moves the pedals to
		// positive x.
		Assert.True(Shown("SteeringWheel") && !Shown("TurnButtons"));
		Assert.True(At("Pedals").localPosition.x < 0);
		Run("drag SteeringWheel -45", "wait 120");
		Assert.InRange(TouchSteering.instance.headingPointOffset.x, -0.55f, -0.45f);
		Run("Pause", "PauseSettings", "RightHanded");
		Assert.True(At("Pedals").localPosition.x > 0);
	}

	[Fact]
	public void ShopAndModesSellThroughTheStore()
	{
		FirstScreen();
		foreach (GameManager.GameModes mode in new[] { GameManager.GameModes.fun, GameManager.GameModes.kids, GameManager.GameModes.baby })
			PlayerPrefsX.SetBool("Mode" + mode, false);
		game.removeAds = false;
		PlayerPrefsX.SetBool("FirstSteering", true);

		// Unpaid: nothing changes.
		Run("Shop", "BuyModeFun");
		Assert.Contains("Fun Mode", NativeDevice.openDialog);
		Run("yes", "BuyRemoveAds");
		Assert.False(game.IsModeUnlocked(GameManager.GameModes.fun) || game.removeAds);
		Run("ShopBack", "SelectTruck", "Modes", "kids");
		Assert.Contains("Kids Mode", NativeDevice.openDialog);
		Run("yes");
		Assert.False(game.IsModeUnlocked(GameManager.GameModes.kids));
		Assert.True(Shown("ChooseMode"));

		// Paid by the test's own call: each product's effect.
		Billing.MarkPaid("mode_kids");
		// Once paid, the kids button completes the purchase; pressed again it opens the levels in
		// kids mode.
		Run("kids", "yes");
		Assert.True(game.IsModeUnlocked(GameManager.GameModes.kids));
		Run("kids");
		Assert.True(Shown("Levels"));
		Assert.Equal(GameManager.GameModes.kids, game.selectedMode);

		// mode_all unlocks every mode and every level of every car, starting from car 0's single
		// open level.
		game.levelsUnlocked[0] = new[] { 1, 0, 0 };
		Billing.MarkPaid("mode_all");
		Run("key Escape 1", "key Escape 1", "Shop", "BuyModeAll", "yes");
		Assert.True(game.IsModeUnlocked(GameManager.GameModes.fun) && game.IsModeUnlocked(GameManager.GameModes.baby));
		Assert.True(game.levelsUnlocked.All(car => car.All(level => level == 1)));

		// A protection purchase adds 5, taking 1 to 6, and saves the count under the selected
		// mode's PlayerPrefs key.
		game.crashProtectionsFromMode = 1;
		Billing.MarkPaid("protection");
		Run("BuyProtection", "yes");
		Assert.Equal(6, game.crashProtectionsFromMode);
		Assert.Equal(6, PlayerPrefs.GetInt("ProtectionFromMode" + game.selectedMode));

		// Restore hands back each paid product.
		PlayerPrefsX.SetBool("Modefun", false);
		game.removeAds = false;
		Run("Restore");
		Assert.True(game.IsModeUnlocked(GameManager.GameModes.fun) && game.removeAds);
	}

	[Fact]
	public void ShopControllerMapsStoreIdsToProducts()
	{
		FirstScreen();
		game.removeAds = false;
		// ConsumeProduct applies a product by store id with no dialog; unlock_level opens all
		// three levels of car 1.
		ShopController.instance.ConsumeProduct("removeAds");
		Assert.True(game.removeAds);
		PlayerPrefsX.SetBool("Modebaby", false);
		ShopController.instance.ConsumeProduct("mode_baby");
		Assert.True(game.IsModeUnlocked(GameManager.GameModes.baby));
		game.levelsUnlocked[1] = new[] { 1, 0, 0 };
		ShopController.instance.ConsumeProduct("unlock_level");
		Assert.Equal(new[] { 1, 1, 1 }, game.levelsUnlocked[1]);
	}

	[Fact]
	public void AdsShowWhereAskedAndVideosAreNotAvailable()
	{
		game.removeAds = false;
		FirstScreen();
		Run("SelectTruck");
		// With ads on, opening the truck's levels logs a banner ad and then a main menu ad; with
		// removeAds set, no ad call is logged.
		Assert.Equal(new[] { "Ad: Banner", "Ad: MainMenu" }, Host.Log.Where(l => l.StartsWith("Ad:")));

		// With no video available, closing the notice shows the UnlockLevel panel, which Escape
		// closes.
		Run("WatchVideo");
		Assert.True(Shown("AdNotAvailable"));
		Run("VideoClose");
		Assert.True(!Shown("AdNotAvailable") && Shown("UnlockLevel"));
		Run("key Escape 1");
		Assert.True(!Shown("UnlockLevel") && Shown("Levels"));

		game.removeAds = true;
		FirstScreen();
		Run("SelectTruck");
		Assert.DoesNotContain(Host.Log, l => l.StartsWith("Ad:"));
	}

	[Fact]
	public void MoreGamesOpensAndCloses()
	{
		FirstScreen();
		Run("MoreGames");
		Assert.True(Shown("MoreGamesPanel"));
		// Escape closes the more-games panel without quitting; only the second Escape quits.
		Run("key Escape 1");
		Assert.False(Shown("MoreGamesPanel"));
		Assert.False(Host.QuitRequested);
		Run("key Escape 1");
		Assert.True(Host.QuitRequested);
	}

	[Fact]
	public void NativeMessagesCompleteOnTheDevicesAnswer()
	{
		// Each popup, Android and iOS, opens a device dialog containing its title; answering yes
		// fires complete, and afterwards the popup compares equal to null.
		foreach (Func<MNPopup> create in new Func<MNPopup>[] { () => MNAndroidMessage.Create("Android", "Hello"), () => MNIOSMessage.Create("iOS", "Hello") })
		{
			MNPopup popup = create();
			bool completed = false;
			popup.addEventListener("complete", e => completed = true);
			Assert.Contains(popup.title, NativeDevice.openDialog);
			Run("yes");
			Assert.True(completed);
			Assert.True(popup == null);
		}
	}
}
