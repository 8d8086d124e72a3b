/*
 * Starts and keeps alive one persistent object that connects the game to in-app purchases,
 * leaderboards and achievements, ads, cross-promotion content, local notifications and analytics,
 * all through the static bridge. Awake registers products and billing listeners and loads the
 * store, then Start starts the ad and promotion services and loads the main menu scene. Purchases
 * go through a chain: a completed transaction leads to a consume request, and the consume callback
 * grants the pack through the coins purchases manager. Game state, such as flags, saved times,
 * menus and managers, is read from and written to the shared SingletonManager instance. The static
 * totalTime is shared by the timed ad loop in Update and the promotion fallbacks, which reset it
 * whenever they show an ad.
 */
using UnityEngine;

public class AppEventHandler : MonoBehaviour {
    //IAPs ids
    public const string DoubleCoinsId  = "com.alletro.stunttruck.doublecoins";
    public const string StackOfCoinsId = "com.alletro.stunttruck.stackofcoins";
    public const string PileOfCoinsId  = "com.alletro.stunttruck.pileofcoins";
    public const string VaultOfCoinsId = "com.alletro.stunttruck.vaultofcoins";
    public const string BunchOfNutsId  = "com.alletro.stunttruck.bunchofnuts";
    public const string HeapOfNutsId   = "com.alletro.stunttruck.heapofnuts";
    public const string CrateOfNutsId  = "com.alletro.stunttruck.crateofnuts";

    //Playhaven
    private const string PlayhavenAppToken  = "YOUR_PLAYHAVEN_APP_TOKEN";
    private const string PlayhavenAppSecret = "YOUR_PLAYHAVEN_APP_SECRET";

    /// <summary>
    /// Both arrays are read together by index when notifications are scheduled, so they must keep
    /// the same length; each now has seven entries.
    /// </summary>
    private readonly int[] NotificationsTime = {172800, 432000, 604800, 1296000, 2074000, 2592000, 5184000};
    private readonly string[] NotificationsText = {"This is crazy! What is going on?", 
        "What?! Someone just beat your high score!",
        "WOOOW! There is some heavy competition, Can you handle it?!", 
        "OMG! How did you do that?! Show me your skills!", 
        "How is this possible?! Check out!", 
        "Hey! Its time to play!", 
        "OMG?! Someone just beat your high score!"};

    /// <summary>
    /// Must be assigned in the inspector and carry a bridge component, because Awake reads that
    /// component and later code depends on it.
    /// </summary>
    public GameObject GA_GameObject;
    /// <summary>
    /// Seconds of menu time that Update counts before it shows an interstitial ad.
    /// </summary>
    public float TimeBetweenAds = 45f;
    
    /// <summary>
    /// Caps how many times InitAndroid starts sign-in while the player is not yet signed in.
    /// </summary>
    private int maxConnectionAttemps = 3;

    public static string gameName = "Stunt Monster Truck Racing";

    public static readonly string[] LeaderboardIds = {"YOUR_LEADERBOARD_ID_1", "YOUR_LEADERBOARD_ID_2", "YOUR_LEADERBOARD_ID_3", "YOUR_LEADERBOARD_ID_4",
        "YOUR_LEADERBOARD_ID_5", "YOUR_LEADERBOARD_ID_6", "YOUR_LEADERBOARD_ID_7", "YOUR_LEADERBOARD_ID_8", 
        "YOUR_LEADERBOARD_ID_9", "YOUR_LEADERBOARD_ID_10"};

    public static readonly string[] Achievements = {"achievement_out_of_fuel", "achievement_survivor", 
        "achievement_the_stars_collector", "achievement_the_coins_collector", "achievement_the_nuts_collector"};

    public static int GamesBetweenAds = 2;
    /// <summary>
    /// Seconds counted toward the next timed interstitial; Update adds to it, and every path that
    /// shows an ad resets it to zero.
    /// </summary>
    public static float totalTime = 0f;

    /// <summary>
    /// Set in Awake and read by OnEnable, Update and the pause and promotion code, so those calls
    /// do nothing mobile-only on other platforms.
    /// </summary>
    public static bool isiOSorAndroid = false;

