/*
 * Plays the dragon AI of the contract scene, the drone and binocular view switch, the e-mail
 * login's Google button and the old HUD. The Dragons helper resets the static Constants, turns
 * sound on and sets the store tutorial preference before loading the scene, so each play starts
 * from the same globals. The tests drive the dragons through SendMessage and direct calls. They
 * read the outcome from Constants, animator bools, the AudioContainer's sources and
 * Time.timeScale.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The dragon AI of the garage's contract scene, the drone view, the e-mail login screen, the old HUD.
public class SiblingTests
{
    // A fresh play of the contract scene, as the garage starts it after Constants.reset().
    static DragonsSceneBehaviour Dragons(bool storeTutorialShown = false)
    {
        // Constants holds static flags such as isGameOver, isDeadByBite and
        // FlyingDragonAttackStart. Resetting them keeps one play's outcome out of the next.
        Constants.reset();
        Methods.isSoundEnabled = true;
        PlayerPrefs.SetInt("StoreTutorialShown", storeTutorialShown ? 1 : 0);
        Engine.LoadScene("DragonSceneContracts");
        // One short step lets the scene's objects start before the behaviour is looked up.
        Engine.Step(0.03f);
        return Object.FindObjectOfType<DragonsSceneBehaviour>();
    }

    static DragonController Dragon(string name)
    {
        return GameObject.Find(name).GetComponent<DragonController>();
    }

    static AudioSource Sound(string name)
    {
        // The sounds are children of AudioContainer, found by their names.
        return GameObject.Find("AudioContainer").transform.Find(name).GetComponent<AudioSource>();
    }

    [Fact]
    public void DragonsIdleDiveBiteAreHitAndDieInSlowMotionAndWin()
    {
        using var w = new World();
        DragonsSceneBehaviour scene = Dragons();
        DragonController ground = Dragon("GroundDragon"), flying = Dragon("FlyingDragon");
        // isZoomed is set here so the win can be seen clearing it.
        scene.controlScript.isZoomed = true;
        Engine.Run(15.1f);
        // After 15.1 s the ground dragon is in one of two idles, each with its own sound:
        // GroundIdle1 with DragonIdle, or GroundIdle2 with DragonScream.
        Assert.True(ground.anim.GetBool("GroundIdle1") && Sound("DragonIdle").isPlaying || ground.anim.GetBool("GroundIdle2") && Sound("DragonScream").isPlaying);

        flying.SendMessage("DiveStart");
        Assert.True(Constants.FlyingDragonAttackStart && flying.anim.GetBool("SwoopStart"));
        // About 2 s into the dive the game runs at slowMotionScale. After StartAttack and 3 s
        // more, time is back at 1 and the player counts as dead by bite.
        Engine.Run(2.1f);
        Assert.Equal(scene.slowMotionScale, Time.timeScale);
        flying.SendMessage("StartAttack");
        Engine.Run(3f);
        Assert.True(Constants.isDeadByBite && flying.anim.GetBool("FlyAttack"));
        Assert.Equal(1f, Time.timeScale);
        // After GotHit, PlayerHit and DiveEnd in that order, the game is not over and no flying
        // attack is under way.
        flying.SendMessage("GotHit");
        flying.SendMessage("PlayerHit");
        flying.SendMessage("DiveEnd");
        Assert.False(Constants.isGameOver || Constants.FlyingDragonAttackStart);

        // The scream is stopped first, so its isPlaying after the death shows that the death
        // started it again.
        Sound("DragonScream").Stop();
        flying.PlayDeathAnim();
        Assert.True(flying.isDead && flying.anim.GetBool("FallDown") && Sound("DragonScream").isPlaying);
        // One dead dragon is not yet a win; the panel waits for the second.
        Assert.False(scene.LevelWinFailPrefab.activeSelf);
        ground.PlayDeathAnim();
        // The second death brings slow motion back and stops the ground dragon's NavMeshAgent. It
        // also shows the win panel and clears the zoom, without setting game over.
        Engine.Step(0.03f);
        Assert.Equal(scene.slowMotionScale, Time.timeScale);
        Assert.True(ground.anim.GetBool("GroundDie") && !ground.GetComponent<NavMeshAgent>().enabled);
        Assert.True(scene.LevelWinFailPrefab.activeSelf && !scene.controlScript.isZoomed && !Constants.isGameOver);
    }

    // A fire-breathing dragon's dive burns the player: the loss is not put down to a bite.
    [Fact]
    public void AFireBreathersDiveBurnsThePlayerForALossByFire()
    {
        using var w = new World();
        DragonsSceneBehaviour scene = Dragons();
        DragonController flying = Dragon("FlyingDragon");
        // With isFireBreather set, the attack plays FlyBreath and ends the game, and isDeadByBite
        // stays false.
        flying.isFireBreather = true;
        flying.SendMessage("DiveStart");
        flying.SendMessage("StartAttack");
        Assert.True(World.RunUntil(() => scene.LevelWinFailPrefab.activeSelf, 5));
        Assert.True(Constants.isGameOver && flying.anim.GetBool("FlyBreath"));
        Assert.False(Constants.isDeadByBite);
    }

    // A hit on one dragon alerts the other: the grounded one leaves its wander, closes in and burns the player;
    // a dragon that dies after that does not turn the loss into a win.
    [Fact]
    public void AlertedGroundDragonChasesAndBurnsThePlayerForALoss()
    {
        using var w = new World();
        DragonsSceneBehaviour scene = Dragons(storeTutorialShown: true);
        DragonController ground = Dragon("GroundDragon"), flying = Dragon("FlyingDragon");
        // One second in, the ground dragon is still out on its wander beyond z 60.
        Engine.Run(1f);
        Assert.True(ground.transform.position.z > 60f);

        flying.SendMessage("GotHit");
        // The hit on the flying dragon alerts the ground one. Within 40 s it must come closer to
        // the origin than groundDistanceFromPlayerLim and breathe fire with the DragonFire sound.
        // The loss follows within 5 s, and the fire stops.
        Assert.True(World.RunUntil(() => ground.fire.isPlaying, 40));
        Assert.True(Vector3.Distance(ground.transform.position, Vector3.zero) < ground.groundDistanceFromPlayerLim);
        Assert.True(ground.anim.GetBool("GroundBreath") && Sound("DragonFire").isPlaying);
        Assert.True(World.RunUntil(() => scene.LevelWinFailPrefab.activeSelf, 5));
        Assert.True(Constants.isGameOver && !ground.fire.isPlaying);

        // The panel is hidden by hand, so the later deaths can be seen not to bring it back as a
        // win.
        scene.LevelWinFailPrefab.SetActive(false);
        flying.PlayDeathAnim();
        ground.PlayDeathAnim();
        Assert.False(scene.LevelWinFailPrefab.activeSelf);
    }

    [Fact]
    public void DroneViewSwapsTheBinocularAndDronePanels()
    {
        using var w = new World();
        UIHandler ui = World.Add<UIHandler>();
        ui.DroneViewObj = new GameObject("DroneView");
        ui.DroneViewControls = new GameObject("DroneControls");
        ui.BinocularViewObj = new GameObject("BinocularView");
        ui.BinocularViewControls = new GameObject("BinocularControls");
        // Each view call turns its own object and controls on and the other pair off.
        ui.BinocularView();
        Assert.True(ui.BinocularViewObj.activeSelf && ui.BinocularViewControls.activeSelf);
        Assert.False(ui.DroneViewObj.activeSelf || ui.DroneViewControls.activeSelf);
        ui.DroneView();
        Assert.True(ui.DroneViewObj.activeSelf && ui.DroneViewControls.activeSelf);
        Assert.False(ui.BinocularViewObj.activeSelf || ui.BinocularViewControls.activeSelf);
    }

    [Fact]
    public void EmailLoginGoogleButtonHidesItsScreen()
    {
        using var w = new World();
        LoginWithEmail login = World.Add<LoginWithEmail>();
        login.loginFbScreen = new GameObject("LoginScreen");
        // One step lets the screen start before the button is pressed.
        Engine.Step(0.03f);
        login.OnGooglePressed();
        Assert.False(login.loginFbScreen.activeSelf);
    }

    [Fact]
    public void OldHudLowersBarsOnHitsOpensDialogsAndQuitsOnPause()
    {
        using var w = new World(withServer: true);
        // The dialog stack is static, so it is emptied before the game starts.
        UTB_DailogStack.ob.Clear();
        UTB_MainHud hud = World.StartGame();
        hud.OnBaseButtonPressed();
        // The base button brings up the HUD buttons within 5 s.
        Assert.True(World.RunUntil(() => hud.BaseButtonsHud.activeSelf, 5));
        HUDScript oldHud = Object.FindObjectOfType<HUDScript>();

        // A hit with no values lowers health to 0.9. onPlayerHit(70, 100) and then (50, 100) leave
        // 50 / 100 = 0.5, so the last current-over-max value decides the bar.
        oldHud.OnPlayerHit();
        Assert.Equal(0.9f, oldHud.HealthBar.fillAmount, 3);
        oldHud.onPlayerHit(70, 100);
        oldHud.onPlayerHit(50, 100);
        Assert.Equal(0.5f, oldHud.HealthBar.fillAmount, 3);
        oldHud.UpdateEnergyBar();
        Assert.Equal(0.9f, oldHud.EnergyBar.fillAmount, 3);

        oldHud.showHQInfoDailogue(Object.FindObjectOfType<UTB_HQController>().gameObject);
        Assert.True(oldHud.hqinfo.gameObject.activeSelf);
        // Any map item with info will do, as long as it is not a warehouse model.
        UTB_ItemController item = Object.FindObjectsOfType<UTB_ItemController>().First(i => !i.IsWareHouse && i.GetItemInfo() != null);
        oldHud.showunitInfoDailogue(item.gameObject);
        Assert.True(oldHud.unitInfoDailogue.gameObject.activeSelf);
        // Back closes the open unit dialog.
        oldHud.OnBackPopupPressed();
        Assert.False(oldHud.unitInfoDailogue.gameObject.activeSelf);

        // Pause on the old HUD asks the engine to quit.
        oldHud.OnPausePressed();
        Assert.True(Engine.QuitRequested);
    }
}
