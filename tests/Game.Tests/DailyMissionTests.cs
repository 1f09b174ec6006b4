/*
 * Drives the garage's daily missions from start to finish through the World harness: the day's
 * level or random mission, and the counter mission that counts kills across runs. OpenGarage sets
 * XP and the completed-mission count, then starts or reloads the home scene. It waits until both
 * the randomizer and the counter report a started timer, and tests touch neither before then.
 * PlayTodaysMission builds on OpenTodaysLevel, which seeds Random, presses the daily mission and
 * Let's Go, and waits for the level. The tests then check the HUD, UTB_PreferneceManager values,
 * ServerPreference currency and the calls recorded by the World's server.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

// The day's level/random mission and the counter mission, their dialogs and levels.
public class DailyMissionTests
{
    /// <summary>
    /// OpenGarage compares the loaded scene against this name to choose between reloading the menu
    /// and a full game start.
    /// </summary>
    const string GarageScene = UTB_Constants.SceneNames.MENU;

    // The garage is in the home scene: the first time through the start, then loaded again.
    static MainMenu OpenGarage(int completed = 0)
    {
        // AddXP adds to what is stored, so a test that calls OpenGarage twice grants the XP twice.
        ServerPreference.AddXP(3200);
        // The count is written before the scene loads, and it selects the day's mission. With 0
        // the tests get DMScene1, with 3 level 4 and DMID 7, and with 11 a random mission.
        UTB_PreferneceManager.setDMCompleteCount(completed);
        // A second call in one test finds the menu already loaded and reloads it, so its
        // controllers start again from the saved preferences.
        if (Application.loadedLevelName == GarageScene) Engine.LoadScene(GarageScene); else World.StartGame();
        // Both the randomizer controller and the counter's Instance must report IsTimerStart
        // within the limit, or the assertion fails before any mission data is read.
        Assert.True(World.RunUntil(() => Object.FindObjectOfType<TS_DMRandomizerController>().IsTimerStart && TS_DailyMissionsController.Instance.IsTimerStart, 30));
        return Object.FindObjectOfType<MainMenu>();
    }

    /// <summary>
    /// A hit of 1000 destroys each unit the tests use it on, as the kill counts below confirm. The
    /// 0.3 s run lets the death handling happen on the frame loop before the next kill.
    /// </summary>
    static void Kill(GameObject unit)
    {
        unit.GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(0.3f);
    }

    // From the start to the garage's daily mission, Let's Go, and the level played by the stick and the Fire
    // button until its enemies are destroyed. Returns the level's HUD.
    static HudScript PlayTodaysMission(int completed, string level)
    {
        // The day's draw made repeatable: with this seed a random level holds three tanks.
        UTB_TankController player = OpenTodaysLevel(completed, level, 2);
        // Tanks and SAM units are gathered together, so Fight has to destroy both kinds before the
        // level counts as won.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")).ToArray();
        // The Fire button's own onClick is passed as the fire action, so each shot goes through
        // the same listener a tap would.
        Button fire = GameObject.Find("FireButton").GetComponent<Button>();
        Assert.True(MissionTests.Fight(player, enemies, fire.onClick.Invoke));
        // This gives the level-complete panel time to appear before the HUD is returned.
        Engine.Run(0.5f);
        return Object.FindObjectOfType<HudScript>();
    }

    // From the start to the garage's daily mission and Let's Go; the day's draw follows the seed. Returns the
    // player's tank in the level.
    static UTB_TankController OpenTodaysLevel(int completed, string level, int seed)
    {
        // The seed is set before the garage draws the day's mission, so the draw and the level's
        // layout repeat on every run. Seed 2 gives three tanks and seed 9 gives a boss.
        Random.InitState(seed);
        MainMenu menu = OpenGarage(completed);
        menu.OnDailyMissionPress();
        menu.DialogController.DMRandomizerDialog.OnLetsGoPressed();
        // StartsWith is used because random levels are named "DMRandomizerE" followed by the
        // environment id, while fixed levels match in full.
        Assert.True(World.RunUntil(() => Application.loadedLevelName.StartsWith(level), 10));
        Engine.Run(0.5f);
        return GameObject.FindGameObjectWithTag("PlayerTank").GetComponent<UTB_TankController>();
    }

    [Fact]
    public void ARandomLevelsBossFiresItsLaunchersInTurnAtAPlayerInRange()
    {
        using var w = new World(withServer: true);
        // With this seed the random level holds a boss.
        UTB_TankController player = OpenTodaysLevel(11, "DMRandomizerE", 9);
        // Single fails unless exactly one AI in the level is flagged as a boss.
        AIController boss = Object.FindObjectsOfType<AIController>().Single(ai => ai.IsBoss);
        RocketController[] launchers = boss.BossRocketControllers;
        Assert.Equal(2, launchers.Length);
        // The player is placed 20 units ahead of the boss along z, inside the launchers' range.
        player.transform.position = boss.transform.position + new Vector3(0, 0, 20);
        // A loaded launcher holds its rocket as its one child. The first launcher gets a rocket
        // within 3 s while the second is still empty. The second fills within another 6 s while
        // the first still holds its rocket, which shows the two take turns.
        Assert.True(World.RunUntil(() => launchers[0].transform.childCount == 1, 3));
        Assert.Equal(0, launchers[1].transform.childCount);
        Assert.True(World.RunUntil(() => launchers[1].transform.childCount == 1, 6));
        Assert.Equal(1, launchers[0].transform.childCount);
    }

    [Fact]
    public void TheDaysTimedLevelIsWonByPlayAndItsKillsCount()
    {
        using var w = new World(withServer: true);
        // A count of 0 gives the timed DMScene1.
        HudScript hud = PlayTodaysMission(0, "DMScene1");
        Assert.True(hud.LevelCompletePanel.activeSelf);
        // Winning stops the clock with time still left.
        Assert.True(Object.FindObjectOfType<TS_TimerController>().RemainingTime > 0);
        Assert.Equal(1, UTB_PreferneceManager.IsDMComplete());
        // The same kills also feed the counter mission, whose target action is TANK, so the three
        // destroyed tanks show up as a count of 3.
        Assert.Equal(3, UTB_PreferneceManager.getDMCount());
    }

    [Fact]
    public void ARandomLevelIsWonByPlay()
    {
        using var w = new World(withServer: true);
        // A count of 11 makes today's mission a random level.
        HudScript hud = PlayTodaysMission(11, "DMRandomizerE");
        Assert.True(hud.LevelCompletePanel.activeSelf);
        Assert.Equal(1, UTB_PreferneceManager.IsDMComplete());
    }

    [Fact]
    public void TodaysMissionIsPickedSavedShownAndCountedDown()
    {
        using var w = new World(withServer: true);
        // With 3 completed, the day's pick is a fixed mission: level 4, 1 gold and 2000 silver,
        // saved as DMID 7.
        MainMenu menu = OpenGarage(3);
        TS_DMRandomizerController dm = Object.FindObjectOfType<TS_DMRandomizerController>();
        Assert.False(dm.IsRandomizerMission);
        Assert.Equal(4, dm.RandomLevelNo);
        Assert.Equal(1, dm.GetDailyMissionInfo().reward_gold);
        Assert.Equal(2000, dm.GetDailyMissionInfo().reward_silver);
        Assert.Contains("\"DMID\":7", UTB_PreferneceManager.getDMandomizedData());
        Assert.True(menu.DailyMissionsButton.activeSelf);
        // After 1.2 s the garage timer shows a little under twelve hours, beginning "11:59:".
        Engine.Run(1.2f);
        Assert.StartsWith("11:59:", menu.DMTimerText.text);

        // Shortening the remaining time to 0.5 s and running 1 s lets it expire, and the expiry
        // hides the mission button.
        dm.RemainingTime = 0.5f;
        Engine.Run(1f);
        Assert.False(menu.DailyMissionsButton.activeSelf);
    }

    [Fact]
    public void MissionDialogShowsTheMissionAndLetsGoLoadsItsLevel()
    {
        using var w = new World(withServer: true);
        // The default count of 0 gives the DMScene1 mission.
        MainMenu menu = OpenGarage();
        menu.OnDailyMissionPress();
        TS_DMRandomizerDialog dialog = menu.DialogController.DMRandomizerDialog;
        Assert.True(dialog.gameObject.activeSelf && dialog.MissionDetailScreen.activeSelf);
        Assert.StartsWith("Destory all Enemies", dialog.DMDetail.text);
        Assert.Equal("2000", dialog.DMRewardSilver.text);
        Assert.Equal("1", dialog.DMRewardGold.text);
        Engine.Run(1.2f);
        Assert.StartsWith("11:59:", dialog.DMRemainingTime.text);

        dialog.OnLetsGoPressed();
        // One short step is enough for Let's Go to switch to LoadingScene with DMScene1 as its
        // Target. The full load follows within 5 s.
        Engine.Step(0.03f);
        Assert.Equal("LoadingScene", Application.loadedLevelName);
        Assert.Equal("DMScene1", SwitchScreenScript.Target);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "DMScene1", 5));
    }

    [Fact]
    public void RandomMissionIsSavedAndItsLevelPlacesItsUnits()
    {
        using var w = new World(withServer: true);
        OpenGarage(11);
        TS_DMRandomizerController dm = Object.FindObjectOfType<TS_DMRandomizerController>();
        // The drawn data is read before the level opens, so every placement below can be compared
        // with it.
        TS_DMRandomizerData data = dm.GetDMRandomizerData();
        Assert.True(dm.IsRandomizerMission);
        Assert.Contains("\"IsRandomized\":1", UTB_PreferneceManager.getDMandomizedData());

        // OpenDM loads the mission directly, without the dialog.
        dm.OpenDM();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == SwitchScreenScript.Target, 5));
        Assert.Equal("DMRandomizerE" + (int)data.EnvironmentID, Application.loadedLevelName);
        TS_DMRandomizerManager level = Object.FindObjectOfType<TS_DMRandomizerManager>();
        // PlayerTankID counts from 1, so ID 1 selects PlayerTanks[0], and that tank must be the
        // active Tank.
        Assert.Same(level.PlayerTanks[data.PlayerTankID - 1].gameObject, level.Tank);
        Assert.True(level.Tank.activeSelf);
        // Exactly one environment mode is left active, and it is named after the drawn mode plus
        // "Light".
        Assert.Equal(new[] { data.EnvironmentMode.ToString() + "Light" }, level.EnvironmentModes.Where(m => m.activeSelf).Select(m => m.name));
        Transform units = GameObject.Find("Units").transform;
        // Units holds exactly EnemyCount children. Child i stands at EnemiesPositions[i] and uses
        // SlidersList[i] as its health bar.
        Assert.Equal(data.EnemyCount, units.childCount);
        for (int i = 0; i < data.EnemyCount; i++)
        {
            Transform enemy = units.GetChild(i);
            Assert.Equal(data.EnemiesPositions[i], enemy.position);
            Assert.Same(level.SlidersList[i], enemy.GetComponent<HealthController>().HealthBarSlider);
            // The true argument also includes inactive cannons, and every SAM cannon must share
            // the level's single warning disc.
            foreach (Tank3DSAMCannon cannon in enemy.GetComponentsInChildren<Tank3DSAMCannon>(true))
                Assert.Same(level.SAMTurretWarningDisc.transform, cannon.WarningDisc);
        }
    }

    [Fact]
    public void CounterMissionCountsKillsAcrossRunsAndPaysOnDone()
    {
        using var w = new World(withServer: true);
        OpenGarage();
        TS_DailyMissionsController counter = TS_DailyMissionsController.Instance;
        // The counter's target is tank kills. The energy-consume update below does not match it
        // and leaves the count at 0.
        Assert.Equal(Constants.DMAction_Type.TANK, counter.DMTargetActionType);
        UTB_CommonMethods.UpdateDMTargetCount(Constants.DMAction.CONSUME, Constants.DMAction_Type.ENERGY, Constants.DMAction_Using.NONE, 1);
        Assert.Equal(0, counter.CurrentDMCount);

        Engine.LoadScene("DMScene1");
        Engine.Run(0.5f);
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemyTank"))
            Kill(enemy);
        // Killing DMScene1's three tanks gives a count of 3, and the count survives the reload of
        // the garage.
        Assert.Equal(3, UTB_PreferneceManager.getDMCount());
        Engine.LoadScene(GarageScene);
        Assert.Equal(3, UTB_PreferneceManager.getDMCount());

        Engine.LoadScene("DMScene1");
        Engine.Run(0.5f);
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyTank");
        // Two more kills bring the total to 5, which reaches the target. The next garage load then
        // shows the congrats screen, reports DMID 7 to the server and resets the saved count to 0.
        Kill(enemies[0]);
        Kill(enemies[1]);
        Engine.LoadScene(GarageScene);
        Engine.Run(1f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        TS_DailyMissionDialog dialog = menu.DialogController.DailyMissionDialog;
        Assert.True(dialog.CongratsScreen.activeSelf);
        Assert.True(World.RunUntil(() => w.Server.DailyMissionDone && UTB_PreferneceManager.getDMCount() == 0, 5));
        Assert.Contains(w.Server.Calls, c => c.Action == "update_daily_mission_status" && c.Request.Contains("7"));

        // The balances are read before Done so the reward can be checked as a difference: 20 gold,
        // 500 cash and 50 XP. The cash label is refreshed at the same moment.
        int gold = ServerPreference.GetGold(), cash = ServerPreference.GetCash(), xp = ServerPreference.GetXP();
        dialog.OnDonePressed();
        Assert.Equal(gold + 20, ServerPreference.GetGold());
        Assert.Equal(cash + 500, ServerPreference.GetCash());
        Assert.Equal(xp + 50, ServerPreference.GetXP());
        Assert.Equal((cash + 500).ToString(), menu.cashCurrency.text);
    }

    [Fact]
    public void TimedMissionLevelCountsDownAndIsLostAtZero()
    {
        // No server is needed, because DMScene2 is loaded straight into a World without one.
        using var w = new World();
        Engine.LoadScene("DMScene2");
        TS_TimerController timer = Object.FindObjectOfType<TS_TimerController>();
        // From 3 s, after 1.5 s about 1.5 s remain, and the label shows whole seconds as 00:00:01.
        // Two more seconds run the clock out, and the Game Over panel opens.
        timer.RemainingTime = 3;
        Engine.Run(1.5f);
        Assert.Equal("00:00:01", timer.obj.GetComponent<tk2dTextMesh>().text);
        HudScript hud = Object.FindObjectOfType<HudScript>();
        Assert.False(hud.GameOverPanel.activeSelf);
        Engine.Run(2f);
        Assert.True(hud.GameOverPanel.activeSelf);
    }

    [Fact]
    public void WinningTheMissionLevelRecordsItAndItsReward()
    {
        using var w = new World(withServer: true);
        OpenGarage();
        int gold = ServerPreference.GetGold(), cash = ServerPreference.GetCash();
        // The level is opened without the dialog; here the count of 0 gives DMScene1.
        Object.FindObjectOfType<TS_DMRandomizerController>().OpenDM();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == SwitchScreenScript.Target, 5));
        Engine.Run(0.5f);
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("EnemyTank"))
            Kill(enemy);
        Assert.True(Object.FindObjectOfType<HudScript>().LevelCompletePanel.activeSelf);
        // The win is stored as complete while still in the level.
        Assert.Equal(1, UTB_PreferneceManager.IsDMComplete());

        // The reward is paid only on the way back to the garage. There the congrats screen shows
        // 2000 silver, the completed count becomes 1, gold rises by 1 and cash by 2000, and the
        // mission button is hidden for the rest of the day.
        Engine.LoadScene(GarageScene);
        Engine.Run(1f);
        MainMenu menu = Object.FindObjectOfType<MainMenu>();
        Assert.True(menu.DialogController.DMRandomizerDialog.CongratsScreen.activeSelf);
        Assert.Equal("2000", menu.DialogController.DMRandomizerDialog.DMRewardSilver.text);
        Assert.Equal(1, UTB_PreferneceManager.getDMCompleteCount());
        Assert.Equal(gold + 1, ServerPreference.GetGold());
        Assert.Equal(cash + 2000, ServerPreference.GetCash());
        Assert.False(menu.DailyMissionsButton.activeSelf);
    }
    [Fact]
    public void SavedMissionOfTheDayIsRestoredAndAnEarlierDaysIsReplaced()
    {
        using var w = new World(withServer: true);
        // A saved mission for today, DMID 7 at level 4, is restored rather than drawn again; its
        // description begins "Challenge !".
        UTB_PreferneceManager.setDMRandomizedData("{\"DMID\":7,\"IsRandomized\":0,\"dm_level\":4}");
        OpenGarage(3);
        TS_DMRandomizerController dm = Object.FindObjectOfType<TS_DMRandomizerController>();
        Assert.Equal(4, dm.RandomLevelNo);
        Assert.StartsWith("Challenge !", dm.GetDailyMissionInfo().dm_description);

        // The controller is removed at once so that the second OpenGarage's lookups cannot return
        // it.
        Object.DestroyImmediate(dm.gameObject);
        // A saved DMID 6 marked complete is replaced by today's DMID 7. The complete flag resets
        // to 0 and the mission button returns.
        UTB_PreferneceManager.setDMRandomizedData("{\"DMID\":6,\"IsRandomized\":0,\"dm_level\":1}");
        UTB_PreferneceManager.setDMComplete(1);
        MainMenu menu = OpenGarage(3);
        Assert.Equal(0, UTB_PreferneceManager.IsDMComplete());
        Assert.Contains("\"DMID\":7", UTB_PreferneceManager.getDMandomizedData());
        Assert.True(menu.DailyMissionsButton.activeSelf);
    }

    [Fact]
    public void CounterProgressOfAnEarlierRunCountsTowardTheWholeTarget()
    {
        using var w = new World(withServer: true);
        // Progress saved from an earlier run, 3, plus one kill here gives 4. That is short of the
        // target, so there is no dialog and no status call.
        UTB_PreferneceManager.setDMCount(3);
        OpenGarage();
        Engine.LoadScene("DMScene1");
        Engine.Run(0.5f);
        Kill(GameObject.FindGameObjectsWithTag("EnemyTank")[0]);
        Engine.LoadScene(GarageScene);
        Assert.Equal(4, TS_DailyMissionsController.Instance.CurrentDMCount);
        Assert.False(Object.FindObjectOfType<MainMenu>().DialogController.DailyMissionDialog.gameObject.activeSelf);
        Assert.DoesNotContain(w.Server.Calls, c => c.Action == "update_daily_mission_status");
    }

    [Fact]
    public void RefusedMissionClearsSavedProgressAndShowsNothing()
    {
        using var w = new World(withServer: true);
        // The server refuses the mission, and startup then clears the saved count and mission
        // data. The refusal is set before StartGame so that the first request fails.
        w.Server.Refusals["get_daily_mission"] = "No mission today";
        UTB_PreferneceManager.setDMCount(3);
        UTB_PreferneceManager.setDMRandomizedData("{\"DMID\":7,\"IsRandomized\":0,\"dm_level\":1}");
        World.StartGame();
        Assert.True(World.RunUntil(() => UTB_PreferneceManager.getDMCount() == 0 && UTB_PreferneceManager.getDMandomizedData() == string.Empty, 10));
        Assert.False(Object.FindObjectOfType<MainMenu>().DailyMissionsButton.activeSelf);
    }
}
