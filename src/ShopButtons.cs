/*
 * Starts a store purchase of this button's product and passes a successful purchase to
 * ShopController. removeAds and unlockLevel go straight to the purchase. Every other item first
 * shows a native confirmation dialog, and a YES answer starts the same purchase.
 */
using UnityEngine;

public class ShopButtons : MonoBehaviour {
	public PluginsConfiguration.ShopItems product; // Defined at the Inspector

	void OnPress (bool pressed)
	{
		if(pressed){
			if(product != PluginsConfiguration.ShopItems.removeAds && product != PluginsConfiguration.ShopItems.unlockLevel){ // Paid products - must be purchased
				MobileNativeDialog dialog = new MobileNativeDialog(
				                                                   PluginsConfiguration.shopProductsTitle[product],
				                                                   PluginsConfiguration.shopProductsDescription[product]);
				dialog.addEventListener("complete", OnDialogClose);
			}else{ // Unlimited availability - no confirmation dialog needed
				BuyProduct();
			}
		}
	}
	
	private void OnDialogClose(CEvent e) {
		e.dispatcher.removeEventListener("complete", OnDialogClose);
		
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
	
	private void BuyProduct(){
		// The store id is looked up in shopProductsAndroid using the item as the key.
		Billing.Purchase(PluginsConfiguration.shopProductsAndroid[product], OnPurchaseCompleted);
	}

	private void OnPurchaseCompleted(bool succeded, string product){
		if(succeded) {
			// The product string from the callback is passed on, not the field. Inside this method
			// the parameter hides the field of the same name.
			SingletonBehaviour<ShopController>.instance.ConsumeProduct(product);
		}
	}

}
