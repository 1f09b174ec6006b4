using System;
using UnityEngine;

/// <summary>
/// Countdown of the older HQ and unit dialogs; calls back when it reaches zero.
/// </summary>
public class UTB_ItemTimerController : MonoBehaviour
{
  public bool isTimerStart;
  public float Timee;
  private Action onFinish;

  public void startTimer(float time, Action onFinish)
  {
    this.Timee = time;
    this.onFinish = onFinish;
    this.isTimerStart = true;
  }

  private void Update()
  {
    if (!this.isTimerStart)
      return;
    this.Timee -= Time.deltaTime;
    if (this.Timee > 0f)
      return;
    this.Timee = 0f;
    this.isTimerStart = false;
    this.onFinish();
  }
}
