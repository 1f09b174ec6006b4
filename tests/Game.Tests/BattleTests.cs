/*
 * Drives the battle flow end to end against a test server: matchmaking, loading an opponent's
 * base, placing tanks, fighting, scoring and the first battle's tutorial. Each test creates a
 * World with a server and disposes it at the end, reaches the player's base through Home, then
 * uses Battle, Place, StartFight, TapGround and Turn to reach the fight. Server answers are shaped
 * through w.Server.Data, Refusals, Stop and Start before the request that reads them. Time moves
 * only through Engine.Run, Engine.Step and World.RunUntil, which polls a condition until it holds
 * or its seconds run out, so every check sees the frames stepped before it.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// Matchmaking, attacking an opponent's base, deploying tanks, the fight and its result.
public class BattleTests
{
    // Home scene after the splash and the login, with the opponent list showing every opponent.
    static UTB_BaseController Home()
    {
        // The tutorial preference is written before StartGame so start-up reads it; the 0.2 s run
        // lets the first scenes finish before the base controller is fetched.
        ServerPreference.SetTutorial(1);
        World.StartGame();
        Engine.Run(0.2f);
        // The base controller returned here is what the tests use to ask the server for matches
        // and for an opponent's base.
        return UTB_PlayerController.getBaseController();
    }

    /// <summary>
    /// Rows reads the dialog's rows from its scroll parent on every call, so a test sees the rows
    /// as they are on that frame, never a list kept from before.
    /// </summary>
    static UTB_UIMatchMakingInfo[] Rows()
    {
        return UTB_DialogMatchMaking.getUTB_DialogMatchMaking().scrollParent.GetComponentsInChildren<UTB_UIMatchMakingInfo>();
    }

    // Attacks the opponent with the given id and waits in "BattleBase" until its base stands.
    static UTB_BattleHud Battle(int opponent = 2)
    {
        // With false and 0 this is a plain attack; the attack test passes true and 2 and finds
        // "is_revenge":1 in the request. The extra 1.5 s after the scene loads covers the one
        // second before the base's units wake.
        Home().GetTargetBaseData(opponent, false, 0);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.BATTLE_BASE, 10));
        Engine.Run(1.5f);
        return UTB_BattleBaseController.getBattleHud();
    }

    // Taps the ground at a world point in the top view.
    static void TapGround(Vector3 point)
    {
        // The world point is projected through the active camera. The button stays held after this
        // step, so callers either release it or move the mouse to drag, as the placing test does.
        Engine.SetMouse(UTB_BattleBaseController.getBattleCameraController().GetActiceCam().WorldToScreenPoint(point));
        Engine.PressMouse(0);
        Engine.Step(1f / 30f);
    }

    [Fact]
    public void TheMatchButtonShowsOneRowPerOpponentFromTheServer()
    {
        using var w = new World(withServer: true);
        Home();
        // Rows exist only once the server's answer arrives, so the test polls for up to 5 s
        // instead of checking right after the press.
        Object.FindObjectOfType<UTB_MainHud>().OnGetMatchesButtonPressed();
        Assert.True(World.RunUntil(() => Rows().Length == 2, 5));
        // The second row shows the level with a "LEVEL " prefix and its medals and gold as bare
        // numbers.
        Assert.Equal(new[] { "RAIDER", "IRONCLAD" }, Rows().Select(r => r.name.text));
        Assert.Equal("LEVEL 4", Rows()[1].level.text);
        Assert.Equal("210", Rows()[1].medals.text);
        Assert.Equal("4200", Rows()[1].gold.text);
        // With rows present, the empty-list message stays hidden.
        Assert.False(UTB_DialogMatchMaking.getUTB_DialogMatchMaking().message.gameObject.activeSelf);
    }

    [Fact]
    public void AnEmptyListShowsTheMessageAndARefreshWaitsForThePendingOne()
    {
        using var w = new World(withServer: true);
        Home();
        // Replacing the seeded opponents with an empty array makes the get_matches answer carry no
        // rows.
        w.Server.Data.Seed["opponents"] = new Newtonsoft.Json.Linq.JArray();
        UTB_DialogMatchMaking dialog = UTB_DialogMatchMaking.getUTB_DialogMatchMaking();
        dialog.gameObject.SetActive(true);
        // Two presses on the same frame: the server log below shows only one get_matches, so the
        // second press sends nothing while the first is pending.
        dialog.OnRefreshPressed();
        dialog.OnRefreshPressed();
        Assert.True(World.RunUntil(() => dialog.message.gameObject.activeSelf, 5));
        Assert.Equal(1, w.Server.Calls.Count(c => c.Action == "get_matches"));
        Assert.Empty(Rows());
    }

    [Fact]
    public void ARefreshWithoutAnAnswerStopsTheSpinnerAndCanBePressedAgain()
    {
        using var w = new World(withServer: true);
        Home();
        UTB_DialogMatchMaking dialog = UTB_DialogMatchMaking.getUTB_DialogMatchMaking();
        dialog.gameObject.SetActive(true);
        // With the server stopped, the refresh gets no answer; the spinner must still turn off, or
        // the dialog would stay busy.
        w.Server.Stop();
        dialog.OnRefreshPressed();
        Assert.True(World.RunUntil(() => !dialog.loadingAnim.gameObject.activeSelf, 5));
        // The server restarts on the same port, so the client's address still reaches it.
        w.Server.Start(w.Server.Port);
        // This press works only because the failed refresh cleared its pending state.
        dialog.OnRefreshPressed();
        Assert.True(World.RunUntil(() => Rows().Length == 2, 5));
    }

    [Fact]
    public void ClickingARowMarksItAndUnmarksThePreviousOne()
    {
        using var w = new World(withServer: true);
        Home().GetMatchMakingData();
        Assert.True(World.RunUntil(() => Rows().Length == 2, 5));
        Rows()[0].OnPanelClick();
        Rows()[1].OnPanelClick();
        // The last clicked row shows selectedState and the earlier one is back to UnSelectedState,
        // so only one row is marked at a time.
        Assert.Equal(Rows()[1].selectedState, Rows()[1].Panel.GetComponent<UnityEngine.UI.Image>().sprite);
        Assert.Equal(Rows()[0].UnSelectedState, Rows()[0].Panel.GetComponent<UnityEngine.UI.Image>().sprite);
    }

    [Fact]
    public void AttackLoadsTheOpponentsBaseAndARefusalShowsItsMessage()
    {
        using var w = new World(withServer: true);
        UTB_BaseController home = Home();
        // A refusal keyed by action makes the server turn down get_target_base with this text,
        // which the main HUD's dialog shows.
        w.Server.Refusals["get_target_base"] = "Opponent under shield";
        home.GetTargetBaseData(2, false, 0);
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<UTB_MainHud>().DialogController.MessageText.text == "Opponent under shield", 5));
        // Refusals are cleared, so the revenge attack on opponent 3 goes through.
        w.Server.Refusals.Clear();
        home.GetTargetBaseData(3, true, 2);
        Assert.True(World.RunUntil(() => UTB_BattleBaseController.getOpponentPlayerInfo() != null && UTB_BattleBaseController.getOpponentPlayerInfo().id == 3, 5));
        // Two seconds after the opponent info arrives the game is still in the menu scene; the
        // base scene loads within the next 5 s.
        Engine.Run(2f);
        Assert.Equal(UTB_Constants.SceneNames.MENU, Application.loadedLevelName);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.BATTLE_BASE, 5));
        // The revenge flag reaches the server as "is_revenge":1 in the last get_target_base
        // request.
        Assert.Contains("\"is_revenge\":1", w.Server.Calls.Last(c => c.Action == "get_target_base").Request);
    }

    [Fact]
    public void TheBattleBaseStandsTheOpponentsUnitsAndWakesThemAfterASecond()
    {
        using var w = new World(withServer: true);
        Home().GetTargetBaseData(3, false, 0);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.BATTLE_BASE, 10));
        Engine.Run(0.5f);
        // Opponent 3's HQ level 2 comes from the server data, along with its two towers and one
        // enemy tank.
        Assert.Equal(2, UTB_BattleBaseController.getOpponentHQInfo().current_upgrade_level);
        Assert.NotNull(Object.FindObjectOfType<UTB_OpponentHQController>());
        UTB_OpponentItemController[] towers = Object.FindObjectsOfType<UTB_OpponentItemController>();
        Assert.Equal(2, towers.Length);
        Assert.Single(GameObject.FindGameObjectsWithTag("EnemyTank"));
        // At 0.5 s after the load the towers' AI is still off; one more second starts the battle
        // and turns it on.
        Assert.All(towers, t => Assert.False(t.AITower.enabled));
        Engine.Run(1f);
        Assert.True(UTB_BattleBaseController.IS_BATTLE_START);
        Assert.All(towers, t => Assert.True(t.AITower.enabled));
    }

    [Fact]
    public void APickedTankIsPlacedByATapDraggedAndCappedByTheHQLevel()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        // Before the fight starts the timer label reads "BATTLE STARTS IN".
        Assert.Equal("BATTLE STARTS IN", hud.BattleTimeLabel.text);
        UnityEngine.UI.Button[] rows = hud.content.GetComponentsInChildren<UnityEngine.UI.Button>();
        Assert.Equal(2, rows.Length);
        rows[0].onClick.Invoke();
        TapGround(new Vector3(10, 0, -30));
        UTB_TankController tank = Object.FindObjectOfType<UTB_BattleBaseController>().GetPlayerDeployedTanks().Single();
        // The tank appears at the tapped point; the precision 0 allows rounding of the projection.
        Assert.Equal(10f, tank.transform.position.x, 0);
        Assert.True(hud.startBattleButton.activeSelf);
        // The button is still held from TapGround, so moving the mouse drags the placed tank from
        // x 10 to x -5.
        Engine.SetMouse(UTB_BattleBaseController.getBattleCameraController().GetActiceCam().WorldToScreenPoint(new Vector3(-5, 0, -20)));
        Engine.Step(1f / 30f);
        Assert.Equal(-5f, tank.transform.position.x, 0);
        Engine.ReleaseMouse(0);
        Engine.Step(1f / 30f);
        // At the default HQ level the second tank is refused: one tank stays deployed and the HUD
        // asks for an HQ upgrade. The tests that place two tanks set current_upgrade_level to 2
        // first.
        rows[1].onClick.Invoke();
        TapGround(new Vector3(0, 0, -30));
        Engine.ReleaseMouse(0);
        Assert.Single(Object.FindObjectOfType<UTB_BattleBaseController>().GetPlayerDeployedTanks());
        Assert.Equal("Please Upgrade HQ to deploy more tanks in battle.", hud.showmsg.message.text);
    }

    [Fact]
    public void WithNoTankPlacedTheCountdownSendsThePlayerHome()
    {
        using var w = new World(withServer: true);
        Battle();
        // With nothing placed, the countdown ends within 40 s and the player goes home with no
        // battle_result sent.
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.USERBASE, 40));
        Assert.DoesNotContain(w.Server.Calls, c => c.Action == "battle_result");
    }
    // Picks the tank of a row of the list and places it where the ground is tapped.
    static void Place(UTB_BattleHud hud, int row, Vector3 point)
    {
        // The row index counts the buttons under hud.content at the time of the call; the release
        // right after the tap keeps the next mouse move from dragging the tank.
        hud.content.GetComponentsInChildren<UnityEngine.UI.Button>()[row].onClick.Invoke();
        TapGround(point);
        Engine.ReleaseMouse(0);
    }

    // Places the first tank of the list at a point and starts the fight.
    static UTB_TankController StartFight(UTB_BattleHud hud, float x = 0)
    {
        // The tank goes to z -30 at the given x. One step after the start press comes before the
        // player-controlled tank is read.
        Place(hud, 0, new Vector3(x, 0, -30));
        hud.OnStartBattlePrssed();
        Engine.Step(1f / 30f);
        return Object.FindObjectOfType<UTB_BattleBaseController>().GetPlayerControlledTank();
    }

    [Fact]
    public void TheFireButtonShootsOnceEveryThreeSecondsAndTheJoystickDrives()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        UTB_TankController tank = StartFight(hud);
        Assert.Equal("BATTLE ENDS IN", hud.BattleTimeLabel.text);
        Assert.True(hud.JoyStickView.activeSelf);
        // Two clicks on the same frame make one shell, and the fill bar drops near zero; after 3.2
        // s it is full again, so one shot per three seconds.
        hud.FireButtonClick();
        hud.FireButtonClick();
        Engine.Step(1f / 30f);
        Assert.Single(Object.FindObjectsOfType<UTB_FireController>());
        Assert.True(hud.FireFiller.fillAmount < 0.1f);
        Engine.Run(3.2f);
        Assert.True(hud.FireFiller.fillAmount >= 1f);
        // The stick sets forwardRatio at once, with no frame stepped.
        Object.FindObjectOfType<CNJoystick>().Move(new Vector3(0, 1, 0));
        Assert.Equal(1f, tank.forwardRatio);
        // Switching to the game-play camera hides the joystick view.
        hud.ToggleCamera();
        Engine.Step(1f / 30f);
        Assert.True(UTB_BattleBaseController.getBattleCameraController().IsGamePlayView());
        Assert.False(hud.JoyStickView.activeSelf);
    }

    // With two tanks placed, each icon shows its own tank's picture, and a swap moves the pictures with the tanks.
    [Fact]
    public void TheTankIconsShowTheirTanksAndFollowASwap()
    {
        using var w = new World(withServer: true);
        // HQ level 2 allows a second tank to be placed.
        w.Server.Data.Hq["current_upgrade_level"] = 2;
        UTB_BattleHud hud = Battle();
        Place(hud, 0, new Vector3(10, 0, -30));
        Engine.Step(1f / 30f);
        // StartFight places the list's first row again, at x -10, and starts the fight with two
        // tanks down.
        StartFight(hud, -10);
        UnityEngine.UI.Image selected = hud.SelectedTankIcon.GetComponent<UTB_PlayerDeployedTank>().icon;
        UnityEngine.UI.Image other = hud.PostBattle_TankIcons[0].GetComponent<UnityEngine.UI.Image>();
        Assert.Equal("BattleHudTankIcons/light_tank_1", selected.sprite.name);
        Assert.Equal("BattleHudTankIcons/medium_tank_1", other.sprite.name);
        // After the swap the selected icon and the other icon trade sprites, light and medium.
        hud.UserTank2Pressed();
        Assert.Equal("BattleHudTankIcons/medium_tank_1", selected.sprite.name);
        Assert.Equal("BattleHudTankIcons/light_tank_1", other.sprite.name);
    }

    [Fact]
    public void DestroyingTheWholeBaseWinsItsGoldAndMedalsAndReturnsHome()
    {
        using var w = new World(withServer: true);
        // A 15 s battle time lets the timer run out while the result panel is open.
        w.Server.Data.Seed["battle_info"]["battle_time"] = 15;
        UTB_BattleHud hud = Battle();
        StartFight(hud);
        foreach (UTB_OpponentItemController tower in Object.FindObjectsOfType<UTB_OpponentItemController>())
            tower.GetComponent<UTB_HealthController>().UpdateHealth(10000);
        GameObject.FindGameObjectWithTag("EnemyTank").GetComponent<HealthController>().getHitWithDamage(10000);
        Object.FindObjectOfType<UTB_OpponentHQController>().GetComponent<UTB_HealthController>().UpdateHealth(10000);
        Assert.True(World.RunUntil(() => hud.WinFailDialog.WinScreen.activeSelf, 5));
        Engine.Run(1.5f);
        // Full destruction pays 360 gold and 20 medals; the HQ-only test gets half of each, 180
        // and 10.
        Assert.Equal("360", hud.WinFailDialog.WinGold.text);
        Assert.Equal("20", hud.WinFailDialog.WinMedals.text);
        Assert.True(hud.WinFailDialog.troopsIcons[0].activeSelf);
        // The player's cash goes from 2500 to 2860 (2500 + 360); the opponent is left with 1440,
        // as 1800 - 360.
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["current_cash"] == 2860, 5));
        Assert.Equal(1440, (int)w.Server.Data.Opponent(2)["player_info"]["current_cash"]);
        // The battle's time running out on the result panel scores it no second time.
        Assert.False(hud.endBattlebutton.activeSelf);
        // This wait outlasts the 15 s battle time and is expected to time out, so its result is
        // not asserted; the check after it finds exactly one battle_result.
        World.RunUntil(() => w.Server.Calls.Count(c => c.Action == "battle_result") > 1, 15);
        Assert.Single(w.Server.Calls, c => c.Action == "battle_result");
        hud.WinFailDialog.OnReturnHomePressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.USERBASE, 5));
        // LastScene records the battle base after the return home.
        Assert.Equal(UTB_Constants.SceneNames.BATTLE_BASE, UTB_SceneManager.LastScene);
    }

    // Only the HQ down scores its 50 percent once, with its half of the gold and medals.
    [Fact]
    public void DestroyingOnlyTheHQScoresItsHalf()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        StartFight(hud);
        // Only the HQ is destroyed; the battle is then ended by hand.
        Object.FindObjectOfType<UTB_OpponentHQController>().GetComponent<UTB_HealthController>().UpdateHealth(10000);
        hud.OnEndBattlePrssed();
        Assert.True(World.RunUntil(() => hud.WinFailDialog.WinScreen.activeSelf, 5));
        Engine.Run(1.5f);
        // The HQ alone counts as 50 percent, half of the full win's 360 gold and 20 medals.
        Assert.Equal("50", hud.WinFailDialog.percentage.text);
        Assert.Equal("180", hud.WinFailDialog.WinGold.text);
        Assert.Equal("10", hud.WinFailDialog.WinMedals.text);
    }

    // One of two towers down wins partly: half the towers' 20 points of the gold and no medals.
    [Fact]
    public void APartialWinPaysItsShareOfTheGoldAndNoMedals()
    {
        using var w = new World(withServer: true);
        // Opponent 3 has two towers; the first one of item type 2 is destroyed.
        UTB_BattleHud hud = Battle(3);
        StartFight(hud);
        Object.FindObjectsOfType<UTB_OpponentItemController>().First(t => t.GetItemInfo().item_type == 2).GetComponent<UTB_HealthController>().UpdateHealth(10000);
        hud.OnEndBattlePrssed();
        Assert.True(World.RunUntil(() => hud.WinFailDialog.WinScreen.activeSelf, 5));
        Engine.Run(1.5f);
        // The partial win pays 84 gold and no medals: cash goes from 2500 to 2584 while the medals
        // stay at 120.
        Assert.Equal("84", hud.WinFailDialog.WinGold.text);
        Assert.Equal("0", hud.WinFailDialog.WinMedals.text);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["current_cash"] == 2584, 5));
        Assert.Equal(120, (int)w.Server.Data.Player["medals"]);
    }

    [Fact]
    public void EndBattleShowsTheResultPanelWithItsReturnHome()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        StartFight(hud);
        hud.OnEndBattlePrssed();
        Assert.True(World.RunUntil(() => hud.WinFailDialog.failScreen.activeSelf, 5));
        Assert.False(hud.WinFailDialog.WinScreen.activeSelf);
        Assert.True(World.RunUntil(() => w.Server.Calls.Any(c => c.Action == "battle_result"), 5));
        hud.WinFailDialog.OnReturnHomePressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.USERBASE, 5));
    }

    [Fact]
    public void TheTanksShellDamagesTheTowerItIsFiredAt()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        // The single tower of item type 2 is the target; the tank goes to the tower's x at z -5,
        // lined up with it.
        UTB_OpponentItemController tower = Object.FindObjectsOfType<UTB_OpponentItemController>().Single(t => t.GetItemInfo().item_type == 2);
        Place(hud, 0, new Vector3(tower.transform.position.x, 0, -5));
        hud.OnStartBattlePrssed();
        Engine.Step(1f / 30f);
        // The tower's health is read after the start, so only the tank's shell can lower it.
        float health = tower.GetItemInfo().current_health;
        hud.FireButtonClick();
        Assert.True(World.RunUntil(() => tower.GetItemInfo().current_health < health, 3));
    }

    // The stick held right turns the turret 15 degrees a second onto the tower, where the aim marker shows;
    // held forward, the hull turns after the turret.
    [Fact]
    public void TheStickTurnsTheTurretOntoATargetAndTheHullFollowsIt()
    {
        using var w = new World(withServer: true);
        UTB_BattleHud hud = Battle();
        UTB_TankController tank = StartFight(hud, -4);
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        // With no target the aim marker sits at x -1000.
        Assert.Equal(-1000f, hud.AimController.transform.position.x);
        // 17 frames at 1/30 s is about 0.57 s; at 15 degrees a second that is about 8.5 degrees,
        // inside the 6.5 to 9.5 range checked.
        for (int i = 0; i < 17; i++)
        {
            stick.Move(new Vector3(1, 0, 0));
            Engine.Step(1f / 30f);
        }
        Assert.InRange(tank.Turret.transform.eulerAngles.y, 6.5f, 9.5f);
        Assert.True(hud.AimController.activeSelf);
        // Once on the target, the marker sits at local (15, 0, 0).
        Assert.Equal(new Vector3(15, 0, 0), hud.AimController.transform.localPosition);
        // 60 frames, two seconds, of forward stick turn the hull to the turret's heading, in the
        // same range.
        for (int i = 0; i < 60; i++)
        {
            stick.Move(new Vector3(0, 1, 0));
            Engine.Step(1f / 30f);
        }
        Assert.InRange(tank.transform.eulerAngles.y, 6.5f, 9.5f);
    }

    // Let go after a drive, the stick's tank brakes to a halt: its wheels no longer drive against the brakes.
    [Fact]
    public void LettingGoOfTheStickBrakesTheTankToAHalt()
    {
        using var w = new World(withServer: true);
        UTB_TankController tank = StartFight(Battle());
        // The tank is moved out of the base's range, so hits do not slow it.
        tank.transform.position = new Vector3(100, 1, -100); // away from the base's fire
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        stick.Move(new Vector3(0, 1, 0));
        Engine.Run(2f);
        Assert.True(tank.GetComponent<Rigidbody>().velocity.magnitude > 2);
        // Lift releases the stick; within 3 s the speed, over 2 before, falls under 0.1.
        stick.Lift();
        Engine.Run(3f);
        Assert.True(tank.GetComponent<Rigidbody>().velocity.magnitude < 0.1f);
    }

    // Tower sub types with the damage a hit of theirs costs (the laser effect deals none itself).
    static readonly (int sub, float damage)[] Weapons = { (1, 10), (2, 17), (4, 50), (5, 35), (6, 10), (7, 0) };

    // Away from the base, the tank (held in place: hits knock it back) meets one tower of each sub type 15 m
    // ahead; then it drives up to the base's tank, which chases it and fires. Destroyed towers sink black.
    [Fact]
    public void TowersAndTanksFireTheirWeaponsAndDestroyedUnitsExplodeBlackenAndSink()
    {
        using var w = new World(withServer: true);
        UTB_TankController tank = StartFight(Battle());
        HealthController health = tank.GetComponent<HealthController>();
        // 1000 health keeps the tank alive through every tower's hit and the enemy tank.
        health.health = 1000;
        // One of the base's own items is destroyed first, so only the placed towers shoot at the
        // tank.
        Object.FindObjectOfType<UTB_OpponentItemController>().GetComponent<UTB_HealthController>().UpdateHealth(10000);
        tank.transform.position = new Vector3(100, 0, -100);
        // A kinematic body keeps hits from pushing the tank, so each new tower stays 15 m in front
        // of it.
        tank.GetComponent<Rigidbody>().isKinematic = true;
        foreach ((int sub, float damage) in Weapons)
        {
            // Each cannon is placed 15 m along +z from the tank and given a sub type from Weapons.
            GameObject go = (GameObject)Object.Instantiate(Resources.Load("ItemsFinal/cannon"), tank.transform.position + new Vector3(0, 0, 15), Quaternion.identity);
            UTB_OpponentItemController tower = go.GetComponent<UTB_OpponentItemController>();
            tower.OnItemPlaced(new UTB_OpponentItemInfoBO { item_type = 2, item_sub_type = sub, current_upgrade_level = 1, fire_range = 10, fire_rate = 1 });
            tower.EnableActiveBehaviour(true);
            float before = health.health;
            Engine.Run(2.5f);
            // The turret ends at 180 degrees, facing back along -z at the tank.
            Assert.Equal(180f, tower.AITower.Turret.transform.eulerAngles.y, 0);
            // Over 2.5 s the tank loses exactly the table's damage for that sub type; sub type 7
            // costs nothing.
            Assert.Equal(before - damage, health.health);
            tower.GetComponent<UTB_HealthController>().UpdateHealth(10000);
            // A 0.1 s step later the destroyed tower shows its explosion and its AI object is
            // switched off.
            Engine.Step(0.1f);
            Assert.True(tower.Explosion.activeSelf);
            Assert.False(tower.AITower.gameObject.activeSelf);
        }
        // The laser effect left from sub type 7 reaches about 13.3 in length, checked to one
        // digit.
        Assert.Equal(13.3f, Object.FindObjectOfType<csLaser2>().NowLength, 1);
        GameObject enemy = GameObject.FindGameObjectWithTag("EnemyTank");
        // The tank is put 25 m behind the enemy tank along z, and within 6 s the enemy closes to
        // under 10 m.
        tank.transform.position = enemy.transform.position + new Vector3(0, 0, -25);
        float hp = health.health;
        Engine.Run(6f);
        Assert.True(Vector3.Distance(enemy.transform.position, tank.transform.position) < 10);
        // The enemy tank's fire costs the tank exactly 10 health in those 6 s.
        Assert.Equal(hp - 10, health.health);
        // Every item found has its collider sunk to y -3.5 and its first colour model's material
        // turned black.
        Assert.All(Object.FindObjectsOfType<UTB_OpponentItemController>(), t =>
        {
            Assert.Equal(-3.5f, t.ItemCollider.transform.position.y, 1);
            Assert.Equal(Color.black, t.ItemModel.GetComponent<UTB_ItemConflict>().ColorModels[0].material.color);
        });
    }

    // With the HQ's second slot, the second tank placed fights by itself and shells the base (once in five
    // seconds); destroyed or taken over by the player just before its next shot, it fires no more by itself.
    [Theory, InlineData(false), InlineData(true)]
    public void ASecondTankShellsTheBaseByItselfUntilItIsDestroyedOrTakenOver(bool takeOver)
    {
        using var w = new World(withServer: true);
        w.Server.Data.Hq["current_upgrade_level"] = 2;
        UTB_BattleHud hud = Battle();
        UnityEngine.UI.Button[] rows = hud.content.GetComponentsInChildren<UnityEngine.UI.Button>();
        rows[0].onClick.Invoke();
        // The first tank goes far to the left at x -40; the second, placed after a step, goes
        // nearer the base at z -10.
        TapGround(new Vector3(-40, 0, -30));
        Engine.ReleaseMouse(0);
        Engine.Step(1f / 30f);
        rows[1].onClick.Invoke();
        TapGround(new Vector3(0, 0, -10));
        Engine.ReleaseMouse(0);
        hud.OnStartBattlePrssed();
        // Index 1 is the second tank placed.
        UTB_TankController second = Object.FindObjectOfType<UTB_BattleBaseController>().GetPlayerDeployedTanks()[1];
        // The condition is true while any shell in the scene was sent by the second tank.
        System.Func<bool> shelling = () => Object.FindObjectsOfType<UTB_FireController>().Any(f => f.Sender == second.gameObject);
        Assert.True(World.RunUntil(shelling, 5));
        // The first shell has been seen; 4 s more brings the tank close to its next shot, five
        // seconds after the first.
        Engine.Run(4f);
        if (takeOver)
            hud.UserTank2Pressed();
        else
            second.GetComponent<HealthController>().getHitWithDamage(100000);
        // RunUntil returns false when the 4 s pass with no shell from the second tank.
        Assert.False(World.RunUntil(shelling, 4));
    }

    // The first battle (Raider's base, laid out for the tutorial's fixed angles) from the first hand to the
    // result: each step is a tap of the handler its hand points at, or the stick and Fire.
    [Fact]
    public void TheFirstBattleTutorialLeadsFromPickingATankToItsResult()
    {
        using var w = new World(withServer: true);
        // Server value 3 opens the battle with the tutorial's hands; at the end it reaches 4.
        w.Server.Data.Player["is_tutorial_completed"] = 3;
        UTB_BattleHud hud = Battle();
        UTB_BattleTutorial tutorial = Object.FindObjectOfType<UTB_BattleTutorial>();
        Assert.True(tutorial.HandAnimSelectTank.activeSelf);
        hud.content.GetComponentsInChildren<UnityEngine.UI.Button>()[0].onClick.Invoke();
        Assert.True(tutorial.HandAnimDeployTank.activeSelf);
        TapGround(new Vector3(0, 0, -35));
        Engine.ReleaseMouse(0);
        // The tutorial's handlers are called directly, as the taps on them would.
        tutorial.OnDeployPressed();
        Assert.True(tutorial.HandAnimStart.activeSelf);
        hud.OnStartBattlePrssed();
        tutorial.OnStartPressed();
        UTB_TankController tank = Object.FindObjectOfType<UTB_BattleBaseController>().GetPlayerControlledTank();
        // The tutorial keeps the tank disabled until its steps hand it control.
        Assert.False(tank.enabled);
        Assert.True(World.RunUntil(() => tutorial.Assistant.activeSelf && tutorial.ShowText.text.StartsWith("This Is Enemy"), 4));
        tutorial.OnNextPressed();
        Assert.True(tutorial.HandAnimFireOnWall.activeSelf);
        // The tank stands at z -35.24 after the deploy.
        Assert.Equal(-35.24f, tank.transform.position.z, 1);
        hud.FireButtonClick();
        tutorial.RemoveFireHand();
        Assert.True(World.RunUntil(() => tutorial.AssistantWallBreakFshow.activeSelf, 3));
        tutorial.WallOkPressed();
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        stick.Move(new Vector3(0, 1, 0));
        // Forward drive ends when the left-turn hint appears, with the tank between z -24 and -23.
        Assert.True(World.RunUntil(() => tutorial.Left.gameObject.activeSelf, 20)); // hits knock the tank about
        Assert.InRange(tank.transform.position.z, -24f, -23f);
        Turn(stick, -1, tutorial.Left);
        // Turning left stops at 338 degrees, when the hint hides.
        Assert.Equal(338f, tank.Turret.transform.eulerAngles.y, 0);
        Assert.True(tutorial.HandAnimFireOnWall.activeSelf);
        // The enemy tank, then the cannon: the turn toward it stops short of the window, the player turns right.
        hud.FireButtonClick();
        tutorial.DestroyEnemyCannon();
        Assert.True(World.RunUntil(() => tutorial.AssistantTankDestroy.activeSelf, 3));
        Assert.False(tutorial.HandAnimFireOnWall.activeSelf);
        tutorial.TankOkPressed();
        Assert.True(tutorial.Right.gameObject.activeSelf);
        Turn(stick, 1, tutorial.Right);
        // Turning right stops at 11 degrees.
        Assert.Equal(11f, tank.Turret.transform.eulerAngles.y, 0);
        Assert.True(tutorial.HandAnimFireOnWall.activeSelf);
        UTB_OpponentItemController cannon = Object.FindObjectOfType<UTB_OpponentItemController>();
        // Fire is pressed on every poll, since only one shot leaves every three seconds, until the
        // cannon's health reaches zero or 40 s pass.
        Assert.True(World.RunUntil(() => { hud.FireButtonClick(); return cannon.GetItemInfo().current_health <= 0; }, 40));
        // On to the HQ: the tank drives to the second stop and turns left onto it.
        tutorial.DestroyEnemyHQ();
        // The stick is pushed forward on every poll until the next left-turn hint shows.
        Assert.True(World.RunUntil(() => { stick.Move(new Vector3(0, 1, 0)); return tutorial.Left.gameObject.activeSelf; }, 20));
        Assert.InRange(tank.transform.position.y, 0.9f, 1.1f); // on its body: the tutorial's tank outlives the hits
        Turn(stick, -1, tutorial.Left);
        Assert.Equal(338f, tank.Turret.transform.eulerAngles.y, 0);
        UTB_OpponentHQController hq = Object.FindObjectOfType<UTB_OpponentHQController>();
        hud.FireButtonClick();
        // One shell must lower the HQ's health below its maximum within 3 s.
        Assert.True(World.RunUntil(() => hq.GetHQInfo().current_health < hq.GetHQInfo().max_health, 3));
        tutorial.ContinueTutorial();
        Assert.True(World.RunUntil(() => tutorial.HandAnimContinue.activeSelf, 5));
        hud.OnEndBattlePrssed();
        Assert.True(World.RunUntil(() => hud.WinFailDialog.WinScreen.activeSelf, 5));
        // After the win the tutorial number is 4, and the server's is_tutorial_completed follows.
        Assert.Equal(4, UTB_Constants.Tutorial_Num);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["is_tutorial_completed"] == 4, 5));
    }

    // The player holds the stick to one side while the tutorial's turn hint shows.
    static void Turn(CNJoystick stick, float x, Transform hint)
    {
        // At most 120 frames, 4 s at 30 frames a second, stopping as soon as the hint hides; the
        // assertion after fails if it still shows.
        for (int i = 0; i < 120 && hint.gameObject.activeSelf; i++)
        {
            stick.Move(new Vector3(x, 0, 0));
            Engine.Step(1f / 30f);
        }
        Assert.False(hint.gameObject.activeSelf);
    }
}
