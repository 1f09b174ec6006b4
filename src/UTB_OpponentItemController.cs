/*
 * Runs one opponent defense item or tank on the battle map. OnItemPlaced calls SetItemInfo, which
 * sets attack and health from the sub type, shows the level model and starts the UpdateHealth
 * loop. It then turns off the placement components, makes the collider solid and leaves AI
 * behaviour off until EnableActiveBehaviour(true). DestroyItem marks the item destroyed once,
 * tells the battle controller and starts StartExplosion, which throws the gun and turret off,
 * shuts the AI down, blackens and sinks the model and finally turns its colliders off.
 */
using UnityEngine;
using System.Collections;

public class UTB_OpponentItemController : MonoBehaviour
{
	private UTB_OpponentItemInfoBO unitInfo;
	private UTB_HealthController HealthController;
	public UTB_TowersAIController AITower;

	public GameObject ItemCollider;
	public GameObject Explosion;
	public GameObject[] Textures;
	
	public GameObject HealthBarParent;
	public GameObject HealthBar;

	public GameObject ItemModel;

	public GameObject[] LevelModels;

	/// <summary>
	/// Set only by DestroyItem, where it keeps the destruction sequence from running twice.
	/// </summary>
	public bool isDestroyed = false;
	
	public float Unit_Y_Value = 1.0f;

	private float HideAfterDestoryTime = 1.0f; 
	
	private UTB_BattleBaseController controller;
	
	public GameObject gun; 
	public GameObject turret;
	
	/// <summary>
	/// Only the Y parts of these vectors are kept from the Inspector; DestoryTankAnim overwrites X
	/// and Z with random values.
	/// </summary>
	public Vector3 forceVectorGun;
	public Vector3 forceVectorTurret;

	// Use this for initialization
	void Start ()
	{
	}

	/// <summary>
	/// Polls health at a random 0.2 to 0.5 second interval rather than every frame. At zero health
	/// the bar's Y and Z scale become 0, so it vanishes. The loop has no exit, so it ends only when
	/// Unity stops the component's coroutines.
	/// </summary>
	IEnumerator UpdateHealth(){
		while(true){
			if(HealthBarParent != null && HealthBar != null &&  GetItemInfo() != null){
				HealthBar.transform.localScale = new Vector3(GetItemInfo().current_health/GetItemInfo().max_health, 1, 1);
				if(GetItemInfo().current_health == 0){
					HealthBar.transform.localScale = new Vector3(GetItemInfo().current_health/GetItemInfo().max_health, 0, 0);
				}
			}
			yield return new WaitForSeconds(Random.Range(0.2f,0.5f));
		}
	}
	// Update is called once per frame
	void Update ()
	{

	}
	