    /// <summary>
    /// Unity runs Awake before OnEnable on the same object, so the platform flag is already set
    /// when OnEnable subscribes.
    /// </summary>
    private void Awake () {
        Application.targetFrameRate = 60;
        InitAndroid();
        InitiOS();
        isiOSorAndroid = (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer);

        #region load store
        // Each product must be added before loadStore so that the store knows every identifier
        // that the purchase and consume handlers later switch on.
        AlleTro.Bridge.addProduct(DoubleCoinsId);
        AlleTro.Bridge.addProduct(StackOfCoinsId);
        AlleTro.Bridge.addProduct(PileOfCoinsId);
        AlleTro.Bridge.addProduct(VaultOfCoinsId);
        AlleTro.Bridge.addProduct(BunchOfNutsId);
        AlleTro.Bridge.addProduct(HeapOfNutsId);
        AlleTro.Bridge.addProduct(CrateOfNutsId);

        AlleTro.Bridge.addEventListener("ON_PRODUCT_PURCHASED");
        AlleTro.Bridge.addEventListener("ON_PRODUCT_CONSUMED");

        // The handlers are attached before SubscribeInAppPurchases and loadStore, so no callback
        // from the store is missed.
        AlleTro.Bridge.OnProductConsumed += OnProductConsumed;
        AlleTro.Bridge.OnTransactionComplete += OnTransactionComplete;
        AlleTro.Bridge.OnRestoreComplete += OnRestoreComplete;

        AlleTro.Bridge.SubscribeInAppPurchases();

        AlleTro.Bridge.addEventListener("ON_BILLING_SETUP_FINISHED");
        AlleTro.Bridge.OnBillingConnected += OnBillingConnected;

        AlleTro.Bridge.loadStore();
        #endregion
        
        // The object outlives the scene change in Start, which keeps its event handlers and its
        // Update loop alive in every scene.
        DontDestroyOnLoad(gameObject);
        
        // Start reads GABridge from the singleton, so it has to be stored here, and its object is
        // also kept across scene loads.
        SingletonManager.Instance.GABridge = GA_GameObject.GetComponent<AlleTro.Bridge>();
        DontDestroyOnLoad(GA_GameObject);
    }

    private void Start () 
    {
        // Runs after every Awake, so GABridge has already been set.
        SingletonManager.Instance.GABridge.startSessionGoogleAnalytics();

        if (isiOSorAndroid)
        {
            // Clears any notifications and badge count left from an earlier session before new
            // ones are scheduled on pause or quit.
            AlleTro.Bridge.RequestNotificationPermissions();
            AlleTro.Bridge.CancelAllLocalNotifications();
            AlleTro.Bridge.ApplicationIconBadgeNumber(0);

            AlleTro.Bridge.startHeyzapAds("YOUR_HEYZAP_PUBLISHER_ID", "FLAG_NO_OPTIONS");
            AlleTro.Bridge.setDisplayListenerHeyzapAds("InterstitialAdDisplayListener");
            AlleTro.Bridge.setDisplayListenerHeyzapAds("IncentivizedAdDisplayListener");

            // Two listener names are registered with the ad service, and each has its own
            // delegate, so interstitial and rewarded ad events reach different handlers.
            AlleTro.Bridge.InterstitialAdDisplayListenerDelegate += InterstitialAdDisplayListener;
            AlleTro.Bridge.IncentivizedAdDisplayListenerDelegate += IncentivizedAdDisplayListener;

            AlleTro.Bridge.initPlayhaven(PlayhavenAppToken, PlayhavenAppSecret);
            AlleTro.Bridge.requestAppOpenPlayhaven();
            // The result comes back through badgeCountRequestSucceededEvent, which OnEnable
            // subscribed earlier.
            AlleTro.Bridge.getContentBadgeNumberPlayhaven("more_games");
        }
        
        ShowPromotion();
        
        // Replaces the startup scene; this object stays loaded because Awake marked it not to be
        // destroyed.
        Application.LoadLevel("MainMenu");
    }

