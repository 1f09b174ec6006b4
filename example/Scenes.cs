// The scenes the flow loads, built as Unity would load them: a GameObject per script with the fields its
// code reads, Text/Image objects for the UI, blank placeholders for art.
using System.Reflection;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Program loads this scene first and starts its scene-change log from this name.
    /// </summary>
    public const string First = UTB_Constants.SceneNames.SPLASH;
    /// <summary>
    /// Register and MissionSelection both loop from 1 to this count. It therefore sets both how
    /// many mission scenes exist and how many entries the home screen's mission picker shows.
    /// </summary>
    public const int Missions = 15;

    /// <summary>
    /// Maps each scene name to the method that builds that scene's objects. Several names share one
    /// builder: the user-base scene reuses Menu, DMScene1 to DMScene11 share DMLevel, and
    /// DMRandomizerE1 to DMRandomizerE3 share DMRandomizerLevel. Every mission name gets its own
    /// lambda carrying its number.
    /// </summary>
    public static void Register()
    {
        Engine.RegisterScene(UTB_Constants.SceneNames.SPLASH, Splash);
        Engine.RegisterScene(UTB_Constants.SceneNames.LOADING, Loading);
        Engine.RegisterScene(UTB_Constants.SceneNames.MENU, Menu);
        Engine.RegisterScene("LoadingScene", GarageLoading);
        Engine.RegisterScene("LevelScene1", Level);
        Engine.RegisterScene("DragonSceneContracts", DragonSceneContracts);
        Engine.RegisterScene(UTB_Constants.SceneNames.USERBASE, Menu);
        Engine.RegisterScene(UTB_Constants.SceneNames.BATTLE_BASE, BattleBase);
        // The copy n keeps each lambda on its own mission number. A for loop has a single variable
        // for all passes, so capturing i directly would give every mission scene 16, the value i
        // holds after the loop ends.
        for (int i = 1; i <= Missions; i++) { int n = i; Engine.RegisterScene(UTB_Constants.SceneNames.MissionNo + n, () => Mission(n)); }
        for (int i = 1; i <= 11; i++) Engine.RegisterScene("DMScene" + i, DMLevel);
        for (int i = 1; i <= 3; i++) Engine.RegisterScene("DMRandomizerE" + i, DMRandomizerLevel);
    }

    // First scene: the startup objects that check the connection, sign in, log in and keep themselves.
    public static void Splash()
    {
        Transform canvas = Canvas();
        UTB_GameState state = new GameObject("GameState").AddComponent<UTB_GameState>();
        // The no-internet label is created under the canvas and then hidden, so the game state
        // starts with it switched off.
        state.msg = Label("NoInternetMessage", UTB_Strings.Messages.Responce_NoInternetError, canvas);
        state.msg.gameObject.SetActive(false);

        UTB_LoginManager login = new GameObject("LoginManager").AddComponent<UTB_LoginManager>();
        login.version = Label("Version", "", canvas);
        login.Version = "1.0";
        // The force-update dialog is a child of the canvas, with its message label as its own
        // child. The whole dialog is then hidden, which also hides the label.
        login.forceupdate = Child("ForceUpdateDialog", canvas).AddComponent<UTB_ForceUpdateDialog>();
        login.forceupdate.t_message = Label("Message", "", login.forceupdate.transform);
        login.forceupdate.gameObject.SetActive(false);

        // These three managers are added with none of their fields set here.
        new GameObject("DataTransmissionController").AddComponent<UTB_DataTransmissionController>();
        new GameObject("InternetConnectionVerifier").AddComponent<UTB_InternetConnectionVerifier>();
        new GameObject("UTB_GCMManager").AddComponent<UTB_GCMManager>();
        // The sound manager is built through Sources, so each of its AudioSource fields gets a
        // child source of its own that does not play on awake.
        SoundManager();
        GameObject fuel = new GameObject("FuelServiceManager");
        // The tag equals the object's name, so a tag lookup for "FuelServiceManager" finds this
        // object.
        fuel.tag = "FuelServiceManager";
        fuel.AddComponent<FuelPushServiceHandler>();
    }

    // Every scene change passes here: the images cycle until UTB_SwitchSceneScript opens the target.
    public static void Loading()
    {
        Transform canvas = Canvas();
        GameObject loading = new GameObject("Loading");
        UTB_LoadingScript script = loading.AddComponent<UTB_LoadingScript>();
        script.loading = Label("LoadingText", UTB_Strings.CallStatus.LOADING, canvas);
        // Four images are created, named LoadingImage0 to LoadingImage3, with sprites "Loading/0"
        // to "Loading/3". Only image 0 starts active, so a single image shows from the first
        // frame.
        script.LoadingImages = new GameObject[4];
        for (int i = 0; i < script.LoadingImages.Length; i++)
        {
            script.LoadingImages[i] = Picture("LoadingImage" + i, "Loading/" + i, canvas).gameObject;
            script.LoadingImages[i].SetActive(i == 0);
        }
        // IsLoading starts true. The switch script is then added to the same Loading object, so
        // both scripts share it.
        script.IsLoading = true;
        loading.AddComponent<UTB_SwitchSceneScript>();
    }

    // Home screen: the HUD with the player's data and the base controller, the opponent list and the garage menu.
    public static void Menu()
    {
        Transform canvas = Canvas();
        // Only the UTB_MainHud sits on MainHud. Its labels, pictures and button groups are created
        // as siblings under the canvas, not under MainHud, while the background music source is a
        // child of MainHud.
        GameObject hudObject = Child("MainHud", canvas);
        UTB_MainHud hud = hudObject.AddComponent<UTB_MainHud>();
        hud.player_name = Label("PlayerName", "", canvas);
        hud.player_image = Picture("PlayerImage", "PlayerImage", canvas);
        hud.rank_title = Label("RankTitle", "", canvas);
        // The rank icon starts from sprite "RankUp/0". The XP, energy and cash bars all use the
        // same "Bar" sprite.
        hud.rank_icon = Picture("RankIcon", "RankUp/0", canvas);
        hud.level_text = Label("Level", "", canvas);
        hud.xp_bar = Picture("XPBar", "Bar", canvas);
        hud.energy_text = Label("Energy", "", canvas);
        hud.energy_bar = Picture("EnergyBar", "Bar", canvas);
        hud.cash_text = Label("Cash", "", canvas);
        hud.max_cash_text = Label("MaxCash", "", canvas);
        hud.cash_bar = Picture("CashBar", "Bar", canvas);
        hud.gems_text = Label("Gems", "", canvas);
        hud.medals_text = Label("Medals", "", canvas);
        hud.backButton = Child("BackButton", canvas);
        hud.light = new GameObject("Light");
        // Two button groups: the base group starts hidden and holds the match button. The menu
        // group stays shown and holds the base button, the disabled base button (hidden), the
        // mission button and the my-base highlight.
        hud.MenuButtonsHud = Child("MenuButtons", canvas);
        hud.BaseButtonsHud = Child("BaseButtons", canvas);
        hud.BaseButtonsHud.SetActive(false);
        hud.matchButton = Child("MatchButton", hud.BaseButtonsHud.transform);
        hud.baseButton = Child("BaseButton", hud.MenuButtonsHud.transform);
        hud.baseButtonDisable = Child("BaseButtonDisabled", hud.MenuButtonsHud.transform);
        hud.baseButtonDisable.SetActive(false);
        hud.Mission = Child("MissionButton", hud.MenuButtonsHud.transform);
        hud.bMybase = Child("MyBaseHighlight", hud.MenuButtonsHud.transform);
        hud.tutorialObject = Child("Tutorial", canvas);
        hud.BGMusic = Sound(hudObject, "BGMusic");

        // Order matters here. MenuDialogs creates the UTB_CameraController that PlayerBase finds
        // with FindObjectOfType, and the dialog controller that Garage hands to the garage menu.
        // Run in another order, those lookups would find nothing and return null.
        MenuDialogs(hud, canvas);
        MissionSelection(hud, canvas);
        WareHouse(hud, canvas);
        PlayerBase(hud, canvas);
        new GameObject("MenuScreenUIHandler").AddComponent<UTB_MenuScreenUIHandler>();
        new GameObject("BaseController").AddComponent<UTB_BaseController>();
        // MatchMaking is evaluated as Garage's argument, after the base controller exists. Garage
        // takes the dialog's slide tween as the garage menu's online-battle panel.
        Garage(hud, MatchMaking(canvas));
    }

    // The opponent list the match button opens, and its row prefab "MatchMaking".
    public static UTB_DialogMatchMaking MatchMaking(Transform canvas)
    {
        UTB_DialogMatchMaking dialog = Child("MatchMakingDialog", canvas).AddComponent<UTB_DialogMatchMaking>();
        // Tween position 0 is the shown spot at the origin, and position 1 lies 2000 units down.
        // The dialog starts at position 1, out of view, until its tween moves it.
        dialog.gameObject.AddComponent<AnimateTweenUsingPositionArray>().position = new[] { Vector3.zero, new Vector3(0, -2000, 0) };
        dialog.transform.localPosition = new Vector3(0, -2000, 0);
        // The player list container is a RectTransform parented with worldPositionStays false, so
        // it keeps its local layout under the dialog.
        dialog.scrollParent = new GameObject("Players", typeof(RectTransform));
        dialog.scrollParent.transform.SetParent(dialog.transform, false);
        dialog.PanelWidth = 80;
        dialog.margen = 3;
        // The dialog has its own loading animation, with an empty text and a single image using
        // sprite "Loading/0".
        dialog.loadingAnim = Child("Loading", dialog.transform).AddComponent<UTB_LoadingScript>();
        dialog.loadingAnim.loading = Label("LoadingText", "", dialog.loadingAnim.transform);
        dialog.loadingAnim.LoadingImages = new GameObject[] { Picture("LoadingImage", "Loading/0", dialog.loadingAnim.transform).gameObject };
        dialog.message = Label("Message", "No opponents found", dialog.transform);
        dialog.message.gameObject.SetActive(false);
        dialog.InternetMessage = Child("InternetMessage", dialog.transform);
        dialog.SelectOpponentText = Child("SelectOpponent", dialog.transform);
        // The row's script is wired first. Wire creates GameObject fields inactive, so the Panel
        // it made is switched on and given an Image before the row is registered as "MatchMaking".
        GameObject row = Engine.Prefab("MatchMaking");
        UTB_UIMatchMakingInfo info = row.AddComponent<UTB_UIMatchMakingInfo>();
        Wire(info, row.transform);
        info.Panel.SetActive(true);
        info.Panel.AddComponent<Image>();
        Engine.RegisterResource("MatchMaking", row);
        return dialog;
    }

    // Attack on an opponent's base: top and gameplay cameras over the ground, the battle HUD with the
    // placement list, joystick and result panel, and the prefabs of the opponent's HQ, towers and tanks
    // and of the player's battle tanks.
    public static void BattleBase()
    {
        Transform canvas = Canvas();
        // A sound manager is built only when none is present, so an existing one is used instead
        // of adding a second.
        if (Object.FindObjectOfType<UTB_SoundManager>() == null)
        {
            SoundManager();
        }
        new GameObject("Units");
        Tank3DSounds();
        GameObject ground = new GameObject("Ground");
        // The 300 by 1 by 300 box is centred half a unit down, so it spans y -1 to 0, and its top
        // face is ground level.
        ground.tag = "plane";
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.size = new Vector3(300, 1, 300);
        groundBox.center = new Vector3(0, -0.5f, 0);

        UTB_BattleCameraController cameras = new GameObject("BattleCameras").AddComponent<UTB_BattleCameraController>();
        cameras.TopViewCamera = Child("TopViewCamera", cameras.transform);
        cameras.TopViewCamera.AddComponent<Camera>();
        cameras.TopViewCamera.AddComponent<TouchCamera2>();
        cameras.TopViewCamera.AddComponent<CameraEffects>().myCamera = cameras.TopViewCamera;
        // Both cameras carry the MainCamera tag. Unity's tag lookups skip inactive objects, so the
        // active top-view camera is the one found while the gameplay camera stays off.
        cameras.TopViewCamera.tag = "MainCamera";
        cameras.TopViewCamera.transform.position = new Vector3(0, 80, -60);
        cameras.TopViewCamera.transform.eulerAngles = new Vector3(60, 0, 0);
        Child("TouchController", cameras.TopViewCamera.transform).AddComponent<UTB_TouchControllerBattle>();
        cameras.GameplayCamera = Child("GameplayCamera", cameras.transform);
        cameras.GameplayCamera.AddComponent<Camera>();
        cameras.GameplayCamera.AddComponent<CameraEffects>().myCamera = cameras.GameplayCamera;
        cameras.GameplayCamera.tag = "MainCamera";
        cameras.GameplayCamera.SetActive(false);
        // The top pose copies the top camera's position and angles after they are set above, so it
        // records (0, 80, -60) at a 60 degree pitch. Moved earlier, it would copy the origin
        // instead. The gameplay pose is set directly, at (0, 12, -50) and a 15 degree pitch.
        cameras.TopCamTrans = Child("TopCameraPose", cameras.transform).transform;
        cameras.TopCamTrans.position = cameras.TopViewCamera.transform.position;
        cameras.TopCamTrans.eulerAngles = cameras.TopViewCamera.transform.eulerAngles;
        cameras.GameplayCamTrans = Child("GameplayCameraPose", cameras.transform).transform;
        cameras.GameplayCamTrans.position = new Vector3(0, 12, -50);
        cameras.GameplayCamTrans.eulerAngles = new Vector3(15, 0, 0);

        new GameObject("PlacementManager").AddComponent<UTB_PlacementManager>();
        // Projectile registers each prefab under its name. The pod fire then moves forward with
        // gravity off. The stun fire is made light and gets its own explosion prefab, which is
        // registered as "StunExplosion" and given the freeze script.
        GameObject shell = Projectile("Shell");
        GameObject pod = Projectile("RocketsPodFire");
        pod.AddComponent<ForwardMove>();
        pod.GetComponent<Rigidbody>().useGravity = false;
        GameObject stun = Projectile("StunGunFire");
        stun.GetComponent<Rigidbody>().mass = 0.03f; // light: the launcher's push sends it off at 20 m/s
        stun.GetComponent<UTB_FireController>().Explosion = Engine.Prefab("StunExplosion");
        Engine.RegisterResource("StunExplosion", stun.GetComponent<UTB_FireController>().Explosion);
        stun.GetComponent<UTB_FireController>().Explosion.AddComponent<StunGunFreezScript>();
        // One holder collects the towers' fire prefabs: pod, stun, mini rocket, tesla and laser,
        // plus the tower rocket's ConstantForce.
        UTB_TowerFirePrefabs fires = new GameObject("TowerFires").AddComponent<UTB_TowerFirePrefabs>();
        fires.RocketsPodFire = pod;
        fires.StunGunFire = stun;
        fires.MiniRocket = Projectile("MiniRocket");
        fires.TeslaFire = Engine.Prefab("TeslaFire");
        // The tesla fire's Host child carries the lightning script. Its Target child is a trigger
        // sphere with a fire controller of its own.
        LightningTargetHost bolt = fires.TeslaFire.AddComponent<LightningTargetHost>();
        bolt.Host = Child("Host", fires.TeslaFire.transform);
        bolt.Host.AddComponent<LighteningScript>();
        bolt.Target = Child("Target", fires.TeslaFire.transform);
        bolt.Target.AddComponent<SphereCollider>().isTrigger = true;
        bolt.Target.AddComponent<UTB_FireController>();
        fires.LaserFire = Engine.Prefab("LaserFire");
        // The laser's hit effect is a child of the laser prefab, with its own fire controller.
        fires.LaserFire.AddComponent<csLaser2>().LaserHitEffect = Child("LaserHit", fires.LaserFire.transform);
        fires.LaserFire.GetComponent<csLaser2>().LaserHitEffect.AddComponent<UTB_FireController>();
        // The tower rocket keeps gravity on, unlike the pod fire. fires.Rocket holds its
        // ConstantForce, and the enemy tank's rockets reuse that same component below.
        GameObject rocket = Engine.Prefab("TowerRocket");
        rocket.AddComponent<SphereCollider>();
        rocket.AddComponent<Rigidbody>();
        rocket.AddComponent<RocketScript>().explosionParticle = Engine.Prefab("RocketExplosion");
        fires.Rocket = rocket.AddComponent<ConstantForce>();
        GameObject podSmoke = Engine.Prefab("RocketsPodSmoke");
        podSmoke.AddComponent<ParticleSystem>();
        Engine.RegisterResource("RocketsPodSmoke", podSmoke);
        new GameObject("TowerSmoke").AddComponent<UTB_TowerSmokePrefabs>().RocketsPodSmoke = podSmoke;

        UTB_BattleBaseController battle = new GameObject("BattleBaseController").AddComponent<UTB_BattleBaseController>();
        // One enemy tank prefab fills all five opponent slots. Its rockets get smoke, the tower
        // rocket's force and damage 10. It has no boss launchers, and the trigger radius of its AI
        // controller is 30.
        GameObject enemyTank = EnemyTank();
        RocketController enemyRockets = enemyTank.GetComponentInChildren<RocketController>();
        enemyRockets.smoke = Engine.Prefab("Smoke");
        enemyRockets.rocketConstant = fires.Rocket;
        enemyRockets.damage = 10;
        enemyTank.GetComponentInChildren<AIController>().BossRocketControllers = new RocketController[0];
        enemyTank.GetComponentInChildren<AIController>().GetComponent<SphereCollider>().radius = 30;
        battle.OppoTanksPrefebRef = new GameObject[] { enemyTank, enemyTank, enemyTank, enemyTank, enemyTank };
        // Four health-bar objects, EnemyHealth0 to EnemyHealth3, each under the canvas with a
        // UISlider.
        battle.OppoTanksHealthBarSliders = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            battle.OppoTanksHealthBarSliders[i] = Child("EnemyHealth" + i, canvas);
            battle.OppoTanksHealthBarSliders[i].AddComponent<UISlider>();
        }
        // Three opponent HQs and two towers are registered under "ItemsFinal/" plus their id. Both
        // towers fire the shell made above, and each Tower call builds a fresh prefab.
        foreach (string id in new[] { "hq_1", "hq_2", "hq_3" })
        {
            Engine.RegisterResource("ItemsFinal/" + id, OpponentHQ(id));
        }
        Engine.RegisterResource("ItemsFinal/cannon", Tower("cannon", shell));
        Engine.RegisterResource("ItemsFinal/rocket_pod", Tower("rocket_pod", shell));
        // Battle tanks: a tank's weight, wheels at the bottom so they grip the ground, the tutorial's turret turn,
        // joystick turret and tracks, aim ray.
        foreach (string id in new[] { "light_tank_1", "medium_tank_1" })
        {
            GameObject tank = PlayerTank(id, shell);
            UTB_TankController controller = tank.GetComponent<UTB_TankController>();
            controller.EnableTankStrikeControlz = true;
            Stick(tank);
            // The aim object sits at the turret's origin and serves as its own ray origin.
            UTB_TurretAimScript aim = Child("Aim", controller.Turret.transform).AddComponent<UTB_TurretAimScript>();
            aim.RayPos = aim.gameObject;
            tank.AddComponent<UTB_TouchCameraControl>();
            tank.GetComponent<Rigidbody>().mass = 2000;
            // The wheels go to y -0.7, a tenth below where LowerWheels placed them during
            // PlayerTank.
            foreach (WheelCollider wheel in tank.GetComponentsInChildren<WheelCollider>())
            {
                wheel.transform.localPosition = new Vector3(0, -0.7f, 0);
            }
            Engine.RegisterResource("BattleTanks/" + id, tank);
        }

        // The battle HUD gets three pre-battle icons, three post-battle icons, one selected-tank
        // icon and a zoom scrollbar. Its tank list is laid out with PanelWidth 100 and margen 10.
        UTB_BattleHud hud = Child("BattleHud", canvas).AddComponent<UTB_BattleHud>();
        hud.PreBattle_TankIcons = Icons("PreBattleIcon", 3, hud.transform);
        hud.PostBattle_TankIcons = Icons("PostBattleIcon", 3, hud.transform);
        hud.SelectedTankIcon = Icons("SelectedTankIcon", 1, hud.transform)[0];
        hud.scrollbar = Child("ZoomBar", hud.transform).AddComponent<Scrollbar>();
        hud.content = new GameObject("TankList", typeof(RectTransform));
        hud.content.transform.SetParent(hud.transform, false);
        hud.PanelWidth = 100;
        hud.margen = 10;
        // A hidden template for the tank list's items, carrying a Button.
        hud.TempTankItem = Picture("TankListItem", "Bar", hud.transform).gameObject;
        hud.TempTankItem.AddComponent<Button>();
        hud.TempTankItem.SetActive(false);
        hud.showmsg = Child("Message", hud.transform).AddComponent<UTB_TemporaryMessageShow>();
        hud.showmsg.message = Label("MessageText", "", hud.showmsg.transform);
        hud.BattleMusic = Sound(hud.gameObject, "BattleMusic");
        // The fade image starts fully transparent, so it covers nothing until its colour changes.
        hud.Fade = Picture("Fade", "Fade", hud.transform).gameObject.AddComponent<UTB_FadeInout>();
        hud.Fade.GetComponent<Image>().color = Color.clear;
        hud.WinFailDialog = Child("WinFail", hud.transform).AddComponent<UTB_BattleWinFail>();
        // The win/fail dialog's two rows of four icons are set before Wire, which skips fields
        // that already hold an object.
        hud.WinFailDialog.troopsIcons = Icons("TroopIcon", 4, hud.WinFailDialog.transform);
        hud.WinFailDialog.troopsIconsLost = Icons("TroopIconLost", 4, hud.WinFailDialog.transform);
        Wire(hud.WinFailDialog, hud.WinFailDialog.transform);
        // The aim marker that the turret's aim ray puts on a target, shown with the fight's controls.
        hud.AimController = Picture("AimSprite", "Aim", hud.transform).gameObject;
        hud.AimController.tag = "Aim";
        hud.AimController.SetActive(false);
        // Wire fills the HUD's remaining fields after the hand-set ones. The GameObjects it makes
        // start inactive, so the battle view, end button, fire button and zoom button are switched
        // on here. The before-battle view, which now holds the start button, stays off.
        Wire(hud, hud.transform);
        hud.DuringBattleView.SetActive(true);
        hud.endBattlebutton.transform.SetParent(hud.DuringBattleView.transform, false);
        hud.endBattlebutton.SetActive(true);
        hud.startBattleButton.transform.SetParent(hud.BeforeBattleView.transform, false);
        hud.JoyStickView.AddComponent<CNJoystick>();
        hud.FireButton.SetActive(true);
        hud.ZoomInOutButton.SetActive(true);

        // The result HUD is built entirely by Wire, with all its fields under its own object.
        HudScript result = Child("ResultHud", canvas).AddComponent<HudScript>();
        Wire(result, result.transform);

        // The first battle's tutorial (it hides itself in later battles): bobbing hands, overlays, arrows, assistant.
        UTB_BattleTutorial tutorial = Child("BattleTutorial", canvas).AddComponent<UTB_BattleTutorial>();
        // Wire creates placeholder objects for Playertank and Turretobj. Destroying them at once
        // leaves both fields comparing equal to null under Unity's object equality.
        Wire(tutorial, tutorial.transform);
        Object.DestroyImmediate(tutorial.Playertank);
        Object.DestroyImmediate(tutorial.Turretobj);
        foreach (GameObject hand in new[] { tutorial.HandAnimSelectTank, tutorial.HandAnimDeployTank, tutorial.HandAnimStart, tutorial.HandAnimFireOnWall, tutorial.HandAnimContinue })
        {
            hand.AddComponent<UTB_HandDepLoyMent>();
        }
        // The tutorial text is moved under the assistant, keeping its local layout.
        tutorial.ShowText.transform.SetParent(tutorial.Assistant.transform, false);
        // These arrows are Transform fields, which Wire creates active, so they are hidden here by
        // hand.
        foreach (Transform arrow in new[] { tutorial.JoystickPressArrow, tutorial.Left, tutorial.Right })
        {
            arrow.gameObject.SetActive(false);
        }
    }

    // "Mission"+n: the mission controller places the player's equipped tank (a "BattleTanks/" prefab driven
    // by the joystick), n enemy tanks (three in mission 1, which adds the first-mission tutorial), a SAM site
    // from mission 2, the level controller, and the mission HUD with briefing, fire and zoom, and result.
    public static void Mission(int n)
    {
        Transform canvas = Canvas();
        if (Object.FindObjectOfType<UTB_SoundManager>() == null)
        {
            SoundManager();
        }
        Tank3DSounds();
        Ground();
        // The mission's only camera sits at (0, 12, -30), pitched 15 degrees, and is tagged
        // MainCamera. The mission HUD receives it below.
        GameObject camera = new GameObject("GameplayCamera");
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraEffects>().myCamera = camera;
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(0, 12, -30);
        camera.transform.eulerAngles = new Vector3(15, 0, 0);
        new GameObject("PlacementManager").AddComponent<UTB_PlacementManager>();
        // One shell prefab serves both battle tanks registered for the mission.
        GameObject shell = Shell();
        foreach (string id in new[] { "light_tank_1", "medium_tank_1" })
        {
            Engine.RegisterResource("BattleTanks/" + id, MissionTank(id, shell));
        }
        GameObject aim = Picture("AimSprite", "Aim", canvas).gameObject;
        aim.tag = "Aim";

        // The enemy count is n, except in mission 1, which has three. Mission 1 places them at
        // TutorialTanks. Other missions use rows of three, 30 apart in x from -30 and 30 apart in
        // z from 60. Mission 5 gives (-30, 0, 60), (0, 0, 60), (30, 0, 60), (-30, 0, 90) and (0,
        // 0, 90). Every enemy faces yaw 180.
        GameObject enemy = DMEnemy("EnemyTank", true, false);
        int enemies = n == 1 ? 3 : n;
        Transform[] tanks = new Transform[enemies];
        for (int i = 0; i < enemies; i++)
        {
            GameObject tank = Object.Instantiate(enemy, n == 1 ? TutorialTanks[i] : new Vector3(-30 + 30 * (i % 3), 0, 60 + 30 * (i / 3)), Quaternion.Euler(0, 180, 0));
            tank.name = "EnemyTank" + (i + 1);
            // Each copy gets its own slider and damage 10. Mission 1 tanks have health 40 and
            // trigger radius 5; other missions use 100 and 40. The sphere found is the AI
            // controller's trigger, the only SphereCollider an enemy tank has.
            HealthController health = tank.GetComponent<HealthController>();
            health.HealthBarSlider = Slider("EnemyHealth" + i, canvas);
            health.damage = 10;
            health.health = n == 1 ? 40 : 100;
            tank.GetComponentInChildren<SphereCollider>().radius = n == 1 ? 5 : 40;
            tanks[i] = tank.transform;
        }
        // From mission 2 on, a SAM site stands at (0, 0, 120), behind the enemy rows, with its own
        // slider.
        if (n > 1)
        {
            GameObject sam = Object.Instantiate(SAMSite(), new Vector3(0, 0, 120), Quaternion.identity);
            sam.GetComponent<HealthController>().HealthBarSlider = Slider("SAMHealth", canvas);
        }

        HudScript levelHud = Child("LevelHud", canvas).AddComponent<HudScript>();
        Wire(levelHud, levelHud.transform);
        // The level controller's object stays inactive while its private hudscript field is set.
        // Its Awake and OnEnable run only when it is activated, at the very end, after the
        // missions controller.
        GameObject levelObject = new GameObject("LevelController");
        levelObject.SetActive(false);
        Tank3DLevelController level = levelObject.AddComponent<Tank3DLevelController>();
        // The private field is looked up by name. If Tank3DLevelController has no instance field
        // "hudscript", GetField returns null and SetValue throws.
        typeof(Tank3DLevelController).GetField("hudscript", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level, levelHud);

        // The HUD's message, win/fail dialog and begin dialog start hidden, and the begin dialog
        // gets a Count label. Wire runs after these are set, and then the end-battle button it
        // created is switched on.
        UTB_MissionHud hud = Child("MissionHud", canvas).AddComponent<UTB_MissionHud>();
        hud.camera = camera;
        hud.SelectedTankIcon = Icons("SelectedTankIcon", 1, hud.transform)[0];
        hud.JoyStickView = Child("JoyStick", hud.transform);
        hud.JoyStickView.AddComponent<CNJoystick>();
        hud.showmsg = Child("Message", hud.transform).AddComponent<UTB_TemporaryMessageShow>();
        hud.showmsg.message = Label("MessageText", "", hud.showmsg.transform);
        hud.showmsg.gameObject.SetActive(false);
        hud.WinFailDialog = Child("WinFail", canvas).AddComponent<UTB_MissionWinFail>();
        Wire(hud.WinFailDialog, hud.WinFailDialog.transform);
        hud.WinFailDialog.gameObject.SetActive(false);
        hud.MissionBeginDialog = Child("MissionBeginDialog", canvas).AddComponent<UTB_MissionBeginDialog>();
        hud.MissionBeginDialog.Count = Label("Count", "", hud.MissionBeginDialog.transform);
        hud.MissionBeginDialog.gameObject.SetActive(false);
        Wire(hud, hud.transform);
        hud.endBattlebutton.SetActive(true);
        // Only mission 1 builds the tutorial. The tutorial reads tanks 0 to 2, which exist because
        // mission 1 always has three enemies. The begin dialog shares the same tutorial.
        if (n == 1)
        {
            hud.tutorial = MissionTutorial(tanks, canvas);
            hud.MissionBeginDialog.tutorial = hud.tutorial;
        }

        // The missions controller is configured while inactive and then activated. Its Awake and
        // OnEnable therefore see the mission number, spawn point, HUD, begin dialog and level
        // controller, and it wakes before the level controller.
        GameObject controllerObject = new GameObject("MissionsController");
        controllerObject.SetActive(false);
        UTB_MissionsController controller = controllerObject.AddComponent<UTB_MissionsController>();
        controller.Mission_No = n;
        controller.PlayerSpawnPoint = Child("PlayerSpawnPoint", controllerObject.transform).transform;
        controller.missionHud = hud;
        controller.MissionBeginDialog = hud.MissionBeginDialog;
        controller.levelController = level;
        controllerObject.SetActive(true);
        levelObject.SetActive(true);
    }

    // The first mission's tanks, slow to react and falling to one shot: the first two where the tutorial's
    // turret turns (yaw 338 and 27.5) from the first encounter zone, the second near enough for the
    // tutorial's raised aim, the third beyond it on the same line, where that aim's shell comes down.
    static readonly Vector3[] TutorialTanks = { new Vector3(-15, 0, 57), new Vector3(4.62f, 0, 28.87f), new Vector3(18.5f, 0, 66) };

    // The level's ground: a wide plane whose top is at y 0.
    static void Ground()
    {
        // The ground carries the plane tag constant. It is 400 wide here, while BattleBase uses
        // 300 and PlayerBase 200.
        GameObject ground = new GameObject("Ground");
        ground.tag = UTB_Constants.TAGS.PLANE;
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        groundBox.size = new Vector3(400, 1, 400);
        groundBox.center = new Vector3(0, -0.5f, 0);
    }

    // The tanks' shell, with the explosion it leaves where it strikes (pooled, back in the pool after a second).
    static GameObject Shell()
    {
        // Each call builds a new shell and a new explosion and registers them under their names.
        // The fire controller on the shell carries the explosion.
        GameObject shell = Projectile("Shell");
        GameObject explosion = Engine.Prefab("ShellExplosion");
        explosion.AddComponent<ParticleSystem>();
        explosion.AddComponent<UTB_DestroyAfterForPool>().destroyDelay = 1;
        Engine.RegisterResource(explosion.name, explosion);
        shell.GetComponent<UTB_FireController>().Explosion = explosion;
        return shell;
    }

    // The enemies' rocket (tanks and SAM sites): pushed by its constant force, it explodes on what it strikes.
    static ConstantForce TankRocket()
    {
        // Gravity is off, unlike BattleBase's tower rocket. Each call builds a new rocket, and the
        // caller keeps its ConstantForce as the launcher's reference.
        GameObject rocket = Engine.Prefab("TankRocket");
        rocket.AddComponent<SphereCollider>();
        rocket.AddComponent<Rigidbody>().useGravity = false;
        rocket.AddComponent<RocketScript>().explosionParticle = Engine.Prefab("RocketExplosion");
        return rocket.AddComponent<ConstantForce>();
    }

    // The battle tank as the mission drives it: joystick turret and tracks, aim ray and tutorial turning.
    static GameObject MissionTank(string name, GameObject shell)
    {
        GameObject go = PlayerTank(name, shell);
        UTB_TankController tank = go.GetComponent<UTB_TankController>();
        // The mission tank is marked player-controlled, and its health damage is 40.
        tank.IsPlayerControlTank = true;
        tank.EnableTankStrikeControlz = true;
        go.GetComponent<HealthController>().damage = 40;
        go.GetComponent<Rigidbody>().mass = 2000;
        // Its brakes (the full wheelTorque) hold four times its pull from rest, and the pull fades out at
        // 5 m/s: halted by the tutorial, it stops within two metres whatever the push.
        tank.wheelTorque = 1600;
        // The curve runs linearly from 0.25 at 0 to 0 at 5, replacing PlayerTank's flat 1. At 2.5
        // it gives 0.125, and at 1600 torque a value of 0.25 gives the 400 that is a quarter of
        // the brakes.
        tank.curve = AnimationCurve.Linear(0, 0.25f, 5, 0);
        Stick(go);
        go.AddComponent<UTB_TouchCameraControl>();
        // The CameraPivot child sits at the tank's origin and becomes the tank's target camera.
        tank.TargetCamera = Child("CameraPivot", go.transform).transform;
        UTB_TurretAimScript aim = Child("Aim", tank.Turret.transform).AddComponent<UTB_TurretAimScript>();
        aim.RayPos = aim.gameObject;
        // The gun: the muzzle rises with the aim the tutorial raises.
        aim.gameObject.AddComponent<BoxCollider>();
        // The UTB_RocketController found is the turret's Muzzle, made in PlayerTank. It is moved
        // under the aim with worldPositionStays false, so its local (0, 1, 3.5) is now measured
        // from the aim and follows the aim's rotation.
        go.GetComponentInChildren<UTB_RocketController>().transform.SetParent(aim.transform, false);
        return go;
    }

    // First-mission tutorial: encounter zones on the way to the three tanks and the hints it shows.
    static UTB_GamePlayTutorial MissionTutorial(Transform[] tanks, Transform canvas)
    {
        GameObject go = Child("GamePlayTutorial", canvas);
        // The tutorial's object stays inactive until every field is set, and it is activated as
        // the last step.
        go.SetActive(false);
        Tank3DGamePlayTutorial tutorial = go.AddComponent<Tank3DGamePlayTutorial>();
        tutorial.Tank1 = tanks[0];
        tutorial.Tank2 = tanks[1];
        tutorial.Tank3 = tanks[2];
        // Four zones are placed on layer 2, Unity's ignore-raycast layer, at z 20, 35, 50 and 65.
        // Each is a trigger 60 wide, 6 high and 4 deep. Only zone 0 starts active, and each zone's
        // id equals its index.
        Transform[] zones = new Transform[4];
        for (int i = 0; i < zones.Length; i++)
        {
            GameObject zone = new GameObject("TankEncounter" + i);
            zone.layer = 2;
            zone.transform.position = new Vector3(0, 0, 20 + 15 * i);
            zone.AddComponent<BoxCollider>().isTrigger = true;
            zone.GetComponent<BoxCollider>().size = new Vector3(60, 6, 4);
            zone.AddComponent<Tank3DEncounter>().id = i;
            zone.SetActive(i == 0);
            zones[i] = zone.transform;
        }
        tutorial.TankEncounter0 = zones[0];
        tutorial.TankEncounter1 = zones[1];
        tutorial.TankEncounter2 = zones[2];
        tutorial.TankEncounter3 = zones[3];
        // The turret monitor and the text panel are children of the tutorial's object, so they
        // hide and show with it.
        tutorial.TurretMonitor = Child("TurretMonitor", go.transform).AddComponent<Tank3DTurretRotationMonitor>();
        tutorial.TutorialText = Label("TutorialText", "", Child("TutorialPanel", go.transform).transform);
        // Wire fills the other fields. The placeholders it made for Playertank and Turretobj are
        // dropped by setting both fields to null, though the objects remain as children.
        Wire(tutorial, go.transform);
        tutorial.Playertank = null;
        tutorial.Turretobj = null;
        // Wire creates these six hint Transforms active, so they are hidden here.
        foreach (Transform hint in new[] { tutorial.Left, tutorial.Right, tutorial.JoystickPressArrow, tutorial.FireButton, tutorial.ButtonFire, tutorial.ZoomArrow })
        {
            hint.gameObject.SetActive(false);
        }
        go.SetActive(true);
        return tutorial;
    }

    // The home HUD's mission picker: one entry per mission scene.
    public static void MissionSelection(UTB_MainHud hud, Transform canvas)
    {
        hud.MissionSelection = Child("MissionSelection", canvas).AddComponent<UTB_MissionSelectionManager>();
        hud.MissionSelection.MissionsParent = Child("Missions", hud.MissionSelection.transform);
        // One entry is created per mission number. Each entry's LevelNo is set, and the entry is
        // wired under its own object.
        for (int i = 1; i <= Missions; i++)
        {
            UTB_MissionDetail mission = Child("Mission" + i, hud.MissionSelection.MissionsParent.transform).AddComponent<UTB_MissionDetail>();
            mission.LevelNo = i;
            Wire(mission, mission.transform);
        }
        // The picker is wired after its entries exist, and it starts hidden.
        Wire(hud.MissionSelection, hud.MissionSelection.transform);
        hud.MissionSelection.gameObject.SetActive(false);
    }

    /// <summary>
    /// Returns count hidden icons for the HUDs. Callers asking for one take index 0.
    /// </summary>
    static GameObject[] Icons(string name, int count, Transform parent)
    {
        GameObject[] icons = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            // Each icon is a "Bar" image named name plus its index. A Filler picture is its child,
            // and both the deployed-tank script and the expanded troop item point to that filler.
            icons[i] = Picture(name + i, "Bar", parent).gameObject;
            UTB_PlayerDeployedTank deployed = icons[i].AddComponent<UTB_PlayerDeployedTank>();
            deployed.icon = icons[i].GetComponent<Image>();
            deployed.Filler = Picture("Filler", "Bar", icons[i].transform);
            icons[i].AddComponent<UTB_ExpndedTroopItem>().child = deployed.Filler.gameObject;
            icons[i].SetActive(false);
        }
        return icons;
    }

    // A pooled projectile: trigger sphere, body and hit handling.
    static GameObject Projectile(string name)
    {
        GameObject go = Engine.Prefab(name);
        // Every projectile carries the "Rocket" tag, shells included.
        go.tag = "Rocket";
        // One trigger each: shells are spheres, tower fire is a box (the scripts enable those).
        (name == "Shell" ? (Collider)go.AddComponent<SphereCollider>() : go.AddComponent<BoxCollider>()).isTrigger = true;
        // The body keeps its default physics, with gravity on. Callers change it afterwards for
        // the pod and stun fire.
        go.AddComponent<Rigidbody>();
        go.AddComponent<UTB_FireController>();
        Engine.RegisterResource(name, go);
        return go;
    }

    // Wheels, tracks, turret and muzzle shared by the tank prefabs.
    static T Tank<T>(string name, string tag) where T : Component
    {
        GameObject go = Engine.Prefab(name);
        go.tag = tag;
        // The shared hull is a 3 by 2 by 5 box with a body, a nav agent, audio, and a health
        // controller that has the tank explosion and empty blacken and disable lists.
        go.AddComponent<BoxCollider>().size = new Vector3(3, 2, 5);
        go.AddComponent<Rigidbody>();
        go.AddComponent<UnityEngine.AI.NavMeshAgent>();
        go.AddComponent<AudioSource>();
        HealthController health = go.AddComponent<HealthController>();
        health.explosionParticle = Engine.Prefab("TankExplosion");
        health.toBlackenOnDeath = new Renderer[0];
        health.ObjectsToDisable = new GameObject[0];
        Child("Body", go.transform);
        RocketController rockets = Child("Rockets", go.transform).AddComponent<RocketController>();
        // The rockets' ignoreCollision is the tank that carries them.
        rockets.ignoreCollision = go;
        // The controller type is added last and returned. Callers wire its type-specific parts
        // onto a hull that already has its body, rockets and health.
        return go.AddComponent<T>();
    }

    /// <summary>
    /// Builds the player's tank prefab on the shared hull: four wheels, a turret with a
    /// shell-firing muzzle, and an AI trigger. Callers add the stick and set the mass.
    /// </summary>
    static GameObject PlayerTank(string name, GameObject shell)
    {
        UTB_TankController tank = Tank<UTB_TankController>(name, "PlayerTank");
        GameObject go = tank.gameObject;
        // Two wheels go on each side. The middle wheels alias the front ones, and LowerWheels runs
        // once all four exist.
        tank.leftWheels = new[] { Child("LeftFront", go.transform).AddComponent<WheelCollider>(), Child("LeftBack", go.transform).AddComponent<WheelCollider>() };
        tank.rightWheels = new[] { Child("RightFront", go.transform).AddComponent<WheelCollider>(), Child("RightBack", go.transform).AddComponent<WheelCollider>() };
        LowerWheels(go);
        tank.leftMiddle = tank.leftWheels[0];
        tank.rightMiddle = tank.rightWheels[0];
        tank.rightTires = new GameObject[0];
        tank.leftTires = new GameObject[0];
        // These are defaults that callers may override: torque 400, top speed 10, and a flat curve
        // of 1 from 0 to 10.
        tank.wheelTorque = 400;
        tank.maxSpeed = 10;
        tank.curve = AnimationCurve.Linear(0, 1, 10, 1);
        // Body is found by the exact name "Body", which Tank gave the child it created.
        tank.Body = go.transform.Find("Body");
        tank.Turret = Child("Turret", go.transform);
        tank.rocketController = go.GetComponentInChildren<RocketController>();
        tank.Turret.AddComponent<BoxCollider>();
        UTB_RocketController muzzle = Child("Muzzle", tank.Turret.transform).AddComponent<UTB_RocketController>();
        // The muzzle sits 1 up and 3.5 forward on the turret, and it fires the given shell.
        muzzle.transform.localPosition = new Vector3(0, 1, 3.5f);
        muzzle.prefab = shell;
        muzzle.ignoreCollisions = new GameObject[0];
        UTB_TanksAIController ai = Child("AI", go.transform).AddComponent<UTB_TanksAIController>();
        ai.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        // The AI's trigger sits on layer 2, the ignore-raycast layer, like the other range
        // triggers in these scenes.
        ai.gameObject.layer = 2;
        ai.TankObj = go;
        ai.TankController = tank;
        ai.Turret = tank.Turret;
        ai.Range = 20;
        ai.GetComponent<SphereCollider>().radius = ai.Range * 2; // its reach, twice its range as an opponent tank's
        return go;
    }

    // The stick that drives the tank and turns its turret.
    static void Stick(GameObject go)
    {
        // Stick needs a UTB_TankController with its Turret already set, so it runs after
        // PlayerTank. On an object without that controller, tank is null and reading Turret
        // throws.
        UTB_TankController tank = go.GetComponent<UTB_TankController>();
        SingleJoyStickController stick = go.AddComponent<SingleJoyStickController>();
        stick.Tank = tank;
        stick.TankBody = go;
        stick.turret = tank.Turret;
    }

    // Wheels near the hull's bottom, so their probe reaches the ground and they grip.
    static void LowerWheels(GameObject tank)
    {
        // Only the WheelColliders present at the call are moved, so this runs after the wheels are
        // added.
        foreach (WheelCollider wheel in tank.GetComponentsInChildren<WheelCollider>())
        {
            wheel.transform.localPosition = new Vector3(0, -0.6f, 0);
        }
    }

    /// <summary>
    /// Builds the enemy tank prefab on the shared hull, with one wheel per side and an AI
    /// controller on the turret. Callers set the AI's range and the rockets.
    /// </summary>
    static GameObject EnemyTank()
    {
        TankController tank = Tank<TankController>("EnemyTank", "EnemyTank");
        GameObject go = tank.gameObject;
        // One wheel on each side serves as front, middle and back.
        tank.leftFront = tank.leftMiddle = tank.leftBack = Child("LeftWheel", go.transform).AddComponent<WheelCollider>();
        tank.rightFront = tank.rightMiddle = tank.rightBack = Child("RightWheel", go.transform).AddComponent<WheelCollider>();
        LowerWheels(go);
        tank.rightTires = new GameObject[0];
        tank.leftTires = new GameObject[0];
        tank.TankTurret = Child("Turret", go.transform);
        tank.TankTurret.AddComponent<BoxCollider>();
        tank.rocketController = go.GetComponentInChildren<RocketController>();
        // The AI trigger's radius is not set here. Every caller sets it.
        AIController ai = Child("AIController", go.transform).AddComponent<AIController>();
        ai.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        ai.gameObject.layer = 2;
        ai.tankObject = go;
        ai.tankController = tank;
        ai.turret = tank.TankTurret;
        return go;
    }

    // The opponent's HQ: base controller parts switched off, health, hit collider, explosion and model.
    static GameObject OpponentHQ(string name)
    {
        GameObject go = Engine.Prefab(name);
        UTB_HQController hq = go.AddComponent<UTB_HQController>();
        hq.CashIcon = Child("CashIcon", go.transform);
        Child("Collision", go.transform).AddComponent<UTB_CollisionDetection>();
        go.AddComponent<UTB_HealthController>();
        UTB_OpponentHQController opponent = go.AddComponent<UTB_OpponentHQController>();
        opponent.ItemCollider = Child("Collider", go.transform);
        opponent.ItemCollider.tag = "HQ";
        // The hit collider carries the "HQ" tag and an 8 by 6 by 8 box.
        opponent.ItemCollider.AddComponent<BoxCollider>().size = new Vector3(8, 6, 8);
        opponent.Explosion = Child("Explosion", go.transform);
        opponent.Explosion.SetActive(false);
        opponent.ItemModel = Child("Model", go.transform);
        opponent.ItemModel.AddComponent<UTB_ItemConflict>();
        opponent.enabled = false;
        return go;
    }

    // A tower: idle-spinning turret with its muzzle, range sphere with the tower AI, health and hit collider.
    static GameObject Tower(string name, GameObject shell)
    {
        GameObject go = Engine.Prefab(name);
        go.AddComponent<UTB_ItemController>();
        go.AddComponent<AudioSource>(); // the hit sound of the shells that strike it
        Child("Collision", go.transform).AddComponent<UTB_CollisionDetection>();
        go.AddComponent<UTB_HealthController>();
        UTB_OpponentItemController item = go.AddComponent<UTB_OpponentItemController>();
        item.ItemCollider = Child("Collider", go.transform);
        // The tower's hit collider carries the "units" tag and a 3 by 4 by 3 box.
        item.ItemCollider.tag = "units";
        item.ItemCollider.AddComponent<BoxCollider>().size = new Vector3(3, 4, 3);
        item.Explosion = Child("Explosion", go.transform);
        item.Explosion.SetActive(false);
        item.ItemModel = Child("Model", go.transform);
        item.ItemModel.AddComponent<UTB_ItemConflict>();
        GameObject turret = Child("Turret", item.ItemModel.transform);
        turret.AddComponent<Rotate>();
        // The turret's MeshRenderer is the only colour model of the conflict script on the tower's
        // model.
        item.ItemModel.GetComponent<UTB_ItemConflict>().ColorModels = new Renderer[] { turret.AddComponent<MeshRenderer>() };
        UTB_RocketController muzzle = Child("Muzzle", turret.transform).AddComponent<UTB_RocketController>();
        // The muzzle sits 3 up and 2 forward on the spinning turret, firing the shell with smoke.
        muzzle.transform.localPosition = new Vector3(0, 3, 2);
        muzzle.prefab = shell;
        muzzle.smoke = Engine.Prefab("Smoke");
        muzzle.ignoreCollisions = new GameObject[0];
        // The tower AI's range trigger is on layer 2 and starts inactive, and the item controller
        // starts disabled.
        item.AITower = Child("AIControllerTower", go.transform).AddComponent<UTB_TowersAIController>();
        item.AITower.gameObject.AddComponent<SphereCollider>().isTrigger = true;
        item.AITower.gameObject.layer = 2;
        item.AITower.gameObject.SetActive(false);
        item.enabled = false;
        return go;
    }

    // The garage's daily missions: the button with its countdown, the two mission dialogs and the two
    // controllers (level/random, counter) that keep themselves across scenes. Call after MainMenu is added.
    public static void DailyMissions(MainMenu menu, Transform canvas)
    {
        menu.DMButtons = Child("DMButtons", canvas);
        menu.DailyMissionsButton = Child("DailyMissionsButton", menu.DMButtons.transform);
        menu.DMTimerText = Child("DMTimer", menu.DMButtons.transform).AddComponent<TextMesh>();
        // A dialog controller is made only if the menu has none. Garage hands over the home HUD's
        // controller before calling here, so the two mission dialogs go onto that shared
        // controller.
        if (menu.DialogController == null)
        {
            menu.DialogController = Child("DialogController", canvas).AddComponent<UTB_DialogController>();
        }
        menu.DialogController.DMRandomizerDialog = DMDialog<TS_DMRandomizerDialog>("DMRandomizerDialog", canvas);
        menu.DialogController.DailyMissionDialog = DMDialog<TS_DailyMissionDialog>("DailyMissionDialog", canvas);

        // The randomizer controller stays inactive while its three spawn sets are added, at z 40,
        // 50 and 60. It is then activated, so it wakes with all three set.
        GameObject random = new GameObject("DMRandomizerController");
        random.SetActive(false);
        TS_DMRandomizerController controller = random.AddComponent<TS_DMRandomizerController>();
        controller.Env1PositionsParent = SpawnPoints("Env1Positions", random.transform, 40);
        controller.Env2PositionsParent = SpawnPoints("Env2Positions", random.transform, 50);
        controller.Env3PositionsParent = SpawnPoints("Env3Positions", random.transform, 60);
        random.SetActive(true);
        new GameObject("DailyMissionsController").AddComponent<TS_DailyMissionsController>();
    }

    /// <summary>
    /// Builds a hidden daily-mission dialog on the canvas.
    /// </summary>
    static T DMDialog<T>(string name, Transform canvas) where T : MonoBehaviour
    {
        // Dialog makes the object inactive. The slide tween and the start at position 1, 2000
        // units down, match the matchmaking dialog, and Wire then fills the remaining fields.
        T dialog = Dialog<T>(name, canvas);
        dialog.gameObject.AddComponent<AnimateTweenUsingPositionArray>().position = new[] { Vector3.zero, new Vector3(0, -2000, 0) };
        dialog.transform.localPosition = new Vector3(0, -2000, 0);
        Wire(dialog, dialog.transform);
        return dialog;
    }

    // Eight spawn points of a random mission's environment, 10 apart across the ground at the distance z.
    static GameObject SpawnPoints(string name, Transform parent, float z)
    {
        GameObject points = Child(name, parent);
        for (int i = 0; i < 8; i++)
        {
            // x is 10i - 35, so the eight points run -35, -25, and so on up to 35, centred on x 0.
            Child("Point" + i, points.transform).transform.position = new Vector3(10 * i - 35, 0, z);
        }
        return points;
    }

    // A regular daily-mission level: the player's tank that the Fire button fires, three enemy tanks, the
    // level's HUD and count, and the mission's countdown.
    public static void DMLevel()
    {
        // DMLevelBase builds the FireButton that this method looks up by name.
        Transform canvas = DMLevelBase();
        UTB_TankController player = DMPlayerTank("DMPlayerTank", Shell());
        // The listener goes to the placed tank that DMPlayerTank returns, not to its prefab.
        canvas.Find("FireButton").GetComponent<Button>().onClick.AddListener(player.Fire);
        GameObject enemy = DMEnemy("DMEnemyTank", true, false);
        for (int i = 0; i < 3; i++)
        {
            // Enemies stand at x -20, 0 and 20, at z 60, unrotated, each with its own slider under
            // the canvas.
            GameObject clone = Object.Instantiate(enemy, new Vector3(20 * i - 20, 0, 60), Quaternion.identity);
            clone.GetComponent<HealthController>().HealthBarSlider = Slider("HealthBar" + i, canvas);
        }
        TS_TimerController timer = new GameObject("Timer").AddComponent<TS_TimerController>();
        timer.obj = Child("TimerText", canvas);
        timer.obj.AddComponent<tk2dTextMesh>();
        // The timer starts from 180 and writes to a text object that carries a tk2dTextMesh.
        timer.RemainingTime = 180;
    }

    // A random daily-mission level: TS_DMRandomizerManager places the saved tank and enemies.
    public static void DMRandomizerLevel()
    {
        Transform canvas = DMLevelBase();
        GameObject shell = Shell();
        GameObject manager = new GameObject("DMRandomizerManager");
        // The manager's object is built inactive, so all of its fields are set before it wakes. It
        // is activated last.
        manager.SetActive(false);
        TS_DMRandomizerManager dm = manager.AddComponent<TS_DMRandomizerManager>();
        dm.PlayerTanks = new UTB_TankController[5];
        // Five placed tanks are created, each from its own prefab, all sharing one shell and all
        // hidden at the start.
        for (int i = 0; i < 5; i++)
        {
            dm.PlayerTanks[i] = DMPlayerTank("DMPlayerTank" + (i + 1), shell);
            dm.PlayerTanks[i].gameObject.SetActive(false);
        }
        // Fire fires the tank that the manager brings out.
        canvas.Find("FireButton").GetComponent<Button>().onClick.AddListener(() => dm.Tank.GetComponent<UTB_TankController>().Fire());
        // There are eight enemy prefabs. Index 4 is a SAM site, 5 a jeep that is not a tank, and 6
        // a boss with two launchers. Each DMEnemy call makes its own rocket.
        dm.EnemyPrefebs = new[] { DMEnemy("Tank1", true, false), DMEnemy("Tank2", true, false),
            DMEnemy("Tank3", true, false), DMEnemy("Tank4", true, false), SAMSite(),
            DMEnemy("Jeep", false, false), DMEnemy("Boss", true, true), DMEnemy("Tower", true, false) };
        dm.SlidersList = new GameObject[8];
        for (int i = 0; i < dm.SlidersList.Length; i++)
        {
            dm.SlidersList[i] = Slider("HealthBar" + i, canvas);
        }
        dm.SAMTurretWarningDisc = Child("SAMWarningDisc", canvas);
        dm.SAMTurretWarningDisc.AddComponent<Renderer>();
        dm.SAMTurretWarningDisc.SetActive(false);
        dm.EnvironmentModes = new GameObject[4];
        for (int i = 0; i < 4; i++)
        {
            // Each light's name is enum value i + 1 followed by "Light", so the four objects
            // follow enum values 1 to 4.
            dm.EnvironmentModes[i] = Child(((TS_DMRandomizerData.EnvironmentModes)(i + 1)) + "Light", manager.transform);
            dm.EnvironmentModes[i].AddComponent<Light>();
        }
        manager.SetActive(true);
    }

    // Ground, camera, units parent, sounds, the stick and the Fire button, and the level's HUD with its enemy count.
    static Transform DMLevelBase()
    {
        Transform canvas = Canvas();
        Ground();
        GameObject camera = new GameObject("MainCamera");
        // This is the only camera the method builds, and Level finds it again by its MainCamera
        // tag.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraEffects>().myCamera = camera;
        new GameObject("Units");
        if (Object.FindObjectOfType<UTB_SoundManager>() == null)
        {
            SoundManager();
        }
        Tank3DSounds();
        Child("JoyStick", canvas).AddComponent<CNJoystick>();
        Child("FireButton", canvas).AddComponent<Button>();
        HudScript hud = Child("Hud", canvas).AddComponent<HudScript>();
        // The HUD's fields are created directly under the canvas, not under the HUD. Its two end
        // panels come from Wire and start inactive.
        Wire(hud, canvas);
        // The end panels' button back to the garage.
        Child("MenuButton", hud.LevelCompletePanel.transform).AddComponent<Button>().onClick.AddListener(hud.OnMenuPressed);
        Child("MenuButton", hud.GameOverPanel.transform).AddComponent<Button>().onClick.AddListener(hud.OnMenuPressed);
        GameObject level = new GameObject("LevelController");
        level.SetActive(false);
        // As in Mission, the private hudscript field is set by reflection while the controller's
        // object is inactive, and the object is activated afterwards.
        typeof(Tank3DLevelController).GetField("hudscript", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(level.AddComponent<Tank3DLevelController>(), hud);
        level.SetActive(true);
        return canvas;
    }

    // The player's tank of a daily-mission level, placed: the stick drives it and turns its turret.
    static UTB_TankController DMPlayerTank(string name, GameObject shell)
    {
        GameObject prefab = PlayerTank(name, shell);
        // Mass and stick go on the prefab before Instantiate, so the placed copy at the origin has
        // both. The copy's controller is returned.
        prefab.GetComponent<Rigidbody>().mass = 2000;
        Stick(prefab);
        return Object.Instantiate(prefab, Vector3.zero, Quaternion.identity).GetComponent<UTB_TankController>();
    }

    /// <summary>
    /// Builds an enemy prefab for the daily missions and the garage's level. Bosses also get two
    /// launchers, copies of the tank's rockets.
    /// </summary>
    static GameObject DMEnemy(string name, bool isTank, bool isBoss)
    {
        GameObject go = EnemyTank();
        go.name = name;
        AIController ai = go.GetComponentInChildren<AIController>();
        ai.IsTank = isTank;
        ai.IsBoss = isBoss;
        // Every DM enemy gets trigger radius 40, mass 2000, a stopping distance of 15 from its nav
        // target, rocket smoke, and a new tank rocket's force.
        ai.GetComponent<SphereCollider>().radius = 40;
        go.GetComponent<Rigidbody>().mass = 2000;
        go.GetComponent<UnityEngine.AI.NavMeshAgent>().stoppingDistance = 15;
        RocketController rockets = go.GetComponentInChildren<RocketController>();
        rockets.smoke = Engine.Prefab("Smoke");
        rockets.rocketConstant = TankRocket();
        // A boss carries two launchers, one on each side of its turret, that it fires in turn.
        ai.BossRocketControllers = new RocketController[isBoss ? 2 : 0];
        for (int i = 0; i < ai.BossRocketControllers.Length; i++)
        {
            // Each launcher is a copy of the Rockets object under the turret. For i 0 it sits at
            // (-1, 0.5, 1), and for i 1 at (1, 0.5, 1).
            ai.BossRocketControllers[i] = Object.Instantiate(rockets.gameObject, ai.turret.transform).GetComponent<RocketController>();
            ai.BossRocketControllers[i].transform.localPosition = new Vector3(2 * i - 1, 0.5f, 1);
        }
        return go;
    }

    // A SAM site: health, a box as high as the shells fly, the trigger of its controller and two cannons
    // above the box that fire in turn while the player is near, with the disc that marks their strike.
    static GameObject SAMSite()
    {
        GameObject go = Engine.Prefab("SAMTurret");
        go.tag = "SAM";
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(4, 4, 4);
        // The 4 by 4 by 4 box, centred 2 up, spans y 0 to 4.
        box.center = new Vector3(0, 2, 0);
        HealthController health = go.AddComponent<HealthController>();
        health.explosionParticle = Engine.Prefab("SAMExplosion");
        health.toBlackenOnDeath = new Renderer[0];
        health.ObjectsToDisable = new GameObject[0];
        GameObject site = Child("SAMController", go.transform);
        // The controller's trigger has radius 60, on layer 2.
        SphereCollider range = site.AddComponent<SphereCollider>();
        range.isTrigger = true;
        range.radius = 60;
        site.layer = 2;
        site.AddComponent<Tank3DSAMController>();
        GameObject disc = Child("WarningDisc", go.transform);
        disc.AddComponent<Renderer>();
        disc.SetActive(false);
        // Both cannons share one rocket prefab and the one warning disc.
        GameObject rocket = TankRocket().gameObject;
        for (int i = 0; i < 2; i++)
        {
            Tank3DSAMCannon cannon = Child("Cannon" + i, site.transform).AddComponent<Tank3DSAMCannon>();
            // The cannons sit at x -1 and 1, 5 up, just above the box's top at 4. Both start
            // disabled.
            cannon.transform.localPosition = new Vector3(2 * i - 1, 5, 0);
            cannon.enabled = false;
            cannon.Barrel = Child("Barrel", cannon.transform);
            cannon.BulletPrefab = rocket;
            cannon.FireEffect = Engine.Prefab("SAMFire");
            cannon.ShootHeight = 20;
            cannon.LaunchSpeed = 20;
            cannon.StrikeSpeed = 40;
            cannon.TimeBetweenFire = 2;
            cannon.WarningDisc = disc.transform;
        }
        return go;
    }

    /// <summary>
    /// A canvas child with a UISlider, used as a health bar.
    /// </summary>
    static GameObject Slider(string name, Transform canvas)
    {
        GameObject go = Child(name, canvas);
        go.AddComponent<UISlider>();
        return go;
    }

    // The home HUD's dialogs (hidden until opened), the shop's card prefabs, and the cameras with their fade.
    public static void MenuDialogs(UTB_MainHud hud, Transform canvas)
    {
        hud.DialogController = Child("DialogController", canvas).AddComponent<UTB_DialogController>();
        hud.DialogController.MessageBox = Child("MessageBox", hud.DialogController.transform);
        hud.DialogController.MessageText = Label("MessageText", "", hud.DialogController.MessageBox.transform);
        // The message box starts hidden, with an empty text.
        hud.DialogController.MessageBox.SetActive(false);

        hud.InAppDialog = Dialog<UTB_InAppsItemDialog>("InAppsDialog", canvas);
        hud.InAppDialog.BackButton = Child("BackButton", hud.InAppDialog.transform);
        hud.InAppDialog.content = new GameObject("Content", typeof(RectTransform));
        hud.InAppDialog.content.transform.SetParent(hud.InAppDialog.transform, false);
        // The in-app list is laid out with PanelWidth 170 and margen 10.
        hud.InAppDialog.PanelWidth = 170;
        hud.InAppDialog.margen = 10;
        // Card prefabs are registered as "InApps" and "GameOffers", with their count, price, name
        // and icon elements as children.
        GameObject inApp = Engine.Prefab("InApps");
        UTB_StoreInappUI inAppCard = inApp.AddComponent<UTB_StoreInappUI>();
        inAppCard.TotalGems = Label("Count", "", inApp.transform);
        inAppCard.TotalAmount = Label("Price", "", inApp.transform);
        inAppCard.name = Label("Name", "", inApp.transform);
        inAppCard.singleIcon = Picture("Icon", "Icon", inApp.transform);
        inAppCard.MUltipleIcons = Picture("Icons", "Icons", inApp.transform);
        Engine.RegisterResource("InApps", inApp);
        GameObject offer = Engine.Prefab("GameOffers");
        UTB_StoreGameOffersUI offerCard = offer.AddComponent<UTB_StoreGameOffersUI>();
        offerCard.TotalGems = Label("Value", "", offer.transform);
        offerCard.TotalAmount = Label("Price", "", offer.transform);
        Engine.RegisterResource("GameOffers", offer);

        hud.EnergyDialog = Dialog<UTB_GetEnergy>("GetEnergyDialog", canvas);
        hud.EnergyDialog.VerificationDialog = Child("Verification", hud.EnergyDialog.transform);
        hud.EnergyDialog.message = Label("Message", "", hud.EnergyDialog.VerificationDialog.transform);
        // The verification part is hidden until opened.
        hud.EnergyDialog.VerificationDialog.SetActive(false);

        hud.LevelUpDialog = Dialog<UTB_LevelUp>("LevelUpDialog", canvas);
        hud.LevelUpDialog.Level = Label("Level", "", hud.LevelUpDialog.transform);
        hud.LevelUpDialog.RankArea = Child("RankArea", hud.LevelUpDialog.transform);
        hud.LevelUpDialog.rankImage = Picture("RankImage", "RankUp/0", hud.LevelUpDialog.RankArea.transform);
        hud.LevelUpDialog.RankDesc = Label("RankDesc", "", hud.LevelUpDialog.RankArea.transform);
        hud.LevelUpDialog.StarArea = Child("StarArea", hud.LevelUpDialog.transform);

        // The news list the News button fills, and its row prefabs "AttackPanel" and "MsgPanel".
        hud.NewsDialog = Dialog<UTB_Dialog>("NewsDialog", canvas);
        GameObject attackRow = Engine.Prefab("AttackPanel");
        // Wire creates no Button fields, so revenge is set by hand after Wire runs.
        Wire(attackRow.AddComponent<UTB_AttackPanelUI>(), attackRow.transform);
        attackRow.GetComponent<UTB_AttackPanelUI>().revenge = Child("Revenge", attackRow.transform).AddComponent<Button>();
        Engine.RegisterResource("AttackPanel", attackRow);
        GameObject msgRow = Engine.Prefab("MsgPanel");
        Wire(msgRow.AddComponent<UTB_MsgPanelUI>(), msgRow.transform);
        Engine.RegisterResource("MsgPanel", msgRow);

        hud.ChangeNameDialog = Dialog<UTB_ChangeNameDialog>("ChangeNameDialog", canvas);
        hud.ChangeNameDialog.input = Child("Input", hud.ChangeNameDialog.transform).AddComponent<InputField>();
        hud.ChangeNameDialog.BottomMessage = Label("BottomMessage", "", hud.ChangeNameDialog.transform);
        hud.ChangeNameDialog.VerificationDialog = Child("Verification", hud.ChangeNameDialog.transform);
        hud.ChangeNameDialog.message = Label("Message", "", hud.ChangeNameDialog.VerificationDialog.transform);
        hud.ChangeNameDialog.VerificationDialog.SetActive(false);

        hud.ForceUpdateDialog = Dialog<UTB_ForceUpdateDialog>("UpdateDialog", canvas);
        hud.ForceUpdateDialog.t_message = Label("Message", "A new version is available", hud.ForceUpdateDialog.transform);
        hud.GoldBuyDialog = Dialog<UTB_GoldBuyOfferDialog>("GoldBuyDialog", canvas);
        hud.GoldBuyDialog.message = Label("Message", "", hud.GoldBuyDialog.transform);

        hud.Fade = Picture("Fade", "Fade", canvas).gameObject.AddComponent<UTB_FadeInout>();
        hud.Fade.GetComponent<Image>().color = Color.clear;
        // The menu camera is tagged MainCamera. The base and warehouse cameras get Camera
        // components, and WHCamera2 is a bare object. The menu pose is (0, 20, -40); the base pose
        // is (0, 60, -30), pitched 50 degrees.
        UTB_CameraController cameras = new GameObject("Cameras").AddComponent<UTB_CameraController>();
        cameras.MenuCamera = Child("MenuCamera", cameras.transform);
        cameras.MenuCamera.AddComponent<Camera>();
        cameras.MenuCamera.tag = "MainCamera";
        cameras.BaseCamera = Child("BaseCamera", cameras.transform);
        cameras.BaseCamera.AddComponent<Camera>();
        cameras.WHCamera = Child("WHCamera", cameras.transform);
        cameras.WHCamera.AddComponent<Camera>();
        cameras.WHCamera2 = Child("WHCamera2", cameras.transform);
        cameras.MenuCamOrignalTrans = Child("MenuCameraPose", cameras.transform).transform;
        cameras.MenuCamOrignalTrans.position = new Vector3(0, 20, -40);
        cameras.BaseCamOrignalTrans = Child("BaseCameraPose", cameras.transform).transform;
        cameras.BaseCamOrignalTrans.position = new Vector3(0, 60, -30);
        cameras.BaseCamOrignalTrans.eulerAngles = new Vector3(50, 0, 0);
        // The menu camera moves to its pose before EnableMenuCamera runs.
        cameras.MenuCamera.transform.position = cameras.MenuCamOrignalTrans.position;
        cameras.EnableMenuCamera();
    }

    /// <summary>
    /// Creates an inactive child of the canvas with T added, for dialogs that stay hidden until
    /// opened.
    /// </summary>
    static T Dialog<T>(string name, Transform canvas) where T : Component
    {
        GameObject go = Child(name, canvas);
        // The object is deactivated before the component is added, so T's Awake waits until the
        // dialog is first activated.
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    // The home HUD's warehouse view (UTB_MainHud.WHHud) and the first-time tutorial on hud.tutorialObject.
    public static void WareHouse(UTB_MainHud hud, Transform canvas)
    {
        hud.WHHud = Child("WareHouse", canvas);
        UTB_WareHousetanks wh = hud.WHHud.AddComponent<UTB_WareHousetanks>();
        wh.ChildGO = Child("WareHousePanel", hud.WHHud.transform);
        // The warehouse script's fields are wired under its panel, not under its own object. The
        // buttons then get Images, and the front and side Transforms that Wire made are moved.
        Wire(wh, wh.ChildGO.transform);
        wh.marketButton.AddComponent<Image>();
        wh.Collectionbutton.AddComponent<Image>();
        wh.TanksTransforms = new Transform[] { Child("Slot0", wh.transform).transform, Child("Slot1", wh.transform).transform, Child("Slot2", wh.transform).transform };
        wh.FrontTransform.position = new Vector3(0, 0, 10);
        wh.SideTransform.position = new Vector3(40, 0, 10);

        // The tutorial sits on the HUD's tutorial object. It is wired under the canvas and shared
        // with the warehouse.
        hud.toturial = hud.tutorialObject.AddComponent<UTB_ToturialWareHouse>();
        Wire(hud.toturial, canvas);
        hud.toturial.handAnim.AddComponent<RectTransform>();
        wh.toturial = hud.toturial;
    }

    // Gives each unset public Text, Image, GameObject, Transform and Sprite field of a script an object named after it.
    static void Wire(MonoBehaviour script, Transform parent)
    {
        // GetFields returns the public fields. A field counts as set when it holds a live Unity
        // object. Values of other types cast to null here and then match no case, so they stay
        // unchanged. Types must match exactly: a Button field is left alone. For example, an unset
        // public Text score gets a child "score" with empty text.
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            if (field.GetValue(script) as Object != null)
            {
                continue;
            }
            if (field.FieldType == typeof(Text))
            {
                field.SetValue(script, Label(field.Name, "", parent));
            }
            else if (field.FieldType == typeof(Image))
            {
                field.SetValue(script, Picture(field.Name, "Bar", parent));
            }
            else if (field.FieldType == typeof(GameObject))
            {
                // GameObjects made here start inactive, unlike those made by GarageWire.
                GameObject go = Child(field.Name, parent);
                go.SetActive(false);
                field.SetValue(script, go);
            }
            else if (field.FieldType == typeof(Transform))
            {
                field.SetValue(script, Child(field.Name, parent).transform);
            }
            else if (field.FieldType == typeof(Sprite))
            {
                // Sprites are loaded by the field's own name and are not placed in the scene.
                field.SetValue(script, Resources.Load<Sprite>(field.Name));
            }
        }
    }

    // The base view: ground, units parent, placement and touch controllers, the base's prefabs, its popups and store.
    public static void PlayerBase(UTB_MainHud hud, Transform canvas)
    {
        new GameObject("PlacementManager").AddComponent<UTB_PlacementManager>();
        new GameObject("Units");
        Tank3DSounds();
        GameObject ground = new GameObject("Ground");
        ground.tag = UTB_Constants.TAGS.PLANE;
        BoxCollider groundBox = ground.AddComponent<BoxCollider>();
        // The ground box is 200 by 0.2 by 200, centred 0.1 down, so its top face is y 0.
        groundBox.size = new Vector3(200, 0.2f, 200);
        groundBox.center = new Vector3(0, -0.1f, 0);
        new GameObject("TouchController").AddComponent<UTB_TouchController3D>().mainHud = hud;
        // This needs the camera controller that MenuDialogs made. The base camera is tagged
        // MainCamera, like the menu camera.
        GameObject baseCamera = Object.FindObjectOfType<UTB_CameraController>().BaseCamera;
        baseCamera.tag = "MainCamera";
        baseCamera.transform.position = new Vector3(0, 60, -30);
        baseCamera.transform.eulerAngles = new Vector3(50, 0, 0);

        foreach (string id in new[] { "hq_1", "hq_2", "hq_3" })
        {
            // HQs and items are registered under "ItemsFinal/" plus their id.
            Engine.RegisterResource("ItemsFinal/" + id, HQPrefab(id));
        }
        foreach (string id in new[] { "light_tank_1", "medium_tank_1", "cannon", "rocket_pod", "small_bomb", "wall" })
        {
            Engine.RegisterResource("ItemsFinal/" + id, ItemPrefab(id));
        }
        GameObject controls = Engine.Prefab("placeYesOrNo");
        controls.AddComponent<UTB_PlacementControls>();
        Engine.RegisterResource("placeYesOrNo", controls);
        // Store tiles, each a prefab wired under its own transform and registered under its name.
        Engine.RegisterResource("StoreSubItem", Tile<UTB_StoreItemUI>("StoreSubItem"));
        Engine.RegisterResource("StoreSubItemNew", Tile<UTB_StoreItemUI1>("StoreSubItemNew"));
        Engine.RegisterResource("item", Tile<UTB_StoreItemUI2>("item"));
        Engine.RegisterResource("Tank", Tile<UTB_InvetoryItemUI>("Tank"));
        Engine.RegisterResource("UnlockItems", Tile<UTB_UnlockItemUI>("UnlockItems"));

        UTB_HQPopup hqPopup = Child("HQPopup", canvas).AddComponent<UTB_HQPopup>();
        hqPopup.hqinfo = Dialog<UTB_HQinfoDialog>("HQInfoDialog", canvas);
        hqPopup.hqDialog = Dialog<UTB_HQupgradDialog>("HQUpgradeDialog", canvas);
        hqPopup.hqDialog.content = Content(hqPopup.hqDialog.transform);
        UTB_ItemPopup itemPopup = Child("ItemPopup", canvas).AddComponent<UTB_ItemPopup>();
        itemPopup.itemDialog = Dialog<UTB_ItemInfoDialog>("ItemInfoDialog", canvas);
        itemPopup.itemUpgrad = Dialog<UTB_ItemUpgradeDialog>("ItemUpgradeDialog", canvas);
        itemPopup.tankDialog = Dialog<UTB_TankInfoDialog>("TankInfoDialog", canvas);

        hud.StoreDialog = Dialog<UTB_StoreDialogue>("StoreDialog", canvas);
        hud.StoreDialog.scrollParent = Child("Row", hud.StoreDialog.transform);
        // The inventory dialog is shared by the store and the item popup.
        hud.StoreDialog.inventoryDialog = itemPopup.tanksDialog = Dialog<UTB_StoreTanksDialogue>("InventoryDialog", canvas);
        hud.StoreDialog.itemsDialog = Dialog<UTB_StoreItemDialogue>("StoreItemsDialog", canvas);
        foreach (string category in new[] { "tankName", "towerName", "bombsName", "wallsName" })
        {
            UTB_StoreCategory button = Child(category, hud.StoreDialog.transform).AddComponent<UTB_StoreCategory>();
            button.scrollParent = hud.StoreDialog.scrollParent;
            // Each category button fills the store's public field of the same name. A missing
            // field makes GetField return null and SetValue throw.
            typeof(UTB_StoreDialogue).GetField(category).SetValue(hud.StoreDialog, button.gameObject);
        }
        HUDScript oldHud = Child("OldHud", canvas).AddComponent<HUDScript>();
        oldHud.hqinfo = Dialog<UTB_HQUpgradeDialogue>("HQUpgradeDialogue", canvas);
        oldHud.unitInfoDailogue = Dialog<UTB_ItemDialog>("ItemDialog", canvas);
        hud.StoreDialog.inventoryDialog.content = Content(hud.StoreDialog.inventoryDialog.transform);
        hud.StoreDialog.itemsDialog.content = Content(hud.StoreDialog.itemsDialog.transform);
        // Wire runs after the content panels and category buttons are assigned, so it skips those
        // fields and fills the rest.
        foreach (MonoBehaviour dialog in new MonoBehaviour[] { oldHud, oldHud.hqinfo, oldHud.unitInfoDailogue, hqPopup, hqPopup.hqinfo, hqPopup.hqDialog, itemPopup, itemPopup.itemDialog, itemPopup.itemUpgrad, itemPopup.tankDialog, hud.StoreDialog, hud.StoreDialog.inventoryDialog, hud.StoreDialog.itemsDialog })
        {
            Wire(dialog, dialog.transform);
        }
        // The true flag includes buttons on inactive objects, and the store dialog is inactive.
        foreach (UTB_StoreCategory button in hud.StoreDialog.GetComponentsInChildren<UTB_StoreCategory>(true))
        {
            Wire(button, button.transform);
        }
    }

    // An HQ model: a level model per level (each with its placement effect base), cash icon, corner, the two timers
    // and the "HQ" body that the touch controller picks.
    static GameObject HQPrefab(string id)
    {
        GameObject hq = Engine.Prefab(id);
        UTB_HQController controller = hq.AddComponent<UTB_HQController>();
        hq.AddComponent<UTB_HQManager>();
        hq.AddComponent<UTB_GenerateHQCashTimer>();
        // Three level models, each with a hidden placement base. Parts then tags the body with the
        // HQ tag.
        controller.LevelModels = new[] { Model("Level1", hq.transform), Model("Level2", hq.transform), Model("Level3", hq.transform) };
        Parts(hq, UTB_Constants.TAGS.HQ, controller);
        return hq;
    }

    // A placed item's model with its call manager, corner, timers and "units" body.
    static GameObject ItemPrefab(string id)
    {
        GameObject item = Engine.Prefab(id);
        UTB_ItemController controller = item.AddComponent<UTB_ItemController>();
        item.AddComponent<UTB_ItemCallManager>();
        item.AddComponent<UTB_WareHouseShowTimer>();
        controller.ItemModel = Model("Model", item.transform);
        Parts(item, UTB_Constants.TAGS.UNIT, controller);
        return item;
    }

    /// <summary>
    /// A model object with a conflict script, a hidden mesh base, and red and green as its two
    /// colours.
    /// </summary>
    static GameObject Model(string name, Transform parent)
    {
        GameObject model = Child(name, parent);
        UTB_ItemConflict conflict = model.AddComponent<UTB_ItemConflict>();
        conflict.modelbase = Child("Base", model.transform);
        conflict.modelbase.AddComponent<MeshRenderer>();
        conflict.modelbase.SetActive(false);
        conflict.Red = Color.red;
        conflict.Green = Color.green;
        return model;
    }

    /// <summary>
    /// Adds the parts shared by HQs and items, after Wire has given the controller its remaining
    /// fields under the owner.
    /// </summary>
    static void Parts(GameObject owner, string tag, MonoBehaviour controller)
    {
        Wire(controller, owner.transform);
        GameObject body = Child("Body", owner.transform);
        body.tag = tag;
        BoxCollider box = body.AddComponent<BoxCollider>();
        // The 4 by 2 by 4 box, centred 1 up, spans y 0 to 2 and is a trigger.
        box.size = new Vector3(4, 2, 4);
        box.center = new Vector3(0, 1, 0);
        box.isTrigger = true;
        body.AddComponent<UTB_CollisionDetection>();
        // A kinematic body lets trigger events fire without physics moving the item.
        body.AddComponent<Rigidbody>().isKinematic = true;
        UTB_ShowPlacementTimer timer = Child("PlacementTimer", owner.transform).AddComponent<UTB_ShowPlacementTimer>();
        timer.timer = Label("TimerText", "", timer.transform);
        Child("ItemTimer", owner.transform).AddComponent<UTB_ItemTimerController>();
    }

    // A scroll view's content panel, sized by its dialog.
    public static GameObject Content(Transform parent)
    {
        GameObject content = new GameObject("Content", typeof(RectTransform));
        content.transform.SetParent(parent, false);
        return content;
    }

    /// <summary>
    /// A prefab with T added and wired under its own transform, ready to register.
    /// </summary>
    static GameObject Tile<T>(string name) where T : MonoBehaviour
    {
        GameObject tile = Engine.Prefab(name);
        Wire(tile.AddComponent<T>(), tile.transform);
        return tile;
    }

    // The Tank3D scripts' sound manager with one source per sound.
    public static void Tank3DSounds()
    {
        Sources(new GameObject("Tank3DSoundManager").AddComponent<Tank3DSoundManager>());
    }

    // The sound manager with one source per sound it plays, each with a blank clip.
    public static UTB_SoundManager SoundManager()
    {
        return Sources(new GameObject("SoundManager").AddComponent<UTB_SoundManager>());
    }

    // Gives each AudioSource field of the manager a source of its own, named after the field.
    static T Sources<T>(T manager) where T : MonoBehaviour
    {
        // typeof(T) is the static type, so the fields of the manager type as passed are used.
        // Unlike Wire, fields that already hold a source are replaced. Each source is a child
        // named after the field, with clip "Sounds/" plus that name.
        foreach (FieldInfo field in typeof(T).GetFields())
        {
            if (field.FieldType == typeof(AudioSource))
            {
                field.SetValue(manager, Sound(manager.gameObject, field.Name));
            }
        }
        return manager;
    }

    public static Transform Canvas()
    {
        GameObject canvas = new GameObject("Canvas");
        canvas.AddComponent<Canvas>();
        return canvas.transform;
    }

    /// <summary>
    /// Creates a named object under parent.
    /// </summary>
    public static GameObject Child(string name, Transform parent)
    {
        GameObject go = new GameObject(name);
        // worldPositionStays false keeps the child's default local pose, so it sits at the
        // parent's origin.
        go.transform.SetParent(parent, false);
        return go;
    }

    public static Text Label(string name, string text, Transform parent)
    {
        Text label = Child(name, parent).AddComponent<Text>();
        label.text = text;
        return label;
    }

    public static Image Picture(string name, string art, Transform parent)
    {
        Image image = Child(name, parent).AddComponent<Image>();
        // A missing sprite path leaves sprite null, because Resources.Load returns null when
        // nothing is found.
        image.sprite = Resources.Load<Sprite>(art);
        return image;
    }

    /// <summary>
    /// A child source on owner, named name, with clip "Sounds/" plus name, that does not play on
    /// awake.
    /// </summary>
    public static AudioSource Sound(GameObject owner, string name)
    {
        AudioSource source = Quiet(Child(name, owner.transform).AddComponent<AudioSource>());
        source.clip = Resources.Load<AudioClip>("Sounds/" + name);
        return source;
    }

    // A source that plays only when the game's code plays it (music stays off when set off).
    static AudioSource Quiet(AudioSource source)
    {
        source.playOnAwake = false;
        return source;
    }

    // The garage menu of the missions (MainMenu) in the home scene: its sliding panels (position 0 shown, 1
    // hidden), texts, bars, the workshop with the gun model, door and tank, the tutorials and ads; it shares
    // the home HUD's dialog controller and opponent list, and the scene's tank sounds.
    public static void Garage(UTB_MainHud hud, UTB_DialogMatchMaking matchMaking)
    {
        GameObject env = new GameObject("Environment");
        // The environment object is tagged with the locator constant and holds a sky object.
        env.tag = Constants.T_ENV_LOCATOR;
        env.AddComponent<EnvironmentManager>().environment = new GameObject[] { Child("Sky", env.transform) };
        new GameObject("Tapdaq").AddComponent<TapdaqTest>();

        GameObject root = new GameObject("MainMenu");
        MainMenu menu = root.AddComponent<MainMenu>();
        menu.StorePrefab = Child("StorePrefab", root.transform);
        NewStoreScript store = menu.StorePrefab.AddComponent<NewStoreScript>();
        store.menu = menu;
        // Two gun objects are placed under the store before GarageWire, so it skips them.
        store.guns = new GameObject[] { Child("Gun1", store.transform), Child("Gun2", store.transform) };
        GarageWire(store, store.transform);
        menu.workshopTouchHandler = Child("WorkshopGun", root.transform).AddComponent<WorkshopTouchHandler>();
        // A kinematic body goes on the workshop gun, whose touch handler starts disabled.
        menu.workshopTouchHandler.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        menu.workshopTouchHandler.enabled = false;
        menu.workshopTouchHandler.workShopCam = Child("WorkshopCamera", root.transform).transform;
        AnimateTweenUsingPositionRotationArray cam = menu.workshopTouchHandler.workShopCam.gameObject.AddComponent<AnimateTweenUsingPositionRotationArray>();
        // Six position and rotation targets are created. Only position 5 is set, to (0, 2, 30);
        // the rest stay zero.
        cam.positionTarget = new Vector3[6];
        cam.rotationTarget = new Vector3[6];
        cam.positionTarget[5] = new Vector3(0f, 2f, 30f);
        menu.mEnergyBar = Child("EnergyBar", root.transform).AddComponent<EnergyBar>();
        GarageWire(menu.mEnergyBar, menu.mEnergyBar.transform);
        menu.errorScreen = Child("ErrorScreen", root.transform).AddComponent<ErrorScreenHandler>();
        menu.errorScreen.message = Label("ErrorMessage", "", menu.errorScreen.transform);
        menu.errorScreen.gameObject.SetActive(false);
        // Five energy bars and ten health bars, each with a hidden Effect child.
        menu.energyBars = GarageBars("EnergyBar", 5, root.transform);
        menu.healthBars = GarageBars("HealthBar", 10, root.transform);
        menu.fire = new ParticleEmitter[] { Child("Fire", root.transform).AddComponent<ParticleEmitter>() };
        menu.PreOnlinePlayTutorial = Child("OnlineTutorial", root.transform).AddComponent<Tank3DBeforeOnlinePlayTutorial>();
        GarageWire(menu.PreOnlinePlayTutorial, menu.PreOnlinePlayTutorial.transform);
        menu.PreOnlinePlayTutorial.gameObject.SetActive(false);
        menu.anim = Child("Soldier", root.transform).AddComponent<Animator>();
        menu.OnlineBattle = matchMaking.GetComponent<AnimateTweenUsingPositionArray>();
        menu.DialogController = hud.DialogController;
        // DailyMissions runs after DialogController is shared and before GarageWire on the menu,
        // so the fields it sets are skipped there.
        DailyMissions(menu, root.transform);
        // The lines below use fields not set earlier here, such as BG, IAPScreen, Leaderboard and
        // sparks, so they follow this call.
        GarageWire(menu, root.transform);
        Quiet(menu.BG.gameObject.AddComponent<AudioSource>()).clip = Resources.Load<AudioClip>("Sounds/GarageMusic");
        menu.IAPScreen.gameObject.AddComponent<InAppPanel>();
        GarageWire(menu.IAPScreen.GetComponent<InAppPanel>(), menu.IAPScreen.transform);
        // Parallel arrays: one cash product, paired with amount 1000.
        menu.IAPScreen.GetComponent<InAppPanel>().cashProducts = new string[] { "cash_pack_1" };
        menu.IAPScreen.GetComponent<InAppPanel>().cashAmounts = new int[] { 1000 };
        GarageWire(menu.Leaderboard.gameObject.AddComponent<LeaderboardViewHandler>(), menu.Leaderboard.transform);
        // Three leaderboard rows and three news rows, each an empty TextMesh.
        menu.Leaderboard.GetComponent<LeaderboardViewHandler>().rows = new TextMesh[] { GarageText("Row1", menu.Leaderboard.transform), GarageText("Row2", menu.Leaderboard.transform), GarageText("Row3", menu.Leaderboard.transform) };
        menu.Leaderboard.GetComponent<LeaderboardViewHandler>().newsRows = new TextMesh[] { GarageText("News1", menu.Leaderboard.transform), GarageText("News2", menu.Leaderboard.transform), GarageText("News3", menu.Leaderboard.transform) };
        menu.UpgradePanel = Child("UpgradePanel", root.transform).AddComponent<ItemUpgradePanel>();
        menu.UpgradePanel.store = store;
        menu.UpgradePanel.RetryScreen = menu.errorScreen;
        GarageWire(menu.UpgradePanel, menu.UpgradePanel.transform);
        // GarageWire makes GameObjects active, so sparks are switched off here.
        menu.sparks.SetActive(false);

        MenuDoorOpenPlayButtonHook door = new GameObject("GarageDoor").AddComponent<MenuDoorOpenPlayButtonHook>();
        GarageWire(door, door.transform);
        GameObject tank = new GameObject("PlayerTank");
        // The menu tank has an Animation, and a track script whose body is the tank's Body child.
        tank.AddComponent<Animation>();
        tank.AddComponent<MenuTankTrackScript>().body = Child("Body", tank.transform).transform;
        Tank3DMenuTutorialManager tutorials = new GameObject("MenuTutorials").AddComponent<Tank3DMenuTutorialManager>();
        tutorials.beforePlayTutorial = Child("BeforePlayTutorial", tutorials.transform).AddComponent<Tank3DBeforePlayTutorial>();
        // Both tutorials start hidden, each with a Pointer child.
        tutorials.beforePlayTutorial.gameObject.SetActive(false);
        tutorials.beforePlayTutorial.Pointer = Child("Pointer", tutorials.beforePlayTutorial.transform);
        tutorials.postPlayTutorial = Child("PostPlayTutorial", tutorials.transform).AddComponent<Tank3DPostPlayTutorial>();
        tutorials.postPlayTutorial.gameObject.SetActive(false);
        tutorials.postPlayTutorial.Pointer = Child("Pointer", tutorials.postPlayTutorial.transform);
    }

    // The garage's contract, a dragon hunt: the player with its scope, the dragons' sounds, the scene's
    // manager with its hidden result, a grounded fire-breather and a flying biter.
    public static void DragonSceneContracts()
    {
        Transform canvas = Canvas();
        GameObject player = new GameObject("Player");
        player.tag = "Player";
        GameObject sounds = new GameObject("AudioContainer");
        // Four dragon sounds, each a child of AudioContainer named after the sound, with clip
        // "Sounds/" plus that name.
        foreach (string sound in new[] { "DragonIdle", "DragonScream", "DragonClaw", "DragonFire" })
        {
            Sound(sounds, sound);
        }
        DragonsSceneBehaviour scene = new GameObject("DragonsScene").AddComponent<DragonsSceneBehaviour>();
        scene.controlScript = player.AddComponent<DragonsControlScript>();
        // The win/fail object starts hidden.
        scene.LevelWinFailPrefab = Child("LevelWinFail", canvas);
        scene.LevelWinFailPrefab.SetActive(false);
        Dragon("GroundDragon", new Vector3(0, 0, 60), true, true);
        Dragon("FlyingDragon", new Vector3(0, 40, 80), false, false);
    }

    /// <summary>
    /// Places one dragon at position, configured while inactive.
    /// </summary>
    static void Dragon(string name, Vector3 position, bool grounded, bool fireBreather)
    {
        GameObject go = new GameObject(name);
        // The dragon stays inactive while its fields are set, so its Awake and OnEnable run after
        // them, at the final SetActive.
        go.SetActive(false);
        go.transform.position = position;
        DragonController dragon = go.AddComponent<DragonController>();
        dragon.anim = go.AddComponent<Animator>();
        dragon.fire = Child("Fire", go.transform).AddComponent<ParticleSystem>();
        dragon.fire.playOnAwake = false;
        dragon.isGrounded = grounded;
        dragon.isFireBreather = fireBreather;
        // The start position doubles as the flight position.
        dragon.flightPos = position;
        if (grounded)
        {
            // Only a grounded dragon gets a nav agent.
            go.AddComponent<NavMeshAgent>();
        }
        go.SetActive(true);
    }

    // "LoadingScene": the garage's loading screen before a level.
    public static void GarageLoading()
    {
        new GameObject("Loading").AddComponent<SwitchScreenScript>();
    }

    // "LevelScene1", the level the garage's Play opens (Selected_Level 1; -1 is the contract): the level's camera,
    // HUD, controller and sounds (DMLevelBase), ground, the player's tank that Fire fires, driven by keys and two sticks (the one-stick
    // turret control is there, switched off) with its aim marker, three enemy tanks, a SAM site and the target point.
    public static void Level()
    {
        Transform canvas = DMLevelBase();
        // The camera found is the one DMLevelBase built, the scene's only MainCamera. It moves to
        // (0, 12, -30), pitched 15 degrees.
        GameObject camera = GameObject.FindWithTag("MainCamera");
        camera.transform.position = new Vector3(0, 12, -30);
        camera.transform.eulerAngles = new Vector3(15, 0, 0);
        ConstantForce rocketForce = TankRocket();

        TankController tank = Tank<TankController>("PlayerTank", UTB_Constants.TAGS.PLAYER);
        GameObject player = tank.gameObject;
        // The tank is lighter than the other player tanks (200 instead of 2000), with health
        // damage 50.
        player.GetComponent<Rigidbody>().mass = 200;
        player.GetComponent<HealthController>().damage = 50;
        WheelCollider[] wheels = new WheelCollider[6];
        for (int i = 0; i < wheels.Length; i++)
        {
            wheels[i] = Child("Wheel" + i, player.transform).AddComponent<WheelCollider>();
            // Wheels 0 to 2 go on the left at x -1.5, and 3 to 5 on the right at 1.5. z is 1.5
            // times (1 - i mod 3), giving 1.5, 0 and -1.5. So i 0 and 3 are front, 1 and 4 middle,
            // and 2 and 5 back, as assigned next. All wheels sit at y -0.7.
            wheels[i].transform.localPosition = new Vector3(i < 3 ? -1.5f : 1.5f, -0.7f, 1.5f * (1 - i % 3));
        }
        tank.leftFront = wheels[0];
        tank.leftMiddle = wheels[1];
        tank.leftBack = wheels[2];
        tank.rightFront = wheels[3];
        tank.rightMiddle = wheels[4];
        tank.rightBack = wheels[5];
        tank.rightTires = new GameObject[0];
        tank.leftTires = new GameObject[0];
        tank.TankTurret = Child("Turret", player.transform);
        tank.TankTurret.AddComponent<BoxCollider>();
        tank.rocketController = player.GetComponentInChildren<RocketController>();
        // The rockets move under the turret, 1 up and 3 forward, so they turn with it.
        tank.rocketController.transform.SetParent(tank.TankTurret.transform, false);
        tank.rocketController.transform.localPosition = new Vector3(0, 1, 3);
        tank.rocketController.smoke = Engine.Prefab("Smoke");
        tank.rocketController.rocketConstant = rocketForce;
        // Two new joysticks drive the tank and the turret, and the keyboard controller also drives
        // the tank. The one-stick controller is bound to DMLevelBase's JoyStick but disabled.
        DoubleJoyStickController sticks = player.AddComponent<DoubleJoyStickController>();
        sticks.Tank = tank;
        sticks.TankControlJoyStick = Child("TankJoyStick", canvas).AddComponent<UMJDemo_Joystick>();
        sticks.TurretControlJoyStick = Child("TurretJoyStick", canvas).AddComponent<UMJDemo_Joystick>();
        player.AddComponent<KeyBoardController>().Tank = tank;
        SingleJoyStickController stick = player.AddComponent<SingleJoyStickController>();
        stick.joystick = canvas.Find("JoyStick").GetComponent<CNJoystick>();
        stick.TankBody = player;
        stick.turret = tank.TankTurret;
        stick.enabled = false;
        TurretAimScript aim = Child("Aim", tank.TankTurret.transform).AddComponent<TurretAimScript>();
        // The aim sits where the rockets are and serves as its own ray origin, with the aim sprite
        // on the canvas.
        aim.transform.localPosition = new Vector3(0, 1, 3);
        aim.RayPos = aim.gameObject;
        aim.AimSprite = Picture("AimSprite", "Aim", canvas).gameObject;
        // The configured prefab is placed at (0, 1, 0). Fire calls fireRocket on this placed copy.
        GameObject placed = Object.Instantiate(player, new Vector3(0, 1, 0), Quaternion.identity);
        canvas.Find("FireButton").GetComponent<Button>().onClick.AddListener(placed.GetComponent<TankController>().fireRocket);

        GameObject enemy = DMEnemy("EnemyTank", true, false);
        // DMEnemy's radius 40 is cut to 30 here. The enemies stand at x -30, 0 and 30, y 1, z 60,
        // facing yaw 180.
        enemy.GetComponentInChildren<SphereCollider>().radius = 30;
        for (int i = 0; i < 3; i++)
        {
            GameObject clone = Object.Instantiate(enemy, new Vector3(30 * i - 30, 1, 60), Quaternion.Euler(0, 180, 0));
            clone.GetComponent<HealthController>().HealthBarSlider = Slider("EnemyHealth" + i, canvas);
        }
        GameObject sam = Object.Instantiate(SAMSite(), new Vector3(0, 0, 120), Quaternion.identity);
        sam.GetComponent<HealthController>().HealthBarSlider = Slider("SAMHealth", canvas);
        // A target trigger 40 wide sits at z 160, beyond the SAM site at 120, on layer 2.
        GameObject target = new GameObject("TargetPoint");
        target.layer = 2;
        target.transform.position = new Vector3(0, 1, 160);
        target.AddComponent<BoxCollider>().isTrigger = true;
        target.GetComponent<BoxCollider>().size = new Vector3(40, 4, 4);
        target.AddComponent<TagetPointController>();
    }

    // Gives each unset public field of a garage script an object named after it: panels slide between
    // position 0 (shown) and 1 (hidden) and start hidden.
    static void GarageWire(MonoBehaviour script, Transform parent)
    {
        foreach (FieldInfo field in script.GetType().GetFields())
        {
            // Unlike Wire, static fields are skipped. This method also handles slide panels,
            // TextMesh and AudioSource fields, but not Text, Image or Sprite fields.
            if (field.IsStatic || field.GetValue(script) as Object != null)
            {
                continue;
            }
            if (field.FieldType == typeof(AnimateTweenUsingPositionArray))
            {
                AnimateTweenUsingPositionArray panel = Child(field.Name, parent).AddComponent<AnimateTweenUsingPositionArray>();
                panel.position = new Vector3[] { Vector3.zero, new Vector3(0f, -2000f, 0f) };
                // Panels start at position 1, 2000 units down, out of view.
                panel.transform.localPosition = panel.position[1];
                field.SetValue(script, panel);
            }
            else if (field.FieldType == typeof(TextMesh))
            {
                field.SetValue(script, GarageText(field.Name, parent));
            }
            else if (field.FieldType == typeof(GameObject))
            {
                // GameObjects stay active here, unlike those made by Wire.
                field.SetValue(script, Child(field.Name, parent));
            }
            else if (field.FieldType == typeof(Transform))
            {
                field.SetValue(script, Child(field.Name, parent).transform);
            }
            else if (field.FieldType == typeof(AudioSource))
            {
                // Sources go on the script's own object, whatever the parent is.
                field.SetValue(script, Sound(script.gameObject, field.Name));
            }
        }
    }

    static TextMesh GarageText(string name, Transform parent)
    {
        TextMesh text = Child(name, parent).AddComponent<TextMesh>();
        text.text = string.Empty;
        return text;
    }

    /// <summary>
    /// Returns count objects named name0 up to name(count - 1), each with a hidden Effect child.
    /// </summary>
    static GameObject[] GarageBars(string name, int count, Transform parent)
    {
        GameObject[] bars = new GameObject[count];
        for (int i = 0; i < count; i++)
        {
            bars[i] = Child(name + i, parent);
            Child("Effect", bars[i].transform).SetActive(false);
        }
        return bars;
    }
}
