using System.Collections.Generic;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Host;
using Xunit;
using Object = UnityEngine.Object;

// The warehouse view of the "Menu" scene, reached from the start's login against the server stand-in.
public class WarehouseTests
{
    /// <summary>
    /// These are static, so until they are set again they still hold the objects of the previous
    /// test's disposed World.
    /// </summary>
    static UTB_MainHud hud;
    static UTB_WareHousetanks wh;

    // Logs in from the first scene, waits for the menu and opens the warehouse as its button does.
    static void OpenWarehouse()
    {
        hud = World.StartGame();
        // Half a second lets the menu build before the warehouse is looked up. The step after
        // EnableWHHud shows the first tank.
        Engine.Run(0.5f);
        wh = Object.FindObjectOfType<UTB_WareHousetanks>();
        hud.EnableWHHud();
        Engine.Step(0.1f);
    }

    static JObject Item(World w, int id)
    {
        return w.Server.Data.Item(id);
    }

    static string Message()
    {
        // Null while no message box is open, so a test can assert that none appeared.
        return hud.DialogController.MessageBox.activeSelf ? hud.DialogController.MessageText.text : null;
    }

    static UTB_ItemInfoBO Owned(int id)
    {
        // The client's warehouse entry for this item id, or null if there is none.
        return UTB_PlayerController.GetUserWHTanksList().Find(i => i.item_id == id);
    }

    [Fact]
    public void MarketBrowsesAndBuysATank()
    {
        using var w = new World(withServer: true);
        // Without items 11 and 12 the light tank's market count starts at 0 / 3. After one
        // purchase the server holds 3 items, so two other seeded items remain.
        w.Server.Data.Items.Remove(Item(w, 11));
        w.Server.Data.Items.Remove(Item(w, 12));
        OpenWarehouse();
        wh.OnMarketPressed();
        Assert.Equal("LIGHT TANK", wh.TankName.text);
        Assert.Equal("0 / 3", wh.CountValue.text);
        Assert.Equal("10", wh.Attackvalue.text);
        Assert.Equal("1000", wh.BuyValue.text);
        Assert.Equal(Color.white, wh.BuyValue.color);
        Assert.True(wh.buyButton.activeSelf);

        // The buy sound gets a 5 s clip so it is still playing when checked.
        Object.FindObjectOfType<UTB_SoundManager>().tankBuyStart.clip.length = 5f;
        wh.OnBuyButtonPressed();
        // The price is taken from cash at once, 2500 - 1000 = 1500, before the server answers. The
        // owned count of meta id 101 reaches 1 only after the reply.
        Assert.Equal(1500, UTB_PlayerController.getPlayerInfo().current_cash);
        Assert.True(World.RunUntil(() => UTB_PlayerController.GetUserItemCountFromItemMetaId(101) == 1));
        Assert.Equal(3, w.Server.Data.Items.Count);
        Assert.True(Object.FindObjectOfType<UTB_SoundManager>().tankBuyStart.isPlaying);

        // The reopened market reads 1 / 3 and hides the buy button. Next shows the medium tank at
        // 0 / 2 with its price in red.
        wh.OnMarketPressed();
        Assert.Equal("1 / 3", wh.CountValue.text);
        Assert.False(wh.buyButton.activeSelf);
        wh.OnNextPressed();
        Assert.Equal("MEDIUM TANK", wh.TankName.text);
        Assert.Equal("0 / 2", wh.CountValue.text);
        Assert.Equal(Color.red, wh.BuyValue.color);
    }

    [Fact]
    public void MarketRefusalsShowTheirMessages()
    {
        using var w = new World(withServer: true);
        w.Server.Data.Items.Remove(Item(w, 12));
        // Store item 102 is made to need HQ level 2, so its buy button shows disabled and a press
        // gives the HQ message.
        w.Server.Data.StoreItem(102)["unlock_at_hq_level"] = 2;
        OpenWarehouse();
        wh.OnMarketPressed();
        wh.OnNextPressed();
        Assert.True(wh.BuyButtonDisable.activeSelf);
        wh.OnBuyButtonPressed();
        Assert.Equal("To buy this item, You need to upgrade your HeadQuarter to level 2", Message());

        UTB_PlayerController.getPlayerInfo().hq_level = 2;
        // With the level met, a max-count list that names only 101 leaves the next tank without a
        // max count, and the buy press reports that instead.
        UTB_PlayerController.SetStoreItemsMaxCountList(new List<UTB_ItemsMaxCountBO> { new UTB_ItemsMaxCountBO { unit_id = 101, unit_max_count = 3 } });
        wh.OnBuyButtonPressed();
        Assert.Equal("Unfortunately max count for this tank is not correctly setup", Message());

        // With 100 cash and the message closed, a press opens no message, sends no add call within
        // 1 s and leaves the cash at 100.
        UTB_PlayerController.getPlayerInfo().current_cash = 100;
        hud.DialogController.OnMsgOkPressed();
        wh.OnBuyButtonPressed();
        Assert.Null(Message());
        Engine.Run(1f);
        Assert.DoesNotContain(w.Server.Calls, c => c.Action.Contains("add"));
        Assert.Equal(100, UTB_PlayerController.getPlayerInfo().current_cash);
    }

