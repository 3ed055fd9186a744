/*
 * Drives the game's menus and in-game HUD as one persistent object: Awake keeps the first instance
 * across scene loads and hooks it to GameManager's game start, game end, continue prompt and
 * resume events. Most screen changes call DisableAll, activate one panel, slide it in with
 * AnimatePanel and record currentMenu and backAction, which the Escape key runs through Back.
 * Shop, settings and more-games save the previous backAction and restore it when closed. Level
 * selection reads per-car unlock, score and star arrays from GameManager, indexed first by
 * selectedCar and then by position in the name-sorted levels list. The continue flow freezes
 * Time.timeScale and then resumes, spends a crash protection or offers a purchase dialog.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Object which controls all GUI.
public class GUIController : SingletonBehaviour<GUIController>
{
    /// <summary>
    /// AnimatePanel multiplies Screen.width or Screen.height by its pixelSizeAdjustment to place a
    /// panel one full screen away in UI units.
    /// </summary>
    UIRoot uiRoot; // Reference to menu UIRoot

    // Reference to GUI panels
    public GameObject	panelChooseRide; 
	public GameObject   panelChooseMode;
	public GameObject	panelLevels;
	public GameObject	panelSettings;
	public GameObject	panelPause;
    public GameObject   panelSummary;
    public GameObject   panelSummaryFailed;
	public GameObject	panelGame;
	public GameObject	panelShop;
	public GameObject	panelUnlockLevel;
	public GameObject	panelAdNotAvailable;
    public GameObject   panelContinue;
    public GameObject   panelBuyContinue;
    /// <summary>
    /// Help pages shown one at a time; helpIdx selects the visible page, and paging wraps around at
    /// both ends.
    /// </summary>
    public GameObject[] panelsHelp;
    public GameObject   panelMoreGames;
    public GameObject   panelFirstSteering;

	/// <summary>
	/// Panel that LeaveShop and LeaveSettings show again; entering the shop or settings does not
	/// change it, so it still names the screen underneath.
	/// </summary>
	GameObject currentMenu;
    int helpIdx;

    [HideInInspector]
    public bool multiplayerGame;
    public UILabel	    smallLevel;
	public UILabel	    bigLevel;
    public UILabel      summaryBestTime;
    public UILabel      summaryTime;
    public UILabel      summaryTargetTime;
    public UILabel      summaryScore;
    public UILabel      summaryLevel;
    public UISprite[]   summaryStars;
    public UILabel      summaryFailedBestTime;
    public UILabel      summaryFailedTargetTime;
    public UILabel      summaryFailedLevel;
    public UILabel      protectionsFromGameModeLabel;
    public UILabel[]    worldRanks;
    public UILabel      crateCounter;
    public GameObject   craneControl;
    public GameObject   panelTutorial;

    public Transform    levelGrid;
    /// <summary>
    /// Cached references for one button in the level grid, built in Start from the button's second
    /// child.
    /// </summary>
    class Level
    {
        public GameObject parent, lockSprite;
        public UILabel    score;
        public List<UISprite>   stars = new List<UISprite>();
    }
    /// <summary>
    /// Sorted by object name in Start, so index i must match level i in GameManager's arrays; the
    /// order is string order, so names have to sort in play order.
    /// </summary>
    List<Level> levels = new List<Level>();

    public GameObject crateOnPlace;
    public GameObject obroty;
    public GameObject minimapa;
    public GameObject craneMinimapa;
    [HideInInspector]
    public Timer timer;

    // Handle a back button on a phone or an ESC key for desktop
    delegate void VoidDelegate();
    /// <summary>
    /// Null means Escape does nothing on the current screen.
    /// </summary>
    VoidDelegate backAction;
    // What back did on the screen that opened the shop or settings
    VoidDelegate backFromShop, backFromSettings;

    /// <summary>
    /// Reset to false in OnGameStart, so every game starts in the driving layout.
    /// </summary>
    bool inCraneMode = false;
    /// <summary>
    /// Guards ShowCrateOnPlace so only one HideCrateOnPlace is scheduled at a time.
    /// </summary>
    bool showingCrateInfo = false;
    /// <summary>
    /// Tells CloseVideoNotAvailable whether to return to the buy-continue panel or to the
    /// unlock-level panel.
    /// </summary>
    bool adForContinue = false;

    /// <summary>
    /// Static, so it outlives scene loads; together with DontDestroyOnLoad it keeps one GUI, and
    /// any copy from a reloaded scene is destroyed at once.
    /// </summary>
    static bool menuCreated = false;
    void Awake()
    {
        if (!menuCreated)
        {
            menuCreated = true;
            
            DontDestroyOnLoad(gameObject);
            _instance = this;

            uiRoot = GetComponent<UIRoot>();
            // Subscribing only in the surviving instance keeps each GameManager event from calling
            // these handlers twice.
            GameManager.OnGameStart += OnGameStart;
            GameManager.OnGameEnd += GameOver;
            GameManager.OnShowContinue += ShowContinue;
            GameManager.OnResumeFromContinue += ResumeFromContinue;
        }
        else
        {
            DestroyImmediate(gameObject);
        }
    }

    void Start()
    {
        DisableAll(); // Close all panels as default
        crateOnPlace.SetActive(false);

        // Hides the parking progress bar when the GUI starts while a game is already running.
        if (GameManager.instance.inGame)
            DisableProgressBar();

        // Each grid child is expected to hold, under its child at index 1, objects named "Label -
        // score", "Lock" and "Stars".
        foreach (Transform child in levelGrid) // Make setup for all levels via transform
        {
            Level level = new Level();
            level.parent = child.gameObject;
            level.score = child.GetChild(1).FindChild("Label - score").GetComponent<UILabel>();

            level.lockSprite = child.GetChild(1).FindChild("Lock").gameObject;

            foreach (Transform star in child.GetChild(1).FindChild("Stars"))
                level.stars.Add(star.GetComponent<UISprite>());

            // Sorting stars by name makes stars[j] the j-th star, which PrepareLevelSelection
            // relies on when lighting the first N stars.
            level.stars.Sort(delegate(UISprite x, UISprite y)
            {
                return string.Compare(x.name, y.name);
            });

            levels.Add(level);
        }

        // We need to sort levels list

        levels.Sort(delegate(Level x, Level y)
        {
            return string.Compare(x.parent.name, y.parent.name);
        });

        // The first screen sets backAction to Application.Quit.
        EnterChooseRide(); // Open choose ride panel
    }
    
    /// <summary>
    /// Moves the panel's "Content" child one screen away on the side opposite its slide direction
    /// and lets the coroutine bring it back to zero; for example, with direction right,
    /// Screen.width 1280 and pixelSizeAdjustment 1.5, content starts at x = -1920 and slides right
    /// into place.
    /// </summary>
    void AnimatePanel(GameObject panel)
    {
        PanelAnimation.AnimationDirections slideDirection = panel.GetComponent<PanelAnimation>().animationDirection; // Get panel's animation direction
        Transform content = panel.transform.FindChild("Content");                                                    // Find panel's content

        switch (slideDirection) // Based on panel's animation direction, we set its content's default local position
        {
            case PanelAnimation.AnimationDirections.right:
                content.localPosition = new Vector3(-Screen.width * uiRoot.pixelSizeAdjustment, 0, 0);
            break;

            case PanelAnimation.AnimationDirections.left:
                content.localPosition = new Vector3(Screen.width * uiRoot.pixelSizeAdjustment, 0, 0);
            break;

            case PanelAnimation.AnimationDirections.top:
                content.localPosition = new Vector3(0, Screen.height * uiRoot.pixelSizeAdjustment, 0);
            break;

            case PanelAnimation.AnimationDirections.down:
                content.localPosition = new Vector3(0, -Screen.height * uiRoot.pixelSizeAdjustment, 0);
            break;
        }
        
        StartCoroutine(ShowPanelAnimation(content)); // Show panel with delay, because GUI have to be prepared for animation before we process it
    }

    /// <summary>
    /// Eases toward the origin for about one second, counted with RealTime.deltaTime, which is also
    /// the step passed to SmoothDamp.
    /// </summary>
    IEnumerator ShowPanelAnimation(Transform panel) // Amination for panel coming on screen
    {
        float time = 0;
        Vector3 refVel = Vector3.zero;

        while (time <= 1)
        {
            // A smooth time of 0.15 s with no speed cap makes most of the travel happen in the
            // first fraction of the second.
            panel.localPosition = Vector3.SmoothDamp(panel.localPosition, Vector3.zero, ref refVel, 0.15f, float.PositiveInfinity, RealTime.deltaTime);
            time += RealTime.deltaTime;
            yield return 0;
        }

        // SmoothDamp never quite reaches zero, so the final snap removes the leftover offset.
        panel.localPosition = Vector3.zero; // Set local position to matc panel's one
    }
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape)) // On ESC key, we want to go back (either exit app or close current panel)
            Back();
    }

    void Back()
    {
        if (backAction != null)
            backAction();
    }

    /// <summary>
    /// The two branches mirror each other: SwitchCabinMode is called both ways, and steering, the
    /// minimap objects, obroty and the crane controls are swapped.
    /// </summary>
    public void ToggleCraneMode()
    {
        if (!inCraneMode)
        {
            inCraneMode = true;
            TouchSteering.instance.enabled = false;
            VehicleManager.instance.playerCamera.SwitchCabinMode();

            minimapa.SetActive(false);
            craneMinimapa.SetActive(true);
            obroty.SetActive(false);

            craneControl.SetActive(true);            
        }
        else
        {
            inCraneMode = false;
            TouchSteering.instance.enabled = true;
            VehicleManager.instance.playerCamera.SwitchCabinMode();

            minimapa.SetActive(true);
            craneMinimapa.SetActive(false);
            obroty.SetActive(true);

            craneControl.SetActive(false);            
        }
    }

    /// <summary>
    /// Hides the banner ad as well; it leaves panelMoreGames, the help pages, crateOnPlace and
    /// progressBar untouched.
    /// </summary>
    void DisableAll() // Disable all GUI panels
    {
        panelChooseMode.SetActive(false);
        panelChooseRide.SetActive(false);
        panelLevels.SetActive(false);
        panelSettings.SetActive(false);
        panelPause.SetActive(false);
        panelSummary.SetActive(false);
        panelSummaryFailed.SetActive(false);
        panelGame.SetActive(false);
        panelShop.SetActive(false);
        panelUnlockLevel.SetActive(false);
        panelAdNotAvailable.SetActive(false);
        panelContinue.SetActive(false);
        panelBuyContinue.SetActive(false);
        panelTutorial.SetActive(false);
        panelFirstSteering.SetActive(false);

        AdsManager.instance.HideBannerAd();
    }

    public void EnterChooseMode() // We open up choose mode panel
    {
        // On the first call, it stores the FirstSteering flag and shows panelFirstSteering
        // instead; backAction is left unchanged there, and later calls open the mode panel.
        if (!PlayerPrefsX.GetBool("FirstSteering"))
        {
            DisableAll();
            PlayerPrefsX.SetBool("FirstSteering",true);
            panelFirstSteering.SetActive(true);
        }
        else
        {
            DisableAll();
            panelChooseMode.SetActive(true);
            AnimatePanel(panelChooseMode);
            currentMenu = panelChooseMode;
            backAction = EnterChooseRide;
        }
    }

    public void EnterChooseRide() // We open up choose ride panel
    {
        DisableAll();
        panelChooseRide.SetActive(true);
        AnimatePanel(panelChooseRide);
        currentMenu = panelChooseRide;
        AdsManager.instance.ShowAd(AdsManager.AdPlacement.Banner);

        // Back on the root screen closes the application.
        backAction = Application.Quit;
    }

    public void EnterShop() // We open up the shop panel
    {
		DisableAll();
		panelShop.SetActive(true);
        AnimatePanel(panelShop);

		// Saves the back behaviour of the screen below, so LeaveShop can restore it.
		backFromShop = backAction;
		backAction = LeaveShop;
    }

    public void LeaveShop()
	{
		panelShop.SetActive(false);
        // Only the shop is hidden, then currentMenu is shown again and animated.
        currentMenu.SetActive(true);
        AnimatePanel(currentMenu);
		backAction = backFromShop;
	}

    public void EnterSettings() // We open up the settings panel
    {
        DisableAll();
        panelSettings.SetActive(true);
        AnimatePanel(panelSettings);

        // Same save and restore pattern as the shop, but LeaveSettings calls DisableAll before
        // showing currentMenu.
        backFromSettings = backAction;
        backAction = LeaveSettings;
    }

    public void LeaveSettings()
	{
		DisableAll();
		currentMenu.SetActive(true);
        AnimatePanel(currentMenu);
		backAction = backFromSettings;
	}

    public void EnterLevels() // We open up the level select panel
    {
        DisableAll();        
        // Refreshes locks, scores and stars for the selected car before the panel becomes visible.
        PrepareLevelSelection();
        panelLevels.SetActive(true);
        AnimatePanel(panelLevels);

        currentMenu = panelLevels;
        backAction = BackFromLevels;
        AdsManager.instance.ShowAd(AdsManager.AdPlacement.MainMenu);
    }

    /// <summary>
    /// Picks where to return by state: a running game goes to pause, an ended game to the win or
    /// fail summary, and outside a game to choose ride (for multiplayer, clearing the flag) or
    /// choose mode.
    /// </summary>
    public void BackFromLevels()
    {
        DisableAll();
        if (GameManager.instance.inGame)
        {
            if (!GameManager.instance.gameEnded)
            {
                currentMenu = panelPause;
                panelPause.SetActive(true);
                AnimatePanel(panelPause);
                backAction = Resume;
            }
            else
            {
                if (GameManager.instance.win)
                {
                    currentMenu = panelSummary;
                    panelSummary.SetActive(true);
                    AnimatePanel(panelSummary);
                }
                else
                {
                    currentMenu = panelSummaryFailed;
                    panelSummaryFailed.SetActive(true);
                    AnimatePanel(panelSummaryFailed);
                }
            }
        }
        else
        {
            if(multiplayerGame)
            {
                EnterChooseRide();
                multiplayerGame = false;
            }
            else
                EnterChooseMode();
        }
    }
    
    void OnApplicationPause(bool pauseStatus)
    {
    }

    public void SelectLevel() // When the player select level, this function is being called 
    {
        backAction = null;
        // The tapped button is matched against each Level's parent to find its index in the sorted
        // list.
        GameObject selected = UICamera.selectedObject;
        int i = levels.IndexOf(levels.FirstOrDefault(l => l.parent == selected));

        // A value of 1 in levelsUnlocked marks the level as playable for the selected car.
        if (GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][i] == 1)
        {
            GameManager.instance.currentLevel = i;
            // In multiplayer the level is only recorded and the level panel stays open.
            if (!multiplayerGame)
            {
                panelLevels.SetActive(false);
                GameManager.instance.StartGame();
            }
        }
        else
        {
            ShowUnlockLevel(i);
        }
    }

    public void NextLevel()
    {
        int next = 0;
        // Stays on the last level instead of going past it; with levels = 10 and currentLevel 9,
        // next is 9 and the same level is started again.
        if (GameManager.instance.currentLevel < GameManager.instance.levels - 1)
            next = GameManager.instance.currentLevel + 1;
        else
            next = GameManager.instance.currentLevel;

        if (GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][next] == 1)
        {
            GameManager.instance.currentLevel = next;
            DisableAll();
            GameManager.instance.StartGame();
        }
        else
        {
            ShowUnlockLevel(next);
        }
    }

    void ShowUnlockLevel(int level)
    {
        Debug.Log("buy level");
        // The purchase dialog only appears while the failed-summary panel is active; from other
        // screens this returns before any dialog.
        if (!panelSummaryFailed.activeSelf) return;

        var dialog = new MobileNativeDialog(PluginsConfiguration.shopProductsTitle[PluginsConfiguration.ShopItems.unlockLevel], "STOP! You have not completed this level! Would you like to buy one Unlock All Levels in-app purchase? This will immediately unlock all levels for you!");
        // The handler clears the dispatcher's listeners, then starts a purchase on YES; NO only
        // logs and other results do nothing.
        dialog.addEventListener("complete", delegate (CEvent e)
        {
            e.dispatcher.clearEvents();
            MNDialogResult result = (MNDialogResult)(int)e.data;
            switch (result)
            {
                case MNDialogResult.YES:
                    BuyProduct(PluginsConfiguration.ShopItems.unlockLevel);
                    break;
                case MNDialogResult.NO:
                    Debug.Log("Nobuttonpressed");
                    break;
            }
        });
    }

    // A paid product is consumed at once.
    void BuyProduct(PluginsConfiguration.ShopItems product)
    {
        // Looks up the store id for the product; the callback consumes it only when paid is true,
        // so a failed or cancelled purchase changes nothing here.
        Billing.Purchase(PluginsConfiguration.shopProductsAndroid[product], delegate (bool paid, string productId)
        {
            if (paid)
                ShopController.instance.ConsumeProduct(productId);
        });
    }

    public void CloseUnlockLevel() // We close up unlock level info panel
    {
        panelUnlockLevel.SetActive(false);
        EnterLevels();
    }

    void PrepareLevelSelection()
    {
        for (int i = 0; i < levels.Count; i++)
        {
            // Locked levels only get their lock shown; their score label and stars are not
            // rewritten.
            if (GameManager.instance.levelsUnlocked[GameManager.instance.selectedCar][i] == 1)
            {
                levels[i].lockSprite.SetActive(false);
                levels[i].score.text = GameManager.instance.levelScores[GameManager.instance.selectedCar][i].ToString();

                for (int j = 0; j < levels[i].stars.Count; j++)
                {
                    // Lights the first levelStars stars; with 2 earned and 3 sprites, j = 0 and 1
                    // are enabled and j = 2 is disabled.
                    if (GameManager.instance.levelStars[GameManager.instance.selectedCar][i] > j)
                        levels[i].stars[j].enabled = true;
                    else
                        levels[i].stars[j].enabled = false;
                }
            }
            else
                levels[i].lockSprite.SetActive(true);
        }
    }

    /// <summary>
    /// Pause and Resume set backAction to each other, so Escape toggles between them during play.
    /// </summary>
    public void Pause()
    {
        GameManager.instance.Pause();
        currentMenu = panelPause;
        panelGame.SetActive(false);
        panelPause.SetActive(true);
        AnimatePanel(panelPause);

        backAction = Resume;
    }

    public void Resume()
    {
        GameManager.instance.Resume();
        panelPause.SetActive(false);
        panelGame.SetActive(true);

        backAction = Pause;
    }

    public void EndMultiplayerGame()
    {
        multiplayerGame = false;
        backAction = null;
    }

    public void LoadMainMenu()
    {
        backAction = null;
        // Clearing inGame first makes later screens, such as BackFromLevels, treat the player as
        // outside a game.
        GameManager.instance.inGame = false;
        DisableAll();
        EnterChooseRide();
    }

    public void Retry()
    {
        backAction = null;
        // During a multiplayer game Retry only clears backAction.
        if(GameManager.instance.inGame && multiplayerGame)
            return;

        DisableAll();
        GameManager.instance.StartGame();
    }

    /// <summary>
    /// Runs on GameManager.OnGameEnd; winning level 0 ends the tutorial instead of showing a
    /// summary, and multiplayer shows no summary.
    /// </summary>
    public void GameOver(bool win)
    {
        DisableAll();
        backAction = null;

        if (GameManager.instance.currentLevel == 0 && win)
        {
            panelTutorial.SetActive(true);
            panelTutorial.GetComponent<TutorialController>().ShowTutorialEnd();
            return;
        }
       
        if (multiplayerGame)
            return;

        if (win)
        {
            currentMenu = panelSummary;
            summaryScore.text = GameManager.instance.levelScores[GameManager.instance.selectedCar][GameManager.instance.currentLevel].ToString();
            // Times are shown as mm:ss from TimeSpan's Minutes and Seconds; 125.7 s gives "02:05",
            // and hours are dropped, so 3725 s also gives "02:05".
            summaryBestTime.text = System.TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Minutes.ToString("00") + ":" + System.TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Seconds.ToString("00");
            summaryTime.text = System.TimeSpan.FromSeconds(timer.guiTime).Minutes.ToString("00") + ":" + System.TimeSpan.FromSeconds(timer.guiTime).Seconds.ToString("00");
            summaryTargetTime.text = System.TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Minutes.ToString("00") + ":" + System.TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Seconds.ToString("00");

            // Unlike the HUD label in ShowLevel, the mission number is not zero-padded.
            summaryLevel.text = "MISSION " + GameManager.instance.currentLevel;

            foreach (UISprite star in summaryStars)
                star.enabled = true;

            // All stars are enabled and then those from index timer.score upward are turned off; a
            // score of 2 with 3 sprites hides only the third.
            for (int i = timer.score; i < summaryStars.Length; i++)
                summaryStars[i].enabled = false;

            panelSummary.SetActive(true);
            AnimatePanel(panelSummary);
            AdsManager.instance.ShowAd(AdsManager.AdPlacement.GamePass);
        }
        else
        {
            currentMenu = panelSummaryFailed;
            summaryFailedBestTime.text = System.TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Minutes.ToString("00") + ":" + System.TimeSpan.FromSeconds(GameManager.instance.levelTimes[GameManager.instance.selectedCar][GameManager.instance.currentLevel]).Seconds.ToString("00");
            summaryFailedTargetTime.text = System.TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Minutes.ToString("00") + ":" + System.TimeSpan.FromSeconds(GameManager.instance.targetTimes[GameManager.instance.currentLevel]).Seconds.ToString("00");
            summaryFailedLevel.text = "MISSION " + GameManager.instance.currentLevel;

            panelSummaryFailed.SetActive(true);
            AnimatePanel(panelSummaryFailed);
            AdsManager.instance.ShowAd(AdsManager.AdPlacement.GameOver);
        }
    }

    /// <summary>
    /// Level 0 is labelled "Tutorial" with no big banner; other levels show a zero-padded name such
    /// as "LEVEL 03", and the banner hides itself after 2.5 s.
    /// </summary>
    void ShowLevel()
    {
        if (GameManager.instance.currentLevel == 0)
        {
            bigLevel.transform.parent.gameObject.SetActive(false);
            smallLevel.text = "Tutorial";
        }
        else
        {
            bigLevel.transform.parent.gameObject.SetActive(true);
            smallLevel.text = "LEVEL " + GameManager.instance.currentLevel.ToString("00");
            bigLevel.text = "LEVEL " + GameManager.instance.currentLevel.ToString("00");
            Invoke("DelayedLevelHide", 2.5f);
        }
    }

    void DelayedLevelHide()
    {
        bigLevel.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs on GameManager.OnGameStart and resets crane mode and the HUD to the driving layout.
    /// </summary>
    void OnGameStart()
    {
        crateOnPlace.SetActive(false);

        inCraneMode = false;
        showingCrateInfo = false;
        craneControl.SetActive(false);
        // DisableAll also hides the tutorial panel, which is turned on again below for level 0.
        DisableAll();
        
        ShowLevel();
        backAction = Pause;

        minimapa.SetActive(true);
        craneMinimapa.SetActive(false);
        obroty.SetActive(true);
        panelGame.SetActive(true);
        TouchSteering.instance.enabled = true;

        if(GameManager.instance.currentLevel == 0)
        {
            panelTutorial.SetActive(true);
        }

        DisableProgressBar();
    }

    public void RestorePruchases()
    {
        ShopController.instance.RestorePurchases();
    }

    /// <summary>
    /// Repeated calls while the notice is showing do not restart the 2.4 s timer.
    /// </summary>
    public void ShowCrateOnPlace()
    {
        if (!showingCrateInfo)
        {
            showingCrateInfo = true;
            crateOnPlace.SetActive(true);
            Invoke("HideCrateOnPlace", 2.4f);
        }
    }

    void HideCrateOnPlace()
    {
        crateOnPlace.SetActive(false);
        showingCrateInfo = false;

        // If an object tagged "tut" exists, its child "06tutorial - parking start" is switched on
        // when the notice closes.
        GameObject tut = GameObject.FindGameObjectWithTag("tut");
        if (tut != null)
        {
            tut.transform.FindChild("06tutorial - parking start").gameObject.SetActive(true);
        }
    }

    /// <summary>
    /// Shows the no-video notice over the buy-continue and unlock panels and remembers which of
    /// them CloseVideoNotAvailable should reopen.
    /// </summary>
    public void VideoNotAvailable(bool continueAd = false)
    {
        adForContinue = continueAd;
        panelAdNotAvailable.SetActive(true);
        panelBuyContinue.SetActive(false);
        panelUnlockLevel.SetActive(false);

        backAction = CloseVideoNotAvailable;
    }

    public void CloseVideoNotAvailable()
    {
        panelAdNotAvailable.SetActive(false);
        if (adForContinue)
        {
            backAction = CloseBuyProtections;
            panelBuyContinue.SetActive(true);
        }
        else
        {
            backAction = CloseUnlockLevel;
            panelUnlockLevel.SetActive(true);
        }
        adForContinue = false;
    }

    /// <summary>
    /// Holds the back behaviour in place before more-games opened, restored by CloseMoreGames.
    /// </summary>
    VoidDelegate backFromMoreGames;

    public void ShowMoreGames()
    {
        panelMoreGames.SetActive(true);
        backFromMoreGames = backAction;
        backAction = CloseMoreGames;
    }

    public void CloseMoreGames()
    {
        panelMoreGames.SetActive(false);
        backAction = backFromMoreGames;
    }

    public void SharingReplay()
    {
       
    }

    public void ShowReplay()
    {
        
    }

    public void UpdateCrateCounter(int amount, int totalAmount)
    {
        // Zero-pads both numbers, so 3 of 12 shows "03/12".
        crateCounter.text = amount.ToString("00") + "/" + totalAmount.ToString("00");
    }

    /// <summary>
    /// Runs on GameManager.OnShowContinue; baby mode skips the prompt and resumes at once.
    /// </summary>
    public void ShowContinue()
    {
        if (GameManager.instance.selectedMode == GameManager.GameModes.baby)
        {
            UseContinue();
            return;
        }

        // With backAction null, Escape cannot dismiss the prompt while time is frozen and the
        // vehicle is silent.
        backAction = null;
        VehicleManager.instance.currentVehicle.SoundOff();
        Time.timeScale = 0;
        // -1 or a bought protection means no limit, matching the checks in UseContinue.
        protectionsFromGameModeLabel.text = (GameManager.instance.crashProtectionsFromMode == -1 || GameManager.instance.crashProtectionBought) ? "unlimited" : GameManager.instance.crashProtectionsFromMode.ToString();
        panelGame.SetActive(false);
        panelContinue.SetActive(true);
        AnimatePanel(panelContinue);
    }

    public void CancelContinue()
    {
        GameManager.instance.GameOver(false);
    }

    /// <summary>
    /// The checks run in order: baby mode, a remaining count (spent first even when protection was
    /// bought), unlimited, and otherwise a purchase offer; a count of 2 becomes 1 and the game
    /// resumes.
    /// </summary>
    public void UseContinue()
    {
        if (GameManager.instance.selectedMode == GameManager.GameModes.baby)
        {
            GameManager.instance.ResumeFromContinue();
        }
        else if (GameManager.instance.crashProtectionsFromMode > 0)
        {
            GameManager.instance.crashProtectionsFromMode--;
            GameManager.instance.ResumeFromContinue();
        }
        else if (GameManager.instance.crashProtectionsFromMode == -1 || GameManager.instance.crashProtectionBought)
        {
            GameManager.instance.ResumeFromContinue();
        }
        else
        {
            ShowBuyProtections();
        }
    }

    /// <summary>
    /// Leaves the continue panel up with time still frozen; only a YES answer starts the purchase.
    /// </summary>
    void ShowBuyProtections()
    {
        MobileNativeDialog dialog = new MobileNativeDialog(PluginsConfiguration.shopProductsTitle[PluginsConfiguration.ShopItems.protection], PluginsConfiguration.shopProductsDescription[PluginsConfiguration.ShopItems.protection]);
        dialog.addEventListener("complete", delegate (CEvent e)
        {
            e.dispatcher.clearEvents();
            MNDialogResult result = (MNDialogResult)(int)e.data;
            switch (result)
            {
                case MNDialogResult.YES:
                BuyProduct(PluginsConfiguration.ShopItems.protection);
                break;
                case MNDialogResult.NO:
                Debug.Log("Nobuttonpressed");
                break;
            }
        });
    }

    public void CloseBuyProtections()
    {
        backAction = null;
        panelBuyContinue.SetActive(false);
        panelContinue.SetActive(true);
        AnimatePanel(panelContinue);
    }

    public void ShowAdForContinue()
    {
        // ShowVideo returning false opens the no-video notice flagged for continue, so closing it
        // reopens the buy-continue panel.
        if (!AdsManager.instance.ShowVideo())
            VideoNotAvailable(true);
    }
   
    /// <summary>
    /// Runs on GameManager.OnResumeFromContinue; it stops the vehicle before its own resume step,
    /// then restores time scale, sound and the HUD.
    /// </summary>
    public void ResumeFromContinue()
    {
        VehicleManager.instance.currentVehicle.Stop();
        VehicleManager.instance.currentVehicle.ResumeFromContinue();
        Time.timeScale = 1;
        panelContinue.SetActive(false);
        panelBuyContinue.SetActive(false);
        panelGame.SetActive(true);
        VehicleManager.instance.currentVehicle.SoundOn();

        backAction = Pause;
    }

    /// <summary>
    /// Opens from the pause screen at the first page; CloseHelp returns to pause with Resume as the
    /// back action.
    /// </summary>
    public void OpenHelp()
    {
        backAction = CloseHelp;
        panelPause.SetActive(false);
        helpIdx = 0;
        panelsHelp[helpIdx].SetActive(true);
        AnimatePanel(panelsHelp[helpIdx]);
    }

    public void HelpNextPage()
    {
        panelsHelp[helpIdx].SetActive(false);
        // Wraps forward; with 3 pages, index 2 goes to 0.
        helpIdx = helpIdx == panelsHelp.Length - 1 ? 0 : helpIdx + 1;
        panelsHelp[helpIdx].SetActive(true);
        AnimatePanel(panelsHelp[helpIdx]);
    }

    public void HelpPreviousPage()
    {
        panelsHelp[helpIdx].SetActive(false);
        // Wraps backward; with 3 pages, index 0 goes to 2.
        helpIdx = helpIdx == 0 ? panelsHelp.Length - 1 : helpIdx - 1;
        panelsHelp[helpIdx].SetActive(true);
        AnimatePanel(panelsHelp[helpIdx]);
    }

    public void CloseHelp()
    {
        panelsHelp[helpIdx].SetActive(false);
        panelPause.SetActive(true);
        AnimatePanel(panelPause);
        backAction = Resume;
    }

    public void SensitivityUp()
    {
        // Sensitivity moves one step at a time and stays within 0 to 10.
        if(GameManager.instance.settings.sensitivity < 10)
        {
            GameManager.instance.settings.sensitivity++;
            UpdateSensitivityGrid();
        }
    }

    public void SensitivityDown()
    {
        if(GameManager.instance.settings.sensitivity > 0)
        {
            GameManager.instance.settings.sensitivity--;
            UpdateSensitivityGrid();
        }
    }

    void UpdateSensitivityGrid()
    {
    }
    public GameObject	    progressBar;
    public UISprite         progressBarValue;
    public UILabel      parkingSpeedLabel;
    public UILabel      parkingEngineWarning;
    public UILabel      parkingAcc;

    /// <summary>
    /// Expects level in 0 to 1 for the fill; the label truncates, so 0.837 shows "83%", and the
    /// engine warning is visible while engineOn is true.
    /// </summary>
    public void UpdateProgressBar(float level, float currentSpeed, bool engineOn)
    {
        progressBar.SetActive(true);
        progressBarValue.fillAmount = level;
        parkingAcc.text = ((int)(level * 100) + "%");
        if (engineOn)
            parkingEngineWarning.enabled = true;
        else
            parkingEngineWarning.enabled = false;
    }

    public void DisableProgressBar()
    {
        progressBar.SetActive(false);
    }

    public void UpdateRank(int rank)
    {
        // Every label in worldRanks gets the same rank.
        foreach(UILabel l in worldRanks)
        {
            l.text = rank.ToString();
        }
    }

    public void OpenLeaderboards()
    {   
        
    }

    public void SelectMultiplayerGame()
    {

    }
}
