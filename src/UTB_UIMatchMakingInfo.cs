// for the Unity UI Text component.
using UnityEngine;
using UnityEngine.UI;
using System;

public class UTB_UIMatchMakingInfo : MonoBehaviour
{
	// The UI Text component to display some information about this player.
	public Text name;
	public Text level;
	public Text medals;
	public Text gold;

	public Image image;
	public GameObject Panel;
	public Sprite selectedState;
	public Sprite UnSelectedState;
	/// <summary>
	/// Must be set by setMatchmakingList before any click or auto-select invokes it.
	/// </summary>
	private Action<UTB_PlayerInfoBO,UTB_UIMatchMakingInfo> ClickCallBack;
	private UTB_PlayerInfoBO rowPlayer;

    void Start()
	{
	}
	
	// Update is called once per frame
	void Update()
	{
	}


	public void setMatchmakingList(UTB_PlayerInfoBO player, Action<UTB_PlayerInfoBO,UTB_UIMatchMakingInfo> CallBack)
    {

        ClickCallBack = CallBack;
        rowPlayer = player;
        // player.name must not be null, since it is upper-cased here; the level shows as, for
        // example, LEVEL 7.
        name.text = player.name.ToUpper();
        level.text = "LEVEL " + player.player_level.ToString();
        medals.text = player.medals.ToString();
        gold.text = player.current_cash.ToString();
    }
	/// <summary>
	/// Selects this row without a click and logs the tutorial data-loaded event, then reports the
	/// selection the same way a click does.
	/// </summary>
	public void AutoSelectPanel()
	{
        UTB_GAController.DesignEvent("PlayOnline:Tutorial:DataLoaded");
		Panel.GetComponent<Image>().sprite = selectedState;
		ClickCallBack.Invoke(rowPlayer,this);
	}
    public void OnPanelClick()
	{
		Panel.GetComponent<Image>().sprite = selectedState;
		ClickCallBack.Invoke(rowPlayer,this);
	}
	/// <summary>
	/// Called by the dialog on the previously selected row; only the sprite changes.
	/// </summary>
	public void ResetSelectedState()
	{
		Panel.GetComponent<Image>().sprite = UnSelectedState;
	}
}