    [Fact]
    public void CollectionUpgradesATankThroughItsTimer()
    {
        using var w = new World(withServer: true);
        // Item 12 is put on the map at z -8, so it has a map copy as well as its warehouse model.
        Item(w, 12)["is_on_map"] = 1;
        Item(w, 12)["coordinate_z"] = -8;
        OpenWarehouse();
        Assert.Equal("LIGHT TANK", wh.TankName.text);
        Assert.Equal("LEVEL 1", wh.TankLevel.text);
        // Level 1 light tank shows its next-level gains, +4 attack and +40 armor. The medium tank
        // shows +7, a 900 cost and ten minutes.
        Assert.Equal("+ 4", wh.AttackvalueNext.text);
        Assert.Equal("+ 40", wh.ArmorValueNext.text);
        wh.OnNextPressed();
        Assert.Equal("MEDIUM TANK", wh.TankName.text);
        Assert.Equal("+ 7", wh.AttackvalueNext.text);
        Assert.Equal("900", wh.upgradeValue.text);
        Assert.Equal("Time: 00:10:00", wh.upgradeTime.text);

        wh.OnUpgradeClick();
        // The 900 is paid at once: 2500 - 900 = 1600.
        Assert.Equal(1600, UTB_PlayerController.getPlayerInfo().current_cash);
        Assert.True(wh.UpgradingButton.activeSelf);
        Assert.False(wh.UpgradeButton.activeSelf);
        UTB_ItemController onMap = MapCopy(12);
        // The tank's map copy goes under the timer too.
        Assert.True(onMap.IsItemUnderTimer);
        Assert.True(World.RunUntil(() => wh.RushButton.activeSelf));
        // The rush button appears once the upgrade is under way, priced at 10.
        Assert.Equal("10", wh.RushValue.text);

        // The ten-minute timer ends within 620 s of half-second steps. Level 2 then shows on the
        // server, in the client list and on the map copy.
        Assert.True(World.RunUntil(() => wh.TankLevel.text == "LEVEL 2", 620f, 0.5f));
        Assert.Equal(2, (int)Item(w, 12)["current_upgrade_level"]);
        Assert.Equal(2, Owned(12).current_upgrade_level);
        Assert.Equal(2, onMap.GetItemInfo().current_upgrade_level);
        Assert.False(wh.UpgradingButton.activeSelf);
    }

    [Fact]
    public void AStoredTankUpgradesAndRushes()
    {
        using var w = new World(withServer: true);
        OpenWarehouse();
        wh.OnNextPressed();
        Assert.Equal("MEDIUM TANK", wh.TankName.text);
        wh.OnUpgradeClick();
        Assert.True(wh.UpgradingButton.activeSelf);
        Assert.True(World.RunUntil(() => wh.RushButton.activeSelf));
        // Rushing ends the timer early. The inventory list carries level 2 as well.
        wh.OnRushPressed();
        Assert.True(World.RunUntil(() => wh.TankLevel.text == "LEVEL 2"));
        Assert.Equal(2, (int)Item(w, 12)["current_upgrade_level"]);
        Assert.Equal(2, UTB_InventoryManager.GetInventoryList().Find(i => i.item_id == 12).current_upgrade_level);
    }

    static UTB_ItemController MapCopy(int id)
    {
        foreach (GameObject unit in GameObject.FindGameObjectsWithTag("units"))
        {
            // Units are tagged on a child object, so the controller comes from its parents.
            // Warehouse models and controllers without info are skipped.
            UTB_ItemController item = unit.GetComponentInParent<UTB_ItemController>();
            if (!item.IsWareHouse && item.GetItemInfo() != null && item.GetItemInfo().item_id == id)
            {
                return item;
            }
        }
        return null;
    }

