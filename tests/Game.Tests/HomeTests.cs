using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The home ("Menu") scene's HUD, views, dialogs, offers and sounds.
public class HomeTests
{
    // Starts the game as a player does: splash, login with the server stand-in, loading, home scene.
    static UTB_MainHud Home(string scene = UTB_Constants.SceneNames.MENU)
    {
        // The dialog stack is static, so it is emptied before every start. Otherwise dialogs left
        // by an earlier test would still sit on it, and the shop test's final empty-stack check
        // would depend on test order.
        UTB_DailogStack.ob.Clear();
        World.StartGame();
        // Any scene other than the menu is reached by starting normally and then switching. The
        // load gets up to 10 seconds, and the assert fails the test if the scene never arrives.
        if (scene != UTB_Constants.SceneNames.MENU)
        {
            UTB_SceneManager.OpenScene(scene);
            Assert.True(World.RunUntil(() => Application.loadedLevelName == scene, 10));
        }
        // The short run lets the new scene's objects start before the HUD is looked up.
        // FindObjectOfType returns null if no HUD exists yet.
        Engine.Run(0.2f);
        return Object.FindObjectOfType<UTB_MainHud>();
    }

    /// <summary>
    /// Calls getPlayerInfo on every access instead of holding one record, so each read sees
    /// whatever record the controller has at that moment.
    /// </summary>
    static UTB_PlayerInfoBO Player { get { return UTB_PlayerController.getPlayerInfo(); } }

    [Fact]
    public void HudShowsThePlayersStatsAndCashStopsAtTheCap()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        // After 1.5 seconds the HUD shows the seeded player. XP 120 of 300 gives 0.4, energy 20 of
        // 25 gives 0.8, and cash 2500 against the 10000 cap fills the bar about a quarter, checked
        // as a range from 0.25 to 0.3.
        Engine.Run(1.5f);
        Assert.Equal("Commander", hud.player_name.text);
        Assert.Equal(UTB_Constants.RankTitles[2], hud.rank_title.text);
        Assert.Equal("RankUp/2", hud.rank_icon.sprite.name);
        Assert.Equal("3", hud.level_text.text);
        Assert.Equal(0.4f, hud.xp_bar.fillAmount, 3);
        Assert.Equal("20 / 25", hud.energy_text.text);
        Assert.Equal(0.8f, hud.energy_bar.fillAmount, 3);
        Assert.Equal("2500", hud.cash_text.text);
        Assert.InRange(hud.cash_bar.fillAmount, 0.25f, 0.3f);
        Assert.Equal("MAX: 10000", hud.max_cash_text.text);
        Assert.Equal("50", hud.gems_text.text);
        Assert.Equal("120", hud.medals_text.text);

