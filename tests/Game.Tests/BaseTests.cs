/*
 * Drives the base scene end to end through the Engine and World helpers and a server object. Each
 * test builds a World with a server, may edit the server's seeded data, enters the base through
 * Base(), then acts through the same calls a player's taps reach while stepping engine time. Drag
 * and Swipe turn world points into screen positions through the main camera and step the engine
 * between press, moves and release, so a single point acts as a tap. Asserts cover both the client
 * objects and the server's stored data and call log, with RunUntil waiting for replies that arrive
 * later. Game state is static and outlives a test, so Dispose resets the sync info and Base
 * empties the dialog stack before each start.
 */
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;

// The player's base in the "Menu" scene: HQ and items, store, inventory, drag, cash, popups.
public class BaseTests : System.IDisposable
{
    // the sync state is static: leave no queued change to the next test
    public void Dispose()
    {
        UTB_SyncManager.SetSyncBO(new UTB_SyncInfo());
    }

    // Starts the game as a player does (splash, login, loading, home) and enters the base view.
    static UTB_MainHud Base()
    {
        // The dialog stack is static, so it is emptied before every start instead of carrying
        // dialogs over from an earlier test.
        UTB_DailogStack.ob.Clear();
        UTB_MainHud hud = World.StartGame();
        hud.OnBaseButtonPressed();
        // Entering the base takes engine time: this waits, with a limit of 5, for the base button
        // bar to show, and fails the test if it never does.
        Assert.True(World.RunUntil(() => hud.BaseButtonsHud.activeSelf, 5));
        return hud;
    }

    static UTB_ItemController Item(int id)
    {
        // Skips warehouse copies and items the server has not yet given info; null when no map
        // item has that id, which lets the swap test see tank 11 leave the map.
        return Object.FindObjectsOfType<UTB_ItemController>().FirstOrDefault(i => !i.IsWareHouse && i.GetItemInfo() != null && i.GetItemInfo().item_id == id);
    }

    /// <summary>
    /// Both are looked up on every use rather than kept, so a test always reads the current HQ
    /// object and the player info the controller holds now.
    /// </summary>
    static UTB_HQController HQ { get { return Object.FindObjectOfType<UTB_HQController>(); } }
    static UTB_PlayerInfoBO Player { get { return UTB_PlayerController.getPlayerInfo(); } }

    [Fact]
    public void EnteringTheBasePlacesTheHqAndItemsAndResumesTimers()
    {
        using var w = new World(withServer: true);
        // Item 13 is seeded with timer type 2 and 90 seconds left; entering must resume that
        // timer, so it reads between 80 and 90 after the entry time, and its label is that value
        // formatted by GetTimeFromSecends.
        w.Server.Data.Item(13)["timer_type"] = 2;
        w.Server.Data.Item(13)["remaining_time"] = 90;
        Base();

        Assert.Equal(new Vector3(-16, 1, 12), HQ.transform.position);
        // Only 11, 13 and 14 are on the map; 11 is the one tank, parented under Units at (-6, 0,
        // 4).
        Assert.Equal(new[] { 11, 13, 14 }, Object.FindObjectsOfType<UTB_ItemController>().Where(i => !i.IsWareHouse).Select(i => i.GetItemInfo().item_id).OrderBy(i => i));
        Assert.Equal(new Vector3(-6, 0, 4), Item(11).transform.position);
        Assert.Equal("Units", Item(11).transform.parent.name);
        Assert.Equal(1, UTB_InventoryManager.GetCurrentTanksOnMapCount());
        Assert.True(Item(13).IsItemUnderTimer);
        Assert.False(Item(14).IsItemUnderTimer);
        float left = Item(13).getCurrentTimer().GetCurrentTimerValue();
        Assert.InRange(left, 80, 90);
        Assert.Equal(UTB_CommonMethods.GetTimeFromSecends(left), Item(13).getCurrentTimer().timer.text);
    }

    [Fact]
    public void StoreTilePlacesTheItemWithYesNoAndYesSendsIt()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Base();
        hud.OpenStoreDialog();
        UTB_StoreDialogue store = hud.StoreDialog;
        Assert.True(store.gameObject.activeSelf);
        Engine.Step(0.1f);
        // The step lets the dialog build its categories; Defense lists Cannon at 800, open, and
        // Rocket Pod, locked (the refusal test shows it needs HQ level 2).
        Assert.Equal("Defense", store.towerName.GetComponent<UTB_StoreCategory>().ItemsName.text);
        store.towerName.GetComponent<UTB_StoreCategory>().onClick();
        UTB_StoreItemUI[] tiles = store.scrollParent.GetComponentsInChildren<UTB_StoreItemUI>();
        Assert.Equal(new[] { "Cannon", "Rocket Pod" }, tiles.Select(t => t.SubitemName.text));
        Assert.Equal("800", tiles[0].cost.text);
        Assert.True(tiles[1].lockObject.activeSelf);

