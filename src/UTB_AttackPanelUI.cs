/*
 * Fills one news panel from a battle record and lets the player answer it with a revenge attack.
 */
using UnityEngine;
using UnityEngine.UI;
[AddComponentMenu("UTB/UI_Scripts/AttackPanelUI")]
public class UTB_AttackPanelUI : MonoBehaviour
{
	public Text Name;
	public Text Timee;
	public Text MedalCount;
	public Text GoldCOunt;
	public Text WInCount;
	public Text LoseCount;
	public GameObject WIn;
	public GameObject Lose;
    public Button revenge;
	private UTB_NewsBO AttackerInfo; 
	void Start()
	{
	}
	void Update()
	{
	}
	public void SetPanelInfo(UTB_NewsBO AttackInfo , bool IsAttack)
	{
		AttackerInfo = AttackInfo;
		// With IsAttack the panel shows opponent_player_name and never offers revenge; otherwise
		// it shows player_name and offers revenge unless checkNewsID returns true for this news
		// id.
		if(IsAttack)
		{
			Name.text = AttackInfo.opponent_player_name;
            revenge.gameObject.SetActive(false);
		}
		else
		{
			Name.text = AttackInfo.player_name;
			if(UTB_PreferneceManager.checkNewsID(AttackerInfo.id))
			{
				revenge.gameObject.SetActive(false);
			}
			else
			{
				revenge.gameObject.SetActive(true);    
			}
		}
		Timee.text = AttackInfo.date_time;
		MedalCount.text = AttackInfo.medal_win.ToString();
		GoldCOunt.text = AttackInfo.cash_win.ToString();
		// Only a battle_result of 1 shows the win marker; any other value shows the loss marker.
		if(AttackInfo.battle_result == 1)
		{
			WIn.SetActive(true);
			Lose.SetActive(false);
		}
		else
		{
			Lose.SetActive(true);
			WIn.SetActive(false);
		}
	}
	public void OnRevengePressed()
	{
		int target_id = AttackerInfo.player_id;
		// setNewsID records this news id before player_id's base data is requested along with the
		// same id.
		UTB_PreferneceManager.setNewsID(AttackerInfo.id);
		UTB_PlayerController.getBaseController().GetTargetBaseData(target_id , true,AttackerInfo.id);
	}
}
