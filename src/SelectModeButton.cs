/*
 * Selects a game mode when it is unlocked, and otherwise offers to buy it. A locked mode is mapped
 * to a shop item, and a native dialog asks the player to confirm. On YES, BuyProduct repeats the
 * same mapping to start the purchase, and a successful purchase unlocks the mode through
 * GameManager.
 */
using UnityEngine;

public class SelectModeButton : MonoBehaviour {
	public GameManager.GameModes mode;

	void OnPress (bool pressed)
	{
		if(pressed){
			if(!SingletonBehaviour<GameManager>.instance.settings.muteFX) GetComponent<UIPlaySound>().Play();
			if(SingletonBehaviour<GameManager>.instance.IsModeUnlocked(mode)){
				SingletonBehaviour<GameManager>.instance.selectedMode = mode;
				SingletonBehaviour<GUIController>.instance.EnterLevels();
			}else{
				// Any mode other than fun, kids and baby leaves this null, so pressing such a mode
				// while it is locked does nothing.
				PluginsConfiguration.ShopItems? productToBuy = null;
				switch(mode){
				case GameManager.GameModes.fun:
					productToBuy = PluginsConfiguration.ShopItems.modeFun;
					break;
				case GameManager.GameModes.kids: 
					productToBuy = PluginsConfiguration.ShopItems.modeKids;
					break;
				case GameManager.GameModes.baby: 
					productToBuy = PluginsConfiguration.ShopItems.modeBaby;
					break;
				}
				if(productToBuy.HasValue){
					MobileNativeDialog dialog = new MobileNativeDialog(
					                                                   PluginsConfiguration.shopProductsTitle[productToBuy.Value],
					                                                   PluginsConfiguration.shopProductsDescription[productToBuy.Value]);
					dialog.addEventListener("complete", OnDialogClose);
				}
			}
		}
	}
	
	private void OnDialogClose(CEvent e) {
		// The listener is removed before acting, so this handler runs once per dialog.
		e.dispatcher.removeEventListener("complete", OnDialogClose);
		
		// The result arrives as a boxed int and is cast through int to the enum. Results other
		// than YES and NO are ignored.
		MNDialogResult result = (MNDialogResult)(int)e.data;
		switch(result) {
		case MNDialogResult.YES: 
			BuyProduct();
			break;
		case MNDialogResult.NO: 
			Debug.Log("Nobuttonpressed");
			break;
		}
	}

	/// <summary>
	/// Resolves the same product mapping as OnPress and buys that product from the store.
	/// </summary>
	private void BuyProduct(){
		PluginsConfiguration.ShopItems? product = null;
		switch(mode){
		case GameManager.GameModes.fun:
			product = PluginsConfiguration.ShopItems.modeFun;
			break;
		case GameManager.GameModes.kids: 
			product = PluginsConfiguration.ShopItems.modeKids;
			break;
		case GameManager.GameModes.baby: 
			product = PluginsConfiguration.ShopItems.modeBaby;
			break;
		}
		if(product.HasValue) Billing.Purchase(PluginsConfiguration.shopProductsAndroid[product.Value], OnModePurchaseSucceded);
	}

	private void OnModePurchaseSucceded(bool succeded, string product){
		// A failed purchase leaves the mode locked. The product string passed back is not checked
		// against the mode.
		if(succeded) SingletonBehaviour<GameManager>.instance.UnlockMode(mode);
	}
}
