/*
 * Takes one base item from dragging under yes/no (after setControlsScript), through confirm or
 * cancel and the server's add reply, to placement with a timer in OnItemPlaced. The call manager
 * and both timers are looked up on first use and then cached. An upgrade touches the server twice,
 * at the timer's start and at its end, and isupgradeItemFirstCall tells the two replies apart.
 * UTB_Constants.IsAnyDecisonPending stays set while the yes/no is open and is cleared by either
 * answer.
 */
using System;
using UnityEngine;

/// <summary>
/// Drives a placed item or tank of the player's base: placement with yes/no, drag effects, timers,
/// and the add, upgrade, inventory and rush calls with the server.
/// </summary>
public class UTB_ItemController : MonoBehaviour
{
  private UTB_ShowPlacementTimer PlacementTimer;
  private UTB_ItemTimerController Timercontroller;
  private UTB_ItemInfoBO ItemInfo;
  private UTB_ItemInfoStoreBO ItemStoreInfo;
  private UTB_ItemCallManager ItemCallManager;
  private UTB_PlacementControls Controls;
  /// <summary>
  /// Set by setControlsScript. It decides whether yes sends an inventory status update or buys a
  /// new item.
  /// </summary>
  private bool isFromInventory;
  public bool isMoving;
  /// <summary>
  /// True while a placement, upgrade or recovery timer runs. The upgrade and warehouse handlers
  /// toggle it, so its value decides what the next reply does.
  /// </summary>
  public bool IsItemUnderTimer;
  public bool IsItemUnderYesNo;
  public bool isClientSideUnit;
  public bool IsWareHouse;
  /// <summary>
  /// Not set to true in this class. The next upgrade reply clears it, whether that reply succeeds
  /// or fails.
  /// </summary>
  public bool isupgradeItemFirstCall;
  public GameObject ItemModel;
  public GameObject Corner;
  /// <summary>
  /// Height the item is snapped to in OnItemPlaced, whatever y the drag left.
  /// </summary>
  public float Unit_Y_Value;
  public bool IsUnitPlaceable = true;
  /// <summary>
  /// x, y and z of the last spot the item legally stood on. EnableCorner(false) moves an
  /// unplaceable item back to x and z; y is only recorded.
  /// </summary>
  private float[] LastValidXYZ = new float[3];

  public UTB_ItemInfoBO GetItemInfo()
  {
    return this.ItemInfo;
  }

  public void SetItemInfo(UTB_ItemInfoBO info)
  {
    this.ItemInfo = info;
  }

  public UTB_ItemInfoStoreBO GetItemStoreInfo()
  {
    return this.ItemStoreInfo;
  }

  public UTB_ItemCallManager GetItemCallManager()
  {
    if (this.ItemCallManager == null)
      this.ItemCallManager = this.GetComponent<UTB_ItemCallManager>();
    // Hosts made in code (inventory purchases, warehouse upgrades) carry no call manager yet.
    if (this.ItemCallManager == null)
      this.ItemCallManager = this.gameObject.AddComponent<UTB_ItemCallManager>();
    return this.ItemCallManager;
  }

  public UTB_ShowPlacementTimer getCurrentTimer()
  {
    // The first lookup searches this object and its children. A null result is searched again on
    // the next call.
    if (this.PlacementTimer == null)
      this.PlacementTimer = this.GetComponentInChildren<UTB_ShowPlacementTimer>();
    return this.PlacementTimer;
  }

  public UTB_ItemTimerController getItemTimer()
  {
    if (this.Timercontroller == null)
      this.Timercontroller = this.GetComponentInChildren<UTB_ItemTimerController>();
    return this.Timercontroller;
  }

  /// <summary>
  /// Hands the full time to the child UTB_ItemTimerController. That timer is separate from the
  /// placement timer that OnItemPlaced and the upgrade code drive.
  /// </summary>
  public void setTimer(float time, Action upgradedCallBack)
  {
    this.getItemTimer().startTimer(time, upgradedCallBack);
  }

  public bool GetItemTimerState()
  {
    return this.IsItemUnderTimer;
  }

