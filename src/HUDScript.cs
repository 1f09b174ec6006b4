/*
 * Holds the HUD's Text and Image references and updates them from game events. Start refreshes the
 * XP level, gems and medals in that order. The health bar is either drained in fixed steps through
 * OnPlayerHit or set to a health ratio through onPlayerHit. Requests to show unit or HQ info are
 * passed on to the assigned dialog components.
 */
using UnityEngine;
using UnityEngine.UI;


public class HUDScript : MonoBehaviour
{

	public Text AttackTimer;
	public Text TotalCash;
	public Text xpText;
	public Text levelText;
	public Text gemsText;
	public Text MedalText;
	public Text tutorialNotification;
	public Image HealthBar;
	public Image EnergyBar;
	public Image XPBar;

	/////Unit Upgrade 
	public Text Unitupgrade_level;
	public Text UnitAttack;
	public Text Unithealth;
	public Text UnitName;
	public Text UnitCost;
	public Text UnitTimer;
	public Text UnitRushFactor;

	bool istimer;
	float time;
	public GameObject unitUpgrade;
	public GameObject unitRush;



	public UTB_ItemDialog unitInfoDailogue;
	public GameObject HQInfoDailogue;
    

	string Data;
	string newData;
	bool isopencall = false;
	public GameObject updateButton;
	GameObject unitInfoo;


	public UTB_HQUpgradeDialogue hqinfo;


	public bool isDailogueOpen = true;




	void Start()
	{

		UpdateXPLevel();
		UpdateGems();
		UpdateMedals();

	}

	void Update()
	{

	}
		
	void OnGUI(){
		if (isopencall) {
			// While isopencall is set, every OnGUI pass draws an editable 2000 by 1000 area at
			// (50, 50) capped at 50000 characters. The edited text is kept in Data and copied into
			// newData.
			Data = GUI.TextArea (new Rect (50, 50, 2000, 1000), Data, 50000);
			newData = Data;
		}
	}

	public void OnPausePressed()
	{
		Application.Quit();

	}


	public void OnCashPressed()
	{

	}

	public void OnEnergyRefill()
	{
	}

	public void OnPlayerHit()
	{
		UpdateHealthBar();
	}



	public void UpdateHealthBar()
	{
		// Each call takes a tenth off the bar. fillAmount is clamped to 0..1, so ten calls empty a
		// full bar and later calls leave it at 0.
		HealthBar.fillAmount -= 0.1f;
	}

	public void UpdateEnergyBar(){
		EnergyBar.fillAmount -= 0.1f;
	}
	public void AddEnergy(){
	}

	public void OnGemsPressed()
	{

	}

	public void OnStorePressed()
	{

	}

	public void UpdateXPLevel()
	{

	}

	public  void UpdateGems()
	{

	}

	public void UpdateMedals()
	{

	}




	public void UpdateTutorialnotification()
	{
	}



	public void ShowNews()
	{
	}



	/////New added for health fill amount update.
	public void onPlayerHit(float health, float MaxHealth)
	{
		// For example, 45 of 150 health gives 0.3. A MaxHealth of 0 gives an infinite or NaN ratio
		// rather than an exception.
		updateHealthBar(health / MaxHealth );
	}
	public void updateHealthBar(float hp)
    {

		Debug.Log(hp.ToString());

		// The ratio replaces the current fill.
		HealthBar.fillAmount = hp;

    }
		

	public void showHQInfoDailogue(GameObject hqInfo)
	{


		hqinfo.OpenDialog(hqInfo);
	}

	public void showunitInfoDailogue(GameObject unitinfo)
	{

        unitInfoDailogue.OpenDialog(unitinfo);
	}

	void upgraded()
	{
		// Shows the upgrade panel and hides the rush panel.
		unitUpgrade.SetActive(true);
		unitRush.SetActive(false);
	}

	public void OnBackPopupPressed()
	{
		unitInfoDailogue.CloseDialog();

	}

	public void UpdateHudcash()
	{
	}
}
