/*
 * Moves the home scene between the menu and base views by animating the menu camera between two
 * stored poses, and switches which of the menu, base and warehouse cameras is active. Each move
 * runs as a coroutine and calls onComplete(true) when done.
 */
using System;
using System.Collections;
using UnityEngine;

public class UTB_CameraController : MonoBehaviour {
    public GameObject MenuCamera;
    public GameObject BaseCamera;
    public GameObject WHCamera;
    public GameObject WHCamera2;
    public Transform MenuCamOrignalTrans;
    public Transform BaseCamOrignalTrans;

    void Start()
    {

    }

    void Update()
    {

    }
    #region "IEnumerator Corotine"
    private IEnumerator MoveCameraBaseToMenu(Action<bool> onComplete)
    {
        // The menu camera starts at the base pose and is shown before tweening, so the view begins
        // where the base camera was.
        MenuCamera.transform.position = BaseCamOrignalTrans.position;
        MenuCamera.transform.rotation = BaseCamOrignalTrans.rotation;
        EnableMenuCamera();
        LeanTween.moveLocal(MenuCamera, MenuCamOrignalTrans.position, 1.5f).setEase(LeanTweenType.linear).setOnComplete((obj) =>
        {

        });
        //animated rotate
        LeanTween.rotate(MenuCamera, MenuCamOrignalTrans.eulerAngles, 1.5f).setEase(LeanTweenType.linear).setOnComplete((obj) =>
        {

        });
        yield return new WaitForSeconds(1.5f);
        // onComplete fires after the 1.5-second wait, independent of the tweens' own empty
        // callbacks.
        onComplete(true);
        yield return new WaitForSeconds(0f);
    }
    private IEnumerator MoveCameraMenuToBase(Action<bool> onComplete)
    {
        LeanTween.moveLocal(MenuCamera, BaseCamOrignalTrans.position, 1.5f).setEase(LeanTweenType.linear).setOnComplete((obj) =>
        {
        });
        //animated rotate
        LeanTween.rotate(MenuCamera, BaseCamOrignalTrans.eulerAngles, 1.5f).setEase(LeanTweenType.linear).setOnComplete((obj) =>
        {
        });
        yield return new WaitForSeconds(1.5f);
        // The one-second fade starts when the tween ends. Halfway through it the base camera takes
        // over and the menu camera is reset to its menu pose, ready for the move back.
        UTB_PlayerController.getHud().Fade.FadeInAndOut(1f);
        yield return new WaitForSeconds(0.5f);
        EnableBaseCamera();
        MenuCamera.transform.position = MenuCamOrignalTrans.position;
        MenuCamera.transform.rotation = MenuCamOrignalTrans.rotation;
        onComplete(true);
        yield return new WaitForSeconds(0f);
    }
    #endregion

    #region  "Camera MOve back and Forth functions"
    public void EnableMenuToBaseCamera(Action<bool> onComplete)
    {
        StartCoroutine(MoveCameraMenuToBase(onComplete));
    }
    public void EnableBaseToMenuCamera(Action<bool> onComplete)
    {
        StartCoroutine(MoveCameraBaseToMenu(onComplete));
    }

    public void EnableMenuCamera()
    {
        MenuCamera.SetActive(true);
        BaseCamera.SetActive(false);
        WHCamera.SetActive(false);
        WHCamera2.SetActive(false);
    }

    public void EnableBaseCamera()
    {
        BaseCamera.SetActive(true);
        MenuCamera.SetActive(false);
        WHCamera.SetActive(false);
        WHCamera2.SetActive(false);
    }

    public void EnableWHCamera()
    {
        // WHCamera2 is left in whatever state it had.
        WHCamera.SetActive(true);
        BaseCamera.SetActive(false);
        MenuCamera.SetActive(false);
    }
    #endregion
}