  public void OnItemPlaced(UTB_ItemInfoBO info)
  {
    this.SetItemInfo(info);
    // Only the height changes here; x and z stay where the drag left them, while LastValidXYZ
    // takes all three from info.
    Vector3 position = this.transform.position;
    position.y = this.Unit_Y_Value;
    this.transform.position = position;
    this.LastValidXYZ[0] = info.coordinate_x;
    this.LastValidXYZ[1] = info.coordinate_y;
    this.LastValidXYZ[2] = info.coordinate_z;
    // A positive remaining_time resumes the running timer; timer_type picks its finish handler.
    this.IsItemUnderTimer = info.remaining_time > 0;
    // With no time left the flag is already false and no timer starts.
    if (info.remaining_time <= 0)
      return;
    // Recovery reuses the placement handler, so both only clear the timer, while upgrade sends the
    // finish call. Any other timer_type leaves IsItemUnderTimer true with no timer shown.
    if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Placement)
      this.getCurrentTimer().SetTime(info.remaining_time, this.OnPlacementTimeFinished);
    else if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Upgrade)
      this.getCurrentTimer().SetTime(info.remaining_time, this.OnUpgradeTimeFinished);
    else if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Recovery)
      this.getCurrentTimer().SetTime(info.remaining_time, this.OnPlacementTimeFinished);
  }

  public void setControlsScript(UTB_PlacementControls controls, bool fromInventory)
  {
    this.Controls = controls;
    this.isFromInventory = fromInventory;
    this.ItemStoreInfo = controls.storeInfo;
    // While under yes/no, OnItemTapped opens no popup and OnItemCorrectlyPlaced syncs nothing.
    this.IsItemUnderYesNo = true;
    this.isMoving = true;
    UTB_Constants.IsAnyDecisonPending = true;
    UTB_TouchController3D touch = FindObjectOfType<UTB_TouchController3D>();
    // Only an inventory item registers with the touch controller, and only when one is in the
    // scene.
    if (fromInventory && touch != null)
      touch.updateLastItemInInventoryCase(this);
    this.EnableCorner(true);
  }

  // Yes of the placement controls: a store item is bought, an inventory tank goes on the map.
  public void OnPlacementConfirmed()
  {
    // On an unplaceable spot, yes is ignored: the controls stay and the decision stays pending.
    if (!this.IsUnitPlaceable)
      return;
    this.IsItemUnderYesNo = false;
    this.isMoving = false;
    UTB_Constants.IsAnyDecisonPending = false;
    Destroy(this.Controls.gameObject);
    this.EnableCorner(false);
    Vector3 pos = this.transform.position;
    if (this.isFromInventory)
    {
      // The inventory item's own info is edited in place before it is sent, so the request carries
      // the new position and is_on_map 1.
      this.GetItemInfo().is_on_map = 1;
      this.GetItemInfo().coordinate_x = pos.x;
      this.GetItemInfo().coordinate_z = pos.z;
      this.GetItemCallManager().UpdateItemInventoryStatus(this.GetItemCallManager().GetInventoryReqBO(this.GetItemInfo()), this.OnInventoryResponse);
      UTB_InventoryManager.RemoveIItemFromInventory(this.GetItemInfo());
      UTB_InventoryManager.SetCurrentTanksOnMapCount(UTB_InventoryManager.GetCurrentTanksOnMapCount() + 1);
      // The tank is spawned afresh, taking over a timer still running on its warehouse model.
      UTB_PlayerController.getBaseController().getPlacementManager().InstantiatInventoryToMapItem(this.GetItemInfo());
      Destroy(this.gameObject);
      return;
    }
    // A new item sends a fresh info holding only x, z and is_on_map.
    UTB_ItemInfoBO position = new UTB_ItemInfoBO();
    position.coordinate_x = pos.x;
    position.coordinate_z = pos.z;
    position.is_on_map = 1;
    UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();
    // Cash is taken before the server answers and is given back in OnAddItemResponse on failure.
    // For example, 5000 cash with a placement_cost of 1200 shows 3800 until the reply.
    player.current_cash = player.current_cash - this.ItemStoreInfo.placement_cost;
    UTB_PlayerController.getHud().UpdateCash(player.current_cash, player.max_cash);
    this.GetItemCallManager().AddItemCall(this.GetItemCallManager().getAddItemData(true, (int) UTB_Constants.ItemPlacementMode.BASE, this.ItemStoreInfo, position), this.OnAddItemResponse);
  }

  // No of the placement controls: the new item leaves the map.
  public void OnPlacementCancelled()
  {
    // Cash is only taken on yes, so nothing is refunded here.
    UTB_Constants.IsAnyDecisonPending = false;
    Destroy(this.gameObject);
  }

  private void OnAddItemResponse(bool success, string message, UTB_ItemInfoBO item)
  {
    if (!success)
    {
      // Refunds exactly the cost taken on yes and removes the unplaced item.
      UTB_PlayerInfoBO player = UTB_PlayerController.getPlayerInfo();
      player.current_cash = player.current_cash + this.ItemStoreInfo.placement_cost;
      UTB_PlayerController.getHud().UpdateCash(player.current_cash, player.max_cash);
      Destroy(this.gameObject);
      return;
    }
    // Once the server holds the item it is no longer client-side, so later drags reach the sync
    // queue.
    this.isClientSideUnit = false;
    UTB_PlayerController.AddUserItemInList(item);
    // This raises the tank count only for a bought tank. Inventory placements raise it in
    // OnPlacementConfirmed and FromInventoryPlaced.
    if (item.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
      UTB_InventoryManager.SetCurrentTanksOnMapCount(UTB_InventoryManager.GetCurrentTanksOnMapCount() + 1);
    // The server's item, with its timer fields, replaces the info this object had.
    this.OnItemPlaced(item);
    FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionStart);
  }

  private void OnInventoryResponse(bool success, string message)
  {
  }

  public void FromInventoryPlaced(UTB_ItemInfoBO toMap, UTB_ItemInfoBO position)
  {
    toMap.coordinate_x = position.coordinate_x;
    toMap.coordinate_y = position.coordinate_y;
    toMap.coordinate_z = position.coordinate_z;
    toMap.is_on_map = 1;
    // worldPositionStays is true, so moving under Units keeps the item where it stands.
    this.transform.SetParent(GameObject.Find("Units").transform, true);
    UTB_InventoryManager.SetCurrentTanksOnMapCount(UTB_InventoryManager.GetCurrentTanksOnMapCount() + 1);
    this.OnItemPlaced(toMap);
  }

  // Place With: this map tank goes to the inventory and the chosen inventory tank takes its place.
  public void FromMapToInventoryReplaced(UTB_ItemInfoBO toMap)
  {
    UTB_ItemInfoBO mapItem = this.GetItemInfo();
    // Both flags flip before the single request, which carries the incoming and the outgoing tank
    // together.
    mapItem.is_on_map = 0;
    toMap.is_on_map = 1;
    this.GetItemCallManager().UpdateItemInventoryStatus(this.GetItemCallManager().GetInventoryReqBO(toMap, mapItem), this.OnInventoryResponse);
    UTB_InventoryManager.RemoveIItemFromInventory(toMap);
    UTB_InventoryManager.AddIItemToInventory(mapItem);
    UTB_InventoryManager.SetCurrentTanksOnMapCount(UTB_InventoryManager.GetCurrentTanksOnMapCount() - 1);
    UTB_PlayerController.getBaseController().getPlacementManager().RePlaceInventoryItem(toMap, this);
    Destroy(this.gameObject);
  }

  // Warehouse purchase: the tank is bought into the inventory; this host object goes afterwards.
  public void OnItemCreatedForInventory(UTB_ItemInfoStoreBO info, Action<bool, string> OnBuyResponse)
  {
    // A new, unfilled UTB_ItemInfoBO is passed as the position, because the tank goes to the
    // inventory and not onto the map.
    UTB_ItemInfoBO position = new UTB_ItemInfoBO();
    this.GetItemCallManager().AddItemCall(this.GetItemCallManager().getAddItemData(true, (int) UTB_Constants.ItemPlacementMode.BASE, info, position), (success, message, item) =>
    {
      if (success)
        UTB_PlayerController.AddUserItemInList(item);
      OnBuyResponse(success, message);
      // The host is destroyed on success and on failure alike, after OnBuyResponse has run.
      Destroy(this.gameObject);
    });
  }

  public void OnItemTapped()
  {
    // The corner shows on every tap, even when the popup stays closed because the item is under
    // yes/no or has no info yet.
    this.EnableCorner(true);
    if (this.IsItemUnderYesNo || this.ItemInfo == null)
      return;
    FindObjectOfType<UTB_ItemPopup>().OpenDialog(this.gameObject);
  }

  public void OnItemCorrectlyPlaced(Vector3 pos)
  {
    // Dragging ends whether or not the spot is valid.
    this.isMoving = false;
    if (this.IsUnitPlaceable)
    {
      // Only x and z are recorded; y keeps the value from OnItemPlaced.
      this.LastValidXYZ[0] = pos.x;
      this.LastValidXYZ[2] = pos.z;
      // Items not yet on the server keep the position until the placement is confirmed.
      if (this.ItemInfo == null || this.isClientSideUnit || this.IsItemUnderYesNo)
        return;
      // Only placed server items get here, and their info carries the new x and z into the sync
      // queue.
      this.ItemInfo.coordinate_x = pos.x;
      this.ItemInfo.coordinate_z = pos.z;
      UTB_SyncManager.AddItemInfoInSync(this, this.ItemInfo);
    }
    else
      this.UIEffectOnNotPlaceable();
  }

  public void OnUpgradeItemResponse(bool success, string message, UTB_ItemInfoBO item)
  {
    if (success)
    {
      // The start reply was applied when the call was sent; the finish reply ends the timer.
      if (this.isupgradeItemFirstCall)
        this.isupgradeItemFirstCall = false;
      else
        this.UpgradeItemSuccess(item);
      // A success with an item also refreshes the player's item list; a null item skips that.
      if (item != null)
        UTB_PlayerController.UpdateUserItemList(item);
    }
    else if (this.isupgradeItemFirstCall)
    {
      // A failed start call stops the timer started for it and clears the upgrade type. A failed
      // finish call changes nothing.
      this.isupgradeItemFirstCall = false;
      this.IsItemUnderTimer = false;
      this.GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.None;
      this.getCurrentTimer().FinishTimer();
    }
  }

  // Toggles: with no timer running this starts the upgrade timer; with one running it takes the
  // upgraded info.
  public void UpgradeItemSuccess(UTB_ItemInfoBO item)
  {
    // For example, the start reply finds no timer and runs upgrade_time on the placement timer
    // with OnUpgradeTimeFinished. When the finish reply then succeeds, the second pass plays the
    // end sound, clears the flag and takes the new item.
    if (!this.IsItemUnderTimer)
    {
      this.IsItemUnderTimer = true;
      this.GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.Upgrade;
      this.getCurrentTimer().SetTime(this.GetItemInfo().upgrade_time, this.OnUpgradeTimeFinished);
      FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionStart);
    }
    else
    {
      FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionEnd);
      this.IsItemUnderTimer = false;
      // A null item keeps the old info.
      if (item != null)
        this.SetItemInfo(item);
    }
  }

  public void OnUpgradeTimeFinished()
  {
    // Only the text is cleared; IsItemUnderTimer stays true until the finish reply toggles it off.
    this.getCurrentTimer().timer.text = string.Empty;
    this.GetItemCallManager().UpgradeItemCall(this.GetItemCallManager().getUpgradeItemData(true, this.GetItemInfo()), this.OnUpgradeItemResponse);
  }

  public void OnPlacementTimeFinished()
  {
    this.getCurrentTimer().timer.text = string.Empty;
    this.IsItemUnderTimer = false;
    // remaining_time is zeroed so this info no longer restarts a timer in OnItemPlaced.
    this.GetItemInfo().remaining_time = 0;
  }

  public void OnRushItemResponse(bool success, string message, UTB_ItemInfoBO item)
  {
    // A failed rush keeps the item under its timer; a successful one ends it.
    if (success)
      this.RushSuccess(item);
    else
      this.IsItemUnderTimer = true;
  }

  public void RushSuccess(UTB_ItemInfoBO item)
  {
    if (item != null)
      this.SetItemInfo(item);
    // FinishTimer runs even when no item came back, so a successful rush stops the timer in every
    // case.
    this.getCurrentTimer().FinishTimer();
    this.IsItemUnderTimer = false;
  }

  public void rushResponseFromWareHouse(UTB_ItemInfoBO item)
  {
    this.RushSuccess(item);
  }

  // The warehouse runs the upgrade of a tank that also stands on the map: null cancels the timer,
  // the first item starts it, the next one ends it.
  public void UpgradeTimerFromWareHouse(UTB_ItemInfoBO item)
  {
    if (item == null)
    {
      this.IsItemUnderTimer = false;
      this.GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.None;
      this.getCurrentTimer().FinishTimer();
    }
    else if (!this.IsItemUnderTimer)
    {
      this.IsItemUnderTimer = true;
      this.GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.Upgrade;
      // When this timer ends it only clears the text. IsItemUnderTimer stays true until the
      // warehouse's next item ends it through RushSuccess.
      this.getCurrentTimer().SetTime(this.GetItemInfo().upgrade_time, this.OnWareHouseTimeFinished);
    }
    else
      this.RushSuccess(item);
  }

  private void OnWareHouseTimeFinished()
  {
    this.getCurrentTimer().timer.text = string.Empty;
  }

  public void OnTankUpgradeFromWarehouse(bool isTimerFinished, Action<bool, string, UTB_ItemInfoBO> callback)
  {
    // The reply goes only to the caller's callback; nothing on this object changes here.
    this.GetItemCallManager().UpgradeItemCall(this.GetItemCallManager().getUpgradeItemData(isTimerFinished, this.GetItemInfo()), callback);
  }

  public void UIEffectOnFinish()
  {
    // Without a Renderer on modelbase, the conflict base is left as it is.
    if (this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>() == null)
      return;
    this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.SetActive(false);
  }

  public void UIEffectOnNotPlaceable()
  {
    if (this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>() != null)
    {
      this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.SetActive(true);
      // The base takes UTB_ItemConflict's red. The corner shows even when there is no renderer.
      this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>().material.color = this.ItemModel.GetComponent<UTB_ItemConflict>().Red;
    }
    this.EnableCorner(true);
  }

  public void UIEffectOnPlaceable()
  {
    // isMoving is set on every call, whether the spot is placeable or not.
    this.isMoving = true;
    if (this.IsUnitPlaceable)
    {
      if (this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>() != null)
      {
        this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.SetActive(true);
        this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>().material.color = this.ItemModel.GetComponent<UTB_ItemConflict>().Green;
      }
      this.EnableCorner(true);
    }
    else
      this.UIEffectOnNotPlaceable();
  }

  public void EnableCorner(bool enable)
  {
    if (this.Corner == null)
      return;
    this.Corner.SetActive(enable);
    // Hiding the corner also hides the conflict base.
    if (!enable)
      this.UIEffectOnFinish();
    // Closing on an unplaceable spot snaps the item back to its last valid position.
    if (enable || this.IsUnitPlaceable)
      return;
    // For example, dropped on an unplaceable spot after last standing at x 4, z 7, the item jumps
    // back to x 4, z 7 at its current height. Its info follows, and IsUnitPlaceable resets to
    // true.
    this.transform.position = new Vector3(this.LastValidXYZ[0], this.transform.position.y, this.LastValidXYZ[2]);
    if (this.ItemInfo != null)
    {
      this.ItemInfo.coordinate_x = this.LastValidXYZ[0];
      this.ItemInfo.coordinate_z = this.LastValidXYZ[2];
    }
    this.IsUnitPlaceable = true;
  }
}
