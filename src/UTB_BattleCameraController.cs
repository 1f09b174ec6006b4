/*
 * Switches the attack scene between a top-down camera and a gameplay camera. Both directions tween
 * the gameplay camera between the TopCamTrans and GameplayCamTrans poses over two seconds with
 * LeanTween and fade the battle HUD around the switch. IsGameplayView records which view
 * ToggleCamera should leave.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UTB_BattleCameraController : MonoBehaviour {
	public GameObject TopViewCamera;
	public GameObject GameplayCamera;
	public Transform TopCamTrans;
	public Transform GameplayCamTrans;

	/// <summary>
	/// Starts false, so the first ToggleCamera goes to the gameplay view.
	/// </summary>
	private bool IsGameplayView;

	private Vector3 defaultPos;
	private Vector3 defaultRot;

	#region UNITY BASED METHODS

	// Use this for initialization
	private void Start () {}
	#endregion
	
	#region PUBLIC HELPERS
	
	public void EnableTopViewCamera()
	{
		TopViewCamera.SetActive (true);
		TopViewCamera.transform.GetChild(0).gameObject.SetActive (true);
		GameplayCamera.SetActive (false);
	}
	
	public void EnableGameplayCamera()
	{
		GameplayCamera.SetActive (true);
		TopViewCamera.transform.GetChild(0).gameObject.SetActive (false);
		TopViewCamera.SetActive (false);
	}

	public void EnableGameplayCameraFirstTime(UTB_BattleHud hud)
	{
		StartCoroutine (playAnimAndShow ( hud ));
	}

	private IEnumerator playAnimAndShow(UTB_BattleHud hud){
		hud.Fade.FadeInAndOut (1f);
		// The camera switch starts halfway through the one-second fade.
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (AnimateAndOpenGameplayCam(hud));
	}

	public void ToggleCamera(UTB_BattleHud hud)
	{
		if (IsGameplayView) 
		{
			StartCoroutine (AnimateAndOpenTopViewCam(hud));
		}else{
			StartCoroutine (AnimateAndOpenGameplayCam(hud));
		}
	}

	private IEnumerator AnimateAndOpenTopViewCam(UTB_BattleHud hud)
	{
		//animated move
		LeanTween.move (GameplayCamera, TopCamTrans.position, 2f).setEase (LeanTweenType.linear).setOnComplete((obj) => { 
			
		});
		//animated rotate
		LeanTween.rotate (GameplayCamera, TopCamTrans.eulerAngles, 2f).setEase (LeanTweenType.linear).setOnComplete((obj) => { 
			// The top camera takes over and the flag flips only when the two-second rotation ends,
			// while the gameplay direction flips the flag at once.
			EnableTopViewCamera();
			IsGameplayView = !IsGameplayView;
		});
		
		yield return new WaitForSeconds (1.4f);
		// The half-second fade starts 1.4 seconds into the two-second tween.
		hud.Fade.FadeInAndOut (0.5f);
	}
	
	private IEnumerator AnimateAndOpenGameplayCam(UTB_BattleHud hud)
	{
		EnableGameplayCamera ();
		IsGameplayView = !IsGameplayView;
		
		// The gameplay camera is snapped to the top pose first, so it tweens from where the top
		// view was.
		GameplayCamera.transform.position = TopCamTrans.position;
		GameplayCamera.transform.rotation = TopCamTrans.rotation;
		//animated move
		LeanTween.move (GameplayCamera, GameplayCamTrans.position, 2f).setEase (LeanTweenType.linear).setOnComplete((obj) => { 
			
		});
		//animated rotate
		LeanTween.rotate (GameplayCamera, GameplayCamTrans.eulerAngles, 2f).setEase (LeanTweenType.linear).setOnComplete((obj) => { 
			
		});
		
		yield return new WaitForSeconds (0f);
	}

	public Camera GetActiceCam()
	{
		// The top camera counts as active whenever its GameObject is active; otherwise the
		// gameplay camera is returned.
		if (TopViewCamera.activeSelf) {
			return TopViewCamera.GetComponent<Camera>();
		}
		else
		{
			return GameplayCamera.GetComponent<Camera>();
		}
	}

	public bool IsGamePlayView()
	{
		return IsGameplayView;
	}

	public GameObject GetTopViewCamera()
	{
		return TopViewCamera;
	}
	#endregion
}
