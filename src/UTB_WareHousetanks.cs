/*
 * Runs the warehouse screen. There the player browses catalogue tanks (Market) and their own tanks
 * (Collection), and buys, upgrades, rushes and equips them. Init must run before setUserTanks,
 * because it creates the model list that setUserTanks fills with one instantiated prefab per owned
 * tank, starting local upgrade or repair timers for tanks with time left. Market mode instantiates
 * one catalogue model at a time, while Collection mode moves the pre-spawned owned models between
 * FrontTransform and SideTransform, with indexcollection naming the one in front. Upgrades and
 * rushes update the UI and the local timer first, then send a request and settle or undo on the
 * reply; those changes are also passed to the same tank on the map or in the inventory.
 * IsMarketPressed, indexcollection and UsertankState are shared by most handlers and decide which
 * panel and which tank a reply touches.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class UTB_WareHousetanks : MonoBehaviour
{
        /// <summary>
        /// Store catalogue read in Init. indexmarket walks it in Market mode, and OnNextPressed and
        /// OnPrevPressed keep that index inside its bounds.
        /// </summary>
        private List<UTB_ItemInfoStoreBO> wareHouseItemList;
        public UTB_ToturialWareHouse toturial;
        /// <summary>
        /// Catalogue entry last rendered by UpdateStatepanel. OnBuyButtonPressed reads its cost, HQ
        /// requirement and item id.
        /// </summary>
        private UTB_ItemInfoStoreBO tankState;
        /// <summary>
        /// Info last passed to UpdateStatepanelCollection. OnUpgradeClick reads cost and levels
        /// from it, UpgradeResponseFailure restores it onto the model, and FinishMapTankTimerOnRush
        /// matches map tanks by its item_id.
        /// </summary>
        private UTB_ItemInfoBO UsertankState;
        public GameObject handAnim;
        /// <summary>
        /// Position in wareHouseItemList of the Market model now shown; OnMarketPressed resets it
        /// to 0.
        /// </summary>
        private int indexmarket;
        /// <summary>
        /// Position in userWarehouseItems of the Collection model in front. Rush, equip, Update and
        /// the panel buttons all act on this entry.
        /// </summary>
        private int indexcollection;
        public Text TankLevel, Attackvalue, ArmorValue, FireSpeedValue, MoveValue;
        public Text AttackvalueNext, ArmorValueNext, FireSpeedValueNext, MoveValueNext;
        public Text TankName, CountValue, RushValue;
        public Image attackFiller, AromorFiller, FireSpeedFiller, MoveFiller;
        public GameObject UpgradeButton, UpgradingButton, RepairingButton, BuyButtonDisable, UpgradeButtonDisable;
        public GameObject buyButton, EuquipButton, EuquipedButton;
        /// <summary>
        /// Only the Market model. It is destroyed before a new one is instantiated, and on back or
        /// Collection entry.
        /// </summary>
        private GameObject TankModel;
        public GameObject ArmorNext, AttackNext, firrateNext, MoveSpeed;
        public GameObject RushButton;
        public Sprite ButtonUp, ButtonDown;
        public GameObject marketButton, Collectionbutton, StatePanel;
        public Text BuyValue;
        public Text upgradeValue, upgradeTime, timer;
        /// <summary>
        /// Lets Update run the countdown text and the rush cost refresh for the tank at
        /// indexcollection.
        /// </summary>
        public bool isTimer;
        /// <summary>
        /// Models spawned for the player's tanks, appended in the order of the user warehouse list,
        /// so an index here matches an index in that list.
        /// </summary>
        private List<GameObject> userWarehouseItems;
        /// <summary>
        /// Number of owned-tank models spawned so far. When the user warehouse list grows beyond
        /// it, only the new entries get models.
        /// </summary>
        private int currentUserTankCount;
        public Transform FrontTransform, SideTransform;
        /// <summary>
        /// Indexed by item_sub_type; SetTransform copies position, rotation and scale from the
        /// entry for the tank's subtype.
        /// </summary>
        public Transform[] TanksTransforms;
        private string PATH = "ItemsFinal/";
        /// <summary>
        /// True while the warehouse panel is slid in (ChildGO at local X 0); OnBackPressed clears
        /// it.
        /// </summary>
        public bool IS_IN_FRONT = false;
        public GameObject ChildGO;
        /// <summary>
        /// Set while an upgrade or recovery timer is running for the current tank, as its model's
        /// IsItemUnderTimer says. While it is set, UpdateStatepanelCollection hides the upgrade
        /// controls even after the local remaining_time has dropped to 1 or below.
        /// </summary>
        bool IstimerServer;
        public GameObject UpgradeAnim, TankChangeAnim;
        /// <summary>
        /// Seconds left on the shown tank's timer, as read by Update each frame.
        /// </summary>
        float timeLeft;
        /// <summary>
        /// Last rush cost written to RushValue, so UpdateRushCostUI rewrites the text only when the
        /// cost changes.
        /// </summary>
        int valBackup;
        /// <summary>
        /// Set by OnUpgradeClick after it has already started the timer locally, so the first
        /// successful reply does not also run the completion path.
        /// </summary>
        bool isPreUpgradeCall;
        /// <summary>
        /// Tank id sent to the sync by OnEquipPressed. Callback copies it into player info on
        /// success and then clears it to 0.
        /// </summary>
        int TempEquipedID;
        public Color NormalColor, NotHaveColor;
        public GameObject MarketCamera;
        public GameObject CollectionCamera;
        /// <summary>
        /// Update and IsShownTank both key off this flag, so replies that arrive while Market is
        /// open leave the Collection panel alone.
        /// </summary>
        bool IsMarketPressed = true;//False for CollectionTank

        /// <summary>
        /// True at start and after a purchase, false once setUserTanks has run. OnCollectionPrssede
        /// spawns missing models only while it is true.
        /// </summary>
        bool IsfromWareHouse = true;
        /// <summary>
        /// True after Market or back is pressed. OnCollectionPrssede runs its setup only while it
        /// is true, so pressing Collection again does not reset the view.
        /// </summary>
        bool IsMarketFirstTime = true;

        /// <summary>
        /// Fetched again on each call, so the loops that call it every pass always see the current
        /// list.
        /// </summary>
        private List<UTB_ItemInfoBO> getUserWHItems()
        {
            return UTB_PlayerController.GetUserWHTanksList();
        }

        void Start()
        {
        }

        /// <summary>
        /// Hides both animations, marks the Market tab as pressed, loads the catalogue and creates
        /// the model list; setUserTanks and the Collection handlers depend on that list existing.
        /// </summary>
        public void Init()
        {
            UpgradeAnim.SetActive(false);
            TankChangeAnim.SetActive(false);
            wareHouseItemList = UTB_PlayerController.GetWarehouseItemList();
            marketButton.GetComponent<Image>().sprite = ButtonDown;
            userWarehouseItems = new List<GameObject>();
        }

        /// <summary>
        /// A null list returns at once and leaves IsfromWareHouse unchanged.
        /// </summary>
        public void setUserTanks(List<UTB_ItemInfoBO> items)
        {
            if(items == null)
            {
                return;
            }
            for (int i = 0; i < items.Count; i++)
            {
                // Prefabs load from Resources under "ItemsFinal/" plus the item's prefeb_id.
                var prefab = Resources.Load(PATH + items[i].prefeb_id, typeof(GameObject));
                GameObject tank = Instantiate(prefab, SideTransform.position, Quaternion.identity) as GameObject;
                // With the side flag set, the model takes its subtype's rotation and scale but is
                // parked at SideTransform until shown.
                SetTransform(tank, items[i].item_sub_type, true);

                userWarehouseItems.Add(tank);
                // Index i names the model just added only when the list was empty on entry, as it
                // is right after Init.
                userWarehouseItems[i].GetComponent<UTB_ItemController>().SetItemInfo(items[i]);
                userWarehouseItems[i].GetComponent<UTB_ItemController>().IsWareHouse = true;
                currentUserTankCount++;

                // A remaining_time of 1 second or less counts as finished, so such tanks get no
                // timer.
                if (userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time > 1)
                {
                    if (userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().timer_type == (int)UTB_Constants.TIMER_TYPE.Upgrade)
                    {//Upgrade Timer
                        userWarehouseItems[i].GetComponent<UTB_WareHouseShowTimer>().
                            setInfo(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo());
                        userWarehouseItems[i].GetComponent<UTB_WareHouseShowTimer>().
                            SetTime(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time, OnUpgradeTimeFinished);
                        userWarehouseItems[i].GetComponent<UTB_ItemController>().IsItemUnderTimer = true;
                        // Marks the running server-side timer so UpdateStatepanelCollection keeps
                        // upgrade controls hidden. The panel refresh that follows takes its
                        // buttons from the model at indexcollection.
                        IstimerServer = true;
                        UpdateStatepanelCollection(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo());
                    }
                    else if (userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().timer_type == (int)UTB_Constants.TIMER_TYPE.Recovery)
                    {//Recovery Timer
                        userWarehouseItems[i].GetComponent<UTB_WareHouseShowTimer>().
                            setInfo(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo());
                        userWarehouseItems[i].GetComponent<UTB_WareHouseShowTimer>().
                            SetTime(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time, RecoveryTimerFinish);
                        userWarehouseItems[i].GetComponent<UTB_ItemController>().IsItemUnderTimer = true;
                        IstimerServer = true;
                        UpdateStatepanelCollection(userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo());
                    }
                }
            }
            // Models now match the list given, so the next Collection entry does not respawn them
            // until a purchase sets this flag again.
            IsfromWareHouse = false;
        }

        /// <summary>
        /// Ends the repair of the tank whose info is passed. When that tank is the one shown, the
        /// upgrade button always comes back, and when the HQ level is below
        /// required_hq_level_to_upgrade the disabled overlay is also shown on top of it.
        /// </summary>
        void RecoveryTimerFinish(UTB_ItemInfoBO info)
        {
            FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TankRepairEnd);
            // Finds the model by item_id rather than by the shown index, so a repair that ends on
            // a hidden tank still clears that tank's timer flag.
            int index = userWarehouseItems.FindIndex(tank => tank.GetComponent<UTB_ItemController>().GetItemInfo().item_id == info.item_id);
            userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer = false;
            if (IsShownTank(index))
            {
            // The panel is touched only when the repaired tank is the one in front in Collection.
            RepairingButton.SetActive(false);
            UpgradingButton.SetActive(false);
            UpgradeAnim.SetActive(false);           
            if (info.required_hq_level_to_upgrade <= UTB_PlayerController.getPlayerInfo().hq_level)
            {
                UpgradeButton.SetActive(true);
                UpgradeButtonDisable.SetActive(false);
            }
            else
            {
                UpgradeButton.SetActive(true);
                UpgradeButtonDisable.SetActive(true);
            }
            // Cost text turns white when cash covers it and red otherwise, then shows the cost and
            // the upgrade duration.
            SetColorAccordingTo(upgradeValue, info.upgrade_cost, UTB_PlayerController.getPlayerInfo().current_cash);
            upgradeValue.text = info.upgrade_cost.ToString();
            upgradeTime.text = "Time: " + UTB_CommonMethods.GetTimeFromSecends((int)info.upgrade_time);
            }
            // Zeroing remaining_time on the passed info lets later remaining_time > 1 checks treat
            // the tank as idle.
            info.remaining_time = 0;
            IstimerServer = false;
        }


        /// <summary>
        /// Copies the transform of TanksTransforms[item_type] onto the model; isSidePos overrides
        /// only the position, moving it to SideTransform.
        /// </summary>
        void SetTransform(GameObject go, int item_type, bool isSidePos=false)
        {

            go.transform.position = TanksTransforms[item_type].position;
            go.transform.rotation = TanksTransforms[item_type].rotation;
            go.transform.localScale = TanksTransforms[item_type].localScale;
            if (isSidePos)
            {
                go.transform.position = SideTransform.position;
            }
        }

        /// <summary>
        /// Rushes the timer of the tank at indexcollection for gems. The cost comes from the live
        /// timer value, the result is applied locally before the request is sent, and
        /// OnRushItemResponse applies the server's item afterward.
        /// </summary>
        public void OnRushPressed()
        {
        GameObject tank = userWarehouseItems[indexcollection];
        UTB_ItemController itemController = tank.GetComponent<UTB_ItemController>();
        UTB_ItemInfoBO info = itemController.GetItemInfo();
        // Cost and the timer value sent with the request both come from the same timer component,
        // so the server is told how much time was skipped.
        int RushCost = UTB_CommonMethods.GetRushCostFromTime(userWarehouseItems[indexcollection].GetComponent<UTB_WareHouseShowTimer>().GetCurrentTimerValue());

        float timerValue = userWarehouseItems[indexcollection].GetComponent<UTB_WareHouseShowTimer>().GetCurrentTimerValue();
        if (UTB_PlayerController.getPlayerInfo().gems >= RushCost)
        {
            UTB_GAController.DesignEvent("WH:Collection:Rush:" + info.tank_subtype_name + "Cost:" + RushCost);
            // Hiding the button first stops a second rush while the request is pending; the
            // failure reply shows it again.
            RushButton.SetActive(false);
            // Applies the rush locally with the current info, ending the timer and refreshing the
            // panel before the server answers.
            OnRushSuccess(info);
            FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TankUpgradeEnd);

            // The timer type picks the rush request kind; any other type sends no request.
            if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Placement)
            {
                itemController.GetItemCallManager().RushCall(
                    itemController.GetItemCallManager().GetRushRequestBO(info, UTB_Constants.TIMER_TYPE.Placement, timerValue), OnRushItemResponse);
            }
            else if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Upgrade)
            {
                itemController.GetItemCallManager().RushCall(
                        itemController.GetItemCallManager().GetRushRequestBO(info, UTB_Constants.TIMER_TYPE.Upgrade, timerValue), OnRushItemResponse);
            }
            else if (info.timer_type == (int)UTB_Constants.TIMER_TYPE.Recovery)
            {
                itemController.GetItemCallManager().RushCall(
                itemController.GetItemCallManager().GetRushRequestBO(info, UTB_Constants.TIMER_TYPE.Recovery, timerValue), OnRushItemResponse);
            }
            else
            {

            }
            UTB_GAController.DesignEvent("Rush:" + info.tank_subtype_name + (info.current_upgrade_level + 1) + ":" + "Y");
        }
        else
        {
            // Short on gems: TempData keeps the event name with the next level, a message is shown
            // and the in-app purchase screen opens.
            UTB_GAController.TempData = string.Empty;
            UTB_GAController.TempData = "Rush:" + info.tank_subtype_name + ( info.current_upgrade_level + 1);
            FindObjectOfType<UTB_DialogController>().showMsg("Not Enough Gems");
            UTB_PlayerController.getHud().OnInappscreenPressed();
        }
      
        }

        /// <summary>
        /// On success the server's item replaces the local info and is written to the user item
        /// list; on failure only the message and the rush button come back.
        /// </summary>
        void OnRushItemResponse(bool success, string message, UTB_ItemInfoBO item)
        {
            if (success)
            {
                OnRushSuccess(item);

                if (item != null)
                {
                    UTB_PlayerController.UpdateUserItemList(item);
                }
            }
            else
            {
                FindObjectOfType<UTB_DialogController>().showMsg(message);
                RushButton.SetActive(true);
            }
        }

        /// <summary>
        /// Acts on indexcollection, not on the item's id, so it applies to whichever tank is in
        /// front when it runs.
        /// </summary>
        void OnRushSuccess(UTB_ItemInfoBO item) {
            userWarehouseItems[indexcollection].GetComponent<UTB_ItemController>().IsItemUnderTimer = false;
            userWarehouseItems[indexcollection].GetComponent<UTB_ItemController>().SetItemInfo(item);
            // Stops the model's countdown; isTimer and IstimerServer are cleared so Update and the
            // panel stop treating the tank as busy.
            userWarehouseItems[indexcollection].GetComponent<UTB_WareHouseShowTimer>().OnTimeFinish();
            timer.text = string.Empty;
            isTimer = false;
            IstimerServer = false;
            UpdateStatepanelCollection(item);

            FinishMapTankTimerOnRush(item);
        }

        /// <summary>
        /// Passes the rush result on to the copy of this tank that is placed on the map
        /// (item_type 1, not a warehouse model, same item_id, is_on_map set). When the matching
        /// unit is a warehouse model instead, the result goes to the inventory entry.
        /// </summary>
        void FinishMapTankTimerOnRush(UTB_ItemInfoBO item)
        {
            // Scans every object tagged "units" and reads the controller from its parent, so child
            // parts of a tank are matched too.
            GameObject[] Tanks = GameObject.FindGameObjectsWithTag("units");
            for (int i = 0; i < Tanks.Length; i++)
            {
                if (Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
                {
                    if (!Tanks[i].GetComponentInParent<UTB_ItemController>().IsWareHouse)
                    {
                        // Matches by the panel tank's item_id, not by the passed item, and only
                        // copies with is_on_map equal to 1.
                        if (UsertankState.item_id == Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id && Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().is_on_map == 1)
                        {
                            Tanks[i].GetComponentInParent<UTB_ItemController>().rushResponseFromWareHouse(item);
                        }
                    }
                    else
                    {//else update userinventory item
                        if (item != null)
                        {
                            // The inventory entry is replaced only when an entry with the panel
                            // tank's id exists; the scan stops at the first match.
                            List<UTB_ItemInfoBO> mInventory = UTB_InventoryManager.GetInventoryList();
                            foreach (UTB_ItemInfoBO info in mInventory)
                            {
                                if (UsertankState.item_id == info.item_id)
                                {
                                    UTB_InventoryManager.UpdateIItemInInventory(item);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Each frame refreshes the countdown text and rush cost for the tank in front in
        /// Collection. Market mode clears the timer text and does nothing else.
        /// </summary>
        void Update()
        {
            if (IsMarketPressed)
            {
                timer.text = string.Empty;
                return;
            }
            // Runs only while a timer is flagged and the shown tank's stored remaining_time is
            // above 1; the seconds shown come from the timer component.
            if(isTimer && userWarehouseItems[indexcollection] != null && userWarehouseItems[indexcollection].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time > 1)
            {
                timeLeft = userWarehouseItems[indexcollection].GetComponent<UTB_WareHouseShowTimer>().GetCurrentTimerValue();
                // In the last 5 seconds rush and equip are hidden, so no rush is sent for a timer
                // about to end by itself.
                if(timeLeft <= 5f)
                {
                    RushButton.SetActive(false);
                    EuquipButton.SetActive(false);
                    EuquipedButton.SetActive(false);
                }
                // At 1 second or less the text is cleared and the rush cost is no longer
                // refreshed.
                if(timeLeft <=1)
                {
                    timer.text = string.Empty;
                    return;
                }
                timer.text = string.Empty + UTB_CommonMethods.GetTimeFromSecends(timeLeft);
                // The cost follows the falling time through UpdateRushCostUI, which skips
                // rewriting when the value is unchanged.
                UpdateRushCostUI(UTB_CommonMethods.GetRushCostFromTime(timeLeft));
			}
            else
            {
            }
        }

        /// <summary>
        /// Example: cost 12 on two frames writes "12" once; a drop to 11 writes again. Text colour
        /// is not updated here.
        /// </summary>
        void UpdateRushCostUI(int rushCost)
        {
            if (rushCost != valBackup)
            {
                RushValue.text = rushCost.ToString();
            }
            valBackup = rushCost;
        }


        /// <summary>
        /// Leaves the warehouse: notifies the tutorial when it is active and not yet completed,
        /// removes the Market model, parks all owned models at the side and resets to Market mode.
        /// </summary>
        public void OnBackPressed()
        {
            if (UTB_PlayerController.getPlayerInfo().is_tutorial_completed <= 1 && UTB_PlayerController.getHud().Istutorial)
            {
                toturial.OnWareHouseBAckPressed();
            }
            IS_IN_FRONT = false;
            Destroy(TankModel);
            if (userWarehouseItems.Count > 0)
            {
                // Every owned model goes back to SideTransform, so the next entry starts with none
                // in front.
                foreach (GameObject tank in userWarehouseItems)
                {
                    tank.transform.position = SideTransform.position;
                }
            }
            // Slides the panel out to local X -800 over 0.01 seconds; the Market and map entry
            // points slide it back to 0.
            LeanTween.moveLocalX(ChildGO, -800f, 0.01f);
            IsMarketPressed = true;
            // Re-arming this lets the next Collection press rebuild the view from index 0.
            IsMarketFirstTime = true;
            ArmorNext.SetActive(false);
            AttackNext.SetActive(false);
            firrateNext.SetActive(false);
            MoveSpeed.SetActive(false);
            marketButton.GetComponent<Image>().sprite = ButtonDown;
            Collectionbutton.GetComponent<Image>().sprite = ButtonUp;
        Destroy(TankModel);
        if (userWarehouseItems.Count > 0)
        {           
             userWarehouseItems[indexcollection].transform.position = SideTransform.position;
        }

    }
//Market

    public void InstantiateMarketTanks(int index)
    {
            ActiveMarketCamera();
            IS_IN_FRONT = true;
        LeanTween.moveLocalX(ChildGO, 0, 0.01f);
            var prefab = Resources.Load(PATH + wareHouseItemList[index].prefeb_id, typeof(GameObject));
            // Spawned at FrontTransform, but SetTransform without the side flag then moves it to
            // the position of TanksTransforms for its subtype.
            TankModel = Instantiate(prefab, FrontTransform.position, Quaternion.identity) as GameObject;
            SetTransform(TankModel, wareHouseItemList[index].item_sub_type);
            UpdateStatepanel(wareHouseItemList[index], index);
    }

    /// <summary>
    /// Fills the Market panel for one catalogue entry. Buy is hidden when the player already owns
    /// one, and otherwise shown with a disabled overlay when HQ level is too low.
    /// </summary>
    void UpdateStatepanel(UTB_ItemInfoStoreBO tankState, int index)
        {
            if (getUserWHItems().Count != 0)
            {
                // Each pass compares against store_meta_id. A match hides buy and stops. A pass
                // without a match shows buy, so the last state is hidden when any owned tank
                // matches and shown otherwise.
                for (int i = 0; i < getUserWHItems().Count; i++)
                {
                    if (tankState.item_id == getUserWHItems()[i].store_meta_id)
                    {
                        buyButton.SetActive(false);
                        UpgradeAnim.SetActive(false);
                        UpgradingButton.SetActive(false);
                        UpgradeButton.SetActive(false);
                        break;
                    }

                    UpgradeAnim.SetActive(false);
                    // Example: unlock_at_hq_level 3 with HQ level 2 shows buy with the disabled
                    // overlay; HQ level 3 or above shows it enabled.
                    if (tankState.unlock_at_hq_level <= UTB_PlayerController.getPlayerInfo().hq_level)
                    {
                        buyButton.SetActive(true);
                        BuyButtonDisable.SetActive(false);
                    }
                    else
                    {
                        buyButton.SetActive(true);
                        BuyButtonDisable.SetActive(true);
                    }
                }
            }
            else
            {
                // No owned tanks at all, so only the HQ level decides the overlay.
                if (tankState.unlock_at_hq_level <= UTB_PlayerController.getPlayerInfo().hq_level)
                {
                    buyButton.SetActive(true);
                    BuyButtonDisable.SetActive(false);
                }
                else
                {
                    buyButton.SetActive(true);
                    BuyButtonDisable.SetActive(true);
                }
            }
            BuyValue.text = tankState.placement_cost.ToString();
            // Cash equal to the placement cost counts as affordable and shows white.
            SetColorAccordingTo(BuyValue, tankState.placement_cost, UTB_PlayerController.getPlayerInfo().current_cash);
            TankLevel.gameObject.SetActive(true);
            // Catalogue tanks are shown as level 1, with all stat bars full, since no next-level
            // comparison is made here.
            TankLevel.text = "LEVEL 1";
            Attackvalue.text = tankState.attack.ToString();
            ArmorValue.text = tankState.max_health.ToString();
            FireSpeedValue.text = tankState.reload_time.ToString();
            MoveValue.text = tankState.move_speed.ToString();
            FillBar(attackFiller, 1, 1);
            FillBar(AromorFiller, 1, 1);
            FillBar(FireSpeedFiller, 1, 1);
            FillBar(MoveFiller, 1, 1);

            // Shows how many of this catalogue tank the player owns against the allowed maximum,
            // for example "2 / 3".
            int maxCount = UTB_PlayerController.GetMaxCountFromItemMetaId(tankState.item_id);
            int UserAlreadyHas = UTB_PlayerController.GetUserItemCountFromItemMetaId(tankState.item_id);
            CountValue.text = UserAlreadyHas + " / " + maxCount;
            TankName.text = tankState.tank_subtype_name.ToUpper();
            // Stored for OnBuyButtonPressed, which reads this field rather than the index.
            this.tankState = tankState;
            // Market tanks have no timer, so rush is hidden.
            RushButton.SetActive(false);
        }

    /// <summary>
    /// Fill is current over max. Example: attack 40 against next-level 50 fills 0.8 of the bar.
    /// </summary>
    void FillBar(Image bar, float current, float max)
    {
        bar.fillAmount = current / max;
    }


    /// <summary>
    /// Buys the catalogue tank last rendered. Checks run in order: HQ level, then cash, then a
    /// configured maximum, then the owned count below that maximum. Cash is taken from player info
    /// before BuyAndAddItemToInventory is called.
    /// </summary>
    public void OnBuyButtonPressed()
        {
            UTB_GAController.DesignEvent("WH:Market:Buy");
            UTB_PlayerController.getHud().OnButtonPressedSound();
            UTB_PlayerInfoBO pInfo = UTB_PlayerController.getPlayerInfo();
            if (tankState.unlock_at_hq_level <= pInfo.hq_level)
            {

            if (tankState.placement_cost <= pInfo.current_cash)
            {                
                int maxCount = UTB_PlayerController.GetMaxCountFromItemMetaId(tankState.item_id);
                int UserAlreadyHas = UTB_PlayerController.GetUserItemCountFromItemMetaId(tankState.item_id);

                // A maximum of 0 is treated as unconfigured and blocks the purchase with a
                // message.
                if (maxCount == 0)
                {
                    FindObjectOfType<UTB_DialogController>().showMsg("Unfortunately max count for this tank is not correctly setup");
                    return;
                }

                // Example: owning 2 with a maximum of 3 allows the buy; owning 3 shows the limit
                // message.
                if (UserAlreadyHas < maxCount)
                {
                    UTB_GAController.DesignEvent("WH:Market:Buy:" + tankState.tank_subtype_name);
                    UTB_GAController.DesignEvent("WH:Market:Buy:" + tankState.tank_subtype_name + ":Cost" + tankState.placement_cost);

                    UTB_GAController.DesignEvent("Buy:" + tankState.tank_subtype_name + tankState.current_upgrade_level + ":" + "Y");
                    buyButton.SetActive(false);
                    // Cash is lowered locally and the HUD updated before the server answers.
                    pInfo.current_cash = pInfo.current_cash - tankState.placement_cost;
                    FindObjectOfType<UTB_MainHud>().UpdateCash(pInfo.current_cash, pInfo.max_cash);
                    UTB_BaseController.BuyAndAddItemToInventory(tankState, OnBuyItemResponse);
                    // Marks that a new tank exists, so the next Collection entry spawns its model.
                    IsfromWareHouse = true;
                }
                else
                {
                    FindObjectOfType<UTB_DialogController>().showMsg("You have already purchased max limit for this Tank");
                }
            }
            else
            {
                // Not enough cash: only the analytics TempData is recorded, with no message shown.
                UTB_GAController.TempData = string.Empty;
                UTB_GAController.TempData = "Buy:" + tankState.tank_subtype_name + tankState.current_upgrade_level;
            }
            }
            else
            {
                FindObjectOfType<UTB_DialogController>().showMsg("To buy this item, You need to upgrade your HeadQuarter to level " + tankState.unlock_at_hq_level);
            }
        }

        /// <summary>
        /// Success plays the buy sound and keeps buy hidden; failure shows buy again along with the
        /// server's message.
        /// </summary>
        void OnBuyItemResponse(bool success, string message)
        {
            if (success)
            {
            FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.tankBuyStart);
            buyButton.SetActive(false);
            IsfromWareHouse = true;
        }
        else
            {
                buyButton.SetActive(true);
                FindObjectOfType<UTB_DialogController>().showMsg(message);
            }
        }

        /// <summary>
        /// Steps to the next tank in the active mode and does nothing at the last one. Example: 5
        /// catalogue tanks with indexmarket 4 leaves everything unchanged.
        /// </summary>
        public void OnNextPressed()
        {
            if (IsMarketPressed)
            {
                if (indexmarket < (wareHouseItemList.Count - 1))
                {
                    indexmarket++;

                    // Market models are recreated per step, whereas Collection models are only
                    // repositioned.
                    Destroy(TankModel);
                    TankChangeAnim.SetActive(true);
                    StartCoroutine(AnimationTime());
                    InstantiateMarketTanks(indexmarket);
                    UTB_PlayerController.getHud().OnButtonPressedSound();
                }
            }
            else
            {
                if (indexcollection < (userWarehouseItems.Count - 1))
                {
                    indexcollection++;
                    TankChangeAnim.SetActive(true);
                    StartCoroutine(AnimationTimeCollection());
                    // indexcollection has just been raised, so it is at least 1 and the previous
                    // model exists to be parked.
                    ShowNextCollectionTank(indexcollection);
                    UTB_PlayerController.getHud().OnButtonPressedSound();
                }
            }
        }

        /// <summary>
        /// Hides the tank-change animation half a second after a step in Collection.
        /// </summary>
        IEnumerator AnimationTimeCollection()
        {
            yield return new WaitForSeconds(0.5f);
            TankChangeAnim.SetActive(false);
        }

        /// <summary>
        /// Hides the tank-change animation half a second after a backward step in Collection.
        /// </summary>
        IEnumerator AnimationTimeCollectionprev()
        {
            yield return new WaitForSeconds(0.5f);
            TankChangeAnim.SetActive(false);
        }

        /// <summary>
        /// Hides the tank-change animation half a second after a Market step.
        /// </summary>
        IEnumerator AnimationTime()
        {
            yield return new WaitForSeconds(0.5f);
            TankChangeAnim.SetActive(false);
        }

        /// <summary>
        /// Steps to the previous tank in the active mode and does nothing at index 0.
        /// </summary>
        public void OnPrevPressed()
        {
            if (IsMarketPressed)
            {
                if (indexmarket > 0)
                {
                    indexmarket--;

                    Destroy(TankModel);

                    TankChangeAnim.SetActive(true);
                    StartCoroutine(AnimationTime());

                    InstantiateMarketTanks(indexmarket);
                    UTB_PlayerController.getHud().OnButtonPressedSound();
                }
            }
            else
            {
                if (indexcollection > 0)
                {
                    indexcollection--;
                    TankChangeAnim.SetActive(true);
                    StartCoroutine(AnimationTimeCollectionprev());
                    // indexcollection has just been lowered from a valid index, so the next one up
                    // exists to be parked.
                    ShowPrevCollectionTank(indexcollection);
                    UTB_PlayerController.getHud().OnButtonPressedSound();
                }
            }
        }

        /// <summary>
        /// Switches to Market: hides Collection-only controls, resets to the first catalogue tank
        /// and parks the owned model that was in front.
        /// </summary>
        public void OnMarketPressed()
        {
        UTB_GAController.DesignEvent("WH:Market");
        UTB_PlayerController.getHud().OnButtonPressedSound();
        ActiveMarketCamera();
        
        EuquipButton.SetActive(false);
        EuquipedButton.SetActive(false);
        UpgradeAnim.SetActive(false);
        RepairingButton.SetActive(false);
        IsMarketFirstTime = true;
            ArmorNext.SetActive(false);
            AttackNext.SetActive(false);
            firrateNext.SetActive(false);
            MoveSpeed.SetActive(false);
            StatePanel.SetActive(true);

            UpgradeButton.SetActive(false);
            UpgradingButton.SetActive(false);
            IsMarketPressed = true;
            marketButton.GetComponent<Image>().sprite = ButtonDown;
            Collectionbutton.GetComponent<Image>().sprite = ButtonUp;
            
            // The Market model from any earlier visit is removed before InstantiateMarketTanks
            // makes a new one.
            Destroy(TankModel);
        
            indexmarket = 0;
            InstantiateMarketTanks(indexmarket);

       if (userWarehouseItems.Count > 0)
        {           
             // Uses the index that was shown in Collection, before this press, to send that model
             // back to the side.
             userWarehouseItems[indexcollection].transform.position = SideTransform.position;           
        }

    }

        /// <summary>
        /// Switches to Collection the first time it is pressed after Market or back. It spawns
        /// models for newly bought tanks and shows the first owned tank.
        /// </summary>
        public void OnCollectionPrssede()
        {
        UTB_GAController.DesignEvent("WH:Collection");
        ActiveCollectionCamera();

        if (UTB_PlayerController.getPlayerInfo().is_tutorial_completed <= 1 && UTB_PlayerController.getHud().Istutorial)
        {
        }

            if (IsMarketFirstTime)
            {
                UTB_PlayerController.getHud().OnButtonPressedSound();
                IsMarketFirstTime = false;

                buyButton.SetActive(false);
                IsMarketPressed = false;
                marketButton.GetComponent<Image>().sprite = ButtonUp;
                Collectionbutton.GetComponent<Image>().sprite = ButtonDown;
                Destroy(TankModel);

                indexcollection = 0;
                
                // Spawns models only when the list holds more tanks than have models and a
                // purchase has flagged it.
                if (currentUserTankCount < getUserWHItems().Count && IsfromWareHouse)
                {
                    IntatiatePrefabs(indexcollection);
                }
                // With no owned tanks this hides the stat panel instead.
                InstantiateCollectionTanks(indexcollection);
            }
        }

        /// <summary>
        /// Opens Collection directly on a tank picked from the map. The match is by item id against
        /// the spawned models, so only the picked tank is shown even when others share its prefab.
        /// </summary>
        public void UpgradeTankFromMap(GameObject TankForUpgrade)
        {
        UTB_GAController.DesignEvent("WH:Collection");
        IS_IN_FRONT = true;
        LeanTween.moveLocalX(ChildGO, 0, 0.01f);
        buyButton.SetActive(false);
        IsMarketPressed = false;
        marketButton.GetComponent<Image>().sprite = ButtonUp;
        Collectionbutton.GetComponent<Image>().sprite = ButtonDown;
        if (currentUserTankCount < getUserWHItems().Count)
                {
                    IntatiatePrefabs(indexcollection);
                }
                for (int i = 0; i < userWarehouseItems.Count; i++)
                {
                    if (TankForUpgrade.GetComponent<UTB_ItemController>().GetItemInfo().item_id == userWarehouseItems[i].GetComponent<UTB_ItemController>().GetItemInfo().item_id)
                    {
                    indexcollection = i;
                        InstantiateCollectionTanks(indexcollection);

                    }
                }        
        }

        /// <summary>
        /// Appends models for the user list entries from currentUserTankCount to the end. i and the
        /// counter advance together, so they always name the same entry. Example: 3 spawned and 5
        /// in the list spawns entries 3 and 4.
        /// </summary>
        void IntatiatePrefabs(int index)
        {    

            for (int i = currentUserTankCount; i < getUserWHItems().Count; i++)
            {
                var prefab = Resources.Load(PATH + getUserWHItems()[currentUserTankCount].prefeb_id, typeof(GameObject));
                GameObject tank = Instantiate(prefab, SideTransform.position, Quaternion.identity) as GameObject;
                SetTransform(tank, getUserWHItems()[currentUserTankCount].item_sub_type, true);
                userWarehouseItems.Add(tank);
                userWarehouseItems[i].GetComponent<UTB_ItemController>().SetItemInfo(getUserWHItems()[i]);
                userWarehouseItems[i].GetComponent<UTB_ItemController>().IsWareHouse = true;
                currentUserTankCount++;
            }
        }

        /// <summary>
        /// Moves the model at index to the front and fills the panel; with no models the stat panel
        /// is hidden.
        /// </summary>
        void InstantiateCollectionTanks(int index)
        {
            if (userWarehouseItems.Count > 0)
            {
                setTankPosition(userWarehouseItems[index]);
                StatePanel.SetActive(true);
                UpdateStatepanelCollection(userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo());
            }
            else
            {
                StatePanel.SetActive(false);
            }           
        }


        /// <summary>
        /// Brings model index to the front and parks model index - 1. Rush and upgrading are set up
        /// when the tank's remaining_time is above 1, then the panel refresh decides the final
        /// button state.
        /// </summary>
        private void ShowNextCollectionTank(int index)
        {
        GameObject tank = userWarehouseItems[index];
        UTB_ItemController itemController = tank.GetComponent<UTB_ItemController>();
        UTB_ItemInfoBO info = itemController.GetItemInfo();
        int itemTimer = info.remaining_time;
        if (itemTimer > 1)
        {           
            UpgradingButton.SetActive(true);
            RushButton.SetActive(true);
            // Rush cost text is red when gems fall short of the cost.
            int rushCost = UTB_CommonMethods.GetRushCostFromTime(tank.GetComponent<UTB_WareHouseShowTimer>().GetCurrentTimerValue());
            RushValue.text = rushCost.ToString();
            SetColorAccordingTo(RushValue, rushCost, UTB_PlayerController.getPlayerInfo().gems);
            UpgradeButton.SetActive(false);
            isTimer = true;
        }

        userWarehouseItems[index].transform.position = FrontTransform.position;
        userWarehouseItems[index-1].transform.position = SideTransform.position;
        UpdateStatepanelCollection(info);
    }

        /// <summary>
        /// Brings model index to the front and parks model index + 1, then refreshes the panel,
        /// which sets rush and its cost.
        /// </summary>
        private void ShowPrevCollectionTank(int index)
        {
        GameObject tank = userWarehouseItems[index];
        UTB_ItemController itemController = tank.GetComponent<UTB_ItemController>();
        UTB_ItemInfoBO info = itemController.GetItemInfo();
        int itemTimer = info.remaining_time;
        if (itemTimer > 1)
        {            
            UpgradingButton.SetActive(true);
            UpgradeButton.SetActive(false);
            isTimer = true;
        }
        userWarehouseItems[index].transform.position = FrontTransform.position;
        userWarehouseItems[index+1].transform.position = SideTransform.position;
        UpdateStatepanelCollection(info);
        }

        void setTankPosition(GameObject tank)
        {
            tank.transform.position = FrontTransform.position;
        }

        /// <summary>
        /// Renders an owned tank's stats with next-level deltas, then picks controls from the state
        /// of the model at indexcollection: running timer, idle, or server-side timer with no local
        /// time left. Equip or Equipped follows the player's equipped id.
        /// </summary>
        void UpdateStatepanelCollection(UTB_ItemInfoBO tankState)
        {
            // Kept for OnUpgradeClick and for UpgradeResponseFailure, which restores it.
            UsertankState = tankState;

            TankLevel.gameObject.SetActive(true);
            TankLevel.text = "LEVEL " + tankState.current_upgrade_level;

            Attackvalue.text = tankState.attack.ToString();
            ArmorValue.text = tankState.max_health.ToString();
            FireSpeedValue.text = tankState.reload_time.ToString();
            MoveValue.text = tankState.move_speed.ToString();

            // A tank at max level has no next_unit_info, so no deltas are shown.
            if (tankState.next_unit_info != null)
            {
            AttackNext.SetActive(true);
            // The delta text is the next level's value minus the current one. Example: attack 40
            // with next 50 shows "+ 10" and fills the bar to 0.8.
            float attackDiff = tankState.next_unit_info.attack - tankState.attack;
            AttackvalueNext.text = "+ " + attackDiff;
            FillBar(attackFiller, tankState.attack, tankState.next_unit_info.attack);

            ArmorNext.SetActive(true);
            float armorDiff = tankState.next_unit_info.max_health - tankState.max_health;
            ArmorValueNext.text = "+ " + armorDiff;
            FillBar(AromorFiller, tankState.max_health, tankState.next_unit_info.max_health);

            firrateNext.SetActive(true);
            float fireRateDiff = tankState.next_unit_info.reload_time - tankState.reload_time;
            FireSpeedValueNext.text = "+ " + fireRateDiff;
            FillBar(FireSpeedFiller, tankState.reload_time, tankState.next_unit_info.reload_time);

            MoveSpeed.SetActive(true);
            float speedDiff = tankState.next_unit_info.move_speed - tankState.move_speed;
            MoveValueNext.text = "+ " + speedDiff;
            FillBar(MoveFiller, tankState.move_speed, tankState.next_unit_info.move_speed);
            }
            else
            {
                AttackNext.SetActive(false);
                ArmorNext.SetActive(false);
                firrateNext.SetActive(false);
                MoveSpeed.SetActive(false);
            }

            TankName.text = tankState.tank_subtype_name.ToUpper();
            // The buttons below follow the model in front, not the tankState argument, so a call
            // for another tank still shows controls for the one in front.
            GameObject tank = userWarehouseItems[indexcollection];
            UTB_ItemController itemController = tank.GetComponent<UTB_ItemController>();
            UTB_ItemInfoBO info = itemController.GetItemInfo();
            UTB_WareHouseShowTimer warehouseTimer = tank.GetComponent<UTB_WareHouseShowTimer>();
            // Takes the server-timer flag from the shown model, replacing whatever an earlier call
            // left there.
            IstimerServer = itemController.IsItemUnderTimer;
            // Running timer: upgrading or repairing shows by timer type, along with rush at the
            // live cost, and isTimer lets Update run the countdown.
            if (info.remaining_time > 1)
            {
                if(info.timer_type == (int)UTB_Constants.TIMER_TYPE.Upgrade)
                {
                    UpgradingButton.SetActive(true);
                    RepairingButton.SetActive(false);
                }
                else if(info.timer_type == (int)UTB_Constants.TIMER_TYPE.Recovery)
                {
                    UpgradingButton.SetActive(false);
                    RepairingButton.SetActive(true);
                }
                RushButton.SetActive(true);
                int rushCost = UTB_CommonMethods.GetRushCostFromTime(warehouseTimer.GetCurrentTimerValue());
                RushValue.text = rushCost.ToString();
                SetColorAccordingTo(RushValue, rushCost, UTB_PlayerController.getPlayerInfo().gems);
                UpgradeButton.SetActive(false);
                isTimer = true;
                UpgradeAnim.SetActive(true);
            }
            else if(!IstimerServer)
            {
                // At or above max_upgrade_level every upgrade, rush and timer control is hidden.
                if(tankState.current_upgrade_level >= tankState.max_upgrade_level)
                {
                    RushButton.SetActive(false);
                    UpgradingButton.SetActive(false);
                    UpgradeButton.SetActive(false);
                    UpgradeAnim.SetActive(false);
                    RepairingButton.SetActive(false);
                }
                else
                {
                    RushButton.SetActive(false);
                    // Below the required HQ level the upgrade button still shows, with the
                    // disabled overlay over it.
                    if (tankState.required_hq_level_to_upgrade <= UTB_PlayerController.getPlayerInfo().hq_level)
                    {
                        UpgradeButton.SetActive(true);
                        UpgradeButtonDisable.SetActive(false);
                    }
                    else
                    {
                        UpgradeButton.SetActive(true);
                        UpgradeButtonDisable.SetActive(true);
                    }
                    UpgradingButton.SetActive(false);
                    upgradeValue.text = tankState.upgrade_cost.ToString();
                    SetColorAccordingTo(upgradeValue, tankState.upgrade_cost, UTB_PlayerController.getPlayerInfo().current_cash);

                    upgradeTime.text = "Time: " + UTB_CommonMethods.GetTimeFromSecends((int)tankState.upgrade_time);
                    UpgradeAnim.SetActive(false);
                    RepairingButton.SetActive(false);
                }
            }
            else
            {
                UpgradingButton.SetActive(false);
                UpgradeButton.SetActive(false);
                RushButton.SetActive(false);
                timer.text = string.Empty;
                UpgradeAnim.SetActive(false);
                RepairingButton.SetActive(false);
            }
            // Matches the panel item's id against the player's equipped tank id.
            if(tankState.item_id == GetEquipedId())
            {
                ShowEquipButton(false);
            }
            else
            {
                ShowEquipButton(true);
            }
        }

        /// <summary>
        /// Starts an upgrade of the tank in front. Checks run in order: HQ level, cash, not at max
        /// level. Cash is lowered and the timer started locally, then the reply is matched by the
        /// index captured here.
        /// </summary>
        public void OnUpgradeClick()
        {
            UTB_GAController.DesignEvent("WH:Collection:Upgrade");
            UTB_PlayerController.getHud().OnButtonPressedSound();
            UTB_PlayerInfoBO pInfo = UTB_PlayerController.getPlayerInfo();

            if (UsertankState.required_hq_level_to_upgrade <= pInfo.hq_level)
            {
            if (UsertankState.upgrade_cost <= pInfo.current_cash)
            {
                if (UsertankState.current_upgrade_level < UsertankState.max_upgrade_level)
                {
                    UTB_GAController.DesignEvent("WH:Collection:Upgrade:" + UsertankState.tank_subtype_name);
                    UTB_GAController.DesignEvent("WH:Collection:Upgrade:" + UsertankState.tank_subtype_name + ":Cost:" + UsertankState.upgrade_cost);

                    UTB_GAController.DesignEvent("Upgrade:" + UsertankState.tank_subtype_name + (UsertankState.current_upgrade_level + 1) + ":" + "Y");

                    UpgradeButton.SetActive(false);
                    // Cash drops by the upgrade cost, truncated to int, before the server answers.
                    pInfo.current_cash = pInfo.current_cash - (int)UsertankState.upgrade_cost;
                    UTB_PlayerController.getHud().UpdateCash(pInfo.current_cash, pInfo.max_cash);

                    // Captured so the reply and the local timer stay on this tank even if the
                    // player moves to another one meanwhile.
                    int index = indexcollection;
                    // The request is sent with false, which marks it as a start;
                    // OnUpgradeTimeFinished sends the completion with true.
                    userWarehouseItems[index].GetComponent<UTB_ItemController>().OnTankUpgradeFromWarehouse(false, (success, message, item) => OnUpgradeItemResponsee(success, message, item, index));
                    // Starts the timer at once with next_unit_info; since IsItemUnderTimer is
                    // still false here, UpgradeResponseSuccess takes its start path.
                    UpgradeResponseSuccess(UsertankState.next_unit_info, index);
                    // Makes the first successful reply skip UpgradeResponseSuccess, since the
                    // timer has already been started.
                    isPreUpgradeCall = true;
                    RushButton.SetActive(false);
                }
                else
                {
                    FindObjectOfType<UTB_DialogController>().showMsg("You are already at max level.");
                }
            }
            else
            {
                // Not enough cash: only the analytics TempData is recorded, with no message shown.
                UTB_GAController.TempData = string.Empty;
                UTB_GAController.TempData = "Upgrade:" + UsertankState.tank_subtype_name + (UsertankState.current_upgrade_level + 1);
            }
            }
            else
            {
                FindObjectOfType<UTB_DialogController>().showMsg("To upgrade this item, You need to upgrade your HeadQuarter to level " + UsertankState.required_hq_level_to_upgrade);
            }
        }
      

        /// <summary>
        /// Handles both the start reply and the completion reply, since OnUpgradeTimeFinished calls
        /// the same request with true. index is the tank the request was sent for. A start reply
        /// that was already applied only brings back the rush button.
        /// </summary>
        public void OnUpgradeItemResponsee(bool success, string message, UTB_ItemInfoBO item, int index)
        {
            if (success)
            {
                if(!isPreUpgradeCall)
                {
                    // A reply with no start pending is the completion, applied through the
                    // completion path of UpgradeResponseSuccess.
                    UpgradeResponseSuccess(item, index);
                }
                else
                {
                    isPreUpgradeCall = false;
                    if (IsShownTank(index))
                    {
                        RushButton.SetActive(true);
                    }
                }

                if (item != null)
                {
                    // The server's item updates the player's item list whichever path ran.
                    UTB_PlayerController.UpdateUserItemList(item);
                }
            }
            else
            {
                // Failure undoes the local change; the upgrade button comes back only when this
                // tank is in front.
                UpgradeResponseFailure(item, index);
                FindObjectOfType<UTB_DialogController>().showMsg(message);
                if (IsShownTank(index))
                {
                    UpgradeButton.SetActive(true);
                }
            }
        }

        /// <summary>
        /// Toggles on IsItemUnderTimer of the tank at index. With no timer running, this starts the
        /// upgrade timer from upgrade_time. With a timer running, this completes it and adopts the
        /// item passed in; the panel follows only when that tank is the one shown.
        /// </summary>
        void UpgradeResponseSuccess(UTB_ItemInfoBO item, int index)
        {
            // The tank's IsItemUnderTimer decides the path: false starts a timer, true completes
            // one.
            if(!userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer)
            {
                FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TankUpgradeStart);
                userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer = true;
                userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.Upgrade;
                userWarehouseItems[index].GetComponent<UTB_WareHouseShowTimer>().
                           setInfo(userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo());
                // Duration comes from the panel info's upgrade_time, and the end fires
                // OnUpgradeTimeFinished with this tank's info.
                userWarehouseItems[index].GetComponent<UTB_WareHouseShowTimer>().
                           SetTime(UsertankState.upgrade_time, OnUpgradeTimeFinished);
                // remaining_time is set on both the panel info and the model's info, so the
                // remaining_time > 1 checks see the tank as busy.
                UsertankState.remaining_time = (int)UsertankState.upgrade_time;
                userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time = (int)UsertankState.upgrade_time;
                isTimer = true;
                IstimerServer = true;
                // The map copy gets the next-level item so its own timer can start.
                StartTimerForMapTank(item, index);
                UpdateStatepanelCollection(UsertankState);
            }
            else
            {
                FindObjectOfType<UTB_SoundManager>().Play(UTB_SoundManager.Sound.TankUpgradeEnd);
                userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer = false;
                // The model adopts the completed item, and its remaining_time is zeroed so checks
                // treat it as idle.
                userWarehouseItems[index].GetComponent<UTB_ItemController>().SetItemInfo(item);
                if (item != null)
                {
                    item.remaining_time = 0;
                }

                StartTimerForMapTank(item, index);
                // The flags and panel belong to the tank in front, so they change only when that
                // is this tank.
                if (IsShownTank(index))
                {
                    isTimer = false;
                    IstimerServer = false;
                    UpdateStatepanelCollection(item);
                }
            }            
        }

        
        /// <summary>
        /// Undoes the optimistic change on the tank at index. A started timer is cancelled, and
        /// otherwise the shown model's info goes back to the last panel state. The deducted cash
        /// is not restored here.
        /// </summary>
        void UpgradeResponseFailure(UTB_ItemInfoBO item, int index)
        {
            // A timer was started locally: it is stopped, the type set to None, time zeroed, and
            // the map copy's timer cancelled by passing null.
            if (userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer)
            {
                userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer = false;
                userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo().timer_type = (int)UTB_Constants.TIMER_TYPE.None;
                userWarehouseItems[index].GetComponent<UTB_WareHouseShowTimer>().OnTimeFinish();
                userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo().remaining_time = 0;
                StartTimerForMapTank(null, index);
                if (IsShownTank(index))
                {
                    UsertankState.remaining_time = 0;
                    isTimer = false;
                    IstimerServer = false;
                    UpdateStatepanelCollection(UsertankState);
                }
            }
            else if (IsShownTank(index))
            {
                // No timer running and the tank is in front: the model goes back to the panel info
                // kept in UsertankState.
                userWarehouseItems[index].GetComponent<UTB_ItemController>().IsItemUnderTimer = false;
                userWarehouseItems[index].GetComponent<UTB_ItemController>().SetItemInfo(UsertankState);
                isTimer = false;
                IstimerServer = false;
                // When the failed reply carries an item, its zeroed copy is also pushed to the map
                // tank and the inventory.
                if (item != null)
                {
                    item.remaining_time = 0;
                    StartTimerForMapTank(item, index);
                }
                UpdateStatepanelCollection(UsertankState);
            }
            
        }

        /// <summary>
        /// Passes upgrade timer changes to the map copy of the tank at index. A null item cancels
        /// the copy's timer. A non-null item only reaches copies whose is_on_map is 1.
        /// </summary>
        void StartTimerForMapTank(UTB_ItemInfoBO item, int index)
        {
            // The id comes from the model at index, so map tanks match by the warehouse tank's id,
            // not by the passed item.
            int itemId = userWarehouseItems[index].GetComponent<UTB_ItemController>().GetItemInfo().item_id;
            GameObject[] Tanks = GameObject.FindGameObjectsWithTag("units");
            for (int i = 0; i < Tanks.Length; i++)
            {
                if (Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
                {
                    if (!Tanks[i].GetComponentInParent<UTB_ItemController>().IsWareHouse)
                    {
                        if (itemId == Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id)
                        {
                            if (item == null)
                            {
                                // A null item cancels the map copy's timer regardless of
                                // is_on_map.
                                Tanks[i].GetComponentInParent<UTB_ItemController>().UpgradeTimerFromWareHouse(null);
                            }
                            else if (Tanks[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().is_on_map == 1)
                            {
                                Tanks[i].GetComponentInParent<UTB_ItemController>().UpgradeTimerFromWareHouse(item);
                            }

                        }
                    }
                    else
                    {//else update userinventory item
                        // A non-null item replaces the inventory entry when the warehouse id is
                        // present there.
                        if (item != null)
                        {
                            List<UTB_ItemInfoBO> mInventory = UTB_InventoryManager.GetInventoryList();
                            foreach (UTB_ItemInfoBO info in mInventory)
                            {
                                if (itemId == info.item_id)
                                {
                                    UTB_InventoryManager.UpdateIItemInInventory(item);
                                    break;
                                }
                            }
                        }

                    }
                }
            }
        }

        /// <summary>
        /// True when the tank at index is the one the Collection panel shows.
        /// </summary>
        bool IsShownTank(int index)
        {
            return index == indexcollection && !IsMarketPressed;
        }

        /// <summary>
        /// Local timer end of the tank whose info is passed: asks the server to complete that
        /// tank's upgrade, whichever tank is shown. The reply goes through OnUpgradeItemResponsee.
        /// </summary>
        void OnUpgradeTimeFinished(UTB_ItemInfoBO info)
        {
            // Found by item_id, so a timer ending on a hidden tank still completes the right one.
            int index = userWarehouseItems.FindIndex(tank => tank.GetComponent<UTB_ItemController>().GetItemInfo().item_id == info.item_id);
            if (IsShownTank(index))
            {
                // The countdown text is cleared only when this tank is in front.
                isTimer = false;
                timer.text = string.Empty;
            }
            userWarehouseItems[index].GetComponent<UTB_ItemController>().OnTankUpgradeFromWarehouse(true, (success, message, item) => OnUpgradeItemResponsee(success, message, item, index));
        }

        /// <summary>
        /// Equips the tank in front: the id is saved in the sync data, Equipped shows at once, and
        /// a forced sync runs with Callback. Nothing happens when no models exist.
        /// </summary>
        public void OnEquipPressed()
        {
            if (userWarehouseItems != null && userWarehouseItems.Count > 0 && indexcollection < (userWarehouseItems.Count))
            {
            TempEquipedID = userWarehouseItems[indexcollection].GetComponent<UTB_ItemController>().GetItemInfo().item_id;
            UTB_SyncManager.SetEquipedTankIdInSync(TempEquipedID);
            ShowEquipButton(false);
            FindObjectOfType<UTB_GameState>().ForceSync(Callback);
            UTB_GAController.DesignEvent("WH:Collection:Equip:" + userWarehouseItems[indexcollection].GetComponent<UTB_ItemController>().GetItemInfo().tank_subtype_name);
        }
    }

        /// <summary>
        /// Success writes the id into player info and clears TempEquipedID; failure shows the Equip
        /// button again.
        /// </summary>
        void Callback(bool success,string message)
        {
            if(success)
            {
                UTB_PlayerController.getPlayerInfo().player_equiped_tank_id = TempEquipedID;
                TempEquipedID = 0;
                ShowEquipButton(false);
            }
            else
            {
                ShowEquipButton(true);
            }
        }

        /// <summary>
        /// true shows Equip and hides Equipped, false the reverse; either button may be absent and
        /// is then skipped.
        /// </summary>
        void ShowEquipButton(bool status)
        {
            if (status)
            {
                if (EuquipButton != null)
                    EuquipButton.SetActive(true);
                if (EuquipedButton != null)
                    EuquipedButton.SetActive(false);
            }
            else
            {
                if (EuquipButton != null)
                    EuquipButton.SetActive(false);
                if (EuquipedButton != null)
                    EuquipedButton.SetActive(true);
            }

        }

    /// <summary>
    /// A player_equiped_tank_id of 0 counts as no tank equipped.
    /// </summary>
    bool IsAnyTankEquiped()
    {
        if (UTB_PlayerController.getPlayerInfo().player_equiped_tank_id == 0)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// The id compared against a tank's item_id to choose between Equip and Equipped.
    /// </summary>
    int GetEquipedId()
    {
        return UTB_PlayerController.getPlayerInfo().player_equiped_tank_id;
    }

    /// <summary>
    /// White when the cost is within the value, red otherwise. Example: cost 500 with 400 cash
    /// shows red, and 500 with 500 shows white.
    /// </summary>
    public void SetColorAccordingTo(Text t, float reqCost, float CurrentValue)
        {
            if (reqCost <= CurrentValue)
            {
                t.color = Color.white;

            }
            else
            {
                t.color = Color.red;
            }
        }


        /// <summary>
        /// Turns on the Market camera and off the Collection camera, skipping either one that is
        /// not assigned.
        /// </summary>
        void ActiveMarketCamera()
        {
            if (MarketCamera != null)
                MarketCamera.SetActive(true);
            if (CollectionCamera != null)
                CollectionCamera.SetActive(false);
        }

        /// <summary>
        /// Turns on the Collection camera and off the Market camera, skipping either one that is
        /// not assigned.
        /// </summary>
        void ActiveCollectionCamera()
        {
            if (MarketCamera != null)
                MarketCamera.SetActive(false);
            if (CollectionCamera != null)
                CollectionCamera.SetActive(true);
        }
}