    /// <summary>
    /// Runs on every platform, not only Android, because Awake calls it without checking the
    /// platform flag.
    /// </summary>
    private void InitAndroid()
    {
        AlleTro.Bridge.EnableImmersiveMode();
        AlleTro.Bridge.addEventListener("GAME_CENTER_PLAYER_AUTHENTICATED");
        AlleTro.Bridge.OnGameCenterAuth += OnGameCenterAuth;

        AlleTro.Bridge.addEventListener("PLAYER_DISCONNECTED");
        AlleTro.Bridge.OnPlayerDisconnected += OnPlayerDisconnected;

        // If a player is already connected, the sign-in handler runs at once, so achievements and
        // scores are sent without waiting for an event.
        if (AlleTro.Bridge.IsPlayerConnected)
        {
            OnGameCenterAuth(true);
        }

        // With maxConnectionAttemps at 3, sign-in starts when the saved counter is 0, 1 or 2; at 3
        // it is skipped unless GameCenterAuth is already true, and then it still starts and the
        // counter keeps growing.
        if (SingletonManager.Instance.GameCenterAuth || SingletonManager.Instance.PlayerConnectionAttemps < maxConnectionAttemps)
        {
            SingletonManager.Instance.PlayerConnectionAttemps += 1;
            AlleTro.Bridge.initGameCenterManager();
        }
    }

    private void InitiOS()
    {
    }
    
    /// <summary>
    /// The subscriptions here are balanced by OnDisable, which removes the same four handlers under
    /// the same platform check.
    /// </summary>
    private void OnEnable()
    {
        if (isiOSorAndroid)
        {
            AlleTro.Bridge.badgeCountRequestSucceededEventPlayhaven += badgeCountRequestSucceededEvent;
            AlleTro.Bridge.badgeCountRequestFailedEventPlayhaven += badgeCountRequestFailedEvent;

            AlleTro.Bridge.contentRequestFailedEventPlayhaven += contentRequestFailedEvent;
            AlleTro.Bridge.contentDismissedEventPlayhaven += contentDismissedEvent;

            AlleTro.Bridge.SubscribeDelegatesPlayhaven();
        }
    }

    private void OnDisable()
    {
        if (isiOSorAndroid)
        {
            AlleTro.Bridge.badgeCountRequestSucceededEventPlayhaven -= badgeCountRequestSucceededEvent;
            AlleTro.Bridge.badgeCountRequestFailedEventPlayhaven -= badgeCountRequestFailedEvent;

            AlleTro.Bridge.contentRequestFailedEventPlayhaven -= contentRequestFailedEvent;
            AlleTro.Bridge.contentDismissedEventPlayhaven -= contentDismissedEvent;

            AlleTro.Bridge.UnsubscribeDelegatesPlayhaven();
        }
    }

    /// <summary>
    /// Saves on quit; OnApplicationPause saves as well, because mobile apps are often paused and
    /// never get a quit callback.
    /// </summary>
    private void OnApplicationQuit()
    {
        SingletonManager.Instance.SaveData();
    }

    private void OnApplicationPause(bool paused)
    {
        // When going to the background, the game saves progress, schedules the reminder
        // notifications and opens the pause menu during play.
        if (paused)
        {
            SingletonManager.Instance.SaveData();

            if (isiOSorAndroid)
            {
                // Each delay is paired with the text at the same index.
                for (int i = 0; i < NotificationsTime.Length; i++)
                {
                    AlleTro.Bridge.ScheduleNotification(NotificationsTime[i], NotificationsText[i], true, 1);
                }
            }

            // The pause menu opens only when a gameplay UI exists and none of the score, shop,
            // pause or continue screens is already showing.
            if (SingletonManager.Instance.guiController != null && 
                !SingletonManager.Instance.guiController.scoreMenuRoot.activeSelf &&
                !SingletonManager.Instance.guiController.shopMenuRoot.activeSelf &&
                !SingletonManager.Instance.guiController.pauseMenuRoot.activeSelf &&
                !SingletonManager.Instance.guiController.continueGameRoot.activeSelf)
            {
                SingletonManager.Instance.guiController.EnablePauseMenu_Button();
            }
        }
        else
        {
            // When the app returns, reminders scheduled on pause are cancelled, the badge is
            // cleared and the app-open promotion is requested again.
            if (isiOSorAndroid)
            {
                AlleTro.Bridge.CancelAllLocalNotifications();
                AlleTro.Bridge.ApplicationIconBadgeNumber(0);
                AlleTro.Bridge.requestAppOpenPlayhaven();
            }
        }
    }

    /// <summary>
    /// Clears the saved sign-in flag so that the next launch counts connection attempts again in
    /// InitAndroid.
    /// </summary>
    private void OnPlayerDisconnected()
    {
        SingletonManager.Instance.GameCenterAuth = false;
        SingletonManager.Instance.SaveData();
    }
    
