/*
 * Exercises MainMenu, the garage of the mission side, against the World's server. Garage resets
 * PlayerPrefs, several static flags, the billing store and the ad record, then grants coins and XP
 * and starts the game. It can reload the menu to show a level-up, then sets energy and a current
 * adrenalineTime and runs one second. Tests press menu handlers by name through Tap, or keys
 * through Key, each followed by 1.5 s so the panel tweens finish. Shown treats a panel as on
 * screen when it rests at its first tween position. Statics such as Constants,
 * SwitchScreenScript.Target, PlayGamesPlatform and AndroidJavaObject.Calls carry state between
 * steps.
 */
using System.Linq;
using Billing;
using GooglePlayGames;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The garage menu (MainMenu) of the mission side, in the home scene the login opens, against the server stand-in.
public class GarageTests
{
    // A returning player: the garage tutorials are done.
    static MainMenu Garage(int coins = 0, int xp = 0, float energy = 1f, bool levelUp = false)
    {
        // Prefs are wiped first so each setter below writes into an empty store, even when Garage
        // is called twice in one World.
        PlayerPrefs.DeleteAll();
        PreferenceManager.setGameTutorialShown();
        Tank3DMenuTutorialManager.SetPostPlayTutorialDone(1);
        BillingStore.Reset();
        PlacementAds.AdNetwork.Shown.Clear();
        Social.Active = null;
        // These flags are static and would otherwise carry a previous run's route back from
        // gameplay into the menu.
        Constants.isComingFromGameplay = Constants.isComingFromTutorial = false;
        Constants.Selected_Level = 1;
        Tank3DBeforePlayTutorial.GoToGameplay = false;
        ServerPreference.AddGold(coins);
        ServerPreference.AddXP(xp);
        World.StartGame();
        // The flag is read when the menu loads, so a level-up needs the flag set and then a
        // reload.
        if (levelUp)
        {
            Constants.ShouldShowLevelUp = true;
            Engine.LoadScene(UTB_Constants.SceneNames.MENU);
        }
        // Energy is set after startup, with 1 meaning full. The 0.5 used in the tests shows as two
        // of five bars.
        UTB_PreferneceManager.setEnergyValue(energy);
        PlayerPrefs.SetString("adrenalineTime", System.DateTime.UtcNow.Ticks.ToString());
        Engine.Run(1f);
        return Object.FindObjectOfType<MainMenu>();
    }

    static bool Shown(AnimateTweenUsingPositionArray panel)
    {
        // The first entry of the tween's position array is the on-screen spot, and 0.01 allows for
        // float drift.
        return (panel.transform.localPosition - panel.position[0]).magnitude < 0.01f;
    }

    static void Tap(MainMenu menu, string handler)
    {
        // SendMessage calls the handler by its name on the menu's GameObject, as a button wired to
        // it would.
        menu.SendMessage(handler);
        Engine.Run(1.5f);
    }

    static void Key(KeyCode key)
    {
        // The key is held for one 0.03 s frame so the menu sees it as down.
        Engine.PressKey(key);
        Engine.Step(0.03f);
        Engine.ReleaseKey(key);
        Engine.Run(1.5f);
    }

