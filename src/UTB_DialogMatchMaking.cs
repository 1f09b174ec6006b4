/*
 * Shows the online opponent list: GetMatchMakingData asks the server for matches and, on success,
 * SetMatchmakingData builds one row per player from the players field, which SetData or
 * OpenDialog(list) fill. Each row reports clicks to MatchMakingItemClickCallBack, which keeps a
 * single selected player and row; OnAttackPressed uses that selection to request the target base
 * and start gameplay. A refresh clears the rows and the selection, shows the loading animation and
 * asks again, with isRefreshing blocking repeats until a reply. While a
 * Tank3DBeforeOnlinePlayTutorial object exists, refresh is ignored and closing is blocked until
 * Attack is pressed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UTB_DialogMatchMaking : TS_Dialog
{
    private List<UTB_PlayerInfoBO> players;
    public GameObject scrollParent; //vbox parent parent to scroll players list
    Vector3 matchPosition;
    private UTB_PlayerInfoBO SelectedPlayer;
    UTB_UIMatchMakingInfo SelectedRow;
    public float PanelWidth;
    public float margen;

    public UTB_LoadingScript loadingAnim;
    public Text message;

    /// <summary>
    /// Stays true until Attack is pressed during the tutorial; while it is true and the tutorial
    /// object exists, CloseDialog does nothing.
    /// </summary>
    private bool IsTutorial = true;

    private void Start()
    {
    }
    private void OnEnable()
    {
    }
	public void LoadData()
	{
        GetMatchMakingData();
        EnableLoadingAnim(true);
	}
	/// <summary>
	/// Declared with new, so a call through a TS_Dialog reference runs only the base OpenDialog and
	/// skips hiding the message and starting the loading animation.
	/// </summary>
	public new void OpenDialog() {
        base.OpenDialog();
        showMessage(false);
        EnableLoadingAnim(true);
	}
    public void SetData(List<UTB_PlayerInfoBO> playerList)
    {
        players = playerList;
    }

    private static UTB_DialogMatchMaking instance = null;
    /// <summary>
    /// Finds the dialog once and caches it; Unity's null check also treats a destroyed instance as
    /// null, so a later call searches again.
    /// </summary>
    public static UTB_DialogMatchMaking getUTB_DialogMatchMaking()
    {
        if (instance == null)
        {
            instance = (UTB_DialogMatchMaking)GameObject.FindObjectOfType(typeof(UTB_DialogMatchMaking));
        }
        return instance;
    }

    /// <summary>
    /// Lets the DataLoaded analytics event fire once per trip from online play; the success
    /// callback clears it.
    /// </summary>
    public static bool IsComingFromOnlinePlay;

    public void SetMatchmakingData(List<UTB_PlayerInfoBO> players)
    {
        // Any reply ends the refresh, so Refresh works again after this.
        isRefreshing = false;
        if (players != null && players.Count > 0)
        {
            showMessage(false);
            ClearParent();
            loadingAnim.IsLoading = false;
            loadingAnim.gameObject.SetActive(false);
        }
        else
        {
            showMessage(true);
            ClearParent();
            loadingAnim.IsLoading = false;
            loadingAnim.gameObject.SetActive(false);
            return;
        }

        float Panel_final;
        // A tutorial value of 0 shows only the first player, so the content is sized for one row.
        if (ServerPreference.GetTutorial() == 0)
        {
            Panel_final = Scroller.getScollerWidth(1, PanelWidth, margen);
        }
        else
        {
            Panel_final = Scroller.getScollerWidth(players.Count, PanelWidth, margen);    
        }
        
        
        RectTransform rt = this.scrollParent.transform.GetComponent<RectTransform>();
        // Only the height changes; the width set in the editor stays.
        rt.sizeDelta = new Vector2(rt.sizeDelta.x, Panel_final);
        // Rows are laid out from the top down, 83 units apart: with Panel_final 400 the first row
        // sits at y 265, the next at 182, then 99.
        float start_position = Panel_final/2 + 65;

        matchPosition = new Vector3(0, start_position, 0);

        int count = 0;
        if (players != null)
        {
            
            foreach (UTB_PlayerInfoBO player in players)
            {
                // GetTutorial is read again for every player; values other than 0 and 1 add no
                // rows even though the content was sized for all of them.
                if (ServerPreference.GetTutorial() == 0 && count < 1)
                {
                    GameObject playerAvatar = (GameObject)Instantiate(Resources.Load("MatchMaking", typeof(GameObject)));
                    playerAvatar.transform.SetParent(scrollParent.transform, false);
                    playerAvatar.transform.localPosition = matchPosition;
                    matchPosition.y -= 83;
                    playerAvatar.transform.localScale = new Vector3(1, 1, 1);
					playerAvatar.GetComponent<UTB_UIMatchMakingInfo> ().setMatchmakingList (player, MatchMakingItemClickCallBack);

                    count++;
                }

                else if (ServerPreference.GetTutorial() == 1)
                {
                    GameObject playerAvatar = (GameObject)Instantiate(Resources.Load("MatchMaking", typeof(GameObject)));
                    playerAvatar.transform.SetParent(scrollParent.transform, false);
                    playerAvatar.transform.localPosition = matchPosition;
                    matchPosition.y -= 83;
                    playerAvatar.transform.localScale = new Vector3(1, 1, 1);
                    playerAvatar.GetComponent<UTB_UIMatchMakingInfo>().setMatchmakingList(player, MatchMakingItemClickCallBack);    
                }
            }
        }
	}
	private void MatchMakingItemClickCallBack(UTB_PlayerInfoBO info, UTB_UIMatchMakingInfo row)
	{
		this.PlayClickSound ();
		// Only the earlier row is reset; the clicked row has already switched itself to the
		// selected sprite, and clicking it again changes nothing here.
		if (SelectedRow != null && SelectedRow != row)
        {
			SelectedRow.ResetSelectedState ();
		}
		SelectedPlayer = info;
		SelectedRow = row;

        UTB_GAController.DesignEvent("PlayOnline:SelectOpponent");
	}
    public new void CloseDialog()
    {
        if (FindObjectOfType<Tank3DBeforeOnlinePlayTutorial>() != null && IsTutorial)
        {

            return;
        }
        base.CloseDialog();
        UTB_GAController.DesignEvent("PlayOnline:Cancel");
        this.GetComponent<AnimateTweenUsingPositionArray>().MoveToPostion(1, false, 0.05f);
        // Opened from the garage's Play Online, the garage steps back too; opened from the base, the list just closes.
        if (FindObjectOfType<MainMenu>().currentView == MainMenu.View.ONLINEPLAY)
            FindObjectOfType<MainMenu>().OnBackButtonPressed();
        PlayClickSound();
    }

    /// <summary>
    /// Iterates backwards so that indices stay valid while children are queued for destruction.
    /// The selection goes with the rows.
    /// </summary>
    public void ClearParent()
    {
        SelectedPlayer = null;
        SelectedRow = null;
        int childCount = scrollParent.transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            Destroy(scrollParent.transform.GetChild(i).gameObject);
        }
    }
	public void OpenDialog(List<UTB_PlayerInfoBO> players)
	{
		this.players = players;
		// This calls the parameterless OpenDialog declared above, not the one on TS_Dialog.
		this.gameObject.SetActive (true);
		this.OpenDialog ();
	}

    public void OnAttackPressed()
    {
        PlayClickSound();
        // In the tutorial, this also closes the dialog; IsTutorial is cleared first, so that close
        // is not blocked.
        if (FindObjectOfType<Tank3DBeforeOnlinePlayTutorial>() != null)
        {
            UTB_GAController.DesignEvent("PlayOnline:Tutorial:AttackPressed");
            FindObjectOfType<Tank3DBeforeOnlinePlayTutorial>().removeHand();
            IsTutorial = false;
            CloseDialog();
        }

        // Without a selected player, or with no base controller found, Attack does nothing beyond
        // the click sound.
        if (SelectedPlayer != null)
        {
            if (EnergyManager.HasEnoughEnergyToPlay())
            {
                if (UTB_PlayerController.getBaseController() != null)
                {
                    // Sends the selected player's id; the dialog closes and gameplay loading
                    // starts right after, without waiting for a reply in this method.
                    UTB_PlayerController.getBaseController().GetTargetBaseData(SelectedPlayer.id, false, 0);
                    CloseDialog();
                    FindObjectOfType<MainMenu>().AllChecksSuccessfullLoadGameplay1();
                    UTB_GAController.DesignEvent("PlayOnline:Attack");
                }

            }
            else
            {
                // Low energy sends the player to the energy screen instead and leaves the
                // selection in place.
                FindObjectOfType<MainMenu>().OnEnergyPressed();
            }
        }
    }

    /// <summary>
    /// The spinner's state follows whether this component is enabled: enabled starts it, disabled
    /// hides it.
    /// </summary>
    public void EnableLoadingAnim(bool enable)
    {
        if (this.enabled)
        {
            loadingAnim.IsLoading = true;
            loadingAnim.gameObject.SetActive(true);
        }
        else
        {
            loadingAnim.IsLoading = false;
            loadingAnim.gameObject.SetActive(false);
        }
    }

    void showMessage(bool enable)
    {
        message.gameObject.SetActive(enable);
    }
    public void SetMessage(string msg)
    {
        message.text = msg;
    }

    /// <summary>
    /// Blocks repeated refresh presses until SetMatchmakingData runs or the request fails or gets
    /// no response.
    /// </summary>
    private bool isRefreshing = false;
    public void OnRefreshPressed()
    {
        if (FindObjectOfType<Tank3DBeforeOnlinePlayTutorial>() != null)
        {
            return;
        }

        if (!isRefreshing)
        {
            PlayClickSound();
            isRefreshing = true;
            // Clearing first drops the old rows and the selection, so Attack cannot use a player
            // from the previous list while the request is out.
            ClearParent();
            EnableLoadingAnim(true);
            GetMatchMakingData();
            showMessage(false);
            UTB_GAController.DesignEvent("PlayOnline:Refresh");
        }
    }

    public GameObject InternetMessage;
    public GameObject SelectOpponentText;

    /// <summary>
    /// Each flag sets its object's visibility on its own, so both, one or neither can show.
    /// </summary>
    public void InternetMessageShow(bool showInternetMessage,bool showSelectOpponentText)
    { 
            InternetMessage.gameObject.SetActive(showInternetMessage);
            SelectOpponentText.gameObject.SetActive(showSelectOpponentText);
    }

    public void GetMatchMakingData()
    {
        // Always asks for the first page.
        int currentPage = 0;
        UTB_ServerCallsController.GetMatches(this, currentPage, (UTB_ServerConstants.ResponceStatusCodes code, string message) =>
        {
            switch (code)
            {
                case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
                    // Shows whatever list players holds when the reply arrives.
                    if (players != null && IsComingFromOnlinePlay)
                    {
                        UTB_GAController.DesignEvent("PlayOnline:DataLoaded");
                        IsComingFromOnlinePlay = false;
                    }
                    SetMatchmakingData(players);
                    break;
                // FAILURE has no statements of its own, so it shares the NO_RESPONSE handling.
                case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
                    //error
                case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
                    //no responce: the spinner stops and Refresh can be pressed again
                    isRefreshing = false;
                    loadingAnim.IsLoading = false;
                    loadingAnim.gameObject.SetActive(false);
                    break;
            }
        });
    }
}
