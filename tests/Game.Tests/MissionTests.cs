using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The mission picker, a mission's play and result, the first-mission tutorial and the
// Tank3D scripts the missions run on.
public class MissionTests
{
    // Home scene after the splash and the login (the seeded player has done missions 1 to 3).
    static UTB_MainHud Home()
    {
        // Here StartGame's return value is used as the HUD, instead of searching for it
        // afterwards.
        UTB_MainHud hud = World.StartGame();
        Engine.Run(0.2f);
        return hud;
    }

    // Picks mission n in the picker, starts it and waits for its briefing.
    static UTB_MissionsController Mission(int n)
    {
        UTB_MainHud hud = Home();
        hud.OpenMissionSelectionScreen();
        // One step lets the picker build its entries before a mission is chosen.
        Engine.Step(0.1f);
        hud.MissionSelection.OnMissionNoPressed(n);
        hud.MissionSelection.OnStartMissionPressed();
        // Mission scenes are named "Mission" plus the number. The 0.5 second run lets the mission
        // controller start before it is looked up.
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
        // The seed has missions 1 to 3 done, so missions 1 to 4 are open, 5 is locked and 4 is
        // preselected. The shown rewards grow with the mission: mission 2 gives 400 XP and 2000
        // gold, mission 4 gives 800 and 4000.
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
        // The picker's Light Tank spawns as a clone of light_tank_1.
        Assert.Equal("light_tank_1(Clone)", Object.FindObjectOfType<UTB_MissionsController>().GetPlayerTank().name);
    }

    [Fact]
    public void WithEveryMissionDoneThePickerSelectsTheLastAndMovesToAnother()
    {
        using var w = new World(withServer: true);
        // Setting mission_no to Scenes.Missions marks every mission done. The picker then
        // preselects the last one, showing 3000 XP. Choosing mission 3 highlights its entry, and
        // choosing the last mission clears that highlight.
        w.Server.Data.Player["mission_no"] = Scenes.Missions;
        UTB_MainHud hud = Home();
        hud.OpenMissionSelectionScreen();
        Engine.Step(0.1f);
        UTB_MissionSelectionManager picker = hud.MissionSelection;
        UTB_MissionDetail[] missions = picker.MissionsParent.GetComponentsInChildren<UTB_MissionDetail>();
        Assert.Equal("3000", picker.XP.text);
        picker.OnMissionNoPressed(3);
        Assert.True(missions[2].MaxSelectedUnlockedState.activeSelf);
        Assert.Equal("600", picker.XP.text);
        picker.OnMissionNoPressed(Scenes.Missions);
        Assert.False(missions[2].MaxSelectedUnlockedState.activeSelf);
        picker.OnStartMissionPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission" + Scenes.Missions, 10));
    }

    [Fact]
    public void AMissionBriefsFightsAndEndsWithItsRewards()
    {
        using var w = new World(withServer: true);
        Mission(2);
        UTB_MissionHud hud = Object.FindObjectOfType<UTB_MissionHud>();
        Engine.Run(6f);
        // The briefing text breaks lines with newlines, so these are turned into spaces before the
        // phrases are matched.
        string briefing = hud.MissionBeginDialog.Count.text.Replace("\n", " ");
        Assert.Contains("DESTROY 2 TANKS OUT THERE IN ENEMY TERRITORY.", briefing);
        Assert.Contains("THERE ARE 1 SAM LAUNCHER", briefing);
        hud.MissionBeginDialog.OnBeginPressed();
        Assert.False(hud.MissionBeginDialog.gameObject.activeSelf);

        // The first press spawns one shot a frame later. A press 1 second on shows the filler
        // between 0.2 and 0.5. After another 2.5 seconds, a press empties it to under 0.1.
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

        // The zoom bar drives the camera's field of view. The test expects 49.75 at 0.1 and
        // exactly 30 at 0.9.
        hud.OnZoomBarValueChange(0.1f);
        Assert.Equal(49.75f, hud.camera.GetComponent<Camera>().fieldOfView, 2);
        hud.OnZoomBarValueChange(0.9f);
        Assert.Equal(30f, hud.camera.GetComponent<Camera>().fieldOfView);

        // The three enemies are the two tanks and the SAM site, so one kill leaves "REMAINING
        // ENEMIES: 2".
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("EnemyTank").Concat(GameObject.FindGameObjectsWithTag("SAM")).ToArray();
        enemies[0].GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal("REMAINING ENEMIES: 2", hud.RemainingEnemies.text);
        // The reward of 4100 is mission 2's 2000 gold plus three kills at 700, and it must be
        // added to the cash held before the last two kills.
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
        Object.FindObjectOfType<UTB_MainHud>().LevelUpDialog.OnContPressed(); // the level-up popup covers the picker
        Assert.True(Object.FindObjectOfType<UTB_MainHud>().MissionSelection.gameObject.activeSelf);
    }

