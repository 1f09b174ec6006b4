/*
 * Drives a player's headquarters object: it keeps the HQ's data record, picks which level model
 * and tower extras are shown, and runs timers found on this object or its children. OnHQPlaced is
 * the entry point. It stores the record, saves the last valid position, starts the repeating cash
 * timer and resumes any countdown still running. Taps collect accrued cash and open the HQ popup.
 * Moves are confirmed by OnItemCorrectlyPlaced and undone by EnableCorner(false) when the spot is
 * not placeable. An upgrade finishes through OnUpgradeTimeFinished, the upgrade request and
 * OnUpgradeHQResponse, with isHqPreUpgradeCall telling the reply which step it answers.
 */
using System;
using UnityEngine;

public class UTB_HQController : MonoBehaviour
{
  private UTB_ShowPlacementTimer PlacementTimer;
  private UTB_ItemTimerController Timercontroller;
  private UTB_HQInfoBO HQInfo;
  private UTB_HQManager HQCallManager;
  private UTB_GenerateHQCashTimer CashTimer;
  public bool isMoving;
  public bool IsItemUnderTimer;
  private bool isClientSideUnit;
  private bool isHqPreUpgradeCall;
  public GameObject ItemModel;
  public GameObject[] LevelModels;
  public GameObject Corner;
  public GameObject CashIcon;
  public GameObject TowerLight1;
  public GameObject TowerLight2;
  public GameObject Redar;
  public float Unit_Y_Value;
  public bool IsUnitPlaceable;
  /// <summary>
  /// Last confirmed position as x, y, z. EnableCorner(false) moves the HQ back here when a move
  /// ends on a spot that is not placeable, and only OnHQPlaced sets the y entry.
  /// </summary>
  private float[] LastValidXYZ;

  public UTB_HQController()
  {
    this.Unit_Y_Value = 1f;
    this.IsUnitPlaceable = true;
    this.LastValidXYZ = new float[3];
  }

  private void Start()
  {
  }

  private void Update()
  {
  }

  /// <summary>
  /// Finds the first matching component in this object or its children once and caches it.
  /// getPlacementTimer works the same way, and GetHQCashTimer and GetHQCallManager search only this
  /// object.
  /// </summary>
  public UTB_ItemTimerController getItemTimer()
  {
    if (this.Timercontroller == null)
      this.Timercontroller = this.GetComponentInChildren<UTB_ItemTimerController>();
    return this.Timercontroller;
  }

  /// <summary>
  /// Ends a move. On a placeable spot the new x and z go into both the record and LastValidXYZ, and
  /// y is left alone. The record is then queued for sync unless the unit is client-side.
  /// </summary>
  public void OnItemCorrectlyPlaced(Vector3 pos)
  {
    this.isMoving = false;
    if (this.IsUnitPlaceable)
    {
      this.GetHQInfo().coordinate_x = pos.x;
      this.GetHQInfo().coordinate_z = pos.z;
      this.LastValidXYZ[0] = pos.x;
      this.LastValidXYZ[2] = pos.z;
      if (this.isClientSideUnit)
        return;
      UTB_SyncManager.AddHQInfoInSyncBO(this, this.GetHQInfo());
    }
    else
      this.UIEffectOnNotPlaceable();
  }

  public void OnHQPlaced(UTB_HQInfoBO info)
  {
    this.SetHQInfo(info);
    this.SetHQYFactor();
    this.LastValidXYZ[0] = this.HQInfo.coordinate_x;
    this.LastValidXYZ[1] = this.HQInfo.coordinate_y;
    this.LastValidXYZ[2] = this.HQInfo.coordinate_z;
    this.CollectableCashIconSetup();
    // A zero interval in the record falls back to 3600 seconds, and the fallback is written back
    // into the record.
    if (info.cash_gain_timer == 0.0)
      info.cash_gain_timer = 3600f;
    this.GetHQCashTimer().startTimer(info.cash_gain_timer, this.CashCollectedHourly);
    // A positive remaining_time resumes the countdown named by timer_type. An unknown type still
    // sets IsItemUnderTimer but starts no countdown.
    if (this.GetHQInfo().remaining_time > 0)
    {
      this.IsItemUnderTimer = true;
      if (this.GetHQInfo().timer_type == (int)UTB_Constants.TIMER_TYPE.Placement)
        this.getPlacementTimer().SetTime(this.GetHQInfo().remaining_time, this.OnPlacementTimeFinished);
      else if (this.GetHQInfo().timer_type == (int)UTB_Constants.TIMER_TYPE.Upgrade)
        this.getPlacementTimer().SetTime(this.GetHQInfo().remaining_time, this.OnUpgradeTimeFinished);
      else if (this.GetHQInfo().timer_type == (int)UTB_Constants.TIMER_TYPE.Recovery)
        this.getPlacementTimer().SetTime(this.GetHQInfo().remaining_time, this.OnRecoveryTimeFinished);
    }
    else
      this.IsItemUnderTimer = false;
  }