	/// <summary>
	/// Hides all level models and shows the one for the level, or the last one when the level
	/// exceeds the count. ItemModel tracks the shown model, which is used for the rocket lookup and
	/// the blackening.
	/// </summary>
	private void setItemModelAccordingToLevel(int level)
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
	}

	public void OnItemPlaced (UTB_OpponentItemInfoBO info)
	{
		SetItemInfo (info);

		GetComponent<UTB_ItemController> ().enabled = false;
		GetComponentInChildren<UTB_CollisionDetection> ().enabled = false;

		ItemCollider.GetComponent<Collider> ().isTrigger = false;
		gameObject.GetComponent<UTB_HealthController> ().enabled = true;
		EnableHealthBar ();
		// The tower object is switched on here, but EnableActiveBehaviour(false) then disables its
		// AI and range collider, so the item starts idle.
		if (AITower != null) {
			AITower.gameObject.SetActive (true);
		}
		EnableActiveBehaviour (false);

		// For towers, the rocket controllers under the current level model are handed to the AI.
		if (info.item_type == (int)UTB_Constants.ITEM_TYPE.TOWER) {
			if (ItemModel.GetComponentsInChildren<UTB_RocketController> () != null && ItemModel.GetComponentsInChildren<UTB_RocketController> ().Length > 0) {
				AITower.Init(this,ItemModel.GetComponentsInChildren<UTB_RocketController> ());
			}
		}
	}

	/// <summary>
	/// Tanks (objects with UTB_TankController) also toggle their own collider and navigation agent.
	/// Other items toggle only the AI tower and its sphere collider.
	/// </summary>
	public void EnableActiveBehaviour(bool enable){
		if (GetComponent<UTB_TankController> () != null) {
			GetComponent<Collider>().enabled = enable;
			if (AITower != null) {
				AITower.enabled = enable;
				AITower.gameObject.GetComponent<SphereCollider>().enabled = enable;
			}
			GetComponent<UTB_TankController>().GetAgent().enabled = enable;
		} else if (AITower != null) {
			AITower.enabled = enable;
			AITower.gameObject.GetComponent<SphereCollider>().enabled = enable;
		}
	}
	public void EnableHealthBar(){
		if(HealthBarParent != null && HealthBar != null){
			HealthBarParent.SetActive (true);
			HealthBar.SetActive (true);
		}
	}

	public void DestroyItem ()
	{
		if (!isDestroyed) 
		{			
			isDestroyed = true;
			if (GetComponent<UTB_TankController> () != null) {
				GetComponent<UTB_TankController>().Isdestoryed = true;
			}

			UpdateItemDestoryCount();

			if(ItemModel.GetComponentInChildren<Rotate>() != null){
				ItemModel.GetComponentInChildren<Rotate>().enabled = false;
			}

			StartCoroutine (StartExplosion ());
		}

	}


	/// <summary>
	/// Parts are thrown and the AI shut down at once. After 1 second the renderers go black and the
	/// item sinks over 3 seconds. Four seconds later the explosion ends, and HideAfterDestoryTime
	/// (1 second) after that DisableAfterDestory runs.
	/// </summary>
	private IEnumerator StartExplosion ()
	{
		Explosion.SetActive (true);
		DestoryTankAnim ();
		DisabelTower();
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


		if(ItemCollider != null){
		UTB_GAController.DesignEvent ("EnemyBase:StartBattle:DefenseDestroy");
			// The sink depth is the collider's height minus 0.5, so a collider 3 units tall moves
			// down 2.5 units.
			moveToBottom (ItemCollider, ItemCollider.GetComponent<Collider>().bounds.size.y-0.5f);
		}else if(GetComponent<UTB_TankController>() != null){
			if(UTB_Constants.Tutorial_Num < 4){

			}
			// Without ItemCollider, the tank's own BoxCollider height sets the depth by the same
			// rule.
			moveToBottom (GetComponent<UTB_TankController> ().gameObject, GetComponent<UTB_TankController> ().gameObject.GetComponent<BoxCollider>().bounds.size.y-0.5f);
		}
		yield return new WaitForSeconds (4.0f);
		Explosion.SetActive (false);
		Invoke ("DisableAfterDestory", HideAfterDestoryTime);
	}

	private void DisableAfterDestory ()
	{
		if (ItemCollider != null && ItemCollider.GetComponent<Collider> () != null) {
			ItemCollider.GetComponent<Collider> ().enabled = false;
		}

		// Tanks with a UTB_ItemConflict child lose their box collider, and their rigidbody turns
		// kinematic, so physics no longer moves the sunken body.
		if(GetComponent<UTB_TankController> () != null && GetComponent<UTB_TankController>().gameObject.GetComponentInChildren<UTB_ItemConflict>() != null){
			
			GetComponent<UTB_TankController>().gameObject.GetComponent<BoxCollider>().enabled = false;
			
			GetComponent<UTB_TankController>().gameObject.GetComponent<Rigidbody>().isKinematic = true;
		}
	}

	private void moveToBottom (GameObject go, float toBottom)
	{
		iTween.MoveTo (go, new Vector3 (go.transform.position.x, go.transform.position.y - toBottom, go.transform.position.z), 3.0f);
	}

	/// <summary>
	/// Hides the health bar, stops the AI tower's coroutines before deactivating it, and turns off
	/// navigation.
	/// </summary>
	private void DisabelTower(){
		if (HealthBarParent != null) {
			HealthBarParent.SetActive (false);
		}
		if (AITower != null) {
			AITower.StopAllCoroutines();
			AITower.gameObject.SetActive (false);
		}
		if (GetComponent<Collider> () != null) {

		}
		if (GetComponent<NavMeshAgent> () != null) {
			GetComponent<NavMeshAgent>().enabled = false;
		}
		if (GetComponent<UTB_TanksAIController> () != null) {
			GetComponent<UTB_TanksAIController>().gameObject.SetActive (false);
		}
		if (GetComponent<UTB_TowersAIController> () != null) {
			GetComponent<UTB_TowersAIController>().gameObject.SetActive (false);
		}
	}

	public void SetItemInfo (UTB_OpponentItemInfoBO info)
	{
		unitInfo = SetAttackAndHealth (info);
		setItemModelAccordingToLevel (info.current_upgrade_level);

		StartCoroutine (UpdateHealth ());
	}

	/// <summary>
	/// Attack comes from the sub type (1: 10, 2: 17, 3: 30, 4: 50, 5: 35, anything else: 10). Max
	/// health is 100 per upgrade level, and current health is set to full. For example, sub type 3
	/// at level 4 gets attack 30 and 400 of 400 health. The passed object is changed in place and
	/// returned.
	/// </summary>
	private UTB_OpponentItemInfoBO SetAttackAndHealth(UTB_OpponentItemInfoBO info)
	{
		if(info.item_sub_type == 1)
		{
			info.attack = 10;
			info.max_health =  100 * info.current_upgrade_level;
		}
		else if(info.item_sub_type == 2)
		{
			info.attack = 17;
			info.max_health =  100 * info.current_upgrade_level;
		}
		else if(info.item_sub_type == 3)
		{
			info.attack = 30;
			info.max_health = 100 * info.current_upgrade_level;
		}
		else if(info.item_sub_type == 4)
		{
			info.attack = 50;
			info.max_health = 100 * info.current_upgrade_level;
		}
		
		else if(info.item_sub_type == 5)
		{
			info.attack = 35;
			info.max_health = 100 * info.current_upgrade_level;
			
		}
		else
		{
			info.attack = 10;
			info.max_health = 100 * info.current_upgrade_level;
		}
		info.current_health = info.max_health;
		return info;
	}
	
	public UTB_OpponentItemInfoBO GetItemInfo ()
	{
		return unitInfo;
	}

	private void SetItemYFactor(){
		Vector3 pos = transform.position;
		pos.y = Unit_Y_Value;
		transform.position = pos;

	}

	public void UIEffectOnHit()
	{

	}
	
	public void UIEffectOnFire()
	{
		
	}
	
	public void UIEffectOnDestory()
	{
		
	}
	
	private void removeItemFromMap (UTB_OpponentItemInfoBO item)
	{
		// Destroys every opponent item whose item_id matches, so duplicates with the same id all
		// go.
		UTB_OpponentItemController[] items = FindObjectsOfType<UTB_OpponentItemController> ();
		for (int i = 0; i < items.Length; i++) {
			if (items[i].GetItemInfo ().item_id == item.item_id) {
				Destroy (items [i].gameObject);
			}
		}
	}
	
	public UTB_HealthController getHealthController(){
		if (HealthController == null) {
			HealthController = GetComponent<UTB_HealthController>();
		}

			return HealthController;
	}

	public void UpdateItemDestoryCount(){

		// Items pass true here, while the HQ controller passes false.
		GetBattleController().CheckForAllBaseItemDestroyed(true);
	}

	private UTB_BattleBaseController GetBattleController(){
		if(controller == null){
			controller = FindObjectOfType<UTB_BattleBaseController>();
		}
		return controller;
	}

	/// <summary>
	/// Gun and turret get a Rigidbody, a BoxCollider and an impulse only if they have no Rigidbody
	/// yet, so a second call adds nothing. X and Z are whole numbers from -10 to 9, because the int
	/// form of Random.Range excludes the maximum; Y keeps the Inspector value.
	/// </summary>
	private void DestoryTankAnim (){
		int RoundMin = -10;
		int RoundMax = 10;

		int RoundMin1 = -10;
		int RoundMax1 = 10;
		if (gun != null && gun.GetComponent<Rigidbody>  () == null) {
			gun.AddComponent<Rigidbody> ();
			gun.AddComponent<BoxCollider> ();
			forceVectorGun.Set ((float)Random.Range (RoundMin, RoundMax), forceVectorGun.y, (float)Random.Range (RoundMin1, RoundMax1));
			gun.GetComponent<Rigidbody> ().AddForce (forceVectorGun, ForceMode.Impulse);
		}


		if (turret != null && turret.GetComponent<Rigidbody>  () == null) {
			turret.AddComponent<Rigidbody> ();
			turret.AddComponent<BoxCollider> ();
			forceVectorTurret.Set ((float)Random.Range (RoundMin, RoundMax), forceVectorTurret.y, (float)Random.Range (RoundMin1, RoundMax1));
			turret.GetComponent<Rigidbody> ().AddForce (forceVectorTurret, ForceMode.Impulse);
		}
	}
}
