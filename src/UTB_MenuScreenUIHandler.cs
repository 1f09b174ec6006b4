using UnityEngine;

public class UTB_MenuScreenUIHandler : MonoBehaviour
{
    UTB_MainHud Hud;
    // Use this for initialization
    void Start()
    {
        UpdateUserHudInfo();
    }
	
	// Update is called once per frame
	void Update ()
    {
	    
	}

    /// <summary>
    /// Runs once at Start; later changes to player info are not pushed from here.
    /// </summary>
    void UpdateUserHudInfo()
    {
        getHud().UpdateMenuHudUI(UTB_PlayerController.getPlayerInfo());
    }
    /// <summary>
    /// Found once and cached; the result stays null if no main HUD exists.
    /// </summary>
    UTB_MainHud getHud()
    {
        if(Hud == null)
        {
            Hud = FindObjectOfType<UTB_MainHud>();
        }
        return Hud;
    }
}