  private void CollectableCashIconSetup()
  {
    if (this.GetHQInfo().collectable_cash > 0.0)
      this.CashIcon.SetActive(true);
    else
      this.CashIcon.SetActive(false);
  }

  private void CashCollectedHourly()
  {
    // Each tick adds a quarter of income_per_hour: with income_per_hour 400, 400 / 100 * 25 adds
    // 100.
    this.GetHQInfo().collectable_cash += this.GetHQInfo().income_per_hour / 100f * 25f;
    this.CollectableCashIconSetup();
  }

  /// <summary>
  /// Does nothing when nothing is collectable. Otherwise it credits the HUD, queues the same amount
  /// as a cash delta for sync, then zeroes the pile and hides the icon.
  /// </summary>
  public void OnCashCollectedByPlayer()
  {
    if (this.GetHQInfo().collectable_cash == 0.0)
      return;
    FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.CollectCash);
    // The amount is truncated to int for both the HUD and the sync delta, so 12.7 credits 12 while
    // all 12.7 is cleared below.
    UTB_PlayerController.getBaseController().getHud().AddAndUpdateCash((int) this.GetHQInfo().collectable_cash);
    UTB_SyncManager.SetCashDeltaInSync(this, (int) this.GetHQInfo().collectable_cash, 1);
    this.GetHQInfo().collectable_cash = 0.0f;
    this.CollectableCashIconSetup();
  }

  public void SetHQInfo(UTB_HQInfoBO info)
  {
    this.HQInfo = info;
    // What needs the HQ's level (store locks, item upgrades) reads the player's.
    UTB_PlayerController.getPlayerInfo().hq_level = info.current_upgrade_level;
    this.setModelAccordingToLevel(info.current_upgrade_level);
  }

  public UTB_HQInfoBO GetHQInfo()
  {
    return this.HQInfo;
  }

  public void setTimer(float time, Action upgradedCallBack)
  {
    this.getItemTimer().startTimer(time, upgradedCallBack);
  }

  public void OnUnitTapped()
  {
    // A tap while the cash icon shows collects the cash first.
    if (this.CashIcon.activeSelf)
      this.OnCashCollectedByPlayer();
    this.EnableCorner(true);
    this.UIEffectOnPlaceable();
    FindObjectOfType<UTB_HQPopup>().OpenDialog(this.gameObject);
  }

  public UTB_GenerateHQCashTimer GetHQCashTimer()
  {
    if (this.CashTimer == null)
      this.CashTimer = this.GetComponent<UTB_GenerateHQCashTimer>();
    return this.CashTimer;
  }

  private void SetHQYFactor()
  {
    Vector3 position = this.transform.position;
    position.y = this.Unit_Y_Value;
    this.transform.position = position;
  }

  public UTB_ShowPlacementTimer getPlacementTimer()
  {
    if (this.PlacementTimer == null)
      this.PlacementTimer = this.GetComponentInChildren<UTB_ShowPlacementTimer>();
    return this.PlacementTimer;
  }

  /// <summary>
  /// When isHqPreUpgradeCall is set, the reply answers the finish request from
  /// OnUpgradeTimeFinished, so only the returned record is applied. Otherwise it answers a new
  /// upgrade request and goes to UpgradeHqSuccess.
  /// </summary>
  public void OnUpgradeHQResponse(bool success, string message, UTB_HQInfoBO item)
  {
    if (success)
    {
      if (this.isHqPreUpgradeCall)
      {
        this.isHqPreUpgradeCall = false;
        if (item != null)
          this.SetHQInfo(item);
      }
      else
        this.UpgradeHqSuccess(item);
      if (item != null)
        UTB_GAController.DesignEvent("MyBase:HQ:Upgrade:" + item.hq_name);
    }
    // A refused finish call clears the flag too, so the next upgrade's reply starts its timer.
    else
      this.isHqPreUpgradeCall = false;
  }

  /// <summary>
  /// Toggles the upgrade state. When idle it marks the HQ busy and starts the countdown from
  /// upgrade_time. When already busy it plays the construction-end sound and clears the busy flag.
  /// </summary>
  private void UpgradeHqSuccess(UTB_HQInfoBO item)
  {
    if (!this.IsItemUnderTimer)
    {
      this.IsItemUnderTimer = true;
      this.GetHQInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.Upgrade;
      this.getPlacementTimer().SetTime(this.GetHQInfo().upgrade_time, this.OnUpgradeTimeFinished);
      FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionStart);
    }
    else
    {
      FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TowerConstrucionEnd);
      this.IsItemUnderTimer = false;
    }
  }

  /// <summary>
  /// Calls UpgradeHqSuccess while the busy flag is still set, so the ending branch runs. The flag
  /// is raised last, which sends the server's reply to the record-only branch of
  /// OnUpgradeHQResponse.
  /// </summary>
  public void OnUpgradeTimeFinished()
  {
    this.getPlacementTimer().timer.text = string.Empty;
    this.GetHQCallManager().UpgradeItemCall(this.GetHQCallManager().getUpgradeHQData(true, this.GetHQInfo()), this.OnUpgradeHQResponse);
    this.UpgradeHqSuccess(this.GetHQInfo());
    this.isHqPreUpgradeCall = true;
  }

  public void OnPlacementTimeFinished()
  {
    this.getPlacementTimer().timer.text = string.Empty;
  }

  public void OnRecoveryTimeFinished()
  {
    this.getPlacementTimer().timer.text = string.Empty;
  }

  public UTB_HQManager GetHQCallManager()
  {
    if (this.HQCallManager == null)
      this.HQCallManager = this.GetComponent<UTB_HQManager>();
    return this.HQCallManager;
  }

  /// <summary>
  /// A refused rush keeps the HQ marked busy. A granted one applies the returned record and ends
  /// the countdown at once.
  /// </summary>
  public void OnRushItemResponse(bool success, string message, UTB_HQInfoBO hqInfo)
  {
    if (success)
      this.RushSuccess(hqInfo);
    else
      this.IsItemUnderTimer = true;
  }

  public void RushSuccess(UTB_HQInfoBO hqInfo)
  {
    this.SetHQInfo(hqInfo);
    this.getPlacementTimer().FinishTimer();
    this.IsItemUnderTimer = false;
  }

  /// <summary>
  /// The modelbase child of the current level model serves as a coloured footprint, and is hidden
  /// here only when it has a Renderer.
  /// </summary>
  public void UIEffectOnFinish()
  {
    if (this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>() == null)
      return;
    this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.SetActive(false);
  }

  public void UIEffectOnNotPlaceable()
  {
    if (this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>() != null)
    {
      this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.SetActive(true);
      this.ItemModel.GetComponent<UTB_ItemConflict>().modelbase.GetComponent<Renderer>().material.color = this.ItemModel.GetComponent<UTB_ItemConflict>().Red;
    }
    this.EnableCorner(true);
  }

  /// <summary>
  /// Starts a move: on a placeable spot the footprint turns green, otherwise the red path runs.
  /// </summary>
  public void UIEffectOnPlaceable()
  {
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

  /// <summary>
  /// Hides every level model, then shows the one at index level - 1, or the last one when level
  /// exceeds the count. With 4 models, level 2 shows index 1 and level 6 shows index 3. The shown
  /// model becomes ItemModel.
  /// </summary>
  private void setModelAccordingToLevel(int level)
  {
    if (this.LevelModels != null && this.LevelModels.Length > 0)
    {
      for (int index = 0; index < this.LevelModels.Length; ++index)
        this.LevelModels[index].SetActive(false);
      if (level <= this.LevelModels.Length)
      {
        this.LevelModels[level - 1].SetActive(true);
        this.ItemModel = this.LevelModels[level - 1];
      }
      else
      {
        this.LevelModels[this.LevelModels.Length - 1].SetActive(true);
        this.ItemModel = this.LevelModels[this.LevelModels.Length - 1];
      }
    }
    // Levels 3 to 5 show TowerLight1, levels above 5 show only Redar, and lower levels show
    // neither. TowerLight2 is switched off in every branch.
    if (level >= 3 && level <= 5)
    {
      this.enableTowerLight1(true);
      this.enableTowerLight2(false);
      this.enableRedar(false);
    }
    else if (level > 5)
    {
      this.enableTowerLight1(false);
      this.enableTowerLight2(false);
      this.enableRedar(true);
    }
    else
    {
      this.enableTowerLight1(false);
      this.enableTowerLight2(false);
      this.enableRedar(false);
    }
  }

  private void enableTowerLight1(bool enable)
  {
    if (this.TowerLight1 == null)
      return;
    this.TowerLight1.SetActive(enable);
  }

  private void enableTowerLight2(bool enable)
  {
    if (this.TowerLight2 == null)
      return;
    this.TowerLight2.SetActive(enable);
  }

  private void enableRedar(bool enable)
  {
    if (this.Redar == null)
      return;
    this.Redar.SetActive(enable);
  }

  public bool GetItemTimerState()
  {
    return this.IsItemUnderTimer;
  }

  /// <summary>
  /// Nothing happens when Corner is unassigned. Hiding the corner also hides the footprint.
  /// </summary>
  public void EnableCorner(bool enable)
  {
    if (this.Corner == null)
      return;
    this.Corner.SetActive(enable);
    if (!enable)
      this.UIEffectOnFinish();
    // Only when hiding the corner on a spot that is not placeable, with a record present, does the
    // HQ snap back to LastValidXYZ. The transform keeps its current y, and IsUnitPlaceable is
    // reset to true.
    if (enable || this.IsUnitPlaceable || this.HQInfo == null)
      return;
    this.HQInfo.coordinate_x = this.LastValidXYZ[0];
    this.HQInfo.coordinate_y = this.LastValidXYZ[1];
    this.HQInfo.coordinate_z = this.LastValidXYZ[2];
    this.transform.position = new Vector3(this.HQInfo.coordinate_x, this.transform.position.y, this.HQInfo.coordinate_z);
    this.IsUnitPlaceable = true;
  }
}
