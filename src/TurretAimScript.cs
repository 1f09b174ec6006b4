using UnityEngine;
using System.Collections;

public class TurretAimScript : MonoBehaviour {

	private float targetRetireTime;
	
	private Camera MainCameraObject;
	
	private Vector3 screenPos;
	
	public GameObject AimSprite;
	public GameObject RayPos;
	public GameObject Nosel;
	public bool isTargeted;

	private float resetTime = 0.2f;
	private int targetCalls;
	// Use this for initialization
	void Start () {
	
		targetRetireTime = 0.0f;
		
		isTargeted = false;
		
		MainCameraObject = GameObject.FindGameObjectWithTag("MainCamera").GetComponentInChildren<Camera>();
		
	}
	
	// Update is called once per frame
	void LateUpdate () {
			// Time since a target was last seen; the marker hides once this passes resetTime (0.2
			// s) with no target hit.
			targetRetireTime += 1.0f * Time.deltaTime;
				
	
		RaycastHit hit;
		Vector3 fwd = gameObject.transform.TransformDirection (Vector3.forward) ;
		
		//shoot raycasts

		if (Physics.Raycast (gameObject.transform.position, fwd, out hit)) {
			// Only enemy tanks and SAMs move the marker, to their screen position from the main
			// camera.
			if(hit.collider.gameObject.CompareTag("EnemyTank") || hit.collider.gameObject.CompareTag("SAM")) {
				
				//taking vector3 position of opponent and converting them to screen point
				screenPos = MainCameraObject.WorldToScreenPoint (hit.collider.gameObject.transform.position);
				
				//resetting the retire time to zero so that the sprite stays visible
				targetRetireTime = 0.0f;
				//set isTargeted bool to true so that sprite wont hide
				isTargeted = true;
				
			} else {
				
				//hide the sprite once no target has been seen for resetTime
				if (targetRetireTime > resetTime) {
					targetRetireTime = 0.0f;
					isTargeted = false;
				}
				
			}
		} else if (targetRetireTime > resetTime) {
			// A ray that hits nothing hides the marker the same way.
			targetRetireTime = 0.0f;
			isTargeted = false;
		}
		
		//if target isTargeted is true then place the sprites at the collider id's position
		if (isTargeted) {

			AimSprite.transform.localPosition = new Vector3(screenPos.x,screenPos.y,0);
			
		}else {

			// With no target the marker is parked at x -200.
			AimSprite.transform.localPosition = new Vector3(-200,0,0);
			
		}

		
	}
	
	
public void TargetTank(Transform tank)
	{
		if (RayPos == null){

			return;
		}
		// Counts calls so only the first one turns Nosel; later calls aim the rocket launcher at
		// the tank.
		targetCalls++;
		StartCoroutine(TargetTankRoutine(tank));
	}
	
	/// <summary>
	/// Repeats once per frame until the ray hits this exact tank or the tank is destroyed.
	/// </summary>
	IEnumerator TargetTankRoutine(Transform tank)
	{
		Tank3DGamePlayTutorial tutorialManager = FindObjectOfType<Tank3DGamePlayTutorial>();
		bool BreakLoop =false;
		while(tank != null && !BreakLoop)
		{
			targetRetireTime += 1.0f * Time.deltaTime;
							
			RaycastHit hit;
			Vector3 fwd = RayPos.transform.TransformDirection (Vector3.forward);
			if (Physics.Raycast (RayPos.transform.position, fwd, out hit)) {
				Debug.DrawLine(gameObject.transform.position,hit.point) ;
				if (hit.collider.gameObject == tank.transform.gameObject){ 
					
					//taking vector3 position of opponent and converting them to screen point
					screenPos = MainCameraObject.WorldToScreenPoint (hit.collider.gameObject.transform.position);
					
					//resetting the retire time to zero so that the sprite stays visible
					targetRetireTime = 0.0f;
					
					//set isTargeted bool to true so that sprite wont hide
					isTargeted = true;

						// Reports the hit to the tutorial before aiming, then ends the loop.
						tutorialManager.OnTargetAchieved(tank);

						if (Nosel!= null && targetCalls == 1){
						LeanTween.rotateLocal(Nosel, new Vector3(-90.0f,176.0f,0.0f),0.5f);
						}else{
						  GetComponentInChildren<RocketController>().transform.LookAt(tank);
						}

					BreakLoop = true;
					
				} else {
					
					//hide the sprite once no target has been seen for resetTime
					if (targetRetireTime > resetTime) {
						targetRetireTime	= 0.0f;
						isTargeted 			= false;
					}
					
				}
			} else if (targetRetireTime > resetTime) {
				targetRetireTime	= 0.0f;
				isTargeted 			= false;
			}
			
			//if target isTargeted is true then place the sprites at the collider id's position
			if (isTargeted) {
				AimSprite.transform.localPosition = new Vector3(screenPos.x,screenPos.y,0);
				
			} else {
				AimSprite.transform.localPosition = new Vector3(-200,0,0);
			}
		
			yield return new WaitForEndOfFrame();
		}
	}
}