        tiles[0].OnClick();
        Engine.Step(0.1f);
        Assert.False(store.gameObject.activeSelf);
        // A tile click closes the store and spawns one client-side item waiting for yes/no, which
        // also raises the global pending-decision flag.
        UTB_ItemController placed = Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo);
        Assert.True(placed.isClientSideUnit);
        Assert.True(UTB_Constants.IsAnyDecisonPending);
        // Moving the transform before Yes decides the spot that is sent: the server later stores
        // coordinate_z -10.
        placed.transform.position = new Vector3(0, 0, -10);
        placed.GetComponentInChildren<UTB_PlacementControls>().OnYesPressed();
        // Cash is taken at Yes, before the server answers: 2500 - 800 = 1700, where 2500 is the
        // seeded cash (the income test's 2800 - 300 gives the same).
        Assert.Equal(1700, Player.current_cash);
        // The server reply gives the item its info as id 15, the next after the seeded 11 to 14;
        // the placement controls are then gone and a one-minute build timer runs.
        Assert.True(World.RunUntil(() => placed.GetItemInfo() != null, 5));
        Assert.Equal(15, placed.GetItemInfo().item_id);
        Assert.False(UTB_Constants.IsAnyDecisonPending);
        Assert.Null(placed.GetComponentInChildren<UTB_PlacementControls>());
        Assert.True(placed.IsItemUnderTimer);
        Assert.Equal("00:01:00", placed.getCurrentTimer().timer.text);
        Assert.Equal(1700, (int)w.Server.Data.Player["current_cash"]);
        Assert.Equal(-10, (float)w.Server.Data.Item(15)["coordinate_z"]);
        // Two seeded items already have meta id 201, so the bought Cannon makes 3.
        Assert.Equal(3, UTB_PlayerController.GetUserItemCountFromItemMetaId(201));
    }

    [Fact]
    public void StoreRefusesALockedCappedOrUnaffordableItemAndNoRemovesAPlacement()
    {
        using var w = new World(withServer: true);
        // A third item with meta id 201 is seeded so the Cannon reaches its cap; cash 100 then
        // makes the bomb tile unaffordable.
        w.Server.Data.Items.Add(JObject.FromObject(new { item_id = 15, store_meta_id = 201, current_upgrade_level = 1, hq_id = 1, coordinate_x = 12, coordinate_y = 0, coordinate_z = 12, is_on_map = 1, timer_type = 0, remaining_time = 0, is_destroy = 0 }));
        UTB_MainHud hud = Base();
        Player.current_cash = 100;
        hud.OpenStoreDialog();
        Engine.Step(0.1f);
        // Clicks the category so the row shows its tiles, steps so they exist, then returns the
        // tile at that index.
        UTB_StoreItemUI Tile(GameObject category, int index)
        {
            category.GetComponent<UTB_StoreCategory>().onClick();
            Engine.Step(0.05f);
            return hud.StoreDialog.scrollParent.GetComponentsInChildren<UTB_StoreItemUI>()[index];
        }

        // Each refusal shows its message in the HUD dialog and leaves the store open with nothing
        // placed: the locked Rocket Pod names level 2, the capped Cannon asks for HQ upgrades, the
        // bomb asks for cash.
        Tile(hud.StoreDialog.towerName, 1).OnClick();
        Assert.Equal(UTB_Strings.Messages.UpgradeToHQLevelToBuy + " 2", hud.DialogController.MessageText.text);
        Tile(hud.StoreDialog.towerName, 0).OnClick();
        Assert.Equal(UTB_Strings.Messages.upgradeHQItems, hud.DialogController.MessageText.text);
        Tile(hud.StoreDialog.bombsName, 0).OnClick();
        Assert.Equal(UTB_Strings.Messages.CashUpdate, hud.DialogController.MessageText.text);
        Assert.True(hud.StoreDialog.gameObject.activeSelf);
        Assert.Empty(Object.FindObjectsOfType<UTB_PlacementControls>());

        // The wall tile does place; No must destroy it (wall == null), clear the pending flag,
        // keep cash at 100 and send no add_item call.
        Tile(hud.StoreDialog.wallsName, 0).OnClick();
        Engine.Step(0.1f);
        UTB_ItemController wall = Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo);
        wall.GetComponentInChildren<UTB_PlacementControls>().OnNoPressed();
        Engine.Step(0.1f);
        Assert.True(wall == null);
        Assert.False(UTB_Constants.IsAnyDecisonPending);
        Assert.Equal(100, Player.current_cash);
        Assert.DoesNotContain(w.Server.Calls, c => c.Action == "add_item");
    }

    [Fact]
    public void TheListAndSingleCategoryStoresPlaceTheSameWay()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Base();
        hud.OpenStoreDialog();
        Engine.Step(0.1f);
        // The list variant hides the store and opens itemsDialog with the same lock states: Cannon
        // open, Rocket Pod locked.
        hud.StoreDialog.OnCategoryListPressed(hud.StoreDialog.towerName.GetComponent<UTB_StoreCategory>());
        UTB_StoreItemDialogue list = hud.StoreDialog.itemsDialog;
        Assert.True(list.gameObject.activeSelf);
        Assert.False(hud.StoreDialog.gameObject.activeSelf);
        UTB_StoreItemUI2[] tiles = list.content.GetComponentsInChildren<UTB_StoreItemUI2>();
        Assert.Equal(new[] { false, true }, tiles.Select(t => t.lockObject.activeSelf));
        tiles[0].OnClick();
        Engine.Step(0.1f);
        Assert.False(list.gameObject.activeSelf);
        // No removes this placement; otherwise the Single lookup for the tank below would find two
        // items under yes/no.
        Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo).GetComponentInChildren<UTB_PlacementControls>().OnNoPressed();
        Engine.Step(0.1f);

        // This dialog is created with World.Add, so its row, its tank category and the category's
        // label are wired by hand before OpenDialog and onClick use them.
        UTB_StoreDialogue1 single = World.Add<UTB_StoreDialogue1>();
        single.scrollParent = new GameObject("Row");
        single.tankName = new GameObject("Tanks");
        UTB_StoreCategory1 tanks = single.tankName.AddComponent<UTB_StoreCategory1>();
        tanks.scrollParent = single.scrollParent;
        tanks.ItemsName = single.tankName.AddComponent<UnityEngine.UI.Text>();
        single.OpenDialog();
        tanks.onClick();
        UTB_StoreItemUI1 light = single.scrollParent.GetComponentsInChildren<UTB_StoreItemUI1>()[0];
        Assert.Equal("Light Tank", light.SubitemName.text);
        light.OnClick();
        Engine.Step(0.1f);
        Assert.False(single.gameObject.activeSelf);
        UTB_ItemController tank = Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo);
        // 101 is the Light Tank's store id; after Yes the seeded tank and this one make 2 on the
        // map.
        Assert.Equal(101, tank.GetItemStoreInfo().item_id);
        tank.GetComponentInChildren<UTB_PlacementControls>().OnYesPressed();
        Assert.True(World.RunUntil(() => tank.GetItemInfo() != null, 5));
        Assert.Equal(2, UTB_InventoryManager.GetCurrentTanksOnMapCount());
    }

    [Fact]
    public void InventoryPlacesATankAndPlaceWithSwapsOneOnTheMap()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Base();
        UTB_ItemPopup popup = Object.FindObjectOfType<UTB_ItemPopup>();
        // Tapping the tank opens the item popup; Replace opens the inventory, which counts 1 of 4
        // tanks on the map.
        Item(11).OnItemTapped();
        Assert.True(popup.IsOpened);
        popup.OnReplacePressed();
        UTB_StoreTanksDialogue inventory = hud.StoreDialog.inventoryDialog;
        Assert.Equal("1/4", inventory.TanksCount.text);
        UTB_InvetoryItemUI medium = inventory.content.GetComponentInChildren<UTB_InvetoryItemUI>();
        Assert.Equal("Medium Tank", medium.SubitemName.text);
        Assert.True(medium.placeWithbutton.activeSelf);
        // Place-with swaps: tank 11 leaves the map, medium tank 12 takes its spot at (-6, 0, 4)
        // and 11 goes to the inventory; the server's is_on_map flags change later, so the test
        // waits for them.
        medium.OnPlaceWithPressed();
        Assert.True(World.RunUntil(() => Item(11) == null && Item(12) != null, 5));
        Assert.Equal(new Vector3(-6, 0, 4), Item(12).transform.position);
        Assert.Equal(1, UTB_InventoryManager.GetCurrentTanksOnMapCount());
        Assert.Equal(11, UTB_InventoryManager.GetInventoryList().Single().item_id);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Item(11)["is_on_map"] == 0, 5));
        Assert.Equal(1, (int)w.Server.Data.Item(12)["is_on_map"]);

        // Tank 11 then comes back from the inventory as a new yes/no placement, is moved to z -12
        // and confirmed, which empties the inventory and makes 2 tanks on the map.
        hud.OpenStoreDialog();
        hud.StoreDialog.OnInventoryPressed();
        UTB_InvetoryItemUI light = inventory.content.GetComponentInChildren<UTB_InvetoryItemUI>();
        Assert.True(light.placebutton.activeSelf);
        light.OnPlacePressed();
        Assert.False(inventory.gameObject.activeSelf);
        UTB_ItemController placed = Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo);
        placed.transform.position = new Vector3(0, 0, -12);
        placed.GetComponentInChildren<UTB_PlacementControls>().OnYesPressed();
        Assert.Equal(2, UTB_InventoryManager.GetCurrentTanksOnMapCount());
        Assert.Empty(UTB_InventoryManager.GetInventoryList());
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Item(11)["is_on_map"] == 1, 5));
        Assert.Equal(-12, (float)w.Server.Data.Item(11)["coordinate_z"]);
    }

    static bool Synced()
    {
        // null means no answer yet and true ends the wait; Synced gives false when no sync
        // succeeds within the limit of 10.
        bool? synced = null;
        UTB_SyncManager.SyncData(HQ, (ok, message) => synced = ok);
        // a sync already in flight (the timer's) answers at once with false: ask again once it is back
        return World.RunUntil(() =>
        {
            if (synced == false)
            {
                synced = null;
                UTB_SyncManager.SyncData(HQ, (ok, message) => synced = ok);
            }
            return synced == true;
        }, 10);
    }

    // A press, moves and a release of the mouse over world points, as the base camera sees them.
    static void Drag(params Vector3[] points)
    {
        Drag(false, points);
    }

    // The same, the release made over a HUD element when releaseOverHud.
    static void Drag(bool releaseOverHud, params Vector3[] points)
    {
        // The mouse is on the first point before the press, so a call with one point is a tap:
        // press and release at the same spot.
        Engine.SetMouse(Camera.main.WorldToScreenPoint(points[0]));
        Engine.PressMouse(0);
        Engine.Step(0.05f);
        // Each further point is one move, with a 0.05 step so the controller sees it before the
        // next.
        foreach (Vector3 point in points.Skip(1))
        {
            Engine.SetMouse(Camera.main.WorldToScreenPoint(point));
            Engine.Step(0.05f);
        }
        // Pointer-over-UI is true only at the release and cleared one step later, so only the
        // release is seen over the HUD.
        Engine.SetPointerOverUI(releaseOverHud);
        Engine.ReleaseMouse(0);
        Engine.Step(0.05f);
        Engine.SetPointerOverUI(false);
        Engine.Step(0.05f);
    }

    // A finger's touch over world points on Android, which the device also reports as the mouse.
    static void Swipe(params Vector3[] points)
    {
        // Runs Length + 1 times: the last pass repeats the final point as Ended, so one point
        // gives Began then Ended at one spot, a tap; the mouse is pressed, moved and released
        // along with the touch.
        for (int i = 0; i <= points.Length; i++)
        {
            // Mathf.Min keeps the index in range on the extra last pass.
            Vector3 screen = Camera.main.WorldToScreenPoint(points[Mathf.Min(i, points.Length - 1)]);
            Engine.SetTouches(new Touch { position = screen, phase = i == 0 ? TouchPhase.Began : i == points.Length ? TouchPhase.Ended : TouchPhase.Moved });
            Engine.SetMouse(screen);
            if (i == 0)
                Engine.PressMouse(0);
            if (i == points.Length)
                Engine.ReleaseMouse(0);
            Engine.Step(0.05f);
        }
        Engine.Step(0.05f);
    }

    [Fact]
    public void DraggingMovesAStructureAndAnOverlapSnapsItBack()
    {
        using var w = new World(withServer: true);
        // Tank 11 starts at x 0 here instead of the -6 seen when entering.
        w.Server.Data.Item(11)["coordinate_x"] = 0;
        Base();
        UTB_ItemController cannon = Item(14);
        // A one-point drag is a tap that selects cannon 14 and shows its Corner; a drag starting
        // on the selected unit then moves it, and its info follows to x 14.
        Drag(new Vector3(6, 1, -4));
        Assert.True(cannon.Corner.activeSelf);
        Drag(new Vector3(6, 1, -4), new Vector3(10, 0, -10), new Vector3(14, 0, -14));
        Assert.True(Vector3.Distance(new Vector3(14, 0, -14), cannon.transform.position) < 0.01f);
        Assert.Equal(14f, cannon.GetItemInfo().coordinate_x, 2);

        // Dropping at (6, 0, 0.5) overlaps other units: the cannon stays there but is marked
        // unplaceable and its base turns red.
        Drag(new Vector3(14, 1, -14), new Vector3(6, 0, 0.5f));
        Assert.False(cannon.IsUnitPlaceable);
        Assert.Equal(Color.red, cannon.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>().material.color);
        // over the tank and the other cannon, then off the tank only
        Drag(new Vector3(6, 1, 0.5f), new Vector3(3, 0, 0.5f), new Vector3(5, 0, 0.5f));
        Assert.True(Vector3.Distance(new Vector3(5, 0, 0.5f), cannon.transform.position) < 0.01f);
        Assert.False(cannon.IsUnitPlaceable);
        // A tap on empty ground ends the move and snaps the still-overlapping cannon back to its
        // last valid spot, (14, 0, -14).
        Drag(new Vector3(0, 0, -20));
        Assert.True(Vector3.Distance(new Vector3(14, 0, -14), cannon.transform.position) < 0.01f);
        Assert.True(cannon.IsUnitPlaceable);

        // The HQ is tapped, then dragged to x -20 with the release over the HUD, which still
        // completes the move; after a sync the server holds HQ x -20 and cannon x 14.
        Drag(new Vector3(-16, 1, 12));
        Drag(true, new Vector3(-16, 1, 12), new Vector3(-20, 0, 16));
        Assert.Equal(-20f, HQ.GetHQInfo().coordinate_x, 2);
        Assert.True(Synced());
        Assert.True(World.RunUntil(() => Mathf.Abs((float)w.Server.Data.Hq["coordinate_x"] + 20f) < 0.01f && Mathf.Abs((float)w.Server.Data.Item(14)["coordinate_x"] - 14f) < 0.01f, 5));
    }

    [Fact]
    public void ABoughtItemDragsAfterAnEarlierSelection()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Base();
        // The HQ is selected before buying; the bought item must still be draggable afterwards.
        Drag(new Vector3(-16, 1, 12));
        hud.OpenStoreDialog();
        Engine.Step(0.1f);
        hud.StoreDialog.towerName.GetComponent<UTB_StoreCategory>().onClick();
        hud.StoreDialog.scrollParent.GetComponentsInChildren<UTB_StoreItemUI>()[0].OnClick();
        Engine.Step(0.1f);
        UTB_ItemController placed = Object.FindObjectsOfType<UTB_ItemController>().Single(i => i.IsItemUnderYesNo);
        // while it waits for yes/no, a tap on another unit or the HQ picks nothing
        Object.FindObjectOfType<UTB_HQPopup>().CloseDialog();
        Drag(new Vector3(6, 1, -4));
        Drag(new Vector3(-16, 1, 12));
        Assert.False(Object.FindObjectOfType<UTB_ItemPopup>().IsOpened);
        Assert.False(Object.FindObjectOfType<UTB_HQPopup>().IsOpened);
        // A drag starting at the origin grabs the new item and moves it to z -10, which Yes sends
        // to the server as item 15.
        Drag(new Vector3(0, 1, 0), new Vector3(0, 0, -5), new Vector3(0, 0, -10));
        Assert.True(Vector3.Distance(new Vector3(0, 0, -10), placed.transform.position) < 0.01f);
        placed.GetComponentInChildren<UTB_PlacementControls>().OnYesPressed();
        Assert.True(World.RunUntil(() => w.Server.Data.Item(15) != null, 5));
        Assert.Equal(-10f, (float)w.Server.Data.Item(15)["coordinate_z"], 2);
    }

    [Fact]
    public void OnAndroidATouchSelectsAndDragsTheHqOnce()
    {
        using var w = new World(withServer: true);
        Base();
        // From here input arrives as touches with the mouse mirrored: a one-point swipe opens the
        // HQ popup, and a three-point swipe moves the HQ to x -20 without opening the popup again.
        Engine.SetPlatform(RuntimePlatform.Android);
        UTB_HQPopup popup = Object.FindObjectOfType<UTB_HQPopup>();
        Swipe(new Vector3(-16, 1, 12));
        Assert.True(popup.IsOpened);
        popup.CloseDialog();
        Swipe(new Vector3(-16, 1, 12), new Vector3(-18, 0, 14), new Vector3(-20, 0, 16));
        Assert.Equal(-20f, HQ.GetHQInfo().coordinate_x, 2);
        Assert.False(popup.IsOpened);
    }

    [Fact]
    public void HqEarnsAQuarterOfItsIncomeEachQuarterAndATapCollectsIt()
    {
        using var w = new World(withServer: true);
        // A 40-second gain period makes 10 seconds one quarter of it; after 10.5 seconds 300 is
        // collectable.
        w.Server.Data.Hq["cash_gain_timer"] = 40;
        UTB_MainHud hud = Base();
        Assert.True(HQ.CashIcon.activeSelf);
        Engine.Run(10.5f);
        Assert.Equal(300f, HQ.GetHQInfo().collectable_cash);

        // Tapping collects: 2500 + 300 = 2800 and the icon hides; the HUD label catches up within
        // 3 seconds and a sync carries 2800 to the server.
        HQ.OnUnitTapped();
        Assert.False(HQ.CashIcon.activeSelf);
        Assert.Equal(2800, Player.current_cash);
        Engine.Run(3f);
        Assert.Equal("2800", hud.cash_text.text);
        Assert.True(Synced());
        Assert.Equal(2800, (int)w.Server.Data.Player["current_cash"]);
    }

    [Fact]
    public void HqPopupUpgradesWithCashAndRushesWithGems()
    {
        using var w = new World(withServer: true);
        Base();
        UTB_HQPopup popup = Object.FindObjectOfType<UTB_HQPopup>();
        HQ.OnUnitTapped();
        Assert.True(popup.IsOpened);
        Assert.True(popup.upgradButton.activeSelf);
        Assert.Equal("2000", popup.upgradeCost.text);
        popup.OnInfoPressed();
        Assert.Equal("600", popup.hqinfo.incomePerHour.text);
        popup.hqinfo.CloseDialog();

        // Upgrade costs 2000 and takes 10 minutes; local cash reads 650 while the server ends at
        // 500 (2500 - 2000), so each side is checked on its own.
        popup.OnUpgradePressed();
        Assert.Equal("00:10:00", popup.hqDialog.time.text);
        popup.hqDialog.OnUpgradeClick();
        Assert.Equal(650, Player.current_cash);
        Assert.True(World.RunUntil(() => HQ.IsItemUnderTimer, 5));
        Engine.Run(1f);
        // Once the timer runs, the popup offers Rush for 10 gems in place of Upgrade.
        HQ.OnUnitTapped();
        Assert.True(popup.RushButton.activeSelf);
        Assert.False(popup.upgradButton.activeSelf);
        Assert.Equal("10", popup.RushCost.text);

        // Rushing finishes at once: level 2, timer label empty, the second level model shown, and
        // 50 - 10 = 40 gems on both sides.
        popup.OnRushPressed();
        Assert.True(World.RunUntil(() => HQ.GetHQInfo().current_upgrade_level == 2, 5));
        Assert.False(HQ.IsItemUnderTimer);
        Assert.Equal(string.Empty, HQ.getPlacementTimer().timer.text);
        Assert.True(HQ.LevelModels[1].activeSelf);
        Assert.Equal(40, Player.gems);
        Assert.Equal(40, (int)w.Server.Data.Player["gems"]);
        Assert.Equal(500, (int)w.Server.Data.Player["current_cash"]);
    }

    [Fact]
    public void HqUpgradeTimerEndTakesTheServersNextLevel()
    {
        using var w = new World(withServer: true);
        // upgrade_time 3 shortens the HQ timer so its end arrives within the waits of 8.
        w.Server.Data.Hq["upgrade_time"] = 3;
        w.Server.Data.Player["current_cash"] = 5000;
        Base();
        UTB_HQPopup popup = Object.FindObjectOfType<UTB_HQPopup>();
        void Upgrade()
        {
            HQ.OnUnitTapped();
            popup.OnUpgradePressed();
            popup.hqDialog.OnUpgradeClick();
            Assert.True(World.RunUntil(() => HQ.IsItemUnderTimer, 5));
        }
        // a refused end leaves no timer; the next upgrade starts one again
        Upgrade();
        // The refusal is set after the start call went through, so it hits the second upgrade_hq
        // call, made when the timer ends; that refused end must leave the HQ with no timer.
        w.Server.Refusals["upgrade_hq"] = "Server down";
        Assert.True(World.RunUntil(() => w.Server.Calls.Count(c => c.Action == "upgrade_hq") == 2, 8));
        w.Server.Refusals.Clear();
        Assert.False(World.RunUntil(() => HQ.IsItemUnderTimer, 1));
        // The next upgrade stays at level 1 until its timer ends, then takes level 2 with income
        // 900, and the server's player hq_level is 2.
        Upgrade();
        Assert.Equal(1, HQ.GetHQInfo().current_upgrade_level);
        Assert.True(World.RunUntil(() => HQ.GetHQInfo().current_upgrade_level == 2, 8));
        Assert.False(HQ.IsItemUnderTimer);
        Assert.Equal(900f, HQ.GetHQInfo().income_per_hour);
        Assert.Equal(2, (int)w.Server.Data.Player["hq_level"]);
    }

    [Fact]
    public void WhatNeedsTheHqLevelFollowsItsUpgrade()
    {
        using var w = new World(withServer: true);
        w.Server.Data.Hq["upgrade_time"] = 3;
        w.Server.Data.Player["current_cash"] = 5000;
        UTB_MainHud hud = Base();
        UTB_HQPopup popup = Object.FindObjectOfType<UTB_HQPopup>();
        HQ.OnUnitTapped();
        popup.OnUpgradePressed();
        popup.hqDialog.OnUpgradeClick();
        Assert.True(World.RunUntil(() => HQ.GetHQInfo().current_upgrade_level == 2, 10));

        // At HQ level 2, item 13 can start an upgrade and the Rocket Pod tile (index 1) is no
        // longer locked.
        UTB_ItemPopup items = Object.FindObjectOfType<UTB_ItemPopup>();
        Item(13).OnItemTapped();
        items.OnUpgradePressed();
        items.itemUpgrad.OnUpgradeClick();
        Assert.True(Item(13).IsItemUnderTimer);
        hud.OpenStoreDialog();
        Engine.Step(0.1f);
        hud.StoreDialog.towerName.GetComponent<UTB_StoreCategory>().onClick();
        Assert.False(hud.StoreDialog.scrollParent.GetComponentsInChildren<UTB_StoreItemUI>()[1].lockObject.activeSelf);
    }

    [Fact]
    public void ItemPopupUpgradesWithCashAndRushesWithGems()
    {
        using var w = new World(withServer: true);
        // Item 15, meta id 301, is seeded so the info dialog can be checked on an armored item.
        w.Server.Data.Items.Add(JObject.FromObject(new { item_id = 15, store_meta_id = 301, current_upgrade_level = 1, hq_id = 1, coordinate_x = 12, coordinate_y = 0, coordinate_z = 12, is_on_map = 1, timer_type = 0, remaining_time = 0, is_destroy = 0 }));
        Base();
        UTB_ItemPopup popup = Object.FindObjectOfType<UTB_ItemPopup>();
        Item(14).OnItemTapped();
        Assert.True(popup.upgradButton.activeSelf);
        Assert.Equal("600", popup.upgradeCost.text);
        popup.OnInfoPressed();
        Assert.True(popup.itemDialog.gameObject.activeSelf);
        popup.itemDialog.CloseDialog();
        // Info picks a dialog by kind: item 15 shows armor 1, tank 11 shows its name with its
        // level.
        Item(15).OnItemTapped();
        popup.OnInfoPressed();
        Assert.Equal("1", popup.itemDialog.ArmorValue.text);
        popup.itemDialog.CloseDialog();
        Item(11).OnItemTapped();
        popup.OnInfoPressed();
        Assert.Equal("Light Tank (1)", popup.tankDialog.TankName.text);
        popup.tankDialog.CloseDialog();

        Item(14).OnItemTapped();
        popup.OnUpgradePressed();
        // Upgrade costs 600: 2500 - 600 = 1900; the wait on isupgradeItemFirstCall lets the start
        // reach the server, which then stores timer_type 2.
        popup.itemUpgrad.OnUpgradeClick();
        Assert.Equal(1900, Player.current_cash);
        Assert.True(Item(14).IsItemUnderTimer);
        Assert.True(World.RunUntil(() => !Item(14).isupgradeItemFirstCall, 5));
        Assert.Equal(2, (int)w.Server.Data.Item(14)["timer_type"]);
        Item(14).OnItemTapped();
        Assert.True(popup.RushButton.activeSelf);
        Assert.Equal("5", popup.RushCost.text);

        // Rush applies locally at once, level 2 and no timer; the gems, 50 - 5 = 45, arrive after
        // the server answers.
        popup.OnRushPressed();
        Assert.Equal(2, Item(14).GetItemInfo().current_upgrade_level);
        Assert.False(Item(14).IsItemUnderTimer);
        Assert.True(World.RunUntil(() => Player.gems == 45, 5));
        Assert.Equal(2, (int)w.Server.Data.Item(14)["current_upgrade_level"]);
        Assert.Equal(45, (int)w.Server.Data.Player["gems"]);
    }

    [Fact]
    public void OlderHqAndUnitDialogsCountDownThemselvesAndRush()
    {
        using var w = new World(withServer: true);
        // 5000 cash covers both the HQ upgrade at 2000 and the cannon upgrade at 600 through the
        // older HUDScript dialogs.
        w.Server.Data.Player["current_cash"] = 5000;
        Base();
        HUDScript oldHud = Object.FindObjectOfType<HUDScript>();
        oldHud.showHQInfoDailogue(HQ.gameObject);
        UTB_HQUpgradeDialogue hqDialog = oldHud.hqinfo;
        Assert.True(hqDialog.HQUgrade.activeSelf);
        hqDialog.OnUpgradeClick();
        Assert.Equal(3000, Player.current_cash);
        Assert.True(hqDialog.unitRush.activeSelf);
        Assert.True(World.RunUntil(() => HQ.IsItemUnderTimer, 5));
        // After one second the dialog's own countdown reads 09 : 5x of the 10 minutes; reopening
        // shows the upgrade time as 600 seconds.
        Engine.Run(1f);
        Assert.True(HQ.getItemTimer().isTimerStart);
        Assert.StartsWith("09 : 5", hqDialog.timer.text);
        hqDialog.CloseDialog();
        oldHud.showHQInfoDailogue(HQ.gameObject);
        Assert.Equal("600", hqDialog.upgradeTime.text);
        // Rush closes the dialog and stops the timer; level 2 and 50 - 10 = 40 gems follow the
        // server reply.
        hqDialog.OnRushClick();
        Assert.False(hqDialog.gameObject.activeSelf);
        Assert.False(HQ.getItemTimer().isTimerStart);
        Assert.True(World.RunUntil(() => HQ.GetHQInfo().current_upgrade_level == 2 && Player.gems == 40, 5));
        Assert.Equal(40, (int)w.Server.Data.Player["gems"]);

        oldHud.showunitInfoDailogue(Item(14).gameObject);
        UTB_ItemDialog unitDialog = oldHud.unitInfoDailogue;
        Assert.Equal("Cannon", unitDialog.UnitName.text);
        unitDialog.CloseDialog();
        oldHud.showunitInfoDailogue(Item(14).gameObject);
        // Cannon upgrade: 3000 - 600 = 2400 and a 5-minute countdown at 04 : 59 after one second;
        // the rush then costs 5 gems, 40 - 5 = 35.
        unitDialog.OnUpgradeClick();
        Assert.Equal(2400, Player.current_cash);
        Engine.Run(1f);
        Assert.StartsWith("04 : 59", unitDialog.UnitTimer.text);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Item(14)["timer_type"] == 2, 5));
        unitDialog.OnRushClick();
        Assert.False(unitDialog.gameObject.activeSelf);
        Assert.Equal(2, Item(14).GetItemInfo().current_upgrade_level);
        Assert.True(World.RunUntil(() => Player.gems == 35, 5));
        Assert.Equal(2, (int)w.Server.Data.Item(14)["current_upgrade_level"]);
    }

    [Fact]
    public void TheOtherTouchControllersSelectThenDragToo()
    {
        using var w = new World(withServer: true);
        UTB_MainHud hud = Base();
        // The default touch controller is disabled so only the added one reads input; the added
        // controller's mainHud is set by hand.
        Object.FindObjectOfType<UTB_TouchController3D>().enabled = false;
        UTB_TouchController3D1 first = World.Add<UTB_TouchController3D1>();
        first.mainHud = hud;
        Drag(new Vector3(6, 1, -4));
        Drag(new Vector3(6, 1, -4), new Vector3(10, 0, -10), new Vector3(14, 0, -14));
        Assert.Equal(14f, Item(14).GetItemInfo().coordinate_x, 2);
        // a release over the HUD ends the drag too, and the next tap picks the HQ
        Drag(true, new Vector3(14, 1, -14), new Vector3(10, 0, -12));
        Assert.Equal(10f, Item(14).GetItemInfo().coordinate_x, 2);
        Drag(new Vector3(-16, 1, 12));
        Assert.True(Object.FindObjectOfType<UTB_HQPopup>().IsOpened);

        // The same select-then-drag runs with the third controller on tank 11, ending at x -14.
        first.enabled = false;
        World.Add<UTB_TouchController3D1_1>().mainHud = hud;
        Drag(new Vector3(-6, 1, 4));
        Drag(new Vector3(-6, 1, 4), new Vector3(-10, 0, -10), new Vector3(-14, 0, -14));
        Assert.Equal(-14f, Item(11).GetItemInfo().coordinate_x, 2);
    }
}