    //
    // Promotion
    //
    private void ShowPromotion()
    {
        // Requests the "cross" placement; if no content comes, contentRequestFailedEvent or
        // contentDismissedEvent falls back to an interstitial ad.
        if (isiOSorAndroid)
            AlleTro.Bridge.sendContentRequestPlayhaven("cross", false);
    }

    /// <summary>
    /// A failed "cross" or "more_games" request falls back to an interstitial only once the player
    /// has played, and then totalTime is reset so the timed ad does not follow right after. Every
    /// other case, including a first session, only clears ShowingMoreGames.
    /// </summary>
    private void contentRequestFailedEvent(string placement, string error)
    {
        if (placement == "cross" && SingletonManager.Instance.PlayerHasPlayed) {
            AlleTro.Bridge.showHZInterstitialAd("main-menu");
            totalTime = 0f;
        } else if (placement == "more_games" && SingletonManager.Instance.PlayerHasPlayed) {
            AlleTro.Bridge.showHZInterstitialAd("main-menu");
            SingletonManager.Instance.ShowingMoreGames = false;
            totalTime = 0f;
        } else {
            SingletonManager.Instance.ShowingMoreGames = false;
        }
    }
    
    /// <summary>
    /// Works like contentRequestFailedEvent, but the fallback ad is shown only when the dismissal
    /// reason is "NoContentTriggeredDismiss"; any other dismissal just clears ShowingMoreGames.
    /// </summary>
    private void contentDismissedEvent(string placement, string dismissType)
    {
        if (placement == "cross" && dismissType == "NoContentTriggeredDismiss" && SingletonManager.Instance.PlayerHasPlayed) {
            AlleTro.Bridge.showHZInterstitialAd("main-menu");
            totalTime = 0f;
        } else if (placement == "more_games" && dismissType == "NoContentTriggeredDismiss" && SingletonManager.Instance.PlayerHasPlayed) {
            AlleTro.Bridge.showHZInterstitialAd("main-menu");
            SingletonManager.Instance.ShowingMoreGames = false;
            totalTime = 0f;
        } else {
            SingletonManager.Instance.ShowingMoreGames = false;
        }
    }

    /// <summary>
    /// Stores the count first, then refreshes whichever of the main menu and upgrade screens exists
    /// in the loaded scene; Unity's null check on each skips a screen that is not there.
    /// </summary>
    private void badgeCountRequestSucceededEvent(int badgeCount)
    {
        SingletonManager.Instance.Badge = badgeCount;
        
        if (SingletonManager.Instance.mainMenu)
            SingletonManager.Instance.mainMenu.UpdateBadge();
        if (SingletonManager.Instance.upgradeManager)
            SingletonManager.Instance.upgradeManager.UpdateBadge();
    }

    private void badgeCountRequestFailedEvent(string error)
    {
    }


    /// <summary>
    /// Called every frame
    /// </summary>
    private void Update()
    {
        // Timed ads pause while the more-games content is showing and count only on the three menu
        // scenes, so gameplay time never adds to totalTime.
        if (isiOSorAndroid && !SingletonManager.Instance.ShowingMoreGames)
        {
            if (Application.loadedLevelName == "MainMenu" || 
                Application.loadedLevelName == "SelectLevel" ||
                Application.loadedLevelName == "CarUpgrades") 
            { 
                // Interstitial Ads
                totalTime += Time.deltaTime;
                // The ad also waits until the main menu panel is active. For example, at 60 frames
                // per second deltaTime is about 0.0167, so 45 seconds take about 2700 frames; if
                // the panel is hidden, totalTime keeps growing and the ad shows as soon as the
                // panel is visible.
                if (totalTime >= TimeBetweenAds && SingletonManager.Instance.mainMenu &&
                    SingletonManager.Instance.mainMenu.mainMenuRoot.activeSelf)
                {
                    AlleTro.Bridge.showHZInterstitialAd("main-menu");
                    totalTime = 0f;
                }
            }
        }
        
	    // The back key opens a quit confirmation; only a "Yes" answer reaches the quit code in
	    // OnQuitDialogComplete.
	    if (isiOSorAndroid && Input.GetKeyUp(KeyCode.Escape))
		{
			var dialog = AlleTro.Dialog.Create("Quit", "Are you sure you want to quit app?", "Yes", "No");
			dialog.OnComplete += OnQuitDialogComplete;
		}
    }

