/*
 * Drives the plug-in scripts inside a World made for each test. Each test adds components, moves
 * the clock only through Engine.Step or Engine.Run, sends messages by name and then checks
 * transforms, fields and UI text. Every expectation about a tween, timer, spin or shake is
 * therefore tied to the sum of the step lengths the test passes. Static hooks such as
 * UTB_CameraEffect.OnZoomChanged outlive a test, so the test that sets one also clears it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Host;
using UnityEngine.UI;
using Xunit;

// The scripts that run on the plug-in stand-ins.
public class PluginTests
{
    [Fact]
    public void EquipmentDemoEquipsShowsAndSwapsItems()
    {
        // The World lives until the method returns, where the using declaration disposes it.
        using var w = new World();
        InvDatabase db = World.Add<InvDatabase>("Database");
        // The sword's level range is 3 to 5, and the item rolled on equipping is expected to fall
        // inside it.
        db.items.Add(new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, minItemLevel = 3, maxItemLevel = 5 });
        db.items.Add(new InvBaseItem { id = 2, name = "Boots", slot = InvBaseItem.Slot.Boots });
        GameObject player = new GameObject("Player");
        // EquipItems gets the database ids 1 and 2. One 0.1 s step is enough for it to give the
        // player an InvEquipment with both items equipped and to remove itself, as the following
        // asserts check.
        player.AddComponent<EquipItems>().itemIDs = new[] { 1, 2 };
        Engine.Step(0.1f);
        InvEquipment equipment = player.GetComponent<InvEquipment>();
        InvGameItem sword = equipment.GetItem(InvBaseItem.Slot.Weapon);
        Assert.InRange(sword.itemLevel, 3, 5);
        Assert.Equal("Boots", equipment.GetItem(InvBaseItem.Slot.Boots).baseItem.name);
        Assert.Null(player.GetComponent<EquipItems>());

        // RemoveAt(1) drops the boots, so the sword is the only entry left. The random pick can
        // only choose it, yet it must still be a new instance, not the one already equipped.
        db.items.RemoveAt(1);
        EquipRandomItem random = World.Add<EquipRandomItem>("RandomButton");
        random.equipment = equipment;
        // SendMessage reaches OnClick by name, the way a UI button would.
        random.SendMessage("OnClick");
        Assert.NotSame(sword, equipment.GetItem(InvBaseItem.Slot.Weapon));

        UIEquipmentSlot slot = World.Add<UIEquipmentSlot>("WeaponSlot");
        slot.equipment = equipment;
        slot.slot = InvBaseItem.Slot.Weapon;
        slot.label = World.Add<Text>("Label");
        // The slot needs one step to refresh its label from the equipment before the text is read.
        Engine.Step(0.1f);
        Assert.Contains("Sword", slot.label.text);
        // The first click lifts the sword into the static UIItemSlot.draggedItem and empties the
        // weapon slot. The second click puts the dragged item back.
        slot.SendMessage("OnClick");
        Assert.Null(equipment.GetItem(InvBaseItem.Slot.Weapon));
        Assert.NotNull(UIItemSlot.draggedItem);
        slot.SendMessage("OnClick");
        Assert.NotNull(equipment.GetItem(InvBaseItem.Slot.Weapon));
    }

    [Fact]
    public void ToolkitDemoSpinsAndReloads()
    {
        using var w = new World();
        int built = 0;
        // The builder counts its runs: built is 1 after this load and 2 after the reload below.
        Engine.RegisterScene("Demo", () => { built++; World.Add<tk2dDemoButtonController>("Spinner"); World.Add<tk2dDemoReloadController>("Reload"); });
        Engine.LoadScene("Demo");
        GameObject spinner = GameObject.Find("Spinner");
        spinner.SendMessage("SpinLeft");
        // One second in 0.1 s steps leaves the spinner at 4 degrees. Half a second spinning the
        // other way brings it to 2, so both directions turn at 4 degrees per second.
        Engine.Run(1f, 0.1f);
        Assert.Equal(4f, spinner.transform.eulerAngles.y, 2);
        spinner.SendMessage("SpinRight");
        Engine.Run(0.5f, 0.1f);
        Assert.Equal(2f, spinner.transform.eulerAngles.y, 2);
        // After StopSpinning, another half second leaves the angle at 2.
        spinner.SendMessage("StopSpinning");
        Engine.Run(0.5f, 0.1f);
        Assert.Equal(2f, spinner.transform.eulerAngles.y, 2);
        // Reload runs the scene builder again. The spinner is looked up afresh because the new one
        // is a different object, starting at angle 0.
        GameObject.Find("Reload").SendMessage("Reload");
        Engine.Step(0.1f);
        Assert.Equal(2, built);
        Assert.Equal(0f, GameObject.Find("Spinner").transform.eulerAngles.y);
    }

    [Fact]
    public void HandHintLoopsItsTween()
    {
        using var w = new World();
        GameObject hand = new GameObject("Hand");
        hand.AddComponent<UTB_HandDepLoyMent>();
        // The asserts trace one pass: scale x is 0.7 at 0.6 s, and local y is 90 at 2.2 s (0.6 +
        // 1.6). At 2.6 s y is back near the start, and at 4.8 s it is at 90 again. That fits a
        // loop that restarts every 2.6 s and reaches 90 at 2.2 s into each pass.
        Engine.Run(0.6f, 0.05f);
        Assert.Equal(0.7f, hand.transform.localScale.x, 2);
        Engine.Run(1.6f, 0.05f);
        Assert.Equal(90f, hand.transform.localPosition.y, 1);
        Engine.Run(0.4f, 0.05f);
        // Back at the start and going round again.
        Assert.True(hand.transform.localPosition.y < 10f);
        Engine.Run(2.2f, 0.05f);
        Assert.Equal(90f, hand.transform.localPosition.y, 1);
    }

    [Fact]
    public void PointerBobsUpAndDown()
    {
        using var w = new World();
        GameObject pointer = new GameObject("Pointer");
        // The component is added and flagged in the same Engine.Build callback. isPointer is a
        // non-public instance field, so it is set through reflection.
        Engine.Build(() =>
        {
            SceneToUIPosition bob = pointer.AddComponent<SceneToUIPosition>();
            typeof(SceneToUIPosition).GetField("isPointer", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(bob, true);
        });
        // The pointer is 5 units up at 0.55 s and back at 0 at 1.05 s.
        Engine.Run(0.55f, 0.05f);
        Assert.Equal(5f, pointer.transform.localPosition.y, 1);
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(0f, pointer.transform.localPosition.y, 1);
        // A SceneToUIPosition whose flag keeps its default stays at y 0.
        GameObject still = new GameObject("Still");
        still.AddComponent<SceneToUIPosition>();
        Engine.Run(0.3f, 0.05f);
        Assert.Equal(0f, still.transform.localPosition.y);
    }

    [Fact]
    public void CameraZoomTogglesAndShakesRestore()
    {
        using var w = new World();
        Camera cam = World.Add<Camera>("Camera");
        UTB_CameraEffect effect = World.Add<UTB_CameraEffect>("Rig");
        // The rig reaches its camera through myCamera, and the camera is also made the rig's child
        // with its local pose kept.
        effect.myCamera = cam.gameObject;
        cam.transform.SetParent(effect.transform, false);
        List<bool> zoomed = new List<bool>();
        // OnZoomChanged is static, so each reported state goes into a list and the hook is cleared
        // again before the shake part.
        UTB_CameraEffect.OnZoomChanged = z => zoomed.Add(z);
        Engine.Step(0.1f);
        Assert.Equal(60f, cam.fieldOfView);
        // Each changeZoom toggles the zoom. The first brings the field of view from 60 to 30 and
        // the camera to local (0, 2, 12) within 3.2 s. The second goes back to 60. The hook
        // reports true, then false.
        effect.changeZoom();
        Engine.Run(3.2f, 0.1f);
        Assert.Equal(30f, cam.fieldOfView, 2);
        Assert.Equal(new Vector3(0, 2, 12), cam.transform.localPosition);
        effect.changeZoom();
        Engine.Run(3.2f, 0.1f);
        Assert.Equal(60f, cam.fieldOfView, 2);
        Assert.Equal(new List<bool> { true, false }, zoomed);
        UTB_CameraEffect.OnZoomChanged = null;

        // The shake has to move the rig away from (1, 2, 3) and, within 0.9 s in all, put back the
        // exact position and an identity rotation.
        effect.transform.position = new Vector3(1, 2, 3);
        effect.hitShakeCamera();
        Engine.Run(0.3f, 0.1f);
        Assert.NotEqual(new Vector3(1, 2, 3), effect.transform.position);
        Engine.Run(0.6f, 0.1f);
        Assert.Equal(new Vector3(1, 2, 3), effect.transform.position);
        Assert.Equal(Quaternion.identity, effect.transform.rotation);
    }

    [Fact]
    public void PooledObjectsGoBackToThePoolAfterTheirTime()
    {
        using var w = new World();
        // Engine.Prefab makes a template that InstantiateAPS finds by its name.
        // PoolingSystem.Instance is used once the Pool object holding the template exists.
        GameObject prefab = Engine.Prefab("Spark");
        prefab.AddComponent<UTB_DestroyAfterForPool>().destroyDelay = 1f;
        World.Add<PoolingSystem>("Pool").poolingItems.Add(prefab);
        GameObject spark = PoolingSystem.Instance.InstantiateAPS("Spark", Vector3.zero, Quaternion.identity);
        // With a 1 s destroyDelay the spark is only deactivated after 1.1 s. The next request for
        // "Spark" must hand back that same object.
        Engine.Run(1.1f);
        Assert.False(spark.activeSelf);
        Assert.Same(spark, PoolingSystem.Instance.InstantiateAPS("Spark", Vector3.one, Quaternion.identity));
        // The delay starts again on reuse: the spark is still active 0.9 s later and inactive at
        // 1.1 s.
        Engine.Run(0.9f);
        Assert.True(spark.activeSelf);
        Engine.Run(0.2f);
        Assert.False(spark.activeSelf);
    }

    /// <summary>
    /// Sets up every field of the banner in one Engine.Build callback. The hidden spot is 50 up and
    /// the shown spot 10 up.
    /// </summary>
    static ReachabiltyVarifier Banner()
    {
        GameObject go = new GameObject("Banner");
        ReachabiltyVarifier banner = null;
        Engine.Build(() =>
        {
            banner = go.AddComponent<ReachabiltyVarifier>();
            banner.statusText = World.Add<TextMesh>("Status");
            banner.statusConnected = new GameObject("Connected");
            banner.statusDisconnected = new GameObject("Disconnected");
            banner.hidePosition = new Vector3(0, 50, 0);
            banner.showPosition = new Vector3(0, 10, 0);
        });
        return banner;
    }

    [Fact]
    public void ReachabilityBannerReportsAndSlidesAwayWhenOnline()
    {
        using var w = new World(withServer: true);
        ReachabiltyVarifier banner = Banner();
        // RunUntil waits up to 30 s for the online text.
        Assert.True(World.RunUntil(() => banner.statusText.text == "You are online.", 30f));
        Assert.True(banner.statusConnected.activeSelf);
        // About 3.5 s after going online the banner is expected to be back at the hidden position.
        Engine.Run(3.5f);
        Assert.Equal(new Vector3(0, 50, 0), banner.transform.position);

        // NotReachable switches the text and the status object within one 0.1 s step, and the
        // banner slides to the shown position within 1.1 s.
        Engine.SetReachability(NetworkReachability.NotReachable);
        Engine.Step(0.1f);
        Assert.Equal("WIFI Disconnected.", banner.statusText.text);
        Assert.True(banner.statusDisconnected.activeSelf);
        Engine.Run(1.1f);
        Assert.Equal(new Vector3(0, 10, 0), banner.transform.position);
    }
}