    // Mission n after its briefing's Begin.
    static UTB_MissionsController Battle(int n)
    {
        // The halt flags are static and a tutorial test may leave them set, which would block the
        // stick. They are cleared before the mission loads.
        Tank3DGamePlayTutorial.HaltRotation = Tank3DGamePlayTutorial.HaltMovement = false;
        UTB_MissionsController mission = Mission(n);
        mission.missionHud.MissionBeginDialog.OnBeginPressed();
        Engine.Run(0.5f);
        return mission;
    }

    static GameObject[] Enemies()
    {
        return GameObject.FindGameObjectsWithTag("EnemyTank");
    }

    // The player's play: the stick turns the turret onto the nearest target left and drives toward it while
    // it is out of range (on at a SAM site, whose rockets strike where the tank was), Fire shoots while the
    // turret is on it. True once every target is destroyed.
    internal static bool Fight(UTB_TankController player, GameObject[] targets, System.Action fire, float seconds = 120)
    {
        // Stops when the time budget runs out or every target is down. Each pass is one 1/30
        // second step.
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        HealthController[] healths = targets.Select(t => t.GetComponent<HealthController>()).ToArray();
        for (float t = 0; t < seconds && healths.Any(h => h.health > 0); t += 1f / 30f)
        {
            // Always works on the nearest target that is still alive, so a kill moves the aim to
            // the next closest.
            HealthController target = healths.Where(h => h.health > 0).OrderBy(h => (h.transform.position - player.transform.position).magnitude).First();
            Vector3 to = target.transform.position - player.Turret.transform.position;
            // off is the signed turn, in degrees, from the turret's yaw to the target's bearing.
            // Atan2(x, z) is used because yaw 0 faces +z.
            float off = Mathf.DeltaAngle(player.Turret.transform.eulerAngles.y, Mathf.Atan2(to.x, to.z) * Mathf.Rad2Deg);
            // A SAM site is driven at until within 10 units. A tank is driven at only beyond 40
            // units and while the player is slower than 4, so the player does not build up speed.
            bool drive = target.CompareTag("SAM") ? to.magnitude > 10 : to.magnitude > 40 && player.GetComponent<Rigidbody>().velocity.magnitude < 4;
            // Sideways stick is off / 3 clamped to ±1, so 6 degrees off turns at full stick and
            // 1.5 degrees at half. Forward is given only when the turret is within 5 degrees and
            // driving is wanted.
            stick.Move(new Vector3(Mathf.Clamp(off / 3, -1, 1), Mathf.Abs(off) < 5 && drive ? 1 : 0, 0));
            // Fires only when the aim is within 2 degrees and the target is closer than 25 units.
            if (Mathf.Abs(off) < 2 && to.magnitude < 25) fire();
            Engine.Step(1f / 30f);
        }
        // The stick is released so it does not keep moving the tank after the helper returns.
        stick.Lift();
        return healths.All(h => h.health <= 0);
    }

