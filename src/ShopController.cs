/*
 * Turns purchased or restored store products into game rewards. A restored product id is looked up
 * in the Android product table to find its shop item. That item's case then grants modes, ad
 * removal, level unlocks or crash protections through GameManager.
 */
using System.Linq;
using UnityEngine;

public class ShopController : SingletonBehaviour<ShopController> {
	public int levelToUnlock = -1;

	void Awake() {
	}

	void Start() {
	}

	public void RestorePurchases() {
		Billing.RestorePurchases(RestorePurchasesCompleted);
	}

	void RestorePurchasesCompleted(string productId) {
		ConsumeProduct(productId);
	}

	public void ConsumeProduct(string productId) {
		// Takes the first ShopItems key whose Android product id matches. If none matches,
		// FirstOrDefault gives the enum's zero value, which then goes through the switch like any
		// other item.
		ConsumeProduct(
				PluginsConfiguration.shopProductsAndroid.Where(item => item.Value == productId).Select(a => a.Key).FirstOrDefault());
	}

	public void ConsumeProduct(PluginsConfiguration.ShopItems shopItem) {
		switch (shopItem) {
			case PluginsConfiguration.ShopItems.modeBaby:
				SingletonBehaviour<GameManager>.instance.removeAds = true;
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.baby);
				break;
			case PluginsConfiguration.ShopItems.modeFun:
				SingletonBehaviour<GameManager>.instance.removeAds = true;
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.fun);
				break;
			case PluginsConfiguration.ShopItems.modeKids:
				SingletonBehaviour<GameManager>.instance.removeAds = true;
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.kids);
				break;
			// This is the only mode item that also unlocks all levels.
			case PluginsConfiguration.ShopItems.modeAll:
				SingletonBehaviour<GameManager>.instance.removeAds = true;
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.baby);
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.kids);
				SingletonBehaviour<GameManager>.instance.UnlockMode(GameManager.GameModes.fun);
				SingletonBehaviour<GameManager>.instance.UnlockAllLevels();
				break;
			case PluginsConfiguration.ShopItems.removeAds:
				SingletonBehaviour<GameManager>.instance.removeAds = true;
				break;
			case PluginsConfiguration.ShopItems.protection:
				// Each purchase adds 5, so 2 protections become 7. The count is saved under a key
				// built from the selected mode, which keeps a separate count for each mode.
				SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode += 5;
				PlayerPrefs.SetInt("ProtectionFromMode" + SingletonBehaviour<GameManager>.instance.selectedMode, SingletonBehaviour<GameManager>.instance.crashProtectionsFromMode);
				// A purchase made during a game closes the buy-protections screen and offers the
				// continue option at once.
				if (SingletonBehaviour<GameManager>.instance.inGame) {
					SingletonBehaviour<GUIController>.instance.CloseBuyProtections();
					SingletonBehaviour<GUIController>.instance.ShowContinue();
				}
				break;
			case PluginsConfiguration.ShopItems.unlockLevel:
				UnlockLevel();
				break;
		}
	}

	void UnlockLevel() {
		SingletonBehaviour<GameManager>.instance.UnlockAllLevels();
	}
}
