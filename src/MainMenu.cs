/*
 * Runs the menu scene's screen flow. The View value in currentView records which panel set is
 * showing, and each button handler slides panels in or out with MoveToPostion: index 0 brings a
 * panel on screen and 1 sends it away, as ShowConnectingScreen and HideConnectingScreen show.
 * Start picks an entry path from static flags in Constants (back from gameplay, back from the
 * tutorial, or a fresh start), then fills in currency, XP level, audio settings, leaderboard and
 * daily mission UI. Update turns Escape or P into back navigation: it closes an open overlay
 * first, and otherwise OnBackButtonPressed moves currentView one step back. Starting a mission
 * goes through a server sync, an energy bar animation and a delayed scene load, and static events
 * let other scripts react to play, upgrade and back presses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Scripting;

public class MainMenu : MonoBehaviour
{

    /// <summary>
    /// Each static event starts with an empty delegate, so Invoke can be called with no subscribers
    /// and no null check.
    /// </summary>
    public static event System.Action OnPlayPressed = delegate
    {
    };

    public static event System.Action OnLevel1Pressed = delegate
    {
    };

    public static event System.Action OnUpgradePressedEvent = delegate
    {
    };

    public static event System.Action OnBackPressed = delegate
    {
    };

    public static event System.Action OnBackButtonRevoke = delegate
    {
    };

    /// <summary>
    /// Start sets this from Constants.FromNextOrMenu, and OnPlayButtonPressed turns it on when
    /// leaving the START view.
    /// </summary>
    public static bool IsTutorialAllowed = false;

    public GameObject StorePrefab;
    public GameObject SigIn_Btn;
    public GameObject OnlineText;
    public GameObject InternetConnectivityText;
    public GameObject DailyMissionText;
    public GameObject LevelSelectScreen;

    public AnimateTweenUsingPositionArray MainMenuBottomBar;
    public AnimateTweenUsingPositionArray StoreCategoryBottom;
    public Transform environmentCamera;
    public Animator anim;
    public AnimateTweenUsingPositionArray BackButton;
    public AnimateTweenUsingPositionArray OfflineOnlineBattle;
    public AnimateTweenUsingPositionArray OnlineBattle;
    public AnimateTweenUsingPositionArray OptionsMenu;
    public AnimateTweenUsingPositionArray BG;
    public AnimateTweenUsingPositionArray Main2;
    public AnimateTweenUsingPositionArray Energy;
    public AnimateTweenUsingPositionArray Health;
    public AnimateTweenUsingPositionArray Leaderboard;
    public AnimateTweenUsingPositionArray LevelsMain;
    public AnimateTweenUsingPositionArray RateUs;
    public AnimateTweenUsingPositionArray LevelUp;
    public AnimateTweenUsingPositionArray StoreTitle;
    public AnimateTweenUsingPositionArray OffersButtons;
    public AnimateTweenUsingPositionArray GunsModel;
    public AnimateTweenUsingPositionArray CategoryUpgradeSection;
    public AnimateTweenUsingPositionArray MachineBottomBar;
    public AnimateTweenUsingPositionArray RifleBottomBar;
    public AnimateTweenUsingPositionArray SpecialBottomBar;
    public AnimateTweenUsingPositionArray UpgradeSectionBottomBar;
    public AnimateTweenUsingPositionArray UpgradeSectionUpgradePanel;
    public AnimateTweenUsingPositionArray UpgradeSectionTimer;
    public AnimateTweenUsingPositionArray UpgradeSectionButtons;
    public AnimateTweenUsingPositionArray ButtonsCategorySection;
    public AnimateTweenUsingPositionArray IAPScreen;
    public AnimateTweenUsingPositionArray SniperAlertText;

    public float cameraRotSpeed = 10f;

    public AnimateTweenUsingPositionArray ConnectingScreen;
    public ErrorScreenHandler errorScreen;
    public TextMesh connectingScreenTxt;

    public TextMesh coinCurrency;
    public TextMesh cashCurrency;
    public TextMesh levelNumber;
    public Transform levelBar;
    public TextMesh levelUpScreenVal;
    public TextMesh levelUpScreenReward;
    public TextMesh soundLabel;
    public TextMesh musicLabel;
    public TextMesh notificationLabel;
    public TextMesh energyTime;
    public TextMesh healthTime;
    public GameObject[] energyBars;
    public GameObject[] healthBars;
    public GameObject SwapOutBtn;


    private bool IsTutorial;
    public Tank3DBeforeOnlinePlayTutorial PreOnlinePlayTutorial;

    public GameObject sparks;
    public ParticleEmitter[] fire;

    /// <summary>
    /// LoadingAnim rereads this text at every step, so a message passed to ShowConnectingScreen
    /// shows from the next dot onward.
    /// </summary>
    private string messageToShowOnConnectionScreen = "Connecting";
    public AnimateTweenUsingPositionArray tutorialFlow1;
    public AnimateTweenUsingPositionArray tutorialFlow2;
    public AnimateTweenUsingPositionArray tutorialFlow4;
    public AnimateTweenUsingPositionArray tutorialFlow5;
    public LevelType selectedLevelType;
    /// <summary>
    /// Update checks the energy, health, leaderboard and IAP overlay flags in that order, and one
    /// key press closes only the first one that is set.
    /// </summary>
    private bool isEnergyView;
    private bool isHealthView;
    private bool isLeaderboardView;
    public bool isIAPView;
    public AudioSource energyRefillSound;
    public AudioSource energyConsumedSound;
    public AudioSource levelUpSound;

    /// <summary>
    /// START is the first screen, and Play leads from it to START2, the tank area. The battle
    /// choice is ONOFFLINEPLAY, with ONLINEPLAY and LEVELSMAIN below it. The serial hunt handlers
    /// lead to LEVELSSERIAL. UPGRADE, STOREMAIN and StoreCategory are the store paths.
    /// OnPlayButtonPressed and OnBackButtonPressed branch on this value.
    /// </summary>
    public enum View
    {
        OPTIONS,
        START,
        START2,
        LEVELSMAIN,
        LEVELSSERIAL,
        UPGRADE,
        STOREMAIN,
        StoreCategory,
        ONLINEPLAY,
        ONOFFLINEPLAY,
    }



    public enum LevelType
    {
        SERIAL,
        RANDOM,
        SPECIAL,
    }

    public View currentView = View.START;
    public TextMesh position;
    public TextMesh killCount;
    /// <summary>
    /// The value is 0 while the leaderboard request is pending, 1 after it succeeds and -1 after it
    /// fails. OnLeaderboardPressed branches on it.
    /// </summary>
    private int leaderboardStatus;

    private LevelData data;
    /// <summary>
    /// When set, both Update's key handling and OnBackButtonPressed ignore back presses.
    /// ItemSelected sets it for 0.9 s, and the level-up and rate-us screens set it until they are
    /// dismissed.
    /// </summary>
    private bool ignoreInput;
    private bool isOnConnectingScreen;
    public WorkshopTouchHandler workshopTouchHandler;
    public EnergyBar mEnergyBar;
    public ItemUpgradePanel UpgradePanel;
    public TextMesh MedalValue;
    /// <summary>
    /// The Y angle the workshop object is rotated back to when the player leaves the store category
    /// view.
    /// </summary>
    float workshopObjectBaseRotation = -33.6f;
    /// <summary>
    /// Set when the leaderboard is opened before its data has arrived, so that the success callback
    /// knows to hide the Loading screen.
    /// </summary>
    bool isShowingConnectingForLeaderboard;
    /// <summary>
    /// True from the start of the load sequence until loadGameplayScene runs. While it is set,
    /// further Play presses on LEVELSMAIN return early.
    /// </summary>
    private bool loadingEnergy;
    /// <summary>
    /// Stops EnergyBarUpdater from overwriting the lowered value that ReduceEnergyWithAnim shows on
    /// the bar.
    /// </summary>
    private bool IsAnimatingBar;
    private int SelectedEpisode;

    public GameObject DailyMissionsButton;
    public TextMesh DMTimerText;
    public UTB_DialogController DialogController;
    public GameObject DMButtons;
    public void SetIgnoreInput(bool flag)
    {
        // Used by the level-up and rate-us flow to block back input while those panels are up.
        ignoreInput = flag;
    }
    // Use this for initialization
    void Start()
    {
        GameObject.FindGameObjectWithTag(Constants.T_ENV_LOCATOR).GetComponent<EnvironmentManager>().SetEnvironmentActive(false);
        // The tutorial is allowed only when Constants.FromNextOrMenu is set at scene start.
        // OnPlayButtonPressed can turn it on later.
        if (Constants.FromNextOrMenu)
        {
            IsTutorialAllowed = true;
        } else
        {
            IsTutorialAllowed = false;
            
        }
        AudioListener.volume = 1f;
        GAManager.LogDesignEvent("SplashStart:LoadingStart:LoadingEnd:MainMenuScreen");

        Constants.reset();
        data = Methods.loadAndGetLevelData(1, 1);
        // Both coroutines loop for as long as this behaviour runs them. One animates the
        // connecting text and the other refreshes the energy bar every second.
        StartCoroutine(LoadingAnim());
        StartCoroutine(EnergyBarUpdater());
        // The saved sound, music and notification choices are copied into Methods' static flags
        // and the option labels, so later toggles start from the stored state. Music starts only
        // when it is enabled.
        if (PreferenceManager.getSoundStatus())
        {
            soundLabel.text = "Sounds / On";
            Methods.isSoundEnabled = true;
        }
        else
        {
            soundLabel.text = "Sounds / Off";
            Methods.isSoundEnabled = false;
        }
        if (PreferenceManager.getMusicStatus())
        {
            musicLabel.text = "Music / On";
            Methods.isMusicEnabled = true;
            Methods.playMusic(BG.GetComponent<AudioSource>());
        }
        else
        {
            musicLabel.text = "Music / Off";
            Methods.isMusicEnabled = false;
        }

        if (PreferenceManager.getNotificationStatus())
        {
            notificationLabel.text = "Notification / On";
        }

        else
        {
            notificationLabel.text = "Notification / Off";
        }

        // The daily mission entry stays hidden when IsDMComplete returns 1. On a non-gameplay
        // entry it is hidden first and shown again only if a TS_DMRandomizerController exists and
        // its timer has started.
        if(UTB_PreferneceManager.IsDMComplete() == 1)
        {
            DisableDailyMission();
        }
        // The home scene also opens again after a login or a battle: the daily mission's entry follows its controller.
        else if (!Constants.isComingFromGameplay)
        {
            TS_DMRandomizerController dm = GameObject.FindObjectOfType<TS_DMRandomizerController>();
            DisableDailyMission();
            if (dm != null && dm.IsTimerStart)
            {
                EnableDailyMissionsUI(dm);
            }
        }

        // Coming back from gameplay skips START and lands on the START2 tank area. The camera is
        // placed at its first position and rotation target directly, with no tween, and the door
        // hook is told play has already happened. The daily mission buttons slide in only when
        // time remains, the timer is running and XP is at least 3100.
        if (Constants.isComingFromGameplay)
        {
            TS_DMRandomizerController dmController = GameObject.FindObjectOfType<TS_DMRandomizerController>();

            if (dmController != null)
            {
                if(dmController.RemainingTime > 0 && dmController.IsTimerStart && ServerPreference.GetXP() >= 3100)
                {
                    EnableDailyMissionsUI(dmController);
                    LeanTween.moveLocalY(DMButtons, 580,1).setEase(LeanTweenType.easeInOutExpo).setDelay(0.5f);
                }
            }

            // The flag is cleared here, so a later Start in the same session takes another entry
            // path.
            Constants.isComingFromGameplay = false;
            currentView = View.START2;
            MainMenuBottomBar.MoveToPostion(1, false, 0f);
            BackButton.MoveToPostion(0, false, 1f);
            Main2.MoveToPostion(0, false, 0.25f);
            GunsModel.MoveToPostion(0, false, 0.5f);
            CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
            workshopTouchHandler.enableTouchHandler();
            AnimateTweenUsingPositionRotationArray cam = GameObject.FindObjectOfType<AnimateTweenUsingPositionRotationArray>();
            cam.transform.localPosition = cam.positionTarget[0];
            cam.transform.localRotation = Quaternion.Euler(cam.rotationTarget[0]);
            GameObject.FindObjectOfType<MenuDoorOpenPlayButtonHook>().ForceSetHasPlayed();
            MenuTankTrackScript.ShakeEnabled = true;
        }
        else if (Constants.isComingFromTutorial)
        {
            Main2.MoveToPostion(0, false, 0f);
            GunsModel.MoveToPostion(0, false, 0f);
            CategoryUpgradeSection.MoveToPostion(0, false, 0f);
            tutorialFlow1.gameObject.SetActive(true);
            tutorialFlow1.MoveToPostion(0, false, 0f);

            BG.MoveToPostion(0, false, 0f, () =>
            {
                environmentCamera.gameObject.SetActive(false);
            });
            BackButton.MoveToPostion(0, false, 1f);
            reloadCash();
            return;
        }
        else
        {
            // On a fresh start the bottom bar slides in, and the fire effects start only after it
            // arrives.
            MainMenuBottomBar.MoveToPostion(0, false, 0f, () =>
            {
                enableFire();
            });
        }
        Constants.Current_Scene = Constants.Android_Scene.MENU;
        // getXP_LEVEL fills left and win by reference, and their ratio sets the bar width. For
        // example, left 30 and win 120 give an x scale of 0.25.
        int left = 1;
        int win = 1;
        int lvlNum = PreferenceManager.getXP_LEVEL(ref left, ref win);
        levelNumber.text = lvlNum.ToString();
        levelBar.localScale = new Vector3((float)left / (float)win, 1, 1);
        InAppHandler.initialize();
        reloadCash();
        AdManager.ShowPHContent("main_menu");

        // Sign-in is attempted again only when an earlier login was saved, and OnAuthCB handles
        // the result.
        if (PreferenceManager.HasLogIn)
        {
            Social.localUser.Authenticate(OnAuthCB);
        }
        StartCoroutine(ShowLevelUpAfterWait(lvlNum));

        // The leaderboard request starts here. The kill count comes from the cached server data.
        LoadLeaderboard();
        killCount.text = Constants.CachedServerData_GangBO.killPoints.ToString();

        ShowTapdaqMainMenuAd();
    }

    public void ShowTapdaqMainMenuAd()
    {
        // The ad shows only on START or START2. OnBackButtonPressed calls this at its end, so
        // landing on either view shows the ad again.
        if (currentView == View.START || currentView == View.START2)
        {
            FindObjectOfType<TapdaqTest>().showTapDaqMainmenuAd();
        }
    }

    /// <summary>
    /// Hides the ad with no view check.
    /// </summary>
    public void HideTapdaqMainMenuAd()
    {
        FindObjectOfType<TapdaqTest>().hideTapDaqMainmenuAd();
    }

    public bool IsStartScreen()
    {
        if (currentView == View.START)
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// The flag is cleared before the screen is shown, so one ShouldShowLevelUp setting shows the
    /// level-up screen once.
    /// </summary>
    IEnumerator ShowLevelUpAfterWait(int lvlNum)
    {//hack to make sure start is called during first frame
        yield return new WaitForFixedUpdate();
        yield return new WaitForFixedUpdate();
        if (Constants.ShouldShowLevelUp)
        {
            Constants.ShouldShowLevelUp = false;
            ShowLevelUpScreen(lvlNum);
        }
    }

    private void LoadLeaderboard()
    {
        // Marks the request as pending before it is sent. SetTopRankPosition later sets the value
        // to 1 or -1.
        leaderboardStatus = 0;

        ServerCallHandler.LoadLeaderboard(this, 3, SetTopRankPosition);
    }
    /// <summary>
    /// On success this fills the top bar badge and the leaderboard view. If the player already
    /// opened the leaderboard and is waiting on the Loading screen, it also hides that screen. Any
    /// other code marks the request as failed, and OnLeaderboardPressed then falls back to
    /// OnMonthlyPressed.
    /// </summary>
    private void SetTopRankPosition(ServerConstants.ResponceStatusCodes code,
                                          string message,
                                          LeaderBoard leaderBoard,
                                          List<LeaderBoardNewsBo> news)
    {
        switch (code)
        {
            case ServerConstants.ResponceStatusCodes.Success:
                ServerCallHandler.PrintMessageInLog("Leaderboard Success: " + message);
                leaderboardStatus = 1;
                LoadValuesFromLeaderboard(leaderBoard, news);
                if (isShowingConnectingForLeaderboard)
                {
                    isShowingConnectingForLeaderboard = false;
                    HideConnectingScreen();
                }

                break;
            default:
                ServerCallHandler.PrintMessageInLog("Network error: " + message);
                leaderboardStatus = -1;
                break;
        }
    }
    public void LoadValuesFromLeaderboard(LeaderBoard board, List<LeaderBoardNewsBo> news)
    {
        SetupTopBarLeaderboardPosition(board);
        Leaderboard.GetComponent<LeaderboardViewHandler>().SetupLeaderboard(board, board.MonthlyRemainingSeconds, board.MonthlyRewardLeaderBoard, 3, news);
    }
    /// <summary>
    /// Picks the first threshold that count reaches, checking from Top1Percent down. For example,
    /// count 40 with Top1Percent 50 and Top5Percent 30 shows "TOP\n5%". A count of zero or less
    /// shows 100% whatever the thresholds are.
    /// </summary>
    public void SetupTopBarLeaderboardPosition(LeaderBoard board)
    {
        if (board.count > 0)
        {
            if (board.count >= board.Top1Percent)
            {
                position.text = "TOP\n1%";
            }
            else if (board.count >= board.Top5Percent)
            {
                position.text = "TOP\n5%";
            }
            else if (board.count >= board.Top20Percent)
            {
                position.text = "TOP\n20%";
            }
            else if (board.count >= board.Top50Percent)
            {
                position.text = "TOP\n50%";
            }
            else
            {
                position.text = "TOP\n100%";
            }
        }
        else
        {
            position.text = "TOP\n100%";
        }
    }
    /// <summary>
    /// Blocks back input for 0.9 s. Invoke looks the method up by its name string, so renaming
    /// SelectionAnimationEnded would break this without a compile error. When calls overlap, the
    /// first scheduled reset clears the flag.
    /// </summary>
    public void ItemSelected()
    {
        ignoreInput = true;
        Invoke("SelectionAnimationEnded", 0.9f);
    }

    private void SelectionAnimationEnded()
    {
        ignoreInput = false;
    }

    /// <summary>
    /// Pushes EnergyManager.EnergyValue to the bar once a second, except while ReduceEnergyWithAnim
    /// is showing its lowered value.
    /// </summary>
    IEnumerator EnergyBarUpdater()
    {
        while (true)
        {
            yield return new WaitForSeconds(1);
            if (!IsAnimatingBar)
            {
                mEnergyBar.updateBar(EnergyManager.EnergyValue);
            }
        }
    }
    /// <summary>
    /// Cycles through one, two and three dots, one second each. While the text reference is null it
    /// yields one frame per step, so the endless loop still hands control back every frame.
    /// </summary>
    IEnumerator LoadingAnim()
    {
        while (true)
        {
            if (connectingScreenTxt != null)
            {
                connectingScreenTxt.text = messageToShowOnConnectionScreen + ".";
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return null;
            }

            if (connectingScreenTxt != null)
            {
                connectingScreenTxt.text = messageToShowOnConnectionScreen + "..";
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return null;
            }

            if (connectingScreenTxt != null)
            {
                connectingScreenTxt.text = messageToShowOnConnectionScreen + "...";
                yield return new WaitForSeconds(1);
            }
            else
            {
                yield return null;
            }
        }
    }

    public void ShowConnectingScreen(string mesage)
    {
        messageToShowOnConnectionScreen = mesage;
        ConnectingScreen.MoveToPostion(0);
        // While this is set, Update ignores the back key until HideConnectingScreen clears it.
        isOnConnectingScreen = true;
    }

    public void HideConnectingScreen()
    {
        ConnectingScreen.MoveToPostion(1);
        isOnConnectingScreen = false;
    }
    /// <summary>
    /// Fire emission is switched on when the bottom bar or Main2 finishes sliding in. It is
    /// switched off when the player leaves for the store, upgrades or options.
    /// </summary>
    private void enableFire()
    {
        for (int i = 0; i < fire.Length; i++)
        {
            fire[i].emit = true;
        }
    }

    private void disableFire()
    {
        for (int i = 0; i < fire.Length; i++)
        {
            fire[i].emit = false;
        }
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps the static InAppHandler events
        // from calling into this menu while it is disabled.
        InAppHandler.AdStatusRecieved += AdStatus;
        InAppHandler.CashPurchased += updateCash;
    }

    private void OnDisable()
    {
        InAppHandler.AdStatusRecieved -= AdStatus;
        InAppHandler.CashPurchased -= updateCash;
    }
    // Update is called once per frame
    void Update()
    {
        // The rotation is scaled by frame time, so the default speed of 10 turns the environment
        // 10 degrees per second.
        environmentCamera.Rotate(0f, cameraRotSpeed * Time.deltaTime, 0f);

        if (EnergyManager.EnergyPercentage == 1)
        {
            energyTime.text = "is currently full";
        } else
        {
            // The remaining time is divided by 60, truncated and then increased by 1. For example,
            // 150 gives 2 + 1 = 3 minutes.
            energyTime.text = "will increase in " + ((int)(EnergyManager.TimeTillNextEnergy / 60f) + 1) + " minutes";
        }
        for (int i = 0; i < energyBars.Length; i++)
        {
            // Bar i is lit when i + 1 is at most EnergyValue. For example, EnergyValue 3 with five
            // bars lights bars 0, 1 and 2.
            if (i + 1 <= EnergyManager.EnergyValue)
            {
                energyBars[i].SetActive(true);
            }
            else
            {
                energyBars[i].SetActive(false);
            }
        }

        //health
        for (int i = 0; i < healthBars.Length; i++)
        {
            // The health bar count is the percentage times MaxHealth. For example, 0.5 × 4 = 2
            // lights bars 0 and 1.
            if (i + 1 <= HealthManager.HealthPercentage * HealthManager.MaxHealth)
            {
                healthBars[i].SetActive(true);
            }
            else
            {
                healthBars[i].SetActive(false);
            }
        }

        // In Unity, Escape also receives the Android back button. Overlays close before any view
        // change happens.
        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.P))
        {
            if (isOnConnectingScreen || ignoreInput)
            {
                return;
            }
            Debug.Log("isIAp==" + isIAPView);
            if (isEnergyView)
            {
                isEnergyView = false;
                OnEnergyRefillCanceled();
            }
            else if (isHealthView)
            {
                isHealthView = false;
                OnHealthRefillCanceled();
            }
            else if (isLeaderboardView)
            {
                isLeaderboardView = false;
                OnLeaderboardBack();
            }
            else if (isIAPView)
            {
                isIAPView = false;
                IAPScreen.MoveToPostion(1, false, 0f);
            }
            // On the plain start view the home HUD beside the menu takes Back.
            else if (currentView != View.START || FindObjectOfType<UTB_MainHud>() == null)
            {
                OnBackButtonPressed();
            }
            else
            {
                FindObjectOfType<UTB_MainHud>().BackHandling();
            }
        }
    }

    public void reloadCash()
    {
        // Prepending string.Empty turns each number into its label text.
        coinCurrency.text = string.Empty + Constants.getPlayerCoins();
        cashCurrency.text = string.Empty + Constants.getPlayerCash();
        MedalValue.text = string.Empty + ServerPreference.GetMEDAL();
    }

    private void AdStatus(bool status)
    {
        print("Ad Status = " + status);
        // Only a true status sets AdsRemoved. A false status leaves the earlier value as it was.
        if (status == true)
        {
            PreferenceManager.AdsRemoved = true;
        }
    }

    private void updateCash(int cash)
    {
        print("Coins bought" + cash);
        reloadCash();
    }
    /// <summary>
    /// Switches to STOREMAIN. The tank area panels leave with no delay, and the store title,
    /// category bar and offers come in after 0.5 s.
    /// </summary>
    public void OnStoreButtonPressed()
    {
        AdManager.ShowPHContent("store_open");
        SniperAlertText.MoveToPostion(1, false, 0f);
        disableFire();
        Main2.MoveToPostion(1, false, 0f);
        GunsModel.MoveToPostion(1, false, 0f);
        CategoryUpgradeSection.MoveToPostion(1, false, 0f);
        currentView = View.STOREMAIN;
        StoreTitle.MoveToPostion(0, false, 0.5f);
        StoreCategoryBottom.MoveToPostion(0, false, 0.5f);
        OffersButtons.MoveToPostion(0, false, 0.5f);
    }

    /// <summary>
    /// The upgrade panel opens on damage once the post-play tutorial is done, and on stability
    /// otherwise. OnUpgradePressedEvent fires last, after the panels have started moving.
    /// backFromUpgradeMenu later fires OnBackButtonRevoke.
    /// </summary>
    private void OnUpgradePressed()
    {
        GAManager.LogDesignEvent("TankArea:Upgrades");
        Constants.Current_Scene = Constants.Android_Scene.STORE;
        currentView = View.UPGRADE;
        disableFire();
        Main2.MoveToPostion(1, false, 0f);
        CategoryUpgradeSection.MoveToPostion(1, false, 0f);
        UpgradeSectionBottomBar.MoveToPostion(0, false, 0f);
        UpgradeSectionUpgradePanel.MoveToPostion(0, false, 0.5f);
        UpgradeSectionTimer.MoveToPostion(0, false, 0.5f);
        UpgradeSectionButtons.MoveToPostion(0, false, 0.5f);
        if (Tank3DMenuTutorialManager.IsPostPlayTutorialDone())
        {
            StorePrefab.GetComponent<NewStoreScript>().OnDamage(true);
        }
        else
        {
            StorePrefab.GetComponent<NewStoreScript>().OnStability(true);
        }

        OnUpgradePressedEvent.Invoke();
    }

    #region Login
    //Function for when the user has pressed the login button
    //This function calls the Authenticate function
    public void OnLoginPressed()
    {
        // On success this repeats OnAuthCB's steps: it saves the login, loads achievements and
        // hides the sign-in button.
        Social.localUser.Authenticate((bool success) =>
        {
            if (success)
            {
                Debug.Log("Log In successfull with google play games");
                PreferenceManager.HasLogIn = true;
                Social.LoadAchievements(OnLoadAC);
                SigIn_Btn.SetActive(false);
            }
            else
            {
                Debug.Log("Failed to sign in with Google Play Games.");
            }
        });
    }
    #endregion

    #region Achievements
    public void OnAchievementsPressed()
    {
        PlayServicesManager.ShowAchievement();
    }
    /// <summary>
    /// Callback for the sign-in attempt made in Start.
    /// </summary>
    void OnAuthCB(bool result)
    {
        Debug.Log("GPGUI: Got Login Response: " + result);
        if (result == true)
        {
            PreferenceManager.HasLogIn = true;
            Social.LoadAchievements(OnLoadAC);
            SigIn_Btn.SetActive(false);
        }
    }
    public void OnLoadAC(UnityEngine.SocialPlatforms.IAchievement[] achievements)
    {
        Debug.Log("GPGUI: Loaded Achievements: " + achievements.Length);
    }
    #endregion
    /// <summary>
    /// Waits 5 to 10 s between triggers. A roll above 70 out of 0 to 100 picks GroundIdle1, about
    /// 30% of the time, and otherwise GroundIdle2.
    /// </summary>
    IEnumerator idle()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(5f, 10f));
            if (Random.Range(0f, 100f) > 70f)
            {
                anim.SetTrigger("GroundIdle1");
            }
            else
            {
                anim.SetTrigger("GroundIdle2");
            }
        }
    }

    private void OnMoreGamePressed()
    {
    }

    public void RemoveInternetConnectivityText()
    {
        InternetConnectivityText.gameObject.SetActive(false);
    }

    /// <summary>
    /// Does nothing while the before-play tutorial exists or while XP is below 1250. A tutorial
    /// value of 0 marks this as the first online play. The battle choice slides out, and
    /// OnOnlineWait brings in the matchmaking panel 0.5 s later.
    /// </summary>
    public void OnOnlinePlayButtonPressed()
    {
	    if(GameObject.FindObjectOfType<Tank3DBeforePlayTutorial>() != null)
        {
            return;
        }

        if (ServerPreference.GetXP() >= 1250)
        {
            if (ServerPreference.GetTutorial() == 0)
            {
                UTB_GAController.DesignEvent("PlayOnline:TutorialStart");
                Tank3DBeforeOnlinePlayTutorial.PlayClicked = true;
            }
            UTB_GAController.DesignEvent("PlayOnline:PlayOnline");
            UTB_GAController.DesignEvent("MainMenu:PlayOnlinePressed");
            UTB_DialogMatchMaking.IsComingFromOnlinePlay = true;
            if (FindObjectOfType<UTB_DialogMatchMaking>() != null) {
                FindObjectOfType<UTB_DialogMatchMaking>().ClearParent();
            }
            OnlineText.SetActive(false);
            OfflineOnlineBattle.MoveToPostion(1, false, 0.05f);
            currentView = View.ONLINEPLAY;
            OnlineBattle.gameObject.GetComponent<UTB_DialogMatchMaking>().LoadData();
            Invoke("OnOnlineWait", 0.5f);
        }
    }

    public void OnOnlineWait()
    {
        OnlineBattle.MoveToPostion(0, false, 0.05f);
    }

    /// <summary>
    /// Always moves to ONOFFLINEPLAY. The XP checks only hide hint texts and, at tutorial value 0,
    /// start the pre-online tutorial. Tutorial pointers are reset because the panels have moved.
    /// </summary>
    public void OnBattleButtonPressed()
    {
        UTB_GAController.DesignEvent("MainMenu:BattleButtonPressed");
        if (ServerPreference.GetXP() >= 1250)
        {
            OnlineText.SetActive(false);
          
            if (ServerPreference.GetTutorial() == 0)
            {
                PreOnlinePlayTutorial.gameObject.SetActive(true);
            }
        }

        if (ServerPreference.GetXP() >= 3100)
        {
            if (DailyMissionText != null)
            {
                DailyMissionText.gameObject.SetActive(false);
            }

        }

        currentView = View.ONOFFLINEPLAY;
        OfflineOnlineBattle.MoveToPostion(0, false, 0.5f);
        Main2.MoveToPostion(1, false, 0f);
        CategoryUpgradeSection.MoveToPostion(1, false, 0f);
        BG.MoveToPostion(1, false, 0.25f);
        if (GameObject.FindObjectOfType<Tank3DBeforePlayTutorial>() != null)
        {
            GameObject.FindObjectOfType<Tank3DBeforePlayTutorial>().resetPointerPosition();
        }
        if (GameObject.FindObjectOfType<Tank3DPostPlayTutorial>() != null)
        {
            GameObject.FindObjectOfType<Tank3DPostPlayTutorial>().resetPointerPosition();
        }
    }

    /// <summary>
    /// Behaviour depends on currentView. START goes to the START2 tank area and runs the tutorial
    /// check. LEVELSMAIN starts the selected mission, or opens the energy panel when energy is
    /// short. ONOFFLINEPLAY opens LEVELSMAIN, or starts level 1 directly when the tutorial asks for
    /// it. ItemSelected first blocks back input for 0.9 s.
    /// </summary>
    public void OnPlayButtonPressed()
    {
        // Play is ignored while the online-play tutorial object exists.
        if (GameObject.FindObjectOfType<Tank3DBeforeOnlinePlayTutorial>() != null)
        {
            return;
        }
        ItemSelected();
        if (currentView == View.START)
        {
            UTB_GAController.DesignEvent("MainMenu:PlayButtonPressed");

            Constants.LevelSwitchFromMenu = true;
            MenuTankTrackScript.ShakeEnabled = true;

            MainMenu.OnPlayPressed.Invoke();
            IsTutorialAllowed = true;
            FindObjectOfType<Tank3DMenuTutorialManager>().RunTutorialAfterCheck();
            currentView = View.START2;
            MainMenuBottomBar.MoveToPostion(1, false, 0f);
            BackButton.MoveToPostion(0, false, 1f);
            Main2.MoveToPostion(0, false, 0.25f);
            GunsModel.MoveToPostion(0, false, 0.5f);
            CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
            workshopTouchHandler.enableTouchHandler();

            GAManager.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu");
            GAManager.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea");
        }
        else if (currentView == View.LEVELSMAIN)
        {
            // Stops a second start during the 5 s wait before the scene loads.
            if (loadingEnergy)
            {
                return;
            }
            // The first mission after the tutorial marks the tutorial as shown and unlocks an
            // achievement. Clearing the flag makes this happen once.
            if (Constants.isComingFromTutorial)
            {
                Constants.isComingFromTutorial = false;
                PreferenceManager.setGameTutorialShown();
                PlayServicesManager.UnlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
            }

            // This local energy check comes before the server sync, and the server can still
            // answer NotEnoughEnergy.
            if (EnergyManager.HasEnoughEnergyToPlay())
            {

                Debug.Log("Current Gun" + PreferenceManager.getSelectedGun());
                LoadGameAfterAllChecks();
            }
            else
            {
                OnEnergyPressed();
            }
        }
        else if (currentView == View.ONOFFLINEPLAY)
        {
            UTB_GAController.DesignEvent("MainMenu:BattleButtonPressed:MissionButtonPressed");
            MainMenu.OnPlayPressed.Invoke();
            OfflineOnlineBattle.MoveToPostion(1, false, 0.5f);
            // The tutorial's GoToGameplay flag is used up once. It selects level 1 and goes
            // through the same server sync as a normal mission.
            if (Tank3DBeforePlayTutorial.GoToGameplay)
            {
                Tank3DBeforePlayTutorial.GoToGameplay = false;
                Constants.Selected_Level = 1;
                OnLevel1Pressed.Invoke();
                LoadGameAfterAllChecks();
                CategoryUpgradeSection.MoveToPostion(1, false, 0f);
                return;
            }
            
            currentView = View.LEVELSMAIN;
            Main2.MoveToPostion(1, false, 0f);
            LevelsMain.MoveToPostion(0, false, 0.5f);
            CategoryUpgradeSection.MoveToPostion(1, false, 0f);
            BG.MoveToPostion(1, false, 0.25f);
            GAManager.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle");
            GAManager.LogDesignEvent("MainMenuScreen:PlayButtonMainMenu:TankArea:Battle:MissionScreen");
        }    
    }

    /// <summary>
    /// Sends the current energy, health and Selected_Level to the server. Success starts the load
    /// sequence, NotEnoughEnergy opens the energy panel, and any other code shows the error screen.
    /// Its retry action calls this method again with the values current at that moment.
    /// </summary>
    private void LoadGameAfterAllChecks()
    {
        ServerCallHandler.SyncMissionStart(this, EnergyManager.EnergyValue, HealthManager.HealthValue, 3, 1,
            Constants.Selected_Level, (code, msg) =>
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        AllChecksSuccessfullLoadGameplay();
                        break;
                    case ServerConstants.ResponceStatusCodes.NotEnoughEnergy:
                        OnEnergyPressed();
                        break;
                    default:
                        errorScreen.ShowErrorScreen(msg, () =>
                        {
                            LoadGameAfterAllChecks();
                        });
                        break;
                }
            });
    }

    /// <summary>
    /// Runs the same load sequence as AllChecksSuccessfullLoadGameplay. It also slides the battle
    /// choice away but schedules no scene load.
    /// </summary>
    public void AllChecksSuccessfullLoadGameplay1()
    {
        OfflineOnlineBattle.MoveToPostion(1, false, 0.05f);
        Methods.playSound(energyConsumedSound);
        ReduceEnergyWithAnim();
        loadingEnergy = true;
        Main2.MoveToPostion(1);
        LevelsMain.MoveToPostion(1);
        BG.MoveToPostion(1);
       
        GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.Garage);
        workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray>().MoveToPostion(5, false, 0f, () =>
       {
           GameObject player = GameObject.Find("PlayerTank");
           player.GetComponent<Animation>().Play();
           player.GetComponent<MenuTankTrackScript>().started = true;
       });
       GameObject.FindObjectOfType<MenuDoorOpenPlayButtonHook>().door.MoveToPostion(1, false, 0f, () =>
       {
           GameObject.FindObjectOfType<MenuDoorOpenPlayButtonHook>().door.MoveToPostion(0, false, 1.6f);
       });
    }

    /// <summary>
    /// Plays the energy sound and lowers the bar, schedules loadGameplayScene 5 s later, and sends
    /// the menu panels away. The camera moves to target 5, and only when it arrives does the tank
    /// animation start. The door opens and closes again 1.6 s after it finishes opening.
    /// </summary>
    public void AllChecksSuccessfullLoadGameplay()
    {
        Methods.playSound(energyConsumedSound);
        ReduceEnergyWithAnim();
        // Energy is taken in loadGameplayScene, not here. Until then the bar only shows one less.
        Invoke("loadGameplayScene", 5);
        loadingEnergy = true;
        Main2.MoveToPostion(1);
        LevelsMain.MoveToPostion(1);
        BG.MoveToPostion(1);
        GameObject.FindObjectOfType<Tank3DSoundManager>().Play(Tank3DSoundManager.Sound.Garage);
        workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray>().MoveToPostion(5, false, 0f, () =>
        {
            GameObject player = GameObject.Find("PlayerTank");
            player.GetComponent<Animation>().Play();
            player.GetComponent<MenuTankTrackScript>().started = true;
        });

        GameObject.FindObjectOfType<MenuDoorOpenPlayButtonHook>().door.MoveToPostion(1, false, 0f, () =>
        {
            GameObject.FindObjectOfType<MenuDoorOpenPlayButtonHook>().door.MoveToPostion(0, false, 1.6f);
        });
    }

    /// <summary>
    /// Shows the bar one step lower, counts one energy use toward daily missions and starts the
    /// spark effect. For example, with EnergyValue 4 the bar is set to 3 and energyBars[3] has its
    /// first child switched on. The index check keeps the lookup inside the array.
    /// </summary>
    private void ReduceEnergyWithAnim()
    {
        IsAnimatingBar = true;
        mEnergyBar.updateBar(EnergyManager.EnergyValue - 1);
        UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.CONSUME, Constants.DMAction_Type.ENERGY, Constants.DMAction_Using.NONE, 1);

        if (((int)EnergyManager.EnergyValue - 1) < energyBars.Length)
        {
            energyBars[((int)EnergyManager.EnergyValue - 1)].transform.GetChild(0).gameObject.SetActive(true);

        }
        sparks.SetActive(true);
        Invoke("MakeEnergyBarDisappear", 1);
    }

    /// <summary>
    /// Uses the same index as ReduceEnergyWithAnim, because EnergyValue stays unchanged until
    /// loadGameplayScene. For example, with EnergyValue 4, bar 3 shrinks to zero over one second.
    /// </summary>
    private void MakeEnergyBarDisappear()
    {
        sparks.SetActive(false);
        if (((int)EnergyManager.EnergyValue - 1) < energyBars.Length)
        {
            iTween.ScaleTo(energyBars[((int)EnergyManager.EnergyValue - 1)], new Vector3(0f, 0f, 1f), 1f);
        }

    }

    /// <summary>
    /// Takes the energy, then picks the scene. A negative Selected_Level, which OnRandomHuntPressed
    /// sets to -1, selects the contracts scene. Any other value builds a name, so level 3 gives
    /// "LevelScene3". The name is stored in SwitchScreenScript.Target before LoadingScene loads.
    /// </summary>
    private void loadGameplayScene()
    {
        EnergyManager.UseEnergy();
        loadingEnergy = false;
        if (Constants.Selected_Level < 0)
        {
            GAManager.LogDesignEvent("Contract" + PreferenceManager.getRandomLevelNumber());
            SwitchScreenScript.Target = "DragonSceneContracts";
        }
        else
        {
            GAManager.LogDesignEvent("Level" + Constants.Selected_Level);
            SwitchScreenScript.Target = "LevelScene" + Constants.Selected_Level;
        }
        Constants.Bullet_Fired = 0;
        Application.LoadLevel("LoadingScene");
    }

    /// <summary>
    /// The environment camera goes off once BG has moved in. The OPTIONS branch of
    /// OnBackButtonPressed turns it back on.
    /// </summary>
    private void OnOptionsPressed()
    {
        ItemSelected();
        currentView = View.OPTIONS;
        disableFire();
        MainMenuBottomBar.MoveToPostion(1, false, 0f);
        BackButton.MoveToPostion(0, false, 1f);
        OptionsMenu.MoveToPostion(0, false, 0.5f);
        BG.MoveToPostion(0, false, 0.25f, () =>
        {
            environmentCamera.gameObject.SetActive(false);
        });
    }

    /// <summary>
    /// Offers open the same coin tab of the IAP screen that ad coins open.
    /// </summary>
    private void OnOffersPressed()
    {
        ItemSelected();
        OnAdCoinsPressed();
    }

    private void OnAdCoinsPressed()
    {
        Constants.IAPEventFlowString = "IAPScreen";
        GAManager.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        // onGetCoins is sent only after the tween completes, so the screen picks its tab once it
        // is in place. isIAPView lets the back key close it.
        IAPScreen.MoveToPostion(0, false, 0f, () =>
         {
             IAPScreen.SendMessage("onGetCoins");
         });
        AdManager.ShowPHContent("iap_open");
    }

    private void OnAdCashPressed()
    {
        Constants.IAPEventFlowString = "IAPScreen";
        GAManager.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        IAPScreen.MoveToPostion(0, false, 0f, () =>
         {
             IAPScreen.SendMessage("onGetCash");
         });
        AdManager.ShowPHContent("iap_open");
    }

    /// <summary>
    /// Opens the IAP screen without sending any tab message.
    /// </summary>
    private void OnInApPressed()
    {
        Constants.IAPEventFlowString = "IAPScreen";
        GAManager.LogDesignEvent(Constants.IAPEventFlowString);
        isIAPView = true;
        IAPScreen.MoveToPostion(0, false, 0f, () =>
        {
        });
        AdManager.ShowPHContent("iap_open");
    }

    private void OnMedalPress()
    {
        UTB_GPGSManager.ShowLeaderboard();
    }

    private void OnStarterPressed()
    {

    }

    /// <summary>
    /// Ignored when Constants.IsBackAllowed is false or input is blocked. Each branch sets the
    /// earlier view and reverses the panel moves of the handler that led here. UPGRADE changes view
    /// only later, through a callback.
    /// </summary>
    public void OnBackButtonPressed()
    {
        if (Constants.IsBackAllowed == false)
        {
            return;
        }
        if (ignoreInput)
        {
            return;
        }
        if (currentView == View.START)
        {
            Application.Quit(); // When on start screen and back is pressed the quit the game
        }
        else if (currentView == View.OPTIONS)
        {
            ItemSelected();
            currentView = View.START;
            MainMenuBottomBar.MoveToPostion(0, false, 0.5f, () =>
            {
                enableFire();
            });
            BackButton.MoveToPostion(1, false, 0f);
            OptionsMenu.MoveToPostion(1, false, 0f);
            BG.MoveToPostion(1, false, 0.125f);
            environmentCamera.gameObject.SetActive(true);
        }
        else if (currentView == View.START2)
        {
            // Leaving the tank area hides the daily mission buttons when XP is 3100 or less.
            if(ServerPreference.GetXP() <= 3100)
            {
                DMButtons.gameObject.SetActive(false);
            }
            currentView = View.START;
            MainMenuBottomBar.MoveToPostion(0, false, 0.5f);
            BackButton.MoveToPostion(1, false, 0f);
            Main2.MoveToPostion(1, false, 0f);
            CategoryUpgradeSection.MoveToPostion(1, false, 0f);
        }
        else if (currentView == View.LEVELSMAIN)
        {
            // LEVELSMAIN goes back to the battle choice, which slides back in.
            currentView = View.ONOFFLINEPLAY;
            BG.MoveToPostion(1, false, 0.125f);
            LevelsMain.MoveToPostion(1, false, 0f);
            OfflineOnlineBattle.MoveToPostion(0, false, 0.05f);
            
        }
        else if (currentView == View.ONLINEPLAY)
        {
            currentView = View.ONOFFLINEPLAY;
            OnlineBattle.MoveToPostion(1, false, 0.05f);
            UTB_GAController.DesignEvent("PlayOnline:Cancel");
            OfflineOnlineBattle.MoveToPostion(0, false, 0.05f);
        }
        else if (currentView == View.ONOFFLINEPLAY)
        {
            currentView = View.START2;
            OfflineOnlineBattle.MoveToPostion(1, false, 0.05f);
            BG.MoveToPostion(1, false, 0.125f);
            Main2.MoveToPostion(0, false, 0f);
            CategoryUpgradeSection.MoveToPostion(0, false, 0f);
        }
        else if (currentView == View.LEVELSSERIAL)
        {
            currentView = View.START;
            MainMenuBottomBar.MoveToPostion(0, false, 0.5f, () =>
            {
                enableFire();
            });
            BackButton.MoveToPostion(1, false, 0f);
            BG.MoveToPostion(1, false, 0.125f);
            environmentCamera.gameObject.SetActive(true);
            LevelsMain.MoveToPostion(1, false, 0f);
        }
        else if (currentView == View.UPGRADE)
        {
            // The view stays UPGRADE until SendItemsUpgradeRequest calls backFromUpgradeMenu.
            UpgradePanel.SendItemsUpgradeRequest(backFromUpgradeMenu);
        }
        else if (currentView == View.STOREMAIN)
        {
            currentView = View.START2;
            StoreCategoryBottom.MoveToPostion(1, false, 0f);
            StoreTitle.MoveToPostion(1, false, 0f);
            OffersButtons.MoveToPostion(1, false, 0f);
            Main2.MoveToPostion(0, false, 0.5f, () =>
            {
                enableFire();
            });
            // The gun model is reset to the saved selection, so a gun the player only browsed is
            // not left showing.
            StorePrefab.GetComponent<NewStoreScript>().ChangeGun(PreferenceManager.getSelectedGun());
            CategoryUpgradeSection.MoveToPostion(0, false, 0.6f);
            // During the tutorial, leaving the store swaps tutorial flow 4 for flow 5.
            if (Constants.isComingFromTutorial)
            {
                tutorialFlow4.MoveToPostion(1, true, 0.5f);
                tutorialFlow5.gameObject.SetActive(true);
                tutorialFlow5.MoveToPostion(0, false, 0.9f);
            }
            print("BackPressed From Sotre");
        }
        else if (currentView == View.StoreCategory)
        {
            currentView = View.START2;
            ButtonsCategorySection.MoveToPostion(1, false, 0.5f);
            RifleBottomBar.MoveToPostion(1, false, 0f);
            CategoryUpgradeSection.MoveToPostion(1, false, 0f);
            GunsModel.MoveToPostion(1, false, 0f);
            Main2.MoveToPostion(0, false, 0.5f, () =>
            {
                enableFire();
            });
            StorePrefab.GetComponent<NewStoreScript>().ChangeGun(PreferenceManager.getSelectedGun());
            CategoryUpgradeSection.MoveToPostion(0, false, 0.6f);
            // Rotation input is switched off and the rigidbody made kinematic before the workshop
            // object turns back to its base angle over 1 s.
            workshopTouchHandler.GetComponent<Rigidbody>().isKinematic = true;
            workshopTouchHandler.enabled = false;
            LeanTween.rotateLocal(workshopTouchHandler.gameObject, new Vector3(0, workshopObjectBaseRotation, 0), 1f).setEase(LeanTweenType.easeOutSine);
        }
        ShowTapdaqMainMenuAd();
    }

    /// <summary>
    /// Passing OnBackPressed as Main2's completion makes its subscribers run after Main2 arrives.
    /// Currency labels are refreshed, and the workshop camera returns to target 0.
    /// </summary>
    private void backFromUpgradeMenu()
    {
        OnBackButtonRevoke.Invoke();
        currentView = View.START2;
        UpgradeSectionBottomBar.MoveToPostion(1, false, 0f);
        UpgradeSectionUpgradePanel.MoveToPostion(1, false, 0.5f);
        UpgradeSectionTimer.MoveToPostion(1, false, 0.5f);
        UpgradeSectionButtons.MoveToPostion(1, false, 0.5f);
        CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
        Main2.MoveToPostion(0, false, 0.7f, OnBackPressed);
        reloadCash();
        workshopTouchHandler.workShopCam.GetComponent<AnimateTweenUsingPositionRotationArray>().MoveToPostion(0);
    }

    /// <summary>
    /// Reads the stored status and flips it, keeping the saved value, the Methods flag and the
    /// label in step.
    /// </summary>
    private void OnSoundsPressed()
    {
        if (PreferenceManager.getSoundStatus())
        {
            PreferenceManager.setSoundStatus(false);
            Methods.isSoundEnabled = false;
            soundLabel.text = "Sounds / Off";
        }
        else
        {
            PreferenceManager.setSoundStatus(true);
            Methods.isSoundEnabled = true;
            soundLabel.text = "Sounds / On";
        }
    }

    /// <summary>
    /// Besides the flag and label, this stops or starts the audio source on BG.
    /// </summary>
    private void OnMusicPressed()
    {
        if (PreferenceManager.getMusicStatus())
        {
            PreferenceManager.setMusicStatus(false);
            Methods.isMusicEnabled = false;
            musicLabel.text = "Music / Off";
            Methods.stopMusic(BG.GetComponent<AudioSource>());
        }
        else
        {
            PreferenceManager.setMusicStatus(true);
            Methods.isMusicEnabled = true;
            musicLabel.text = "Music / On";
            Methods.playMusic(BG.GetComponent<AudioSource>());
        }
    }

    private void OnNotificationPressed()
    {
        if (PreferenceManager.getNotificationStatus())
        {
            PreferenceManager.setNotificationStatus(false);
            notificationLabel.text = "Notification / Off";
        }
        else
        {
            PreferenceManager.setNotificationStatus(true);
            notificationLabel.text = "Notification / On";
        }
    }

    private void OnRemoveAdsPressed()
    {
        InAppHandler.Purchase_AdRemoval();
    }

    private void OnFBLikePressed()
    {
        Application.OpenURL("https://www.facebook.com/examplestudio");
    }

    private void OnRestorePressed()
    {
        InAppHandler.RestorePurchases();
    }

    /// <summary>
    /// Public because OnPlayButtonPressed and LoadGameAfterAllChecks also open it when energy is
    /// short.
    /// </summary>
    public void OnEnergyPressed()
    {
        ItemSelected();
        isEnergyView = true;
        Energy.MoveToPostion(0, false, 0f);
    }

    private void OnHealthPressed()
    {
        ItemSelected();
        isHealthView = true;
        Health.MoveToPostion(0, false, 0f);
    }

    /// <summary>
    /// A pending request shows the Loading screen, which SetTopRankPosition hides on success. A
    /// failed request falls back to OnMonthlyPressed. After a success the panel just shows the data
    /// it already has.
    /// </summary>
    private void OnLeaderboardPressed()
    {
        ItemSelected();
        isLeaderboardView = true;
        Leaderboard.MoveToPostion(0, false, 0f);
        if (leaderboardStatus == 0)
        {
            ShowConnectingScreen("Loading");
            isShowingConnectingForLeaderboard = true;
        } else if (leaderboardStatus < 0)
        {
            Leaderboard.GetComponent<LeaderboardViewHandler>().OnMonthlyPressed();
        }
    }

    private void OnEnergyRefillPressed()
    {
        // A refill needs at least 10 coins and energy below full. The 10 coins are deducted
        // locally only after the server reports success. With fewer than 10 coins the in-app panel
        // opens instead. With enough coins but full energy nothing happens. The error retry calls
        // this method again, so the coin check runs again.
        if (Constants.getPlayerCoins() >= 10 && EnergyManager.EnergyPercentage < 1)
        {
            ServerCallHandler.BuyRefill(this, 2, (code, msg, itemID) =>
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        EnergyManager.FillEnergy();
                        Constants.decrementPlayerCoins(10);
                        reloadCash();
                        OnEnergyRefillCanceled();
                        Methods.playSound(energyRefillSound);
                        break;
                    default:
                        errorScreen.ShowErrorScreen(msg, () =>
                        {
                            OnEnergyRefillPressed();
                        });
                        break;
                }
            });
        }
        else if (Constants.getPlayerCoins() < 10)
        {
            StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
            OnEnergyRefillCanceled();
        }
    }

    private void OnHealthRefillPressed()
    {
        if (Constants.getPlayerCoins() >= 10 && HealthManager.HealthPercentage < 1)
        {
            // Unlike the energy path, this shows a Refilling screen while the request is open. The
            // callback hides it for every response code.
            ServerCallHandler.BuyRefill(this, 1, (code, msg, itemID) =>
            {
                switch (code)
                {
                    case ServerConstants.ResponceStatusCodes.Success:
                        HealthManager.FillHealth();
                        Constants.decrementPlayerCoins(10);
                        reloadCash();
                        OnHealthRefillCanceled();
                        break;
                    default:
                        errorScreen.ShowErrorScreen(msg, () =>
                        {
                            OnHealthRefillPressed();
                        });
                        break;
                }
                HideConnectingScreen();
            });
            ShowConnectingScreen("Refilling");
        }
        else if (Constants.getPlayerCoins() < 10)
        {
            StorePrefab.GetComponent<NewStoreScript>().ShowInAppPanel(true);
            OnHealthRefillCanceled();
        }
    }

    private void OnEnergyRefillCanceled()
    {
        isEnergyView = false;
        Energy.MoveToPostion(1, false, 0f);
    }

    private void OnHealthRefillCanceled()
    {
        isHealthView = false;
        Health.MoveToPostion(1, false, 0f);
    }

    private void OnLeaderboardBack()
    {
        isLeaderboardView = false;
        Leaderboard.MoveToPostion(1, false, 0f);
    }
    /// <summary>
    /// Sets Selected_Level to -1 and returns to the START2 tank area, where Play then loads the
    /// contracts scene.
    /// </summary>
    private void OnRandomHuntPressed()
    {
        selectedLevelType = LevelType.RANDOM;
        LevelsMain.MoveToPostion(1, false, 0f);
        Constants.Selected_Level = -1; //to indicate contracts
        currentView = View.START2;
        Main2.MoveToPostion(0, false, 0.25f, () =>
       {
           enableFire();
       });
        GunsModel.MoveToPostion(0, false, 0.5f);
        CategoryUpgradeSection.MoveToPostion(0, false, 0.7f);
    }

    /// <summary>
    /// Each serial hunt handler stores a 1-based episode in Constants and a 0-based index in
    /// SelectedEpisode. For example, the third button gives 3 and 2. Back from LEVELSSERIAL returns
    /// to START.
    /// </summary>
    private void OnSerialHuntPressed1()
    {
        ItemSelected();
        Constants.CURRENT_EPISODE = 1;
        SelectedEpisode = 0;
        currentView = View.LEVELSSERIAL;
        selectedLevelType = LevelType.SERIAL;
        LevelsMain.MoveToPostion(1, false, 0f);
    }

    private void OnSerialHuntPressed2()
    {
        ItemSelected();
        Constants.CURRENT_EPISODE = 2;
        SelectedEpisode = 1;
        currentView = View.LEVELSSERIAL;
        selectedLevelType = LevelType.SERIAL;
        LevelsMain.MoveToPostion(1, false, 0f);
    }

    private void OnSerialHuntPressed3()
    {
        ItemSelected();
        Constants.CURRENT_EPISODE = 3;
        SelectedEpisode = 2;
        currentView = View.LEVELSSERIAL;
        selectedLevelType = LevelType.SERIAL;
        LevelsMain.MoveToPostion(1, false, 0f);
    }

    private void OnSerialHuntPressed4()
    {
        ItemSelected();
        Constants.CURRENT_EPISODE = 4;
        SelectedEpisode = 3;
        currentView = View.LEVELSSERIAL;
        selectedLevelType = LevelType.SERIAL;
        LevelsMain.MoveToPostion(1, false, 0f);
    }

    private void OnSpecialHuntPressed()
    {

    }

    /// <summary>
    /// Releases input, adds 1 gold to match the "1" shown by ShowLevelUpScreen, and refills energy.
    /// After the panel leaves, the rate-us panel appears if the player has not rated and is at XP
    /// level 3 or higher, and input is blocked again.
    /// </summary>
    private void OnLevelUpContinuePressed()
    {
        SetIgnoreInput(false);
        ServerPreference.AddGold(1);
        reloadCash();
        EnergyManager.FillEnergy();
        LevelUp.MoveToPostion(1, false, 0f, () =>
        {
            if (!PreferenceManager.HasRatedUs && PreferenceManager.getXP_LEVEL() >= 3)
            {
                RateUs.MoveToPostion(0, false, 0f);
                SetIgnoreInput(true);
            }
        });
    }

    /// <summary>
    /// Blocks input until continue is pressed and counts one level-up toward daily missions.
    /// </summary>
    private void ShowLevelUpScreen(int level)
    {
        SetIgnoreInput(true);
        levelUpScreenVal.text = level.ToString();
        levelUpScreenReward.text = "1";
        coinCurrency.text = string.Empty + Constants.getPlayerCoins();
        LevelUp.MoveToPostion(0, false, 0f);
        Methods.playSound(levelUpSound);
        UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.DO, Constants.DMAction_Type.LEVELUP, Constants.DMAction_Using.NONE, 1);
    }

    /// <summary>
    /// This overload for TS_DailyMissionsController has no XP check, but does nothing while the
    /// before-play tutorial exists. The timer coroutine runs on this behaviour.
    /// </summary>
    public void EnableDailyMissionsUI(TS_DailyMissionsController controller)
    {

        if(FindObjectOfType<Tank3DBeforePlayTutorial> () != null)
        {
            return;
        }

        if (DailyMissionsButton != null)
        {
            DailyMissionsButton.SetActive(true);
            DMTimerText.gameObject.SetActive(true);

            StartCoroutine(controller.StartTimerUI(DMTimerText));
        }
    }
    /// <summary>
    /// Each reference is checked for null on its own, so a scene with only one of them still works.
    /// </summary>
    public void DisableDailyMission()
    {
        if (DailyMissionsButton != null)
        {
            DailyMissionsButton.SetActive(false);

        }
        if (DMTimerText != null)
        {
            DMTimerText.gameObject.SetActive(false);
        }
    }
    public void OnDailyMissionPress()
    {
        // Opens the dialog only at XP 3100 or more and only while the button is active.
        if(ServerPreference.GetXP() >= 3100 && DailyMissionsButton.activeSelf == true)
        {
            OnDailyMissionButtonClick();
        }
    }
    public void EnableDailyMissionsUI(TS_DMRandomizerController controller)
    {
        // This overload needs XP above 3100. For example, XP 3100 returns without showing
        // anything.
        if(ServerPreference.GetXP() <= 3100)
        {
            return;
        }

        if (DailyMissionsButton != null)
        {
            DailyMissionsButton.SetActive(true);
            DMTimerText.gameObject.SetActive(true);

            StartCoroutine(controller.StartTimerUI(DMTimerText));
        }
    }

    /// <summary>
    /// Looks up the controller at click time, and nothing opens if there is none.
    /// </summary>
    public void OnDailyMissionButtonClick()
    {
        TS_DMRandomizerController controller = GameObject.FindObjectOfType<TS_DMRandomizerController>();
        
        if (controller != null)
        {
            DialogController.OpenDailyMissionDialog(controller);
        }
    }

}