    [Fact]
    public void MissionTwoIsDrivenByTheStickAndKeysAndWonByFire()
    {
        using var w = new World(withServer: true);
        UTB_MissionsController mission = Battle(2);
        UTB_TankController player = mission.GetPlayerTank();
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        // 60 steps of 1/30 second is 2 seconds at full forward, expected to move the tank between
        // 2.5 and 5 units along z.
        for (int i = 0; i < 60; i++) { stick.Move(Vector3.up); Engine.Step(1f / 30f); }
        stick.Lift();
        Assert.InRange(player.transform.position.z, 2.5f, 5f);
        Engine.Run(3f);
        // The keys drive where the game runs in the editor.
        Engine.SetPlatform(RuntimePlatform.WindowsEditor);
        float z = player.transform.position.z;
        Engine.PressKey(KeyCode.W);
        Engine.Run(2f);
        Engine.ReleaseKey(KeyCode.W);
        Assert.True(player.transform.position.z > z + 2.5f);
        Engine.Run(4f);
        z = player.transform.position.z;
        Engine.PressKey(KeyCode.S);
        Engine.Run(2f);
        Engine.ReleaseKey(KeyCode.S);
        Assert.True(player.transform.position.z < z - 1.5f);
        Engine.SetPlatform(RuntimePlatform.WindowsPlayer);

        GameObject[] targets = Enemies().Concat(GameObject.FindGameObjectsWithTag("SAM")).ToArray();
        // On failure the message shows the player's health and each target's health.
        Assert.True(Fight(player, targets, mission.missionHud.FireButtonClick), player.GetComponent<HealthController>().health + " " + string.Join(",", targets.Select(t => t.GetComponent<HealthController>().health)));
        Assert.True(World.RunUntil(() => mission.missionHud.WinFailDialog.WinCash.text == "4100", 8));
        Assert.True(mission.missionHud.WinFailDialog.WinScreen.activeSelf);
    }

    // From the home screen to Mission1 with the tutorial at its first step, begun.
    static UTB_MissionsController BeginTheFirstMissionTutorial()
    {
        Home();
        // A finished tutorial flag plus step 1 makes Mission1 open in its tutorial form. The scene
        // is opened directly rather than through the picker.
        UTB_PlayerController.getPlayerInfo().is_tutorial_completed = 1;
        UTB_Constants.Tutorial_Num = 1;
        UTB_SceneManager.OpenScene("Mission1");
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission1", 10));
        Engine.Run(0.5f);
        UTB_MissionsController mission = Object.FindObjectOfType<UTB_MissionsController>();
        mission.missionHud.MissionBeginDialog.OnBeginPressed();
        return mission;
    }

    [Fact]
    public void TheFirstMissionTutorialIsPlayedToItsEndByTheStickAndFire()
    {
        using var w = new World(withServer: true);
        UTB_MissionsController mission = BeginTheFirstMissionTutorial();
        Tank3DGamePlayTutorial tutorial = Object.FindObjectOfType<Tank3DGamePlayTutorial>();
        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        // The stick pushed all the way drives the tank to the first stop, where it halts before the second tank.
        Assert.True(World.RunUntil(() => { stick.Move(new Vector3(0, 1, 0)); return Tank3DGamePlayTutorial.HaltMovement; }, 20));
        // The stick is released once the halt is reached.
        stick.Lift();
        Assert.True(World.RunUntil(() => tutorial.FireButton.gameObject.activeSelf, 5));
        Engine.Run(1f);
        // The first shot must bring tank 1 down within 3 seconds. The Right hint and the fire
        // button then come back for tank 2, and once fired the button hides.
        HealthController tank1 = tutorial.Tank1.GetComponent<HealthController>(), tank2 = tutorial.Tank2.GetComponent<HealthController>();
        mission.missionHud.FireButtonClick();
        Assert.True(World.RunUntil(() => tank1.health <= 0, 3));
        Assert.True(World.RunUntil(() => tutorial.Right.gameObject.activeSelf, 6));
        Assert.True(World.RunUntil(() => tutorial.FireButton.gameObject.activeSelf, 8));
        Engine.Run(1f);
        mission.missionHud.FireButtonClick();
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
        Assert.True(World.RunUntil(() => tank2.health <= 0, 3));
        // The third tank stands on the same line, where the raised aim's shell comes down; shots land on the
        // second tank's wreck until it is cleared away.
        HealthController tank3 = tutorial.Tank3.GetComponent<HealthController>();
        Assert.True(World.RunUntil(() => { mission.missionHud.FireButtonClick(); return tank3.health <= 0; }, 12));
        Assert.True(World.RunUntil(() => mission.missionHud.WinFailDialog.WinScreen.activeSelf, 8));
        Assert.True(World.RunUntil(() => w.Server.Calls.Any(c => c.Action == "mission_result"), 5));
    }

