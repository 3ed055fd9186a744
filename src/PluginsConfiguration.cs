/*
 * Static configuration read by the rest of the game: in-app purchase product ids, purchase dialog
 * text, leaderboard ids and SDK keys, all held in static fields with no methods. The ShopItems
 * enum keys four parallel dictionaries that give each shop item its description, its dialog title,
 * its iOS store id and its Android store id. Every value is fixed when the type is first touched,
 * because static field initializers run once, in declaration order.
 */
using UnityEngine;
using System.Collections.Generic;

public class PluginsConfiguration
{
    /// <summary>
    /// Members take implicit values 0 to 6 in declaration order, so inserting or reordering members
    /// changes their numeric values. A new member needs an entry in all four shop dictionaries
    /// below, or an indexer lookup for it throws KeyNotFoundException.
    /// </summary>
    public enum ShopItems
    {
        modeBaby,
        modeFun,
        modeKids,
		removeAds,
        protection,
        unlockLevel,
		modeAll
    }

	public static readonly string	googleIAPKey				= string.Empty;
		
	/// <summary>
	/// Appended to every iOS product id but to no Android id. Although this field is writable,
	/// shopProductsIOS concatenates it only once, during static initialization. Assigning a new
	/// value later leaves the dictionary unchanged. For example, modeFun always maps to "mode_fun"
	/// followed by the value read at startup.
	/// </summary>
	public static string			prefixIAP					= "_090215";
	/// <summary>
	/// Body text for each item's purchase dialog, with one entry for each of the seven ShopItems
	/// members. A duplicate key in any of these collection initializers throws ArgumentException
	/// while the type initializes, which makes the whole class unusable.
	/// </summary>
	public static readonly Dictionary<ShopItems, string> shopProductsDescription = new Dictionary<ShopItems, string>()
	{
		{ ShopItems.modeBaby,			"Crash all you want! In this game mode, you are invincible! Plus, you get all ADS removed!"},
		{ ShopItems.modeFun,			"Get more time, plus 15 crash and game over protections! Plus, you get all ADS removed."},
		{ ShopItems.modeKids,			"Get 20 Crash Protections and more time! Plus, you get all ADS removed!"},
		{ ShopItems.modeAll,			"Unlock INVINCIBLE, KIDS, & FUN game modes. Plus, you get all ADS removed!"},
		{ ShopItems.removeAds,     		"Remove ADS"},
		{ ShopItems.protection,        	"Get a pack of 5 Crash Protections, so you can drive a bit crazier and not worry about crashing!"},
		{ ShopItems.unlockLevel,      	"Unlock all levels and remove ADS!"},
	};

	/// <summary>
	/// iOS store ids are built from a base name plus prefixIAP. This works only because prefixIAP
	/// is declared above and so is initialized first.
	/// </summary>
	public static readonly Dictionary<ShopItems, string> shopProductsIOS = new Dictionary<ShopItems, string>()
	{
		{ ShopItems.modeBaby,			"invincible_mode" + prefixIAP },
		{ ShopItems.modeFun,			"mode_fun" + prefixIAP },
		{ ShopItems.modeKids,			"mode_kids" + prefixIAP },
		{ ShopItems.modeAll,			"all_mode" + prefixIAP },		
		{ ShopItems.removeAds,     		"remove_ads" + prefixIAP },
		{ ShopItems.protection,        	"crash_protection" + prefixIAP },
		{ ShopItems.unlockLevel,      	"unlock_levels" + prefixIAP },
	};
	
	/// <summary>
	/// Question shown as the dialog heading. It pairs with shopProductsDescription through the same
	/// ShopItems key.
	/// </summary>
	public static readonly Dictionary<ShopItems, string> shopProductsTitle = new Dictionary<ShopItems, string>()
    {
		{ ShopItems.modeBaby,			"Do you want to unlock Invincible Mode?"},
		{ ShopItems.modeFun,			"Do you want to unlock Fun Mode?"},
		{ ShopItems.modeKids,			"Do you want to unlock Kids Mode?"},
		{ ShopItems.modeAll,			"Do you want to unlock Ultimate Mode?"},
		{ ShopItems.removeAds,     		"Do you want to remove ads?"},
		{ ShopItems.protection,        	"Do you want to purchase Crash Protection?"},
		{ ShopItems.unlockLevel,      	"Do you want to UNLOCK ALL LEVELS?"},
	};	

