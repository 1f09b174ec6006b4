/*
 * Keeps an aim sprite on screen over this object: each frame the object's world position is
 * projected through the current camera and its y scaled by a battle or mission factor. Start picks
 * the camera by scene, and in the battle base it is found again by tag whenever it goes inactive.
 * The sprite is found lazily by the Aim tag and hidden while the camera is named TopViewCam or
 * Camera.
 */
using UnityEngine;

public class UTB_AimController : MonoBehaviour
{
	public GameObject AimSprite;
	Camera MainCameraObject;
	Camera BattleCamera;
	Vector3 aim;
	public float AimYThreshouldMission = 1.2f;
	public float AimYThreshouldBattle = 1.25f;


	void Start ()
	{
		if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.BATTLE_BASE)
		{
			MainCameraObject = getBattleCamera ();
		}
		else
		{
			MainCameraObject = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
		}
	}

	private Camera getBattleCamera()
	{
		if(BattleCamera == null)
		{
			BattleCamera = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
		}
		return BattleCamera;
	}

	private GameObject GetAimSprite()
	{
		if(AimSprite == null)
		{
			AimSprite = GameObject.FindGameObjectWithTag ("Aim");
		}
		return AimSprite;
	}

	void Update()
	{
		if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.BATTLE_BASE && !MainCameraObject.gameObject.activeSelf)
		{
			MainCameraObject = GameObject.FindGameObjectWithTag ("MainCamera").GetComponent<Camera>();
			if(MainCameraObject == null)
			{
				MainCameraObject = GameObject.FindGameObjectWithTag ("MainCamera").GetComponentInChildren<Camera>();
			}
		}

		// Those two camera names hide the aim; any other camera shows it.
		if(MainCameraObject.gameObject.name == "TopViewCam" || MainCameraObject.gameObject.name == "Camera")
		{
			if(GetAimSprite() != null)
			{
				GetAimSprite ().SetActive (false);
			}
		}
		else
		{
			if(UTB_Constants.CurrentScene == UTB_Constants.SCENES.BATTLE_BASE) 
			{
				aim = MainCameraObject.WorldToScreenPoint (this.gameObject.transform.position);
				// Only screen y is scaled: a projected y of 400 becomes 500 here and 480 with the
				// mission factor 1.2.
				aim.y = aim.y * AimYThreshouldBattle;
				if(GetAimSprite() != null)
				{
					GetAimSprite().SetActive (true);
					// Only one of the first two children is moved: the first when it is active,
					// otherwise the second.
					if(GetAimSprite().transform.GetChild(0).gameObject.activeSelf)
					{
						GetAimSprite().transform.GetChild(0).position = aim;
					}else
					{
						GetAimSprite().transform.GetChild(1).position = aim;
					}
				}
			}else
			{
				aim = MainCameraObject.WorldToScreenPoint (this.gameObject.transform.position);
				aim.y = aim.y * AimYThreshouldMission;
				if(GetAimSprite() != null)
				{
					GetAimSprite().SetActive (true);
					if(GetAimSprite().transform.GetChild(0).gameObject.activeSelf)
					{
						GetAimSprite().transform.GetChild(0).position = aim;
					}else
					{
						GetAimSprite().transform.GetChild(1).position = aim;
					}
				}
			}
		}



	}
}