    [Fact]
    public void RushEndsTheTimerForGemsOrOpensTheShop()
    {
        using var w = new World(withServer: true);
        // Timer type 2 with 600 s left starts item 11 mid-upgrade, with the rush priced at 10.
        Item(w, 11)["timer_type"] = 2;
        Item(w, 11)["remaining_time"] = 600;
        OpenWarehouse();
        Assert.True(wh.UpgradingButton.activeSelf);
        Assert.Equal("10", wh.RushValue.text);

        // With 5 gems the rush is refused with "Not Enough Gems" and the in-app dialog opens.
        UTB_PlayerController.getPlayerInfo().gems = 5;
        wh.OnRushPressed();
        Assert.Equal("Not Enough Gems", Message());
        Assert.True(hud.InAppDialog.gameObject.activeSelf);

        UTB_PlayerController.getPlayerInfo().gems = 50;
        // With 50 gems the rush completes at level 2, and the server's gems end at 40.
        wh.OnRushPressed();
        Assert.True(World.RunUntil(() => !wh.UpgradingButton.activeSelf));
        Assert.Equal("LEVEL 2", wh.TankLevel.text);
        Assert.Equal(2, (int)Item(w, 11)["current_upgrade_level"]);
        Assert.Equal(40, (int)w.Server.Data.Player["gems"]);
    }

    [Fact]
    public void AnotherTanksTimerLeavesTheShownTankAloneAndEndsOnItsOwnTank()
    {
        using var w = new World(withServer: true);
        // Item 12 starts with a 3 s upgrade while item 11 is shown. The timer's end updates item
        // 12 only and opens no message. The light tank on screen keeps its level and upgrade
        // button until Next brings up item 12 at level 2.
        Item(w, 12)["timer_type"] = 2;
        Item(w, 12)["remaining_time"] = 3;
        OpenWarehouse();
        Assert.Equal("LIGHT TANK", wh.TankName.text);
        Assert.True(wh.UpgradeButton.activeSelf);

        Assert.True(World.RunUntil(() => Owned(12).current_upgrade_level == 2, 10f));
        Assert.Equal(2, (int)Item(w, 12)["current_upgrade_level"]);
        Assert.Null(Message());
        Assert.Equal("LIGHT TANK", wh.TankName.text);
        Assert.Equal("LEVEL 1", wh.TankLevel.text);
        Assert.True(wh.UpgradeButton.activeSelf);
        wh.OnNextPressed();
        Assert.Equal("LEVEL 2", wh.TankLevel.text);
        Assert.False(wh.UpgradingButton.activeSelf);
    }

    [Fact]
    public void TheEndOfARepairBringsTheUpgradeButtonBack()
    {
        using var w = new World(withServer: true);
        // Timer type 3 with 3 s left shows the repairing button in place of the upgrade button.
        Item(w, 11)["timer_type"] = 3;
        Item(w, 11)["remaining_time"] = 3;
        OpenWarehouse();
        // The 5 s clip keeps the end sound playing when checked.
        Object.FindObjectOfType<UTB_SoundManager>().TankRepairEnd.clip.length = 5f;
        Assert.True(wh.RepairingButton.activeSelf);
        Assert.False(wh.UpgradeButton.activeSelf);
        Assert.True(World.RunUntil(() => wh.UpgradeButton.activeSelf, 5f));
        Assert.False(wh.RepairingButton.activeSelf);
        // Once the repair ends, the upgrade button is back with five minutes shown, and an upgrade
        // can start at once from level 1.
        Assert.Equal("Time: 00:05:00", wh.upgradeTime.text);
        Assert.True(Object.FindObjectOfType<UTB_SoundManager>().TankRepairEnd.isPlaying);

        wh.OnUpgradeClick();
        Assert.Equal("LEVEL 1", wh.TankLevel.text);
        Assert.True(wh.UpgradingButton.activeSelf);
    }

    [Fact]
    public void ATankOpenedFromTheMapIsTheOneShown()
    {
        using var w = new World(withServer: true);
        // Item 15 is another meta 101 tank, at level 2, placed on the map, so the warehouse holds
        // two models of that kind.
        w.Server.Data.Items.Add(new JObject { ["item_id"] = 15, ["store_meta_id"] = 101, ["current_upgrade_level"] = 2, ["hq_id"] = 1, ["coordinate_x"] = -6, ["coordinate_y"] = 0, ["coordinate_z"] = -4, ["is_on_map"] = 1, ["timer_type"] = 0, ["remaining_time"] = 0, ["is_destroy"] = 0 });
        hud = World.StartGame();
        Engine.Run(0.5f);
        wh = Object.FindObjectOfType<UTB_WareHousetanks>();
        // Opening from item 11's map copy shows item 11 at level 1 in the front spot and puts item
        // 15 in the side spot.
        hud.OpenWarehouseDialog(MapCopy(11).gameObject);
        Assert.Equal("LIGHT TANK", wh.TankName.text);
        Assert.Equal("LEVEL 1", wh.TankLevel.text);
        Assert.Equal(wh.FrontTransform.position, Model(11).transform.position);
        Assert.Equal(wh.SideTransform.position, Model(15).transform.position);
    }