    /// <summary>
    /// Schedules the same reminders as a pause before quitting, because a quit from this dialog
    /// might not go through OnApplicationPause first.
    /// </summary>
    private void OnQuitDialogComplete(bool result)
	{
		if (result) 
		{
            for (int i = 0; i < NotificationsTime.Length; i++)
            {
                AlleTro.Bridge.ScheduleNotification(NotificationsTime[i], NotificationsText[i], true, 1);
            }

			Application.Quit();
		}
	}

    /// <summary>
    /// Achievements are unlocked from the saved flags whether or not sign-in succeeded, but scores
    /// are reported only on success with a live connection. A pending ShouldShowLeaderboard request
    /// is cleared before the leaderboard opens, so it runs only once.
    /// </summary>
    void OnGameCenterAuth(bool resultIsSucceeded)
    {
        SingletonManager.Instance.GameCenterAuth = resultIsSucceeded;

        if (SingletonManager.Instance.ShouldShowLeaderboard)
        {
            SingletonManager.Instance.ShouldShowLeaderboard = false;
            AlleTro.Bridge.showLeaderboards();
        }

        // Unlock Achievements
        if (SingletonManager.Instance.OutOfFuel)
            AlleTro.Bridge.UnlockAchievement(Achievements[0]);

        if (SingletonManager.Instance.Survivor)
            AlleTro.Bridge.UnlockAchievement(Achievements[1]);

        if (SingletonManager.Instance.StarsCollector)
            AlleTro.Bridge.UnlockAchievement(Achievements[2]);

        if (SingletonManager.Instance.CoinsCollector)
            AlleTro.Bridge.UnlockAchievement(Achievements[3]);

        if (SingletonManager.Instance.NutsCollector)
            AlleTro.Bridge.UnlockAchievement(Achievements[4]);

        // Report Scores
        if (resultIsSucceeded && AlleTro.Bridge.IsConnected)
        {
            // Each level's best time is floored before it is multiplied: 12.7 seconds becomes 12
            // and is reported as 12000. A level with no time (0 or less) reports nothing.
            if (SingletonManager.Instance.Level1MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level1MaxTime) * 1000, LeaderboardIds[0]);

            if (SingletonManager.Instance.Level2MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level2MaxTime) * 1000, LeaderboardIds[1]);