    [Fact]
    public void TheFirstMissionTutorialLeavesItsHintsAsTheyAreWhenTheAimLosesItsTarget()
    {
        using var w = new World(withServer: true);
        BeginTheFirstMissionTutorial();
        Tank3DGamePlayTutorial tutorial = Object.FindObjectOfType<Tank3DGamePlayTutorial>();
        // The collider size is saved first, so the test can show that losing the aim leaves tank 2
        // unchanged.
        Vector3 size = tutorial.Tank2.GetComponent<BoxCollider>().size;
        // Tells the aim that tank 1 is no longer targeted. Neither the fire button nor tank 2's
        // collider should change.
        UTB_TurretAimScript.OnTankEnemyTank(false, tutorial.Tank1.gameObject);
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
        Assert.Equal(size, tutorial.Tank2.GetComponent<BoxCollider>().size);
    }

    [Fact]
    public void TheFirstMissionTutorialStopsTheTankAndLeadsTheTurretFromTargetToTarget()
    {
        using var w = new World(withServer: true);
        UTB_MissionsController mission = BeginTheFirstMissionTutorial();
        Tank3DGamePlayTutorial tutorial = Object.FindObjectOfType<Tank3DGamePlayTutorial>();
        Assert.False(tutorial.MissionStartHand.activeSelf);
        Assert.True(tutorial.JoystickPressArrow.gameObject.activeSelf);

        UTB_TankController player = mission.GetPlayerTank();
        // Placing the tank one unit above encounter 0 trips the first stop. That sets the halt
        // flag, drops maxSpeed to 0 and shows the Left hint until the fire button appears.
        player.transform.position = tutorial.TankEncounter0.position + Vector3.up;
        Engine.Run(0.3f);
        Assert.True(Tank3DGamePlayTutorial.HaltMovement);
        Assert.Equal(0f, player.maxSpeed);
        Assert.True(tutorial.Left.gameObject.activeSelf);
        Assert.True(World.RunUntil(() => tutorial.FireButton.gameObject.activeSelf, 5));
        Assert.False(tutorial.Left.gameObject.activeSelf);
        Engine.Run(1f);
        // Turret and target camera are compared to whole degrees, and both must settle on the same
        // yaw.
        Assert.Equal(338f, player.Turret.transform.eulerAngles.y, 0);
        Assert.Equal(338f, player.TargetCamera.eulerAngles.y, 0);

        mission.missionHud.FireButtonClick();
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
        // Tank 1 is killed directly. The turret is then led right to 27.5 degrees and the fire
        // button shows again.
        tutorial.Tank1.GetComponent<HealthController>().getHitWithDamage(1000);
        Assert.True(World.RunUntil(() => tutorial.Right.gameObject.activeSelf, 5));
        Assert.True(World.RunUntil(() => tutorial.FireButton.gameObject.activeSelf, 5));
        Assert.Equal(27.5f, player.Turret.transform.eulerAngles.y, 0);
        mission.missionHud.FireButtonClick();
        Assert.False(tutorial.FireButton.gameObject.activeSelf);
    }