        // Adding 9000 to 2500 would make 11500. The test expects the total to stop at the 10000
        // cap, with the text and a full bar showing after 2.5 seconds.
        hud.AddAndUpdateCash(9000);
        Engine.Run(2.5f);
        Assert.Equal(10000, Player.current_cash);
        Assert.Equal("10000", hud.cash_text.text);
        Assert.True(hud.cash_bar.fillAmount >= 1f);
    }

    [Fact]
    public void ViewsSwitchHudRootsAndCamerasAndBackReturns()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home(UTB_Constants.SceneNames.USERBASE);
        UTB_CameraController cameras = Object.FindObjectOfType<UTB_CameraController>();
        Assert.True(cameras.MenuCamera.activeSelf);

        // Leaving the menu hides both button roots first, and the base root appears only after a
        // further delay. That is why the checks are split between the 1 second run and the 1.2
        // second run after it.
        hud.OnBaseButtonPressed();
        Engine.Run(1f);
        Assert.False(hud.MenuButtonsHud.activeSelf);
        Assert.False(hud.BaseButtonsHud.activeSelf);
        Engine.Run(1.2f);
        Assert.True(hud.BaseButtonsHud.activeSelf);
        Assert.True(cameras.BaseCamera.activeSelf);
        Assert.False(cameras.MenuCamera.activeSelf);

        // With a tutorial step below the maximum, Escape is expected to change nothing. Only at
        // TUTORIAL_STEPS_MAX_COUNT does it take the player back to the menu. Tutorial_Num is
        // static and keeps its last value after the test.
        UTB_Constants.Tutorial_Num = 3;
        Escape();
        Assert.True(hud.BaseButtonsHud.activeSelf);
        UTB_Constants.Tutorial_Num = UTB_Constants.TUTORIAL_STEPS_MAX_COUNT;
        Escape();
        Assert.True(World.RunUntil(() => !hud.BaseButtonsHud.activeSelf, 5));
        Assert.True(cameras.MenuCamera.activeSelf);
        Engine.Run(1.6f);
        Assert.True(hud.MenuButtonsHud.activeSelf);

        // These switches are checked at once, with no time run. Only the back step needs 1.6
        // seconds before the menu buttons show.
        hud.EnableWHHud();
        Assert.True(cameras.WHCamera.activeSelf);
        Assert.False(hud.MenuButtonsHud.activeSelf);
        hud.NavigateFromWHToBase();
        Assert.True(cameras.BaseCamera.activeSelf);
        Assert.True(hud.BaseButtonsHud.activeSelf);
        hud.EnableMenuHud();
        Assert.True(cameras.MenuCamera.activeSelf && hud.MenuButtonsHud.activeSelf);

        hud.EnableWHHud();
        // Back from the warehouse view goes straight to the menu camera, not to the base.
        hud.OnBaseBackPressed();
        Assert.True(cameras.MenuCamera.activeSelf);
        Engine.Run(1.6f);
        Assert.True(hud.MenuButtonsHud.activeSelf);
    }

    /// <summary>
    /// The key is held for one 0.05 second step and released for another, so key-down and key-up
    /// fall in separate frames.
    /// </summary>
    static void Escape()
    {
        Engine.PressKey(KeyCode.Escape);
        Engine.Step(0.05f);
        Engine.ReleaseKey(KeyCode.Escape);
        Engine.Step(0.05f);
    }

    [Fact]
    public void MessageBoxAndToastShowAndHide()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.DialogController.showMsg("Opponent not available");
        Assert.True(hud.DialogController.MessageBox.activeSelf);
        Assert.Equal("Opponent not available", hud.DialogController.MessageText.text);
        // Pressing OK is expected to hide the box at once.
        hud.DialogController.OnMsgOkPressed();
        Assert.False(hud.DialogController.MessageBox.activeSelf);

        // The toast sits on a bare object with a Text added by hand. It should be visible 1.5
        // seconds after ShowMessage and hidden again by 2.5 seconds.
        UTB_TemporaryMessageShow toast = World.Add<UTB_TemporaryMessageShow>();
        toast.message = toast.gameObject.AddComponent<UnityEngine.UI.Text>();
        toast.ShowMessage("Item deploy limit exceeded.");
        Engine.Run(1.5f);
        Assert.True(toast.gameObject.activeSelf);
        Assert.Equal("Item deploy limit exceeded.", toast.message.text);
        Engine.Run(1f);
        Assert.False(toast.gameObject.activeSelf);
    }

    [Fact]
    public void EnergyRefillTakesTheOfferOnlyWithEnoughGems()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.AddEnergy();
        Assert.True(hud.EnergyDialog.gameObject.activeSelf);
        hud.EnergyDialog.OnRefillPressed();
        // The confirmation text sets the refill price at 5 gems.
        Assert.Equal("Are you sure you want to refill your Energy by 5 Gems", hud.EnergyDialog.message.text);

        // 4 gems is one short of the price. The verification dialog stays open and no avail_offer
        // call reaches the server.
        Player.gems = 4;
        hud.EnergyDialog.OnVerifyClick();
        Assert.True(hud.EnergyDialog.VerificationDialog.activeSelf);
        Assert.DoesNotContain(w.Server.Calls.ToArray(), c => c.Action == "avail_offer");

        // With 50 gems the refill goes through. Energy is filled to the 25 cap, and 50 - 5 leaves
        // 45 gems both locally and in the server data.
        Player.gems = 50;
        hud.EnergyDialog.OnVerifyClick();
        Assert.False(hud.EnergyDialog.gameObject.activeSelf);
        Assert.True(World.RunUntil(() => Player.current_energy == 25f));
        Assert.Equal(45, Player.gems);
        Assert.Equal(45, (int)w.Server.Data.Player["gems"]);
        Assert.Equal("25 / 25", hud.energy_text.text);
    }

    [Fact]
    public void RenameRefusesInvalidNamesAndSavesAValidOne()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        // Step 4 lets the base controller open the tutorial rename. During the tutorial, Cancel is
        // expected to leave the dialog open.
        UTB_Constants.Tutorial_Num = 4;
        UTB_PlayerController.getBaseController().OpenNameChangeDialogInTutorial();
        Engine.Run(2.2f);
        UTB_ChangeNameDialog dialog = hud.ChangeNameDialog;
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Commander", dialog.input.text);
        dialog.OnCancelPressed();
        Assert.True(dialog.gameObject.activeSelf);

        // The rules are tried in turn. "Big Tank!" fails on the space and the mark, "Tan" has only
        // 3 characters, and "Tanker99" is 8 letters and digits, so it reaches verification.
        dialog.input.text = "Big Tank!";
        dialog.OnContinuePressed();
        Assert.False(dialog.VerificationDialog.activeSelf);
        Assert.Equal("You can use only Letters and Numbers. No space or special character allowed", dialog.BottomMessage.text);
        dialog.input.text = "Tan";
        dialog.OnContinuePressed();
        Assert.Equal("Name length is too short. Please enter name minimum of 4 characters", dialog.BottomMessage.text);
        dialog.input.text = "Tanker99";
        dialog.OnContinuePressed();
        Assert.True(dialog.VerificationDialog.activeSelf);
        // Verifying renames the player locally at once. The change count rises from the seeded 1
        // to 2 only when the server answers, which is why the test waits.
        dialog.OnVerifyClick();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.Equal("Tanker99", Player.name);
        Assert.Equal("Tanker99", hud.player_name.text);
        Assert.True(World.RunUntil(() => Player.name_change_count == 2));
        Assert.Equal("Tanker99", (string)w.Server.Data.Player["name"]);
    }

    [Fact]
    public void RefusedOffersAndRenamesShowTheServersMessageAndChangeNothing()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        w.Server.Refusals["avail_offer"] = "Offer expired";
        UTB_PlayerController.getBaseController().AvailOffer(new UTB_GameOfferReqBO(Player.current_energy));
        Assert.True(World.RunUntil(() => hud.DialogController.MessageBox.activeSelf));
        Assert.Equal("Offer expired", hud.DialogController.MessageText.text);
        // After the refusal the player is unchanged: energy still 20 and gems still 50.
        Assert.Equal(20f, Player.current_energy);
        Assert.Equal(50, Player.gems);
        hud.DialogController.OnMsgOkPressed();

        // With the server's count already at 2, the rename is refused with the limit message. The
        // local count stays 1 and the stored name stays Commander.
        w.Server.Data.Player["name_change_count"] = 2;
        UTB_PlayerController.getBaseController().UpdatePlayerInfo("Tanker99", 0, string.Empty);
        Assert.True(World.RunUntil(() => hud.DialogController.MessageBox.activeSelf));
        Assert.Equal("Your name change limit has exceeded", hud.DialogController.MessageText.text);
        Assert.Equal(1, Player.name_change_count);
        Assert.Equal("Commander", (string)w.Server.Data.Player["name"]);
    }

    // Mission 1 (+200 XP) lifts the seeded player (120 of 300 XP, level 3) to level 4 and rank 3.
    [Fact]
    public void AResultThatLiftsTheLevelShowsThePopupBackHome()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.OpenMissionSelectionScreen();
        hud.MissionSelection.OnMissionNoPressed(1);
        hud.MissionSelection.OnStartMissionPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission1", 10));
        Engine.Run(0.5f);
        // Every enemy tank and SAM site takes 1000 damage, ending the mission. Both the win screen
        // and the level-up reward must be ready before Continue is pressed.
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")))
            enemy.GetComponent<HealthController>().getHitWithDamage(1000);
        UTB_MissionWinFail result = Object.FindObjectOfType<UTB_MissionHud>().WinFailDialog;
        Assert.True(World.RunUntil(() => result.WinScreen.activeSelf, 10));
        Assert.True(World.RunUntil(() => UTB_PlayerController.LevelUpReward != null, 5));
        result.OnContinuePressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 10));
        Engine.Run(0.2f);
        // The menu scene was reloaded, so the HUD is a new object and is looked up again.
        hud = Object.FindObjectOfType<UTB_MainHud>();
        Assert.True(hud.LevelUpDialog.gameObject.activeSelf);
        Assert.Equal("4", hud.LevelUpDialog.Level.text);
        Assert.Equal("You Have Been promoted to PFC", hud.LevelUpDialog.RankDesc.text);
        Assert.Equal("4", hud.level_text.text);
        // 120 + 200 = 320 XP passes level 3's 300. The 20 left over, against level 4's 400, gives
        // a bar of 0.05.
        Assert.Equal(20f / 400f, hud.xp_bar.fillAmount, 3);
        Assert.Equal(4, (int)w.Server.Data.Player["player_level"]);
        // Closing the popup is expected to leave the mission picker showing.
        hud.LevelUpDialog.OnContPressed();
        Assert.True(hud.MissionSelection.gameObject.activeSelf);
    }

    [Fact]
    public void UpdatePromptOpensTheStorePageSkipsOrQuits()
    {
        using var w = new World(withServer: true);
        // The flag is written into the seed before start-up, so the login settings carry it and
        // the prompt opens within 1.2 seconds.
        w.Server.Data.Seed["game_settings"]["optional_update_code"] = 1;
        UTB_MainHud hud = Home();
        Engine.Run(1.2f);
        UTB_ForceUpdateDialog dialog = hud.ForceUpdateDialog;
        Assert.True(dialog.gameObject.activeSelf);
        // The store button opens the market page for the package. Skip closes the prompt without
        // quitting.
        dialog.ForceUpdate();
        Assert.Contains("market://details?id=" + UTB_Constants.PACKAGE_NAME, Engine.OpenedUrls);
        dialog.SKIP();
        Assert.False(dialog.gameObject.activeSelf);
        Assert.False(Engine.QuitRequested);
        // The prompt is reopened so that Cancle can be checked. Cancle asks the engine to quit.
        dialog.OpenDialog();
        dialog.Cancle();
        Assert.True(Engine.QuitRequested);
    }

    [Fact]
    public void NewsListsARowPerNewsAndRevengeFromARowAttacks()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.OnNewsPressed();
        Assert.True(World.RunUntil(() => hud.NewsDialog.gameObject.activeSelf));
        UTB_AttackPanelUI[] rows = hud.NewsDialog.GetComponentsInChildren<UTB_AttackPanelUI>();
        // The seeded news holds two attacks in this order, and only the second row offers revenge.
        Assert.Equal(new[] { "Raider", "Ironclad" }, rows.Select(r => r.Name.text));
        Assert.False(rows[0].revenge.gameObject.activeSelf);
        Assert.True(rows[1].revenge.gameObject.activeSelf);
        Assert.Equal("Welcome", hud.NewsDialog.GetComponentInChildren<UTB_MsgPanelUI>().Name.text);
        // Revenge is expected to hide that row's button in the next listing and then load the
        // battle base against opponent id 3.
        rows[1].OnRevengePressed();
        hud.OnNewsPressed();
        Assert.True(World.RunUntil(() => !hud.NewsDialog.GetComponentsInChildren<UTB_AttackPanelUI>()[1].revenge.gameObject.activeSelf, 2));
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.BATTLE_BASE, 10));
        Assert.Equal(3, UTB_BattleBaseController.getOpponentPlayerInfo().id);
    }

    [Fact]
    public void ResourceShopShowsACardPerOfferAndBackReturnsThroughTheStack()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.OnInappscreenPressed();
        UTB_InAppsItemDialog shop = hud.InAppDialog;
        Assert.True(shop.gameObject.activeSelf);
        // The shop opened from the HUD has nothing to go back to, so its back button is hidden.
        Assert.False(shop.BackButton.activeSelf);
        UTB_StoreInappUI[] inApps = shop.content.GetComponentsInChildren<UTB_StoreInappUI>();
        UTB_StoreGameOffersUI[] offers = shop.content.GetComponentsInChildren<UTB_StoreGameOffersUI>();
        Assert.Equal(2, inApps.Length);
        Assert.Single(offers);
        Assert.Equal("PILE OF GOLD", inApps[0].name.text);
        Assert.Equal("1000", offers[0].TotalGems.text);
        int cash = Player.current_cash, gems = Player.gems;
        // Only one purchase is paid for across the two clicks. The test expects cash to rise by
        // exactly 1000 and gems to stay the same.
        Billing.BillingStore.Initialize();
        Billing.BillingStore.Pay("gold_small");
        inApps[0].OnClick();
        inApps[1].OnClick();
        // Resetting the billing stub stops the prepared payment from reaching later tests.
        Billing.BillingStore.Reset();
        Assert.Equal((cash + 1000, gems), (Player.current_cash, Player.gems));
        shop.CloseDialog();

        // Opening the shop over the energy dialog, with the last argument false, hides that dialog
        // and shows a back button. Back closes the shop, brings the energy dialog back and leaves
        // the static stack empty.
        hud.EnergyDialog.OpenDialog();
        shop.OpenDialog(UTB_GameData.INAPP_OFFERS, UTB_GameData.GAME_OFFERS, false);
        Assert.False(hud.EnergyDialog.gameObject.activeSelf);
        Assert.True(shop.BackButton.activeSelf);
        shop.OnBAckToStore();
        Assert.False(shop.gameObject.activeSelf);
        Assert.True(hud.EnergyDialog.gameObject.activeSelf);
        Assert.Empty(UTB_DailogStack.ob);
    }

    [Fact]
    public void GoldBuyMovesGemsToGoldThroughTheSyncOrOpensTheShop()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.OnInappscreenPressed();
        // The single game-offer card opens the gold-buy confirmation for 1000 gold at 2 gems.
        hud.InAppDialog.content.GetComponentsInChildren<UTB_StoreGameOffersUI>()[0].OnClick();
        UTB_GoldBuyOfferDialog dialog = hud.GoldBuyDialog;
        Assert.True(dialog.gameObject.activeSelf);
        Assert.Equal("Are you sure you want to buy 1000 Gold for 2 Gems?", dialog.message.text);
        // The purchase applies locally at once: 50 - 2 = 48 gems and 2500 + 1000 = 3500 cash. The
        // server values follow after a sync, and DataSyncable turning false shows nothing is left
        // to send.
        dialog.onBuyOfferPressed();
        Assert.Equal(48, Player.gems);
        Assert.Equal(3500, Player.current_cash);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["gems"] == 48));
        Assert.Equal(3500, (int)w.Server.Data.Player["current_cash"]);
        Assert.True(World.RunUntil(() => !UTB_SyncManager.DataSyncable()));

        hud.InAppDialog.CloseDialog();
        // 300 gold costs 1 gem. With 0 gems the cash stays at 3500 and the shop opens instead.
        Player.gems = 0;
        dialog.OpenDialog(300);
        Assert.Equal("Are you sure you want to buy 300 Gold for 1 Gems?", dialog.message.text);
        dialog.onBuyOfferPressed();
        Assert.Equal(3500, Player.current_cash);
        Assert.True(hud.InAppDialog.gameObject.activeSelf);
    }

    [Fact]
    public void HqCashAndGoldBoughtInOneSyncSendTheLatestCashType()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        // HQ cash and a gold buy land in the same sync. 3650 - 2500 - 1000 means the HQ added 150.
        // The last sync request must report the cash delta type of the later change, the game
        // offer.
        Object.FindObjectOfType<UTB_HQController>().OnCashCollectedByPlayer();
        hud.GoldBuyDialog.OpenDialog(1000);
        hud.GoldBuyDialog.onBuyOfferPressed();
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["current_cash"] == 3650));
        JToken stats = JObject.Parse(w.Server.Calls.Last(c => c.Action == "sync").Request)["player_info"];
        Assert.Equal((int)UTB_Constants.SYNC_CASH_TYPE.FROM_GAME_OFFER, (int)stats["cash_delta_type"]);
    }

    [Fact]
    public void SoundsPlayUnlessSwitchedOffAndRegisteredSourcesAreFound()
    {
        // This World has no server. The 0.05 second step lets the sound manager start before the
        // test plays anything.
        using var w = new World();
        UTB_SoundManager sounds = Scenes.SoundManager();
        Engine.Step(0.05f);
        PreferenceManager.setSoundStatus(true);
        sounds.Play(UTB_SoundManager.Sound.ButtonPressed);
        Assert.True(sounds.buttonPressed.isPlaying);
        sounds.Stop(UTB_SoundManager.Sound.ButtonPressed);
        Assert.False(sounds.buttonPressed.isPlaying);
        // With sound off, Play leaves the button sound silent. The mission background is expected
        // to play anyway through its own method.
        PreferenceManager.setSoundStatus(false);
        sounds.Play(UTB_SoundManager.Sound.ButtonPressed);
        Assert.False(sounds.buttonPressed.isPlaying);
        sounds.PlayMissionBGSound(UTB_SoundManager.Sound.MissionBG);
        Assert.True(sounds.MissionBG.isPlaying);
        sounds.StopMissionBGSOund(UTB_SoundManager.Sound.MissionBG);
        Assert.False(sounds.MissionBG.isPlaying);

        GameObject horn = null;
        // Horn is built as a child of a sound controller, with a clip and the BATTLE_HORN type.
        // PlaySound should return its AudioSource and IsPlaying should report one source. Once the
        // child is inactive, PlaySound returns null.
        Engine.Build(() =>
        {
            UTB_SoundController controller = World.Add<UTB_SoundController>();
            horn = Scenes.Child("Horn", controller.transform);
            horn.AddComponent<AudioSource>().clip = Resources.Load<AudioClip>("Sounds/Horn");
            horn.AddComponent<UTB_SoundSourceController>().type = UTB_SoundController.Sounds.BATTLE_HORN;
        });
        AudioSource played = UTB_SoundController.PlaySound(UTB_SoundController.Sounds.BATTLE_HORN);
        Assert.Same(horn.GetComponent<AudioSource>(), played);
        Assert.Single(UTB_SoundController.IsPlaying(UTB_SoundController.Sounds.BATTLE_HORN));
        horn.SetActive(false);
        Assert.Null(UTB_SoundController.PlaySound(UTB_SoundController.Sounds.BATTLE_HORN));
    }

    [Fact]
    public void AnUnansweredCallShowsTheTimeoutMessageUntilTheAnswer()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        GameObject box = hud.DialogController.MessageBox;
        // HoldReplies keeps the news call unanswered. The timeout message must appear between 14.5
        // and 15.5 seconds, then close within 5 seconds of the replies being released.
        w.Server.HoldReplies = true;
        hud.OnNewsPressed();
        Engine.Run(14.5f);
        Assert.False(box.activeSelf);
        Engine.Run(1f);
        Assert.True(box.activeSelf);
        Assert.Equal(UTB_Strings.Messages.Responce_ServerTimedOut, hud.DialogController.MessageText.text);
        w.Server.HoldReplies = false;
        Assert.True(World.RunUntil(() => !box.activeSelf, 5));
    }

    [Fact]
    public void RemindersTakeTheTimeLeftOnTheRunningTimersAtPause()
    {
        using var w = new World(withServer: true);
        // Item 13 gets a running timer of 137 seconds. After about 20 seconds of play the timer
        // should show 110 to 117, and pausing must write that same value into the saved reminders.
        // The HQ cash reminder is excluded, and exactly one other reminder must remain.
        w.Server.Data.Item(13)["timer_type"] = 2;
        w.Server.Data.Item(13)["remaining_time"] = 137;
        Home();
        Engine.Run(20f);
        UTB_ItemController item = Object.FindObjectsOfType<UTB_ItemController>().Single(i => !i.IsWareHouse && i.GetItemInfo().item_id == 13);
        Engine.SetPaused(true);
        JToken reminder = JArray.Parse(PlayerPrefs.GetString(UTB_PushNotificationData.NotificationsKey)).Single(r => (string)r["message"] != UTB_Strings.PushMsgs.HQcash);
        Assert.Equal((int)item.getCurrentTimer().GetCurrentTimerValue(), (int)reminder["remaining_time"]);
        Assert.InRange((int)reminder["remaining_time"], 110, 117);
    }

    [Fact]
    public void WithMusicOffTheHomeStartsSilentUncoveredAndWithoutTheEmptyListMessage()
    {
        using var w = new World(withServer: true);
        // Music is switched off before start-up, so the home scene loads with it already off.
        PreferenceManager.setMusicStatus(false);
        UTB_MainHud hud = Home();
        Assert.DoesNotContain(Object.FindObjectsOfType<AudioSource>(), s => s.isPlaying);
        Assert.Equal(0f, hud.Fade.GetComponent<UnityEngine.UI.Image>().color.a);
        Assert.False(UTB_DialogMatchMaking.getUTB_DialogMatchMaking().message.gameObject.activeSelf);
    }
}