	/// <summary>
	/// Android store ids are used as written, with no suffix, so they differ from their iOS
	/// counterparts. For example, modeBaby maps to "mode_baby" here but to "invincible_mode" plus
	/// the prefix on iOS.
	/// </summary>
	public static readonly Dictionary<ShopItems, string> shopProductsAndroid = new Dictionary<ShopItems, string>()
    {
		{ ShopItems.modeBaby,			"mode_baby"},
		{ ShopItems.modeFun,			"mode_fun"},
		{ ShopItems.modeKids,			"mode_kids"},
		{ ShopItems.modeAll,			"mode_all"},
		{ ShopItems.removeAds,     		"removeAds"},
		{ ShopItems.protection,        	"protection"},
		{ ShopItems.unlockLevel,      	"unlock_level"},
	};	
	
	/// <summary>
	/// SDK credentials follow, split by platform where the service needs separate iOS and Android
	/// values.
	/// </summary>
	public static readonly string flurryIOSKey = "YOUR_FLURRY_IOS_KEY";
    public static readonly string flurryAndroidKey = "YOUR_FLURRY_ANDROID_KEY";
      
    public static readonly string chartboostIOSId = "YOUR_CHARTBOOST_IOS_APP_ID";
    public static readonly string chartboostIOSSiganture = "YOUR_CHARTBOOST_IOS_APP_SIGNATURE";
    public static readonly string chartboostAndroidId = "YOUR_CHARTBOOST_ANDROID_APP_ID";
    public static readonly string chartboostAndroidSignature = "YOUR_CHARTBOOST_ANDROID_APP_SIGNATURE";

    public static readonly string tapJoyIOSId = "YOUR_TAPJOY_IOS_APP_ID";
    public static readonly string tapJoyIOSSecret = "YOUR_TAPJOY_IOS_SECRET";
    public static readonly string tapJoyAndroidId = "YOUR_TAPJOY_ANDROID_APP_ID";
    public static readonly string tapJoyAndroidSecret = "YOUR_TAPJOY_ANDROID_SECRET";

    public static readonly string vungleIOSId = "YOUR_VUNGLE_IOS_APP_ID";
    public static readonly string vungleAndroidId = "YOUR_VUNGLE_ANDROID_APP_ID";

    public static readonly string nextpeerIOSKey = "YOUR_NEXTPEER_IOS_KEY";
    public static readonly string nextpeerAndroidKey = "YOUR_NEXTPEER_ANDROID_KEY";

    public static readonly string adMobPublisherId = "YOUR_ADMOB_PUBLISHER_ID";
    public static readonly string adMobAndroidUnitId = "YOUR_ADMOB_ANDROID_UNIT_ID";
    public static readonly string adMobIOSUnitId = "YOUR_ADMOB_IOS_UNIT_ID";			
		
    public static readonly string adColonyAppVersion = "1.0";
	public static readonly string adColonyAndroidAppId = "YOUR_ADCOLONY_ANDROID_APP_ID";
	public static readonly string adColonyAndroidZoneId = "YOUR_ADCOLONY_ANDROID_ZONE_ID";
	public static readonly string adColonyIOSAppId = "YOUR_ADCOLONY_IOS_APP_ID";
	public static readonly string adColonyIOSZoneId = "YOUR_ADCOLONY_IOS_ZONE_ID";

    public static readonly string everyplayRedirectURI = "https://m.everyplay.com/auth";
    public static readonly string everyplayClientId = "YOUR_EVERYPLAY_CLIENT_ID";
    public static readonly string everyplaySecret = "YOUR_EVERYPLAY_CLIENT_SECRET";

    /// <summary>
    /// Leaderboard ids for four GameManager.GameModes values. A mode without an entry throws
    /// KeyNotFoundException on indexer lookup.
    /// </summary>
    public static readonly Dictionary<GameManager.GameModes, string> googlePlayLeaderboards = new Dictionary<GameManager.GameModes, string>()
    {
		{ GameManager.GameModes.normal, 			"normal" },
		{ GameManager.GameModes.fun,				"fun" },
		{ GameManager.GameModes.kids,				"kids" },
		{ GameManager.GameModes.baby,				"baby" },
    };

    /// <summary>
    /// Uses the same ids as googlePlayLeaderboards, so both services must define leaderboards under
    /// these exact names.
    /// </summary>
    public static readonly Dictionary<GameManager.GameModes, string> gameCenterLeaderboards = new Dictionary<GameManager.GameModes, string>()
    {
		{ GameManager.GameModes.normal, 			"normal" },
		{ GameManager.GameModes.fun,				"fun" },
		{ GameManager.GameModes.kids,				"kids" },
		{ GameManager.GameModes.baby,				"baby" },
    };

}