    [Fact]
    public void KeysAndSticksDriveTheTankAndTheTutorialHaltsBlockThem()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        TankController tank = Enemies()[0].GetComponent<TankController>();
        // A keyboard controller is added to an enemy tank so that it can be driven by keys.
        tank.gameObject.AddComponent<KeyBoardController>().Tank = tank;
        Engine.PressKey(KeyCode.UpArrow);
        Engine.Run(0.2f);
        Assert.Equal(tank.forwardTorque, tank.leftFront.motorTorque);
        // With Left held as well, the left front wheel reverses while the right front wheel
        // drives, turning the tank on the spot.
        Engine.PressKey(KeyCode.LeftArrow);
        Engine.Run(0.2f);
        Assert.True(tank.leftFront.motorTorque < 0 && tank.rightFront.motorTorque > 0);
        Engine.ReleaseKey(KeyCode.UpArrow);
        Engine.ReleaseKey(KeyCode.LeftArrow);
        float turret = tank.TankTurret.transform.eulerAngles.y;
        // Holding D for 0.5 seconds must turn the turret by more than 2 degrees.
        Engine.PressKey(KeyCode.D);
        Engine.Run(0.5f);
        Engine.ReleaseKey(KeyCode.D);
        Assert.True(tank.TankTurret.transform.eulerAngles.y > turret + 2);
        Object.Destroy(tank.GetComponent<KeyBoardController>());

        // Two joysticks are added, and the drive stick is pushed down with force 50. Both front
        // wheels are expected to get reverse torque.
        DoubleJoyStickController sticks = tank.gameObject.AddComponent<DoubleJoyStickController>();
        sticks.Tank = tank;
        sticks.TankControlJoyStick = World.Add<UMJDemo_Joystick>();
        sticks.TurretControlJoyStick = World.Add<UMJDemo_Joystick>();
        sticks.TankControlJoyStick.JSK_TouchForce = 50;
        sticks.TankControlJoyStick.JSK_Direction = new Vector2(0, -80);
        Engine.Run(0.2f);
        Assert.True(tank.leftFront.motorTorque < 0 && tank.rightFront.motorTorque < 0);

