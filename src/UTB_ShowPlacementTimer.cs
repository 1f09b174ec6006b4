using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// On-map countdown over an HQ or item; calls back when it reaches zero.
/// </summary>
public class UTB_ShowPlacementTimer : MonoBehaviour
{
  public Text timer;
  public float Timee;
  private bool isRunning;
  private Action onFinish;

  public void SetTime(float time, Action onFinish)
  {
    this.Timee = time;
    this.onFinish = onFinish;
    this.isRunning = true;
    this.timer.text = UTB_CommonMethods.GetTimeFromSecends(time);
  }

  private void Update()
  {
    if (!this.isRunning)
      return;
    this.Timee -= Time.deltaTime;
    if (this.Timee > 0f)
    {
      this.timer.text = UTB_CommonMethods.GetTimeFromSecends(this.Timee);
      return;
    }
    this.FinishTimer();
    this.onFinish();
  }

  public float GetCurrentTimerValue()
  {
    return this.Timee;
  }

  // Stops the countdown without calling back (a rush or a cancel).
  public void FinishTimer()
  {
    this.isRunning = false;
    this.Timee = 0f;
    this.timer.text = string.Empty;
  }
}
