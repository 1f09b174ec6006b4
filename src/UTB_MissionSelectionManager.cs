using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UTB_MissionSelectionManager : UTB_Dialog
{
    public Image EquipedTankIcon;

    public Text tankName,XP,Gold,Gems,Level;
    int xpValue=200;
    int Goldvalue=1000;
    int GemsValue=0;
    public int level=0;
    string equipedTankName = "JAGUAR";
    public GameObject MissionsParent;

    UTB_MissionDetail[] Missions;
    int LevelAnim;
    public int CURRENT_MAX_UNLOCK_MISSION = 1;
    public int CURRENT_EQUIPED_TANK_ID = 1;

    // Use this for initialization
    void Start ()
    {
        init();
    }

    void init()
    {
        Missions = MissionsParent.GetComponentsInChildren<UTB_MissionDetail>();
        // mission_no is used as the highest unlocked mission. The next mission, mission_no + 1, is
        // shown as the default selection, or the last mission once every mission is done.
        CURRENT_MAX_UNLOCK_MISSION = UTB_PlayerController.getPlayerInfo().mission_no;
        CURRENT_EQUIPED_TANK_ID = UTB_PlayerController.getPlayerInfo().player_equiped_tank_id;
        LevelsUIUpdate(Missions, CURRENT_MAX_UNLOCK_MISSION);
        UpdateUI(Mathf.Min(CURRENT_MAX_UNLOCK_MISSION+1, Missions.Length));
    }

    public void OpenDialog()
    {
        base.OpenDialog();
        gameObject.SetActive(true);
        init();
    }

    public void CloseDialog()
    {
        base.CloseDialog();
        gameObject.SetActive(false);
    }

    public void UpdateUI(int no)
    {
        LevelAnim = no;
        string prefebId=GetEquipedTankPrefebId();
        // The icon is changed only when the equipped tank is found in the list. Otherwise the
        // previous sprite stays.
        if(prefebId!=null && prefebId!=string.Empty)
        {
            EquipedTankIcon.overrideSprite = Resources.Load<Sprite>("ItemsIcons/" + prefebId);
        }

        tankName.text = equipedTankName + string.Empty;
        XP.text = (no * xpValue) +"";
        Gold.text =( no * Goldvalue) +"";
        Gems.text = GemsValue +"";
        Level.text = level+"";
    }


    /// <summary>
    /// Gets the equiped tank reference information.
    /// </summary>
    private string GetEquipedTankPrefebId()
    {
        string prefebId = string.Empty;
        if (CURRENT_EQUIPED_TANK_ID == 0)
        {
            // An id of 0 is treated as "none equipped" and falls back to tank id 1.
            CURRENT_EQUIPED_TANK_ID = 1;
        }
       
        List<UTB_ItemInfoBO> activeChassis = UTB_PlayerController.GetUserWHTanksList();
        foreach (UTB_ItemInfoBO info in activeChassis)
        {
            if (info.item_id == CURRENT_EQUIPED_TANK_ID)
            {
                prefebId = info.prefeb_id;
                equipedTankName = info.tank_subtype_name;
                level = info.current_upgrade_level;
            }
        }
        return prefebId;
    }

    /// <summary>
    /// Levelses the user inter face update.
    /// </summary>
    /// <param name="LevelsList">Levels list.</param>
    /// <param name="CurrentMaxMission">Current max mission.</param>
    public void LevelsUIUpdate(UTB_MissionDetail[] Missions, int CurrentMaxMission)
    {
       
        for (int i = 0; i < Missions.Length; i++)
        {
            // Indexes are zero-based while mission numbers start at 1, so index CurrentMaxMission,
            // the next mission after the highest unlocked one, is also shown unlocked.
            if (i<= CurrentMaxMission)
            {
                Missions[i].UpdateLevelState(false, CurrentMaxMission);
            }
            else
            {
                Missions[i].UpdateLevelState(true, CurrentMaxMission);
            }
        }
       
    }

    /// <summary>
    /// Raises the level number pressed event.
    /// </summary>
    /// <param name="no">No.</param>
    public void OnMissionNoPressed(int no)
    {
        UTB_PlayerController.getHud().OnButtonPressedSound();
        
        // Mission numbers are 1-based array positions, so no must be between 1 and
        // Missions.Length. LevelAnim must also be in range, or the lookup throws.
        if (LevelAnim!=no)
        {
            Missions[no - 1].UpdateAnim(true);
            Missions[LevelAnim - 1].UpdateAnim(false);
            LevelAnim = no;
        }

        MissionNum = no;
        UpdateUI(no);
    }
    // on Start Level Button Clicked
    public void OnStartMissionPressed()
    {
        UTB_PlayerController.getHud().OnButtonPressedSound();
        // 0 means the player never pressed a mission, so the next mission after the highest
        // unlocked one starts, or the last mission once every mission is done.
        if (MissionNum == 0)
        {
            StartMission(Mathf.Min(CURRENT_MAX_UNLOCK_MISSION + 1, Missions.Length));
        }
        else
        {
            StartMission(MissionNum);
        }
        

    }
    private int MissionNum=0;
    private void StartMission(int MissionNo)
    {
        UTB_GAController.DesignEvent("MainMenu:Missions:Start:Mission" + MissionNo);
        CloseDialog();
        UTB_SceneManager.OpenScene(UTB_Constants.SceneNames.MissionNo + MissionNo);
    }
    private void Callback(bool success, string message)
    {
        

    }
    // Update is called once per frame
    void Update ()
    {
	
	}
}