    // The warehouse's model of an owned tank.
    static UTB_ItemController Model(int id)
    {
        return System.Array.Find(Object.FindObjectsOfType<UTB_ItemController>(), item => item.IsWareHouse && item.GetItemInfo().item_id == id);
    }

    [Fact]
    public void ATankAtMaxLevelShowsNoUpgrade()
    {
        using var w = new World(withServer: true);
        // At level 2 the medium tank shows no next attack, upgrade button or rush button.
        Item(w, 12)["current_upgrade_level"] = 2;
        OpenWarehouse();
        wh.OnNextPressed();
        Assert.Equal("LEVEL 2", wh.TankLevel.text);
        Assert.False(wh.AttackNext.activeSelf);
        Assert.False(wh.UpgradeButton.activeSelf);
        Assert.False(wh.RushButton.activeSelf);
    }

    [Fact]
    public void EquipReachesThePlayerOnceTheSyncAnswers()
    {
        using var w = new World(withServer: true);
        OpenWarehouse();
        // The light tank starts equipped. Equipping the medium one swaps the buttons at once, but
        // the player's equipped id stays 11 until the sync answers, then reads 12 on client and
        // server.
        Assert.True(wh.EuquipedButton.activeSelf);
        wh.OnNextPressed();
        Assert.True(wh.EuquipButton.activeSelf);
        wh.OnEquipPressed();
        Assert.True(wh.EuquipedButton.activeSelf);
        Assert.Equal(11, UTB_PlayerController.getPlayerInfo().player_equiped_tank_id);
        Assert.True(World.RunUntil(() => UTB_PlayerController.getPlayerInfo().player_equiped_tank_id == 12));
        Assert.Equal(12, (int)w.Server.Data.Player["player_equiped_tank_id"]);
    }

    [Fact]
    public void TutorialGuidesThroughTheWarehouseAndRecordsStepOne()
    {
        using var w = new World(withServer: true);
        // An uncompleted tutorial starts the warehouse tutorial. Its text types out over time,
        // under five characters at first and ending in "...!" when done.
        w.Server.Data.Player["is_tutorial_completed"] = 0;
        World.StartGame();
        UTB_ToturialWareHouse tutorial = Object.FindObjectOfType<UTB_ToturialWareHouse>();
        Assert.True(World.RunUntil(() => tutorial.showText.text.Length > 0));
        Assert.True(tutorial.showText.text.Length < 5);
        Assert.True(World.RunUntil(() => tutorial.showText.text.EndsWith("...!")));
        Assert.True(tutorial.Assistant.activeSelf);

        // Next hides the assistant and shows the first-time warehouse panel. Opening the warehouse
        // then shows the lower block.
        tutorial.OnNextPressed();
        Assert.False(tutorial.Assistant.activeSelf);
        Assert.True(tutorial.WareHouseFirstTime.activeSelf);
        hud = Object.FindObjectOfType<UTB_MainHud>();
        wh = Object.FindObjectOfType<UTB_WareHousetanks>();
        hud.EnableWHHud();
        Assert.True(tutorial.DownBlock.activeSelf);
        Engine.Run(1.2f);
        // Within 1.2 s the hand reaches local (-275, -134).
        Assert.True(Vector3.Distance(new Vector3(-275f, -134f, 0f), tutorial.handAnim.transform.localPosition) < 0.01f);

        tutorial.callAssistant2();
        Assert.True(World.RunUntil(() => tutorial.showText2.text.StartsWith("You Can Upgrade") && tutorial.showText2.text.EndsWith("!!")));
        // After the second assistant's text, Next shows the back-button hand and hides the moving
        // hand.
        tutorial.OnNextAssistant2();
        Assert.True(tutorial.WHbackHand.activeSelf);
        Assert.False(tutorial.handAnim.activeSelf);

        // Going back blocks the warehouse and missions and sets Tutorial_Num to 1. The server then
        // records step 1 while the hand shows again.
        wh.OnBackPressed();
        Assert.True(tutorial.wareHouseBlock.activeSelf);
        Assert.True(tutorial.MissionBlock.activeSelf);
        Assert.Equal(1, UTB_Constants.Tutorial_Num);
        Assert.True(World.RunUntil(() => (int)w.Server.Data.Player["is_tutorial_completed"] == 1 && tutorial.handAnim.activeSelf));
    }
}
