/*
 * Spawns map objects from Resources prefabs. For the player's base, it places the HQ and every
 * item flagged as on the map, and recounts the tanks on the map. For an opponent base, tanks come
 * from the battle base controller's prefab array and each one takes the next health-bar slider;
 * other units load from the items folder. Store and inventory items are spawned with a yes/no
 * placement control as a child. Other methods re-place, carry over timers, or deploy battle and
 * mission tanks. Spawned base units are parented under the scene object named "Units".
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UTB_PlacementManager : MonoBehaviour
{
    private UTB_HQInfoBO HQInfo;
    private List<UTB_ItemInfoBO> unitInfo;
    private UTB_GameData StoreData;
    private List<UTB_ItemCategoryBO> Storeitems;

    private string PATH = "ItemsFinal/";
    private string BATTLE_TANKS_PATH = "BattleTanks/";

    /// <summary>
    /// Found lazily by GetInstance. The Unity bool check also treats a destroyed instance as
    /// missing, which triggers a fresh search.
    /// </summary>
    public static UTB_PlacementManager INSTANCE;

    public static UTB_PlacementManager GetInstance()
    {
        if (!INSTANCE)
            INSTANCE = FindObjectOfType<UTB_PlacementManager>();

        return INSTANCE;
    }


    /// <summary>
    /// World position for the placement controls, used only when the tutorial step is 3.
    /// </summary>
    public float x = -4.5f,  y = 5.5f,  z = -25f;

    public void LoadAndDisplayPlayerBase(UTB_HQInfoBO info)
    {
        StartCoroutine(PlaceBaseCR(info));
    }

    public void LoadAndDisplayTargetPlayerBase(UTB_OpponentHQInfoBO info)
    {
        StartCoroutine(PlaceBaseCR(info));
    }

    void Start()
    {
    }

    private IEnumerator PlaceBaseCR(UTB_HQInfoBO hqinfo)
    {
        // An HQ at (0, 0) is first moved to the default spot, then the coroutine yields once
        // before spawning.
        hqinfo = SetHQCoordinateForDefault(hqinfo);
        yield return new WaitForSeconds(0f);

        GameObject HQprefab = (GameObject)Resources.Load(PATH + hqinfo.prefeb_id, typeof(GameObject));
        // Only x and z are used, and objects are always placed at height 0.
        GameObject hqObject = GameObject.Instantiate(HQprefab, new Vector3(hqinfo.coordinate_x, 0, hqinfo.coordinate_z), Quaternion.identity);
        hqObject.GetComponent<UTB_HQController>().OnHQPlaced(hqinfo);

        // Only items with is_on_map nonzero are spawned. Every spawned item of type 1 increments
        // the shared on-map tank count, counted afresh on each load.
        UTB_InventoryManager.SetCurrentTanksOnMapCount(0);
        foreach (UTB_ItemInfoBO item in hqinfo.user_items)
        {
            if(item.is_on_map == 0)
            continue;

            if (item.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
            {
                UTB_InventoryManager.SetCurrentTanksOnMapCount(UTB_InventoryManager.GetCurrentTanksOnMapCount() + 1);
            }

            GameObject itemGO = (GameObject)Resources.Load(PATH + item.prefeb_id, typeof(GameObject));
            GameObject itemObject = GameObject.Instantiate(itemGO, new Vector3(item.coordinate_x, 0, item.coordinate_z), Quaternion.identity);
            // A scene object named "Units" must exist. It is looked up again for every item.
            GameObject parent = GameObject.Find("Units");
            // Passing false makes the spawn position local to "Units" rather than a world
            // position.
            itemObject.transform.SetParent(parent.transform, false);
            itemObject.GetComponent<UTB_ItemController>().OnItemPlaced(item);
        }
    }

    /// <summary>
    /// Applies the default only when both x and z are zero. For example, (0, 0) becomes (-16, 12),
    /// while (0, 5) is left unchanged. A base at exactly the origin therefore cannot be kept there.
    /// </summary>
    private UTB_HQInfoBO SetHQCoordinateForDefault(UTB_HQInfoBO hqinfo)
    {
        if (hqinfo.coordinate_x == 0 && hqinfo.coordinate_z == 0)
        {
            hqinfo.coordinate_x = -16;
            hqinfo.coordinate_z = 12;
        }

        return hqinfo;
    }

    private UTB_OpponentHQInfoBO SetHQCoordinateForDefault(UTB_OpponentHQInfoBO hqinfo)
    {
        if (hqinfo.coordinate_x == 0 && hqinfo.coordinate_z == 0)
        {
            hqinfo.coordinate_x = -16;
            hqinfo.coordinate_z = 12;
        }

        return hqinfo;
    }

    private IEnumerator PlaceBaseCR(UTB_OpponentHQInfoBO hqinfo)
    {
        // Each opponent tank takes the next slider in order, so the slider array needs at least as
        // many entries as there are opponent tanks.
        int sliderId = 0;
        GameObject[] Sliderslist = GameObject.FindObjectOfType<UTB_BattleBaseController>().OppoTanksHealthBarSliders;

        hqinfo = SetHQCoordinateForDefault(hqinfo);

        yield return new WaitForSeconds(0f);
        GameObject HQprefab = (GameObject)Resources.Load(PATH + hqinfo.prefeb_id, typeof(GameObject));
        GameObject hqObject = GameObject.Instantiate(HQprefab, new Vector3(hqinfo.coordinate_x, 0, hqinfo.coordinate_z), Quaternion.identity);
        // The controller is enabled before OnHQPlaced is called on it.
        hqObject.GetComponent<UTB_OpponentHQController>().enabled = true;
        hqObject.GetComponent<UTB_OpponentHQController>().OnHQPlaced(hqinfo);

        foreach (UTB_OpponentItemInfoBO item in hqinfo.units_on_map)
        {
            if (item.item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
            {
                GameObject itemGO = GetTankFromPrefebName(item.prefeb_id);
                GameObject gObject = GameObject.Instantiate(itemGO, new Vector3(item.coordinate_x, 0, item.coordinate_z), Quaternion.identity);
                GameObject parent = GameObject.Find("Units");
                gObject.transform.SetParent(parent.transform, false);

                // Opponent tanks only get the battle flag and a health bar; OnItemPlaced is not
                // called for them.
                gObject.GetComponent<TankController>().IsBattleTank = true;
                gObject.GetComponent<HealthController>().HealthBarSlider = Sliderslist[sliderId];
                sliderId++;
            }
            else
            {
                GameObject itemGO = (GameObject)Resources.Load(PATH + item.prefeb_id, typeof(GameObject));
                GameObject itemObject = GameObject.Instantiate(itemGO, new Vector3(item.coordinate_x, 0, item.coordinate_z), Quaternion.identity);
                GameObject parent = GameObject.Find("Units");
                itemObject.transform.SetParent(parent.transform, false);
                itemObject.GetComponent<UTB_OpponentItemController>().enabled = true;
                itemObject.GetComponent<UTB_OpponentItemController>().OnItemPlaced(item);
            }
        }
    }

    /// <summary>
    /// Maps five prefab names to indexes 0 to 4, and any other name falls back to index 0. Returns
    /// null when the array is missing or has fewer than five entries.
    /// </summary>
    GameObject GetTankFromPrefebName(string name)
    {
        GameObject[] TanksList = GameObject.FindObjectOfType<UTB_BattleBaseController>().OppoTanksPrefebRef;
        if (TanksList == null || TanksList.Length < 5)
        {
            return null;
        }
        if (name.Equals("light_tank_1"))
        {
            return TanksList[0];
        }
        else if (name.Equals("light_tank_2"))
        {
            return TanksList[1];
        }
        else if (name.Equals("light_tank_3"))
        {
            return TanksList[2];
        }
        else if (name.Equals("medium_tank_1"))
        {
            return TanksList[3];
        }
        else if (name.Equals("medium_tank_2"))
        {
            return TanksList[4];
        }
        else
        {
           return TanksList[0];
        }
    }

    //instaitiates unit prefeb
    public void PlaceStoreItem(UTB_ItemInfoStoreBO iteminfo)
    {
        //instantiates the prefeb
        GameObject gObject;
        // A new store item appears at the origin. Its controls are parented with false, so they
        // keep the prefab's local offset from the item.
        gObject = (GameObject)GameObject.Instantiate(Resources.Load(PATH + iteminfo.prefeb_id, typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity);

        //instantiates the prefeb for selection screen
        GameObject Controls;
        GameObject gameControls = (GameObject)Resources.Load("placeYesOrNo", typeof(GameObject));
        Controls = GameObject.Instantiate(gameControls, gameControls.transform.position, gameControls.transform.rotation);
        //Set the controls script to the isntantiated object
        Controls.transform.SetParent(gObject.transform, false);
        Controls.GetComponent<UTB_PlacementControls>().setControler(iteminfo);
        gObject.GetComponent<UTB_ItemController>().setControlsScript(Controls.GetComponent<UTB_PlacementControls>(), false);
        // Marks the unit as existing only on the client side, unlike inventory items, which get
        // their item info set.
        gObject.GetComponent<UTB_ItemController>().isClientSideUnit = true;
    }

    public void PlaceInventoryItem(UTB_ItemInfoBO iteminfo)
    {
        //instantiates the prefeb
        GameObject gObject;
        GameObject Controls;

        // In tutorial step 3, the item spawns at (-10, 0, -10) and its controls at the public x,
        // y, z fields. Otherwise, the item spawns at the origin and the controls at the prefab's
        // own position.
        if (UTB_Constants.Tutorial_Num == 3)
        {
            gObject = (GameObject)GameObject.Instantiate(Resources.Load(PATH + iteminfo.prefeb_id, typeof(GameObject)), new Vector3(-10, 0, -10), Quaternion.identity);
            //instantiates the prefeb for selection screen
            GameObject gameControls = (GameObject)Resources.Load("placeYesOrNo", typeof(GameObject));
            Controls = GameObject.Instantiate(gameControls, new Vector3(x, y, z), gameControls.transform.rotation);
        }
        else
        {
            gObject = (GameObject)GameObject.Instantiate(Resources.Load(PATH + iteminfo.prefeb_id, typeof(GameObject)), new Vector3(0, 0, 0), Quaternion.identity);
            GameObject gameControls = (GameObject)Resources.Load("placeYesOrNo", typeof(GameObject));
            Controls = GameObject.Instantiate(gameControls, gameControls.transform.position, gameControls.transform.rotation);
        }

        //Set the controls script to the isntantiated object
        Controls.transform.SetParent(gObject.transform);
        // The parenting call above omits false, so the controls keep their world position instead
        // of taking it as a local offset.
        Controls.GetComponent<UTB_PlacementControls>().setControler(iteminfo);
        gObject.GetComponent<UTB_ItemController>().SetItemInfo(iteminfo);
        gObject.GetComponent<UTB_ItemController>().setControlsScript(Controls.GetComponent<UTB_PlacementControls>(), true);
    }

    public void RePlaceInventoryItem(UTB_ItemInfoBO ToMapItem, UTB_ItemController controller)
    {
        // The new item's position comes from the existing controller's item info, and both infos
        // are passed to FromInventoryPlaced.
        UTB_ItemInfoBO PostionInfo = controller.GetItemInfo();
        GameObject gObject = (GameObject)GameObject.Instantiate(Resources.Load(PATH + ToMapItem.prefeb_id, typeof(GameObject)), new Vector3(PostionInfo.coordinate_x, PostionInfo.coordinate_y, PostionInfo.coordinate_z), Quaternion.identity);
        gObject.GetComponent<UTB_ItemController>().FromInventoryPlaced(ToMapItem, PostionInfo);
    }

    public void InstantiatInventoryToMapItem(UTB_ItemInfoBO ToMapItem)
    {

        
        // Copies any running timer from the matching tank already on the scene before the new
        // object is spawned.
        ToMapItem = CheckAndStartTimer(ToMapItem);
        GameObject gObject = (GameObject)GameObject.Instantiate(Resources.Load(PATH + ToMapItem.prefeb_id, typeof(GameObject)), new Vector3(ToMapItem.coordinate_x, ToMapItem.coordinate_y, ToMapItem.coordinate_z), Quaternion.identity);
        gObject.GetComponent<UTB_ItemController>().OnItemPlaced(ToMapItem);

    }

    /// <summary>
    /// Scans every object tagged "units", and each one must have a UTB_ItemController in its
    /// parents. For a tank whose item_id matches and which is under a timer, the timer value is cut
    /// to an int. For example, 12.7 becomes 12. If no match is found, the item comes back
    /// unchanged.
    /// </summary>
    public UTB_ItemInfoBO CheckAndStartTimer(UTB_ItemInfoBO ToMapItem)
    {
        GameObject[] unitList = GameObject.FindGameObjectsWithTag("units");

        for (int i = 0; i < unitList.Length; i++)
        {
            if (unitList[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_type == (int)UTB_Constants.ITEM_TYPE.TANK)
            {
                Debug.Log(unitList[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_sub_type.ToString());

                if (ToMapItem.item_id == unitList[i].GetComponentInParent<UTB_ItemController>().GetItemInfo().item_id && unitList[i].GetComponentInParent<UTB_ItemController>().IsItemUnderTimer)
                {
                    ToMapItem.remaining_time = (int)unitList[i].GetComponentInParent<UTB_WareHouseShowTimer>().GetCurrentTimerValue();
                }
            }

        }

        return ToMapItem;

    }

    public GameObject DeployPlayerBattleTank(UTB_ItemInfoBO item, Vector3 newPosition)
    {
        // Battle tanks load from the BattleTanks folder, not the items folder used for base
        // objects.
        return (GameObject)GameObject.Instantiate(Resources.Load(BATTLE_TANKS_PATH + item.prefeb_id, typeof(GameObject)), newPosition, Quaternion.identity);
    }

    public GameObject DeployPlayerMissionTank(UTB_ItemInfoBO item, Vector3 newPosition)
    {
        GameObject gObject;
        gObject = (GameObject)GameObject.Instantiate(Resources.Load(BATTLE_TANKS_PATH + item.prefeb_id, typeof(GameObject)), newPosition, Quaternion.identity);
        // Same as DeployPlayerBattleTank, but the spawned tank is also flagged as a mission tank.
        gObject.GetComponent<UTB_TankController>().IsMissionTank = true;
        return gObject;
    }
}
