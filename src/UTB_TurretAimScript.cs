/*
 * Each LateUpdate, casts a ray forward from RayPos up to range; a hit on an enemy tank, SAM, unit,
 * HQ or anything named with "Turret" marks the turret as targeted and places the aim sprite. Start
 * sets range from the player tank's AI controller, so with no tagged player tank range stays zero.
 * The camera, aim sprite and player tank are found by tag on first use and then cached.
 */
using UnityEngine;
using System;

public class UTB_TurretAimScript : MonoBehaviour {
	static public bool isTutorialDone=false;
	public static Action<bool,GameObject> OnTankEnemyTank=null;

	public GameObject AimSprite;
	public float AimYThreshouldMission=6f;
	public float AimYThreshouldBattle=1.25f;
	public float BattleXMar=15.0f, BattleYMar=0.0f;

	/// <summary>
	/// Seconds since the last qualifying hit; it is reset to zero on each hit and on each miss.
	/// </summary>
	private float targetRetireTime;
	private float resetTime=0.2f;
	private Camera MainCameraObject;
	private Vector3 screenPos;
	private bool isTargeted;
	
	
	public GameObject RayPos;
	private GameObject playerTank;
	private float range;
	private  Vector2 screenPoint;
	

	
	/// <summary>
	/// Init
	/// </summary>
	void Start () {

		screenPos= Vector3.zero;
		targetRetireTime=0f;
		isTargeted=false;
		
		if(GetPlayerTank()!=null)
		{
			SetFireRange(GetPlayerTank().GetComponentInChildren<UTB_TanksAIController>().Range);
		}
	}
	void LateUpdate()
	{
		LateUpdateTankStrike();
	}
	
	/// <summary>
	/// A fast check for tank strike
	/// </summary>
	void LateUpdateTankStrike()
	{	targetRetireTime+=1f*Time.deltaTime;
		RaycastHit hit;			//Hit object
		Vector3 direction = gameObject.transform.TransformDirection(Vector3.forward);
		
		// The ray reaches only as far as range, which is set only by SetFireRange.
		if(Physics.Raycast(RayPos.transform.position, direction, out hit,range))//Raycast in forward direction
		{
			if(hit.collider.gameObject.CompareTag("EnemyTank")||hit.collider.gameObject.CompareTag("SAM")||
				hit.collider.gameObject.CompareTag("units")||hit.collider.gameObject.name.Contains("Turret")
				||hit.collider.gameObject.CompareTag("BattleEnemyTank")||hit.collider.gameObject.CompareTag("HQ"))
			{
				
				isTargeted=true;
				if(getCamera()!=null)
				screenPos = getCamera().WorldToScreenPoint(hit.point);


				targetRetireTime=0f;

                // The callback runs only while the shared static isTutorialDone is false, and the
                // flag is set first.
                if (OnTankEnemyTank != null && !isTutorialDone)
                {
                    isTutorialDone = true;
                    OnTankEnemyTank(true, hit.collider.gameObject);
                }


            }
			else if(targetRetireTime > resetTime)
			{
				// A hit on some other object clears the target only after 0.2 s without a
				// qualifying hit, so a 0.1 s gap keeps the aim sprite in place.
				isTargeted=false;
				targetRetireTime=0f;
			}
		}
		else
		{
			isTargeted=false;
			targetRetireTime=0f;
		}
		
		
		//Show movements
		if(isTargeted)
		{
			// In the battle base scene the sprite sits at a fixed local offset of (15, 0) instead
			// of the hit point.
			if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.BATTLE_BASE)
			{	if(GetAimSprite()!=null)
					GetAimSprite().transform.localPosition = 
						new Vector3(0.0f+BattleXMar,0.0f+BattleYMar,0.0f);
			}
			else
			{
				if(GetAimSprite()!=null)
				GetAimSprite().transform.position = new Vector3(screenPos.x,screenPos.y,0.0f);
				
			}
		}
		else
		{
			// Hides the sprite by moving it far outside the view.
			if(GetAimSprite()!=null)
			GetAimSprite().transform.position = new Vector3(-1000,1000,1000);
		}
	}
	float SetFireRange(float rangevalue)
	{
		// Range 5 gives a ray length of 40.
		range=rangevalue*8;
		return range;
	}
	Camera getCamera()
	{
		if(MainCameraObject==null)
		{
			MainCameraObject=GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}
		return MainCameraObject;
	}
	GameObject GetAimSprite()
	{
		if(AimSprite == null)
		{
			AimSprite=GameObject.FindGameObjectWithTag("Aim");
		}
		return AimSprite;
	}
	GameObject GetPlayerTank()
	{
		if(playerTank==null)
		{
			playerTank=GameObject.FindGameObjectWithTag("PlayerTank");
		}
		return playerTank;
	}
}