    [Fact]
    public void ViewsSlideAndBackStepsOutThenQuits()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        Assert.True(Shown(menu.MainMenuBottomBar));
        Tap(menu, "OnPlayButtonPressed");
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Assert.True(Shown(menu.Main2) && !Shown(menu.MainMenuBottomBar));
        Tap(menu, "OnBattleButtonPressed");
        Assert.True(Shown(menu.OfflineOnlineBattle) && !Shown(menu.Main2));
        Tap(menu, "OnEnergyPressed");
        // Escape closes only the Energy overlay and leaves the view on the online/offline page.
        Key(KeyCode.Escape);
        Assert.False(Shown(menu.Energy));
        Assert.Equal(MainMenu.View.ONOFFLINEPLAY, menu.currentView);
        Key(KeyCode.P);
        Key(KeyCode.Escape);
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Tap(menu, "OnOptionsPressed");
        Assert.True(Shown(menu.OptionsMenu));
        // On START, the first Escape closes the options overlay and the second requests quit.
        Key(KeyCode.Escape);
        Assert.False(Shown(menu.OptionsMenu));
        Assert.False(Engine.QuitRequested);
        Key(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    static void ToLevels(MainMenu menu)
    {
        // Play, then Battle, then Play again reaches the level list.
        Tap(menu, "OnPlayButtonPressed");
        Tap(menu, "OnBattleButtonPressed");
        Tap(menu, "OnPlayButtonPressed");
        Assert.Equal(MainMenu.View.LEVELSMAIN, menu.currentView);
    }

    [Fact]
    public void OfflineLevelSpendsEnergyAndLoadsThroughLoadingScene()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        ToLevels(menu);
        menu.OnPlayButtonPressed();
        // The server must record the mission start and the sparks must show before the load
        // begins.
        Assert.True(World.RunUntil(() => w.Server.Calls.Any(c => c.Action == "garage_mission_start") && menu.sparks.activeSelf, 15f));
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "LoadingScene", 6f));
        // Full energy starts at 5, and starting the level spends one, leaving 4.
        Assert.Equal(4f, EnergyManager.EnergyValue, 1);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "LevelScene1", 3f));
    }

    [Fact]
    public void ContractLoadsTheContractScene()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        ToLevels(menu);
        // Random hunt goes back to START2. The next level play then loads the contract scene
        // through LoadingScene instead of LevelScene1.
        Tap(menu, "OnRandomHuntPressed");
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Tap(menu, "OnBattleButtonPressed");
        Tap(menu, "OnPlayButtonPressed");
        Assert.Equal(MainMenu.View.LEVELSMAIN, menu.currentView);
        menu.OnPlayButtonPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "LoadingScene", 15f));
        Assert.Equal("DragonSceneContracts", SwitchScreenScript.Target);
    }

    [Fact]
    public void LevelWithoutEnergyOrWithServerErrorOpensPanels()
    {
        using var w = new World(withServer: true);
        // An energy level of 0.1 is too low to play, so Energy opens and no mission start reaches
        // the server.
        MainMenu menu = Garage(energy: 0.1f);
        ToLevels(menu);
        menu.OnPlayButtonPressed();
        Engine.Run(1.5f);
        Assert.True(Shown(menu.Energy));
        Assert.DoesNotContain(w.Server.Calls, c => c.Action == "garage_mission_start");

        // A second Garage call in the same World resets prefs for the refusal case.
        menu = Garage();
        w.Server.Refusals["garage_mission_start"] = "Server down";
        ToLevels(menu);
        menu.OnPlayButtonPressed();
        Assert.True(World.RunUntil(() => menu.errorScreen.gameObject.activeSelf, 15f));
        Assert.Equal("Server down", menu.errorScreen.message.text);
        // The refusal is cleared before Retry, so the retried request succeeds and loading
        // continues.
        w.Server.Refusals.Clear();
        menu.errorScreen.OnRetryPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "LoadingScene", 15f));
    }

    [Fact]
    public void GunUpgradesAreSentWhenLeavingTheUpgradeView()
    {
        using var w = new World(withServer: true);
        // 5 gold and 150 cash.
        MainMenu menu = Garage(coins: 5);
        ServerPreference.AddCash(150);
        NewStoreScript store = menu.StorePrefab.GetComponent<NewStoreScript>();
        Tap(menu, "OnPlayButtonPressed");
        Tap(menu, "OnUpgradePressed");
        Assert.True(Shown(menu.UpgradeSectionUpgradePanel));
        // One damage upgrade costs 100 cash, taking 150 to 50, and Level 2 remains after leaving
        // the view.
        store.OnUpgradePressed();
        Assert.Equal("Level 2", store.damageLevel.text);
        menu.OnBackButtonPressed();
        Assert.True(World.RunUntil(() => menu.currentView == MainMenu.View.START2, 15f));
        Assert.Equal(50, ServerPreference.GetCash());
        Assert.Equal("Level 2", store.damageLevel.text);

        Tap(menu, "OnUpgradePressed");
        // With 50 cash a second upgrade leaves cash and level unchanged.
        store.OnUpgradePressed();
        menu.OnBackButtonPressed();
        Assert.True(World.RunUntil(() => menu.currentView == MainMenu.View.START2, 15f));
        Assert.Equal(50, ServerPreference.GetCash());
        Assert.Equal("Level 2", store.damageLevel.text);

        Tap(menu, "OnUpgradePressed");
        // Three stability presses with 5 gold leave gold at 5 and stability at Level 1.
        store.OnStability(true);
        for (int i = 0; i < 3; i++)
        {
            store.OnUpgradePressed();
        }
        menu.OnBackButtonPressed();
        Assert.True(World.RunUntil(() => menu.currentView == MainMenu.View.START2, 15f));
        Assert.Equal(5, ServerPreference.GetGold());
        Assert.Equal("Level 1", store.stabilityLevel.text);
    }

    [Fact]
    public void RefillCostsTenCoinsOrOpensTheInAppPanel()
    {
        using var w = new World(withServer: true);
        // 15 coins and half energy. The refill costs 10, leaving 5, fills energy and closes the
        // panel.
        MainMenu menu = Garage(coins: 15, energy: 0.5f);
        PlayerPrefs.SetFloat(HealthManager.HealthKey, 0.3f);
        Tap(menu, "OnEnergyPressed");
        menu.SendMessage("OnEnergyRefillPressed");
        Assert.True(World.RunUntil(() => EnergyManager.EnergyPercentage == 1f, 15f));
        Assert.Equal(5, ServerPreference.GetGold());
        Assert.Equal("5", menu.coinCurrency.text);
        Engine.Run(1f);
        Assert.False(Shown(menu.Energy));
        Tap(menu, "OnHealthPressed");
        // A health refill with the 5 coins left opens the in-app panel instead, and health stays
        // at 0.3.
        Tap(menu, "OnHealthRefillPressed");
        Assert.True(Shown(menu.IAPScreen) && !Shown(menu.Health));
        Assert.Equal(0.3f, HealthManager.HealthPercentage);
    }

    [Fact]
    public void EnergyAndHealthBarsShowTheirValues()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage(energy: 0.5f);
        PlayerPrefs.SetFloat(HealthManager.HealthKey, 0.45f);
        Engine.Run(1.1f);
        // Energy 0.5 lights the first two of five bars, and health 0.45 lights four bars.
        Assert.Equal(new[] { true, true, false, false, false }, menu.energyBars.Select(b => b.activeSelf));
        Assert.Equal(4, menu.healthBars.Count(b => b.activeSelf));
        Assert.Equal("will increase in 5 minutes", menu.energyTime.text);
        Assert.Equal("2", menu.mEnergyBar.valueText.text);
    }

    [Fact]
    public void LeaderboardFromTheServerAndPlayGames()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        // The rank text arrives from the server asynchronously, so the test waits for it to be
        // non-empty.
        Assert.True(World.RunUntil(() => menu.position.text != string.Empty, 15f));
        Assert.Equal("TOP\n1%", menu.position.text);
        Tap(menu, "OnLeaderboardPressed");
        LeaderboardViewHandler view = menu.Leaderboard.GetComponent<LeaderboardViewHandler>();
        Assert.True(Shown(menu.Leaderboard));
        Assert.Equal("1. Ironclad 210", view.rows[0].text);
        Assert.Equal("You destroyed Raider's HQ", view.newsRows[0].text);
        Assert.Equal("50", view.monthlyReward.text);

        // Play Games is activated before login so the sign-in button hides and the achievement and
        // leaderboard screens open there.
        PlayGamesPlatform.Activate();
        menu.OnLoginPressed();
        Assert.False(menu.SigIn_Btn.activeSelf);
        menu.OnAchievementsPressed();
        Assert.Equal("achievements", PlayGamesPlatform.Instance.ShownUI);
        Tap(menu, "OnMedalPress");
        Assert.Equal("leaderboard", PlayGamesPlatform.Instance.ShownUI);
    }

    [Fact]
    public void OptionsToggleAndPersist()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        AudioSource music = menu.BG.GetComponent<AudioSource>();
        Assert.Equal("Sounds / On", menu.soundLabel.text);
        Assert.True(music.isPlaying);
        // Sounds, music and notifications are all switched off. The labels, the music source and
        // the saved statuses follow.
        Tap(menu, "OnSoundsPressed");
        Tap(menu, "OnMusicPressed");
        Tap(menu, "OnNotificationPressed");
        Assert.Equal("Sounds / Off", menu.soundLabel.text);
        Assert.Equal("Notification / Off", menu.notificationLabel.text);
        Assert.False(music.isPlaying);
        Assert.False(PreferenceManager.getSoundStatus() || PreferenceManager.getMusicStatus() || PreferenceManager.getNotificationStatus());
        // After a reload the saved Music / Off is shown, and one press plays the music again.
        Engine.LoadScene(UTB_Constants.SceneNames.MENU);
        Engine.Run(1f);
        menu = Object.FindObjectOfType<MainMenu>();
        Assert.Equal("Music / Off", menu.musicLabel.text);
        Tap(menu, "OnMusicPressed");
        Assert.True(menu.BG.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void ShopInAppRemoveAdsAndPlacements()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        // Opening the garage records the main_menu placement and banner.
        Assert.Contains("main_menu", PlacementAds.AdNetwork.Shown);
        Assert.Contains("main_menu_banner", BannerAds.Banner.Visible);
        Tap(menu, "OnStoreButtonPressed");
        Assert.Contains("store_open", PlacementAds.AdNetwork.Shown);
        Tap(menu, "OnAdCashPressed");
        Assert.True(Shown(menu.IAPScreen) && menu.IAPScreen.GetComponent<InAppPanel>().cashPage.activeSelf);
        Key(KeyCode.Escape);
        Assert.False(Shown(menu.IAPScreen));

        Tap(menu, "OnRemoveAdsPressed");
        // Restore without a purchase leaves ads on. After the product is paid for, Restore removes
        // them, and showing the main-menu ad no longer adds its banner.
        Tap(menu, "OnRestorePressed");
        Assert.False(PreferenceManager.AdsRemoved);
        BillingStore.Pay(InAppHandler.AdRemovalProduct);
        Tap(menu, "OnRestorePressed");
        Assert.True(PreferenceManager.AdsRemoved);
        menu.HideTapdaqMainMenuAd();
        menu.ShowTapdaqMainMenuAd();
        Assert.DoesNotContain("main_menu_banner", BannerAds.Banner.Visible);
    }

    [Fact]
    public void CurrencyXpAndLevelUp()
    {
        using var w = new World(withServer: true);
        // 800 XP puts the player at level 3, 100 XP into that level's 550-wide band, so the bar
        // scale is 100/550.
        MainMenu menu = Garage(coins: 7, xp: 800, energy: 0.2f, levelUp: true);
        ServerPreference.AddCash(300);
        Assert.Equal("3", menu.levelNumber.text);
        Assert.Equal(100f / 550f, menu.levelBar.localScale.x, 3);
        Assert.True(Shown(menu.LevelUp));
        Assert.Equal("3", menu.levelUpScreenVal.text);
        // After Continue the coin label reads 8, one more than the 7 granted, and energy is full
        // from 0.2. The rate-us panel replaces the level-up screen.
        Tap(menu, "OnLevelUpContinuePressed");
        Assert.Equal("8", menu.coinCurrency.text);
        Assert.Equal("300", menu.cashCurrency.text);
        Assert.Equal(1f, EnergyManager.EnergyPercentage);
        Assert.True(Shown(menu.RateUs) && !Shown(menu.LevelUp));
    }

    [Fact]
    public void BackOnTheStartViewClosesAnOverlayOrWaitsForTheLevelUpBeforeItQuits()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage(levelUp: true);
        Assert.True(Shown(menu.LevelUp));
        // While the level-up screen is shown, Escape neither closes it nor quits.
        Key(KeyCode.Escape);
        Assert.True(Shown(menu.LevelUp) && !Engine.QuitRequested);
        Tap(menu, "OnLevelUpContinuePressed");
        Tap(menu, "OnLeaderboardPressed");
        Assert.True(Shown(menu.Leaderboard));
        Key(KeyCode.Escape);
        Assert.False(Shown(menu.Leaderboard));
        Assert.False(Engine.QuitRequested);
        Key(KeyCode.Escape);
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void PauseSchedulesRemindersAndResumeCancelsThem()
    {
        // The first World is disposed at the end of this block, before the second is built.
        using (new World(withServer: true))
        {
            // The base game's startup objects: the push plug-in's init, and on pause the timers' reminders.
            Engine.SetPlatform(RuntimePlatform.Android);
            World.StartGame();
            Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "InitGCM");
            AndroidJavaObject.Calls.Clear();
            Engine.SetPaused(true);
            Assert.Contains(UTB_Strings.PushMsgs.HQcash, PlayerPrefs.GetString(UTB_PushNotificationData.NotificationsKey));
            // On pause, the base startup saves its timers' reminders and calls appExit with 1000.
            Assert.Contains(AndroidJavaObject.Calls, c => c.Method == "appExit" && (int)c.Args[0] == 1000);
        }
        using var w = new World(withServer: true);
        Garage(energy: 0.9f);
        AndroidJavaObject.Calls.Clear();
        Engine.SetPaused(true);
        // Energy at 0.9 adds a single further appExit, with a value between 299000 and 300000.
        var exit = AndroidJavaObject.Calls.Single(c => c.Method == "appExit" && (int)c.Args[0] != 1000);
        Assert.InRange((int)exit.Args[0], 299000, 300000);
        Engine.SetPaused(false);
        // Resuming ends with StopService.
        Assert.Equal("StopService", AndroidJavaObject.Calls.Last().Method);
        PreferenceManager.setNotificationStatus(false);
        AndroidJavaObject.Calls.Clear();
        // With notifications off, pausing schedules nothing beyond the 1000 call.
        Engine.SetPaused(true);
        Assert.DoesNotContain(AndroidJavaObject.Calls, c => c.Method == "appExit" && (int)c.Args[0] != 1000);
    }

    [Fact]
    public void OnlinePlayTutorialPointsToAttackAndIsRecorded()
    {
        using var w = new World(withServer: true);
        // 1300 XP with the tutorial not yet recorded brings up the pre-online-play tutorial.
        MainMenu menu = Garage(xp: 1300);
        Tap(menu, "OnPlayButtonPressed");
        Tap(menu, "OnBattleButtonPressed");
        Assert.True(menu.PreOnlinePlayTutorial.gameObject.activeSelf);
        Assert.True(menu.PreOnlinePlayTutorial.Pointer.activeSelf);
        menu.OnOnlinePlayButtonPressed();
        // The tutorial selects the first opponent 4 s after the press: the list has 4 s of real time to come.
        for (float t = 0f; t < 3.5f && Object.FindObjectOfType<UTB_UIMatchMakingInfo>() == null; t += 0.05f)
        {
            Engine.Step(0.05f);
            System.Threading.Thread.Sleep(50);
        }
        // After the list appears, the tutorial marks the first opponent selected and records
        // tutorial 1 on the server. Its hand then rests at (-52, -211, -70).
        Engine.Run(1.5f);
        Assert.True(menu.PreOnlinePlayTutorial.HandAnim.activeSelf && Shown(menu.OnlineBattle));
        Assert.True(World.RunUntil(() => ServerPreference.GetTutorial() == 1, 15f));
        Assert.Contains(w.Server.Calls, c => c.Action == "get_matches");
        Assert.True(Object.FindObjectOfType<UTB_UIMatchMakingInfo>().Panel.GetComponent<UnityEngine.UI.Image>().sprite == Object.FindObjectOfType<UTB_UIMatchMakingInfo>().selectedState);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(-52f, -211f, -70f), menu.PreOnlinePlayTutorial.HandAnim.transform.localPosition);
    }
    // The tests below: the garage beside the home HUD, Back, the garage's level, the way back and the store.
    static UTB_UIMatchMakingInfo FirstOpponent()
    {
        // The opponent list fills from the server, so the test waits for its first entry.
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<UTB_UIMatchMakingInfo>() != null, 15f));
        return Object.FindObjectOfType<UTB_UIMatchMakingInfo>();
    }

    [Fact]
    public void PlayOnlineInTheHomeSceneCancelsAndAttacksIntoTheBattle()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage(xp: 1300);
        // The tutorial is marked done so it does not take over the opponent list.
        ServerPreference.SetTutorial(1);
        // The home HUD and the garage share one dialog controller.
        Assert.Same(Object.FindObjectOfType<UTB_MainHud>().DialogController, menu.DialogController);
        Tap(menu, "OnPlayButtonPressed");
        Tap(menu, "OnBattleButtonPressed");
        menu.OnOnlinePlayButtonPressed();
        UTB_DialogMatchMaking list = menu.OnlineBattle.GetComponent<UTB_DialogMatchMaking>();
        FirstOpponent();
        // Cancel returns to the online/offline page and hides the list.
        list.CloseDialog();
        Engine.Run(1f);
        Assert.Equal(MainMenu.View.ONOFFLINEPLAY, menu.currentView);
        Assert.False(Shown(menu.OnlineBattle));
        menu.OnOnlinePlayButtonPressed();
        Engine.Run(0.5f);
        FirstOpponent().OnPanelClick();
        // Attacking the selected opponent asks the server for its base and then loads the battle
        // scene.
        list.OnAttackPressed();
        Assert.True(World.RunUntil(() => w.Server.Calls.Any(c => c.Action == "get_target_base"), 15f));
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.BATTLE_BASE, 20f));
    }

    [Fact]
    public void CancelOnTheBasesOpponentListOnlyClosesIt()
    {
        using var w = new World(withServer: true);
        Garage();
        UTB_MainHud hud = Object.FindObjectOfType<UTB_MainHud>();
        hud.OnBaseButtonPressed();
        // The base view needs time to open before its matches button is pressed.
        Engine.Run(2.5f);
        hud.OnGetMatchesButtonPressed();
        FirstOpponent();
        // Cancel here only closes the list: the base buttons stay, and nothing quits.
        UTB_DialogMatchMaking.getUTB_DialogMatchMaking().CloseDialog();
        Engine.Run(1f);
        Assert.False(Engine.QuitRequested);
        Assert.True(hud.BaseButtonsHud.activeSelf);
        Assert.False(Shown(UTB_DialogMatchMaking.getUTB_DialogMatchMaking().GetComponent<AnimateTweenUsingPositionArray>()));
    }

    [Fact]
    public void BackOnTheHomeScreenStepsOutOfTheBaseAndTheWarehouseAndTheGarageOnce()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        UTB_MainHud hud = Object.FindObjectOfType<UTB_MainHud>();
        hud.OnBaseButtonPressed();
        Engine.Run(2.5f);
        Assert.True(hud.BaseButtonsHud.activeSelf);
        // Escape steps out of the base and then out of the warehouse back to the menu buttons.
        // From START2 a single Escape returns to START without quitting.
        Key(KeyCode.Escape);
        Engine.Run(1f);
        Assert.True(hud.MenuButtonsHud.activeSelf && !hud.BaseButtonsHud.activeSelf);
        hud.EnableWHHud();
        Key(KeyCode.Escape);
        Engine.Run(1f);
        Assert.True(hud.MenuButtonsHud.activeSelf);
        Tap(menu, "OnPlayButtonPressed");
        Key(KeyCode.Escape);
        Assert.Equal(MainMenu.View.START, menu.currentView);
        Assert.True(hud.MenuButtonsHud.activeSelf);
        Assert.False(Engine.QuitRequested);
    }

    static MainMenu PlayLevel(MainMenu menu)
    {
        ToLevels(menu);
        menu.OnPlayButtonPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "LevelScene1", 20f));
        Engine.Run(0.5f);
        return menu;
    }

    [Fact]
    public void TheGaragesLevelHoldsTheTankDrivenByKeysAndSticksAmongItsEnemies()
    {
        using var w = new World(withServer: true);
        PlayLevel(Garage());
        GameObject player = GameObject.FindGameObjectWithTag(UTB_Constants.TAGS.PLAYER);
        TankController tank = player.GetComponent<TankController>();
        // The HUD counts kills out of the level's four enemies.
        Assert.Equal("0/4", Object.FindObjectOfType<HudScript>().EnemyCount.text);
        // The on-screen Fire button fires the tank's rocket at the enemy ahead.
        HealthController ahead = GameObject.FindGameObjectsWithTag("EnemyTank").Single(e => Mathf.Abs(e.transform.position.x) < 1).GetComponent<HealthController>();
        float health = ahead.health;
        GameObject.Find("FireButton").GetComponent<UnityEngine.UI.Button>().onClick.Invoke();
        Assert.True(World.RunUntil(() => ahead.health < health, 5));
        float z = player.transform.position.z;
        // Holding Up for 1.5 s moves the tank more than 0.5 along z.
        Engine.PressKey(KeyCode.UpArrow);
        Engine.Run(1.5f);
        Engine.ReleaseKey(KeyCode.UpArrow);
        Assert.True(player.transform.position.z > z + 0.5f);
        UMJDemo_Joystick stick = player.GetComponent<DoubleJoyStickController>().TurretControlJoyStick;
        // Pushing the turret stick right turns the turret's yaw by 1 to 10 degrees within 0.5 s.
        stick.JSK_TouchForce = 50;
        stick.JSK_Direction = new Vector2(50, 0);
        Engine.Run(0.5f);
        Assert.InRange(tank.TankTurret.transform.localEulerAngles.y, 1f, 10f);
    }

    [Fact]
    public void TheLevelsEndPanelReturnsToTheGarageWithTheKillsCashAndTheMissionsTimer()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage(xp: 3200);
        ServerPreference.SetTutorial(1);
        PlayLevel(menu);
        int cash = ServerPreference.GetCash();
        // Every tank and SAM unit is destroyed by direct damage.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")))
        {
            enemy.GetComponent<HealthController>().getHitWithDamage(1000);
        }
        Engine.Run(0.5f);
        HudScript hud = Object.FindObjectOfType<HudScript>();
        Assert.True(hud.LevelCompletePanel.activeSelf);
        hud.LevelCompletePanel.GetComponentInChildren<UnityEngine.UI.Button>(true).onClick.Invoke();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 10f));
        Engine.Run(1.5f);
        menu = Object.FindObjectOfType<MainMenu>();
        // Each of the four kills pays 700, for 2800 cash. The menu comes back on START2 with the
        // mission timer under twelve hours.
        Assert.Equal(cash + 4 * 700, ServerPreference.GetCash());
        Assert.Equal((cash + 4 * 700).ToString(), menu.cashCurrency.text);
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Assert.StartsWith("11:", menu.DMTimerText.text);
    }

    [Fact]
    public void XpThatRaisesTheLevelShowsTheLevelUpScreen()
    {
        using var w = new World(withServer: true);
        Garage(xp: 250);
        // From 250, reaching 290 XP does not raise the level, but 300 does, which sets the flag
        // shown on the next menu load.
        ServerPreference.AddXP(40);
        Assert.False(Constants.ShouldShowLevelUp);
        ServerPreference.AddXP(10);
        Assert.True(Constants.ShouldShowLevelUp);
        Engine.LoadScene(UTB_Constants.SceneNames.MENU);
        Engine.Run(1f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        Assert.True(Shown(menu.LevelUp));
        Assert.Equal("2", menu.levelUpScreenVal.text);
    }

    [Fact]
    public void StoreButtonBringsTheStoreInAndBackTakesItOut()
    {
        using var w = new World(withServer: true);
        MainMenu menu = Garage();
        Tap(menu, "OnPlayButtonPressed");
        // The store slides in its title, category bar and offers, and moves Main2 out. Escape
        // brings Main2 back on START2.
        Tap(menu, "OnStoreButtonPressed");
        Assert.Equal(MainMenu.View.STOREMAIN, menu.currentView);
        Assert.True(Shown(menu.StoreTitle) && Shown(menu.StoreCategoryBottom) && Shown(menu.OffersButtons) && !Shown(menu.Main2));
        Key(KeyCode.Escape);
        Assert.Equal(MainMenu.View.START2, menu.currentView);
        Assert.True(!Shown(menu.StoreTitle) && Shown(menu.Main2));
    }
}
