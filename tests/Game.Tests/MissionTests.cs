using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// Issue 11's jobs: the mission picker, a mission's play and result, the first-mission tutorial and the
// Tank3D scripts the missions run on.
public class MissionTests
{
    // Home scene after the splash and the login (the seeded player has done missions 1 to 3).
    static UTB_MainHud Home()
    {
        Engine.LoadScene(Scenes.First);
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 30));
        Engine.Run(0.2f);
        return Object.FindObjectOfType<UTB_MainHud>();
    }

    // Picks mission n in the picker, starts it and waits for its briefing.
    static UTB_MissionsController Mission(int n)
    {
        UTB_MainHud hud = Home();
        hud.OpenMissionSelectionScreen();
        Engine.Step(0.1f);
        hud.MissionSelection.OnMissionNoPressed(n);
        hud.MissionSelection.OnStartMissionPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission" + n, 10));
        Engine.Run(0.5f);
        return Object.FindObjectOfType<UTB_MissionsController>();
    }

    [Fact]
    public void ThePickerShowsLocksRewardsAndTankAndStartOpensTheMission()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Home();
        hud.OpenMissionSelectionScreen();
        Engine.Step(0.1f);
        UTB_MissionSelectionManager picker = hud.MissionSelection;
        UTB_MissionDetail[] missions = picker.MissionsParent.GetComponentsInChildren<UTB_MissionDetail>();
        Assert.Equal(new[] { false, false, false, false, true }, missions.Take(5).Select(m => m.LockedState.activeSelf));
        Assert.True(missions[3].MaxSelectedUnlockedState.activeSelf);
        Assert.Equal("800", picker.XP.text);
        Assert.Equal("4000", picker.Gold.text);
        Assert.Equal("Light Tank", picker.tankName.text);
        picker.OnMissionNoPressed(2);
        Assert.Equal("400", picker.XP.text);
        Assert.Equal("2000", picker.Gold.text);
        picker.OnStartMissionPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission2", 10));
        Engine.Run(0.5f);
        Assert.Equal("light_tank_1(Clone)", Object.FindObjectOfType<UTB_MissionsController>().GetPlayerTank().name);
    }

    [Fact]
    public void AMissionBriefsFightsAndEndsWithItsRewards()
    {
        using var w = new World(withServer: true);
        UTB_MissionsController mission = Mission(2);
        UTB_MissionHud hud = Object.FindObjectOfType<UTB_MissionHud>();
        Engine.Run(6f);
        string briefing = hud.MissionBeginDialog.Count.text.Replace("\n", " ");
        Assert.Contains("DESTROY 2 TANKS OUT THERE IN ENEMY TERRITORY.", briefing);
        Assert.Contains("THERE ARE 1 SAM LAUNCHER", briefing);
        hud.MissionBeginDialog.OnBeginPressed();
        Assert.False(hud.MissionBeginDialog.gameObject.activeSelf);

        hud.FireButtonClick();
        Engine.Step(1f / 30f);
        Assert.Single(Object.FindObjectsOfType<UTB_FireController>());
        Engine.Run(1f);
        hud.FireButtonClick();
        Assert.InRange(hud.FireFiller.fillAmount, 0.2f, 0.5f);
        Engine.Run(2.5f);
        hud.FireButtonClick();
        Engine.Step(1f / 30f);
        Assert.InRange(hud.FireFiller.fillAmount, 0f, 0.1f);

        hud.OnZoomBarValueChange(0.1f);
        Assert.Equal(49.75f, hud.camera.GetComponent<Camera>().fieldOfView, 2);
        hud.OnZoomBarValueChange(0.9f);
        Assert.Equal(30f, hud.camera.GetComponent<Camera>().fieldOfView);

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")).ToArray();
        enemies[0].GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal("REMAINING ENEMIES: 2", hud.RemainingEnemies.text);
        int cash = UTB_PlayerController.getPlayerInfo().current_cash;
        enemies[1].GetComponent<HealthController>().getHitWithDamage(1000);
        enemies[2].GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(4f);
        Assert.True(hud.WinFailDialog.WinScreen.activeSelf);
        Assert.Equal("4100", hud.WinFailDialog.WinCash.text);
        Assert.Equal("400", hud.WinFailDialog.WinXp.text);
        Assert.Equal(cash + 4100, UTB_PlayerController.getPlayerInfo().current_cash);
        Assert.True(World.RunUntil(() => w.Server.Calls.Any(c => c.Action == "mission_result"), 5));

        hud.WinFailDialog.OnContinuePressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 10));
        Engine.Run(0.5f);
        Assert.True(Object.FindObjectOfType<UTB_MainHud>().MissionSelection.gameObject.activeSelf);
    }

    // Mission n after its briefing's Begin.
    static UTB_MissionsController Battle(int n)
    {
        UTB_MissionsController mission = Mission(n);
        mission.missionHud.MissionBeginDialog.OnBeginPressed();
        Engine.Run(0.5f);
        return mission;
    }

    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("EnemyTank");
    }

    [Fact]
    public void TheFirstMissionTutorialStopsTheTankAndLeadsTheTurretFromTargetToTarget()
    {
        using var w = new World(withServer: true);
        Home();
        UTB_PlayerController.getPlayerInfo().is_tutorial_completed = 1;
        UTB_Constants.Tutorial_Num = 1;
        UTB_SceneManager.OpenScene("Mission1");
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission1", 10));
        Engine.Run(0.5f);
        UTB_MissionsController mission = Object.FindObjectOfType<UTB_MissionsController>();
        Tank3DGamePlayTutorial tutorial = Object.FindObjectOfType<Tank3DGamePlayTutorial>();
        mission.missionHud.MissionBeginDialog.OnBeginPressed();
        Assert.False(tutorial.MissionStartHand.activeSelf);
        Assert.True(tutorial.JoystickPressArrow.gameObject.activeSelf);

        UTB_TankController player = mission.GetPlayerTank();
        player.transform.position = tutorial.TankEncounter0.position + Vector3.up;
        Engine.Run(1.5f);
        Assert.True(Tank3DGamePlayTutorial.HaltMovement);
        Assert.Equal(0f, player.maxSpeed);
        Assert.True(tutorial.Left.gameObject.activeSelf);
        Assert.Equal(338f, player.TargetCamera.eulerAngles.y, 0);
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        Assert.True(World.RunUntil(() => { stick.Move(new Vector3(-1, 1, 0)); return tutorial.FireButton.gameObject.activeSelf; }, 5));
        Assert.Equal(338f, player.Turret.transform.eulerAngles.y, 0);
        Assert.Equal(player.transform.position.z, tutorial.TankEncounter0.position.z, 0);

        mission.missionHud.FireButtonClick();
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
        tutorial.Tank1.GetComponent<HealthController>().getHitWithDamage(1000);
        Assert.True(World.RunUntil(() => tutorial.Right.gameObject.activeSelf, 5));
        Assert.True(World.RunUntil(() => tutorial.FireButton.gameObject.activeSelf, 5));
        Assert.Equal(27.5f, player.Turret.transform.eulerAngles.y, 0);
        mission.missionHud.FireButtonClick();
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
    }
}