        CNJoystick stick = Object.FindObjectOfType<CNJoystick>();
        float yaw = player.Turret.transform.eulerAngles.y;
        // Half a second of stick right and half forward must turn the player's turret by more than
        // 3 degrees and put forward torque on the wheels.
        for (int i = 0; i < 15; i++) { stick.Move(new Vector3(1, 0.5f, 0)); Engine.Step(1f / 30f); }
        Assert.True(Mathf.DeltaAngle(yaw, player.Turret.transform.eulerAngles.y) > 3);
        Assert.True(player.leftWheels[0].motorTorque > 0);
        // With HaltRotation set, the same input must leave the turret within 0.1 degree. The flag
        // is cleared straight after, so later steps are not frozen.
        Tank3DGamePlayTutorial.HaltRotation = true;
        yaw = player.Turret.transform.eulerAngles.y;
        for (int i = 0; i < 15; i++) { stick.Move(new Vector3(1, 0.5f, 0)); Engine.Step(1f / 30f); }
        Tank3DGamePlayTutorial.HaltRotation = false;
        Assert.Equal(0f, Mathf.DeltaAngle(yaw, player.Turret.transform.eulerAngles.y), 1);
    }

    [Fact]
    public void ShotsCarryTheShootersDamageAndAHitShakesAndShovesThePlayer()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        GameObject enemy = Enemies()[0];
        // The enemy is placed 15 units ahead, within range of the player's shot.
        enemy.transform.position = player.transform.position + new Vector3(0, 0, 15);
        Engine.Step(1f / 30f);
        player.Fire();
        Assert.True(World.RunUntil(() => enemy.GetComponent<HealthController>().health < 100, 2));

        Vector3 camera = Camera.main.transform.position;
        // The enemy's rocket carries 10 damage, so the player's 100 falls to exactly 90. The hit
        // must also leave an explosion, move the camera and shove the player faster than 5.
        enemy.GetComponent<TankController>().fireRocket();
        Assert.Equal(10f, Object.FindObjectsOfType<RocketScript>().Single().damage);
        Assert.True(World.RunUntil(() => player.GetComponent<HealthController>().health < 100, 2));
        Engine.Step(1f / 30f);
        Assert.Equal(90f, player.GetComponent<HealthController>().health);
        Assert.NotNull(GameObject.Find("RocketExplosion(Clone)"));
        Assert.NotEqual(camera, Camera.main.transform.position);
        Assert.True(player.GetComponent<Rigidbody>().velocity.magnitude > 5);

        // Bullets fly at their own speed; a rocket fired after them keeps the rockets' 100.
        RocketController rockets = enemy.GetComponentInChildren<RocketController>();
        // Bullets are fired first and the rocket after them. The test only needs one projectile
        // faster than 90.
        rockets.fireBullets();
        rockets.fire();
        Assert.Contains(Object.FindObjectsOfType<RocketScript>(), r => r.GetComponent<Rigidbody>().velocity.magnitude > 90);
    }

    [Fact]
    public void AnEnemyTankChasesThePlayerItSeesFiresAndGoesHome()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        GameObject enemy = Enemies()[0];
        Vector3 home = enemy.transform.position;
        // A player 20 units behind the enemy's start should become its destination, and a rocket
        // should follow within 7 seconds.
        player.transform.position = home + new Vector3(0, 0, -20);
        Engine.Run(0.5f);
        UnityEngine.AI.NavMeshAgent agent = enemy.GetComponent<UnityEngine.AI.NavMeshAgent>();
        Assert.Equal(player.transform.position.z, agent.destination.z, 0);
        Assert.True(World.RunUntil(() => Object.FindObjectsOfType<RocketScript>().Length > 0, 7));
        // Once the player is 300 units away, the agent heads back to its starting point.
        player.transform.position = home + new Vector3(300, 1, 0);
        Engine.Run(0.5f);
        Assert.Equal(home.x, agent.destination.x, 0);
        Assert.Equal(home.z, agent.destination.z, 0);
    }

    [Fact]
    public void ASamSiteStrikesWhileThePlayerIsInRangeAndStopsWhenLeftOrDestroyed()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        GameObject sam = GameObject.FindGameObjectWithTag("SAM");
        // Passing true includes inactive children, so cannons still switched off are found too.
        Tank3DSAMCannon first = sam.GetComponentInChildren<Tank3DSAMCannon>(true);
        Tank3DSAMCannon[] cannons = sam.GetComponentsInChildren<Tank3DSAMCannon>(true);
        // At 40 units, cannon 0 is firing after one step. The warning disc must appear under the
        // player's x, and cannon 1 must join within 10 seconds.
        player.transform.position = sam.transform.position + new Vector3(0, 1, -40);
        Engine.Step(1f / 30f);
        Assert.True(cannons[0].IsFiring);
        Assert.True(World.RunUntil(() => first.WarningDisc.gameObject.activeSelf, 5));
        Assert.Equal(player.transform.position.x, first.WarningDisc.position.x, 0);
        Assert.True(World.RunUntil(() => cannons[1].IsFiring, 10));

        // Leaving to 300 units must stop both cannons within 10 seconds, and they must stay
        // stopped for 4 more.
        player.transform.position = sam.transform.position + new Vector3(300, 1, 0);
        Assert.True(World.RunUntil(() => !cannons[0].IsFiring && !cannons[1].IsFiring, 10));
        Engine.Run(4f);
        Assert.False(cannons[0].IsFiring || cannons[1].IsFiring);

        // The player is brought back so the cannons are active when the site is destroyed.
        // Destroying it must switch both off.
        player.transform.position = sam.transform.position + new Vector3(0, 1, -40);
        Engine.Step(1f / 30f);
        sam.GetComponent<HealthController>().getHitWithDamage(1000);
        Assert.True(World.RunUntil(() => !cannons[0].gameObject.activeSelf && !cannons[1].gameObject.activeSelf, 10));
    }

    [Fact]
    public void HitsLowerHealthAndDeathPaysCallsHelpBlackensAndThrowsParts()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        GameObject enemy = Enemies()[0];
        AIController helper = Enemies()[1].GetComponentInChildren<AIController>();
        // One enemy may call for help and the other may answer. After the kill, the helper's agent
        // is expected to head for the player.
        helper.canGoForHelp = true;
        enemy.GetComponentInChildren<AIController>().canCallForHelp = true;
        HealthController health = enemy.GetComponent<HealthController>();
        health.turret = enemy.GetComponent<TankController>().TankTurret;
        health.toBlackenOnDeath = new[] { enemy.AddComponent<Renderer>() };
        health.deadColor = Color.black;
        // 40 damage on 100 health leaves the bar at 0.6. Constants.currentCash stays 0 until the
        // unit dies, then reaches 700.
        health.getHitWithDamage(40);
        Assert.Equal(0.6f, health.HealthBarSlider.GetComponent<UISlider>().value, 2);
        Assert.Equal(0, Constants.currentCash);
        health.getHitWithDamage(100);
        Engine.Run(0.5f);
        Assert.Equal(700, Constants.currentCash);
        Assert.Equal(player.transform.position.z, helper.GetComponentInParent<UnityEngine.AI.NavMeshAgent>().destination.z, 0);
        // On death the added renderer is tinted the dead color, the turret gets a Rigidbody, and
        // the AIController child is removed.
        Assert.Equal(Color.black, health.toBlackenOnDeath[0].materials[0].color);
        Assert.NotNull(health.turret.GetComponent<Rigidbody>());
        Assert.Null(enemy.transform.Find("AIController"));

        // A unit without a health bar takes its hits and dies all the same.
        HealthController sam = GameObject.FindGameObjectWithTag("SAM").GetComponent<HealthController>();
        // With no health bar the SAM site still dies, and a second 700 brings the cash to 1400.
        sam.HealthBarSlider = null;
        sam.getHitWithDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal(1400, Constants.currentCash);
    }

    [Fact]
    public void TheLevelControllerAndTargetPointReportToTheInLevelHud()
    {
        using var w = new World(withServer: true);
        UTB_MissionsController mission = Battle(2);
        HudScript hud = Object.FindObjectOfType<HudScript>();
        // Mission 2's three enemies start at 0/3. One kill gives 1/3 and a third of the bar, and
        // 30 damage to the player's 100 leaves 0.7.
        Assert.Equal("0/3", hud.EnemyCount.text);
        Enemies()[0].GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(0.5f);
        Assert.Equal("1/3", hud.EnemyCount.text);
        Assert.Equal(1f / 3f, hud.EnemyBar.fillAmount, 2);
        mission.GetPlayerTank().GetComponent<HealthController>().getHitWithDamage(30);
        Engine.Step(1f / 30f);
        Assert.Equal(0.7f, hud.HealthBar.fillAmount, 2);

        // A trigger target point is placed, and the player is moved onto it. Reaching it must end
        // the mission with the win screen within 3 seconds.
        GameObject target = new GameObject("TargetPoint");
        target.AddComponent<BoxCollider>().isTrigger = true;
        target.AddComponent<TagetPointController>();
        target.transform.position = new Vector3(0, 0, -100);
        mission.GetPlayerTank().transform.position = new Vector3(0, 1, -100);
        Engine.Run(3f);
        Assert.True(mission.missionHud.WinFailDialog.WinScreen.activeSelf);
    }

    [Fact]
    public void TheMarkerFollowsTheEnemyUnderTheCrosshairAndSoundsObeyTheSetting()
    {
        using var w = new World(withServer: true);
        UTB_TankController player = Battle(2).GetPlayerTank();
        // The aim script is added with a plain marker. While the enemy is on the crosshair, the
        // marker's x matches the enemy's screen x.
        TurretAimScript aim = player.Turret.AddComponent<TurretAimScript>();
        aim.AimSprite = new GameObject("Marker");
        GameObject enemy = Enemies()[0];
        enemy.transform.position = player.transform.position + new Vector3(0, 0, 20);
        Engine.Run(0.2f);
        Vector3 screen = Camera.main.WorldToScreenPoint(enemy.transform.position);
        Assert.Equal(screen.x, aim.AimSprite.transform.localPosition.x, 0);
        // Once the player moves 100 units sideways, the enemy leaves the crosshair and the marker
        // is parked at (-200, 0, 0). Moving back makes it follow again.
        player.transform.position += new Vector3(100, 0, 0);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(-200, 0, 0), aim.AimSprite.transform.localPosition);
        player.transform.position -= new Vector3(100, 0, 0);
        Engine.Run(0.2f);
        Assert.NotEqual(new Vector3(-200, 0, 0), aim.AimSprite.transform.localPosition);
        // A wall placed between player and enemy must park the marker again, even with the enemy
        // ahead.
        GameObject wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider>().size = new Vector3(50, 10, 1);
        wall.transform.position = player.transform.position + new Vector3(0, 0, 10);
        Engine.Run(0.5f);
        Assert.Equal(new Vector3(-200, 0, 0), aim.AimSprite.transform.localPosition);

        Tank3DSoundManager sounds = Object.FindObjectOfType<Tank3DSoundManager>();
        // Both sounds are stopped first, so isPlaying reflects only the calls below. Purchase,
        // played while sound is off, must stay silent after sound is switched back on.
        sounds.TurretFire.Stop();
        sounds.Purchase.Stop();
        PreferenceManager.setSoundStatus(true);
        sounds.Play(Tank3DSoundManager.Sound.TurretFire);
        Assert.True(sounds.TurretFire.isPlaying);
        PreferenceManager.setSoundStatus(false);
        sounds.Play(Tank3DSoundManager.Sound.Purchase);
        PreferenceManager.setSoundStatus(true);
        Assert.False(sounds.Purchase.isPlaying);
    }

    [Fact]
    public void WinningTheNextMissionUnlocksItAndLosingPaysOnlyTheKills()
    {
        using var w = new World(withServer: true);
        // Winning mission 4, the next unplayed one, must raise mission_no to 4 both on the server
        // and locally.
        UTB_MissionsController mission = Battle(4);
        foreach (GameObject enemy in Enemies().Concat(GameObject.FindGameObjectsWithTag("SAM")))
        {
            enemy.GetComponent<HealthController>().getHitWithDamage(1000);
        }
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["mission_no"] == 4, 8));
        Assert.Equal(4, UTB_PlayerController.getPlayerInfo().mission_no);

        mission.missionHud.WinFailDialog.OnContinuePressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == UTB_Constants.SceneNames.MENU, 10));
        UTB_MainHud hud = Object.FindObjectOfType<UTB_MainHud>();
        Engine.Run(0.5f);
        // Mission 2 is replayed and lost after one kill. The fail screen pays only that kill's
        // 700, and mission_no stays 4.
        hud.MissionSelection.OnMissionNoPressed(2);
        hud.MissionSelection.OnStartMissionPressed();
        Assert.True(World.RunUntil(() => Application.loadedLevelName == "Mission2", 10));
        Engine.Run(0.5f);
        mission = Object.FindObjectOfType<UTB_MissionsController>();
        mission.missionHud.MissionBeginDialog.OnBeginPressed();
        Enemies()[0].GetComponent<HealthController>().getHitWithDamage(1000);
        Engine.Run(0.5f);
        mission.GetPlayerTank().GetComponent<HealthController>().getHitWithDamage(1000);
        Assert.True(World.RunUntil(() => mission.missionHud.WinFailDialog.FailScreen.activeSelf, 5));
        Engine.Run(1.5f);
        Assert.Equal("700", mission.missionHud.WinFailDialog.FailCash.text);
        Assert.Equal(4, (int)w.Server.Data.Player["mission_no"]);
    }
}
