/*
 * Runs an opponent headquarters on the battle map. OnHQPlaced switches it from placement to battle
 * mode and stores its info through SetHQInfo, which also picks the level model and the tower
 * lights. Update scales the health bar from that info each frame. DestroyHQ guards on isDestroyed,
 * so the destruction sequence runs once: it tells the battle controller and starts StartExplosion,
 * which blackens and sinks the model and finally hides the health bar.
 */
using UnityEngine;
using System.Collections;

public class UTB_OpponentHQController : MonoBehaviour
{

	private UTB_OpponentHQInfoBO HQInfo;
	private UTB_HealthController HealthController;

	public GameObject ItemCollider;
	public GameObject Explosion;
	public GameObject DestoryParts;
	public GameObject[] Textures;
	public GameObject ItemModel;
	public GameObject[] LevelModels;
	public float Unit_Y_Value;

	public GameObject HealthBarParent;
	public GameObject HealthBar;

	public GameObject TowerLight1;
	public GameObject TowerLight2;
	public GameObject Redar;
	
	private UTB_BattleBaseController controller;
	public bool IsMissionTank = false;
	public GameObject Arrow;
	public bool IsDestoyed{
		get{
			return isDestroyed;
		}
	}

	private bool isDestroyed = false;
	private float HideAfterDestoryTime = 1.0f; 


	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		// The bar width is current over max health. At zero health the Y and Z scale also drop to
		// 0, so the bar disappears. If no info is set yet, GetHQInfo supplies a default 200/200.
		if(HealthBarParent != null && HealthBar != null){
			HealthBar.transform.localScale = new Vector3(GetHQInfo().current_health/GetHQInfo().max_health, 1, 1);
			if(GetHQInfo().current_health == 0){
				HealthBar.transform.localScale = new Vector3(GetHQInfo().current_health/GetHQInfo().max_health, 0, 0);
			}
		}

	}

	/// <summary>
	/// Hides every level model, then shows the one for the level. When the level exceeds the count
	/// it falls back to the last one: with three models, level 2 shows index 1 and level 5 shows
	/// index 2. ItemModel follows the shown model, which StartExplosion later blackens.
	/// </summary>
	private void setModelAccordingToLevel(int level)
	{



		if (LevelModels != null && LevelModels.Length > 0)
		{
			for (int i = 0; i < LevelModels.Length; i++)
			{
				LevelModels[i].SetActive(false);
			}

			if (level <= LevelModels.Length)
			{
				LevelModels[level - 1].SetActive(true);
				ItemModel = LevelModels [level - 1];

			}
			else
			{
				LevelModels[LevelModels.Length - 1].SetActive(true);
				ItemModel =  LevelModels[LevelModels.Length - 1];
			}
		}
		// Levels 3 to 5 show only the first tower light. Levels above 5 show only the radar, and
		// lower levels show neither.
		if(level >= 3 && level <=5){
			enableTowerLight1( true );
			enableTowerLight2( false );
			enableRedar( false );
		}else if(level > 5){
			enableTowerLight1( false );
			enableTowerLight2( false );
			enableRedar( true );
		}else{
			enableTowerLight1( false );
			enableTowerLight2( false );
			enableRedar( false );
		}

	}


	private void enableTowerLight1( bool enable ) {
		if ( TowerLight1 != null ) {
			TowerLight1.SetActive( enable );
		}
	}

	private void enableTowerLight2(bool enable) {
		if ( TowerLight2 != null ) {
			TowerLight2.SetActive( enable );
		}
	}

	private void enableRedar(bool enable) {
		if ( Redar != null ) {
			Redar.SetActive( enable );
		}
	}

	public void OnHQPlaced (UTB_OpponentHQInfoBO info)
	{
		// The placement-phase controller and the child collision check are turned off so the
		// placed HQ no longer behaves as an item being positioned.
		GetComponent<UTB_HQController> ().enabled = false;
		GetComponentInChildren<UTB_CollisionDetection> ().enabled = false;

		if ( HealthBarParent != null && HealthBar != null) {
			HealthBarParent.SetActive (true);
			HealthBar.SetActive (true);
		}

		SetHQInfo (info);
		gameObject.GetComponent<UTB_HealthController> ().enabled = true;
		// Turning off the trigger makes the collider solid for battle.
		ItemCollider.GetComponent<Collider> ().isTrigger = false;
		GetComponent<UTB_HQController> ().CashIcon.SetActive (false);
	}

	public void DestroyHQ ()
	{
		// The flag is set before the sequence starts, so repeated calls don't restart the
		// explosion or count the destruction again.
		if (!isDestroyed) {
			ItemCollider.GetComponent<Collider>().enabled = false;
			isDestroyed = true;

			if(FindObjectOfType<TagetPointController>() != null)
				FindObjectOfType<TagetPointController>().IsHQDestroyed = true;

			UpdateItemDestoryCount();

			StartCoroutine (StartExplosion ());
		}

		if(IsMissionTank){
			Arrow.SetActive(false);
			FindObjectOfType<HudScript>().lvlComplete();
		}

	}

	/// <summary>
	/// The explosion starts at once. After 1 second the model turns black and the collider starts
	/// sinking 4 units over 3 seconds. Five seconds later the explosion ends, and
	/// HideAfterDestoryTime (1 second) after that the health bar is hidden.
	/// </summary>
	private IEnumerator StartExplosion ()
	{
		Explosion.SetActive (true);
		UTB_GAController.DesignEvent ("EnemyBase:StartBattle:HQDestroy");
		yield return new WaitForSeconds (1.0f);

        Renderer[] ren = ItemModel.GetComponent<UTB_ItemConflict>().ColorModels;
        if (ren != null && ren.Length > 0)
        {
            foreach (Renderer model in ren)
            {
                model.material.color = Color.black;
                model.material.mainTexture = Resources.Load("blacktexture") as Texture;
            }
        }

		if (ItemCollider != null) {
			moveToBottom (ItemCollider, 4.0f);
		}
		yield return new WaitForSeconds (5.0f);
		Explosion.SetActive (false);
		Invoke ("DisableAfterDestory", HideAfterDestoryTime);
	}

	private void DisableAfterDestory ()
	{
		if (ItemCollider != null) {
			ItemCollider.GetComponent<Collider> ().enabled = false;
		}
		if (HealthBarParent != null) {
			HealthBarParent.SetActive (false);
		}
	}

	private void moveToBottom (GameObject go, float toBottom)
	{
		iTween.MoveTo (go, new Vector3 (go.transform.position.x, go.transform.position.y - toBottom, go.transform.position.z), 3.0f);
	}
	
	public void SetHQInfo (UTB_OpponentHQInfoBO info)
	{
		info.current_health = info.current_upgrade_level * 200;
		info.current_health = info.max_health;
		HQInfo = info;
		setModelAccordingToLevel(info.current_upgrade_level);
	}
	
	/// <summary>
	/// Lazily creates a default info with 200 max health and full health, so Update can read health
	/// before SetHQInfo runs.
	/// </summary>
	public UTB_OpponentHQInfoBO GetHQInfo ()
	{
		if(HQInfo == null)
		{
			HQInfo = new UTB_OpponentHQInfoBO();
			HQInfo.max_health = 200;
			HQInfo.current_health = HQInfo.max_health;
		}
		return HQInfo;
	}

    public void UIEffectOnHit()
    {

    }

    public void UIEffectOnFire()
    {

    }

    public void UIEffectOnDestroy()
    {

    }

	private void SetHQYFactor(){
		Vector3 pos = transform.position;
		pos.y = Unit_Y_Value;
		transform.position = pos;
	}

	public UTB_HealthController getHealthController(){
		if (HealthController == null) {
			HealthController = GetComponent<UTB_HealthController>();
		}
		return HealthController;
	}

	public void UpdateItemDestoryCount(){
		if(GetBattleController() != null){
			// The HQ passes false here, while UTB_OpponentItemController passes true.
			GetBattleController().CheckForAllBaseItemDestroyed(false);
		}
	}
	/// <summary>
	/// Looks up the battle controller once and reuses it. While none exists, the search repeats on
	/// each call.
	/// </summary>
	private UTB_BattleBaseController GetBattleController(){
		if(controller == null){
			controller = FindObjectOfType<UTB_BattleBaseController>();
		}
		return controller;
	}
}