            if (SingletonManager.Instance.Level3MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level3MaxTime) * 1000, LeaderboardIds[2]);

            if (SingletonManager.Instance.Level4MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level4MaxTime) * 1000, LeaderboardIds[3]);

            if (SingletonManager.Instance.Level5MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level5MaxTime) * 1000, LeaderboardIds[4]);

            if (SingletonManager.Instance.Level6MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level6MaxTime) * 1000, LeaderboardIds[5]);

            if (SingletonManager.Instance.Level7MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level7MaxTime) * 1000, LeaderboardIds[6]);

            if (SingletonManager.Instance.Level8MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level8MaxTime) * 1000, LeaderboardIds[7]);

            if (SingletonManager.Instance.Level9MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level9MaxTime) * 1000, LeaderboardIds[8]);

            if (SingletonManager.Instance.Level10MaxTime > 0)
                AlleTro.Bridge.reportScore((int)Mathf.Floor(SingletonManager.Instance.Level10MaxTime) * 1000, LeaderboardIds[9]);
        }
        SingletonManager.Instance.SaveData();

    }

    /// <summary>
    /// A successful transaction goes to OnProcessingPurchasedProduct. A failure shows a message
    /// only for the billing error codes listed; any other code fails with no message.
    /// </summary>
    void OnTransactionComplete(string state, string productIdentifier, string error, bool isSuccess)
    {
        if(isSuccess) 
        {
            OnProcessingPurchasedProduct(productIdentifier);

        }else 
        {
            if (error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE") {

                AlleTro.Message.Create("Purchase Failed", "In App Purchases are not enabled on this device.");

            } else if (error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED") {

                AlleTro.Message.Create("Purchase Failed", "There is a purchase of this product in progress. Please connect the device to the network and restart the game.");

            } else if (error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" || 
                       error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" ||
                       error == "BILLING_RESPONSE_RESULT_ERROR" ||
                       error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED") {

                AlleTro.Message.Create("Purchase Failed", "An error occurred while handling your purchase. Please try again later.");
            }
        }
    }

    void OnRestoreComplete(bool resultIsSucceeded)
    {
        if (resultIsSucceeded)
        {
            AlleTro.Bridge.showMessage("Restore Succeeded", "Your purchase has been restored successfully.");

        }else
        {
            AlleTro.Bridge.showMessage("Restore Failed", "An error occurred while restoring your purchase. Please try again later.");
        }
    }

    /// <summary>
    /// Removes itself first so that the product details are requested only once, even if billing
    /// reports a connection again.
    /// </summary>
    void OnBillingConnected(bool isSuccess)
    {
        AlleTro.Bridge.OnBillingConnected -= OnBillingConnected;
        if (isSuccess)
        {
            AlleTro.Bridge.addEventListener("ON_RETRIEVE_PRODUC_FINISHED");
            // The listener is attached before RetrieveProducDetails, so a fast completion is not
            // missed.
            AlleTro.Bridge.OnRetrieveProductFinished += OnRetriveProductsFinised;
            AlleTro.Bridge.RetrieveProducDetails();
        }
    }

    /// <summary>
    /// Also removes itself after one call; on success the prices are shown first and then the store
    /// state is brought in line with past purchases.
    /// </summary>
    void OnRetriveProductsFinised(bool isSuccess)
    {
        AlleTro.Bridge.OnRetrieveProductFinished -= OnRetriveProductsFinised;

        if (isSuccess) 
        {
            SingletonManager.Instance.coinsPurchasesManager.SetPrices();           
            UpdateStoreData();
        }
        else 
        {
            AlleTro.Message.Create("Connection Failed", "An error ocurred while connecting to the network.");
        }
    }

    /// <summary>
    /// Update HUD data using purchases from IAP.
    /// </summary>
    private void UpdateStoreData() 
    {
        // Consumables that the store still reports as purchased were never consumed, so they are
        // consumed now and OnProductConsumed grants each pack.
        if (AlleTro.Bridge.IsProductPurchased(StackOfCoinsId)) 
            AlleTro.Bridge.Consume(StackOfCoinsId);
        
        if (AlleTro.Bridge.IsProductPurchased(PileOfCoinsId)) 
            AlleTro.Bridge.Consume(PileOfCoinsId);

        if (AlleTro.Bridge.IsProductPurchased(VaultOfCoinsId)) 
            AlleTro.Bridge.Consume(VaultOfCoinsId);

        if (AlleTro.Bridge.IsProductPurchased(BunchOfNutsId)) 
            AlleTro.Bridge.Consume(BunchOfNutsId);

        if (AlleTro.Bridge.IsProductPurchased(HeapOfNutsId)) 
            AlleTro.Bridge.Consume(HeapOfNutsId);

        if (AlleTro.Bridge.IsProductPurchased(CrateOfNutsId)) 
            AlleTro.Bridge.Consume(CrateOfNutsId);

        // Double coins is never consumed, so the multiplier follows ownership: an owned product
        // with multiplier 1 is granted, and a multiplier above 1 without the product is refunded.
        // Each of these calls runs only when a change is needed.
        if (AlleTro.Bridge.IsProductPurchased(DoubleCoinsId)) 
        {
            if (SingletonManager.Instance.X2Multiplier == 1)
                SingletonManager.Instance.coinsPurchasesManager.PurchaseX2Coins();
        }
        else 
        {
            if (SingletonManager.Instance.X2Multiplier > 1)
                SingletonManager.Instance.coinsPurchasesManager.RefundX2Coins();
        }
    }


    /// <summary>
    /// Call when some product was consumed from IAP
    /// </summary>
    void OnProductConsumed(bool isSuccess, string productIdentifier, string error)
    {
        // Consume failures use the same error-to-message mapping as OnTransactionComplete.
        if (isSuccess) 
        {
            OnProcessingConsumeProduct(productIdentifier);

        }else 
        {
            if (error == "BILLING_RESPONSE_RESULT_BILLING_UNAVAILABLE") {

                AlleTro.Message.Create("Purchase Failed", "In App Purchases are not enabled on this device.");

            } else if (error == "BILLING_RESPONSE_RESULT_ITEM_ALREADY_OWNED") {

                AlleTro.Message.Create("Purchase Failed", "There is a purchase of this product in progress. Please connect the device to the network and restart the game.");

            } else if (error == "BILLING_RESPONSE_RESULT_ITEM_UNAVAILABLE" || 
                       error == "BILLING_RESPONSE_RESULT_DEVELOPER_ERROR" ||
                       error == "BILLING_RESPONSE_RESULT_ERROR" ||
                       error == "BILLING_RESPONSE_RESULT_ITEM_NOT_OWNED") {

                AlleTro.Message.Create("Purchase Failed", "An error occurred while handling your purchase. Please try again later.");
            }
        }
    }

    /// <summary>
    /// Do the logic when product is purchased.
    /// </summary>
    void OnProcessingPurchasedProduct(string productIdentifier) 
    {
        // Double coins is granted here at once; each consumable is only consumed here, and its
        // currency is granted later in OnProcessingConsumeProduct after the consume succeeds, so a
        // pack is not granted while the store still holds it as purchased. Unknown identifiers are
        // ignored.
        switch (productIdentifier)
        {
            case DoubleCoinsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseX2Coins();
                break;
            case StackOfCoinsId:
            case PileOfCoinsId:
            case VaultOfCoinsId:
            case BunchOfNutsId:
            case HeapOfNutsId:
            case CrateOfNutsId:             
                AlleTro.Bridge.Consume(productIdentifier);
                break;
        }
    }

    /// <summary>
    /// Do the logic when product is consumed.
    /// </summary>
    void OnProcessingConsumeProduct(string productIdentifier) 
    {
        // Maps each consumed product to its pack, with three coin packs and three premium packs;
        // double coins has no case because it is never consumed.
        switch (productIdentifier)
        {
            case StackOfCoinsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseFirstPackCoins();
                break;
            case PileOfCoinsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseSecondPackCoins();
                break;
            case VaultOfCoinsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseThirdPackCoins();
                break;
            case BunchOfNutsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseFirstPackPremiumCoins();
                break;
            case HeapOfNutsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseSecondPackPremiumCoins();
                break;
            case CrateOfNutsId:
                SingletonManager.Instance.coinsPurchasesManager.PurchaseThirdPackPremiumCoins();
                break;
        }
    }
    
    /// <summary>
    /// For ADS
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="tag">Tag.</param>
    private void InterstitialAdDisplayListener(string state, string tag) 
    {
        // Audio is paused and resumed only when the game is not muted, so that the end of an ad
        // does not unpause audio for a player who chose mute.
        if (state.Equals("audio_starting")) {
            if (!SingletonManager.Instance.audioManager.AudioMute) {
                AudioListener.pause = true;
            }
        } else if (state.Equals("audio_finished")) {
            if (!SingletonManager.Instance.audioManager.AudioMute) {
                AudioListener.pause = false;
            }
        }
    }

    /// <summary>
    /// For ADS
    /// </summary>
    /// <param name="state">State.</param>
    /// <param name="tag">Tag.</param>
    private void IncentivizedAdDisplayListener(string state, string tag) 
    {
        // The "show" and "hide" states set ShowingAd, and the audio states work as in the
        // interstitial listener.
        if (state.Equals("show")) {
            SingletonManager.Instance.ShowingAd = true;

        } else if (state.Equals("hide")) {
            SingletonManager.Instance.ShowingAd = false;

        } else if (state.Equals("failed")) {
            AlleTro.Bridge.showMessage("No videos available", "We are currently out of videos to show you. Please try again later.");

        } else if (state.Equals("audio_starting")) {
            if (!SingletonManager.Instance.audioManager.AudioMute) {
                AudioListener.pause = true;
            }

        } else if (state.Equals("audio_finished")) {
            if (!SingletonManager.Instance.audioManager.AudioMute) {
                AudioListener.pause = false;
            }
        } else if (state.Equals("incentivized_result_complete")) {
            // A reward is given only on "incentivized_result_complete", and what it is depends on
            // the tag the ad was shown with: coins for "free-coins", a level reset for
            // "check-point", and nothing for any other tag.
            if (tag.Equals("free-coins")) {
                SingletonManager.Instance.coinsPurchasesManager.GrantFreeCoins();
            } else if (tag.Equals("check-point")) {
                SingletonManager.Instance.levelController.ResetLevel();
            }
        }  
    }
}
