/*
 * Counts a warehouse timer down in Update by the frame time and, at zero or below, stops it and
 * calls whichever callback the last SetTime stored. The callback that takes an item receives the
 * one given earlier to setInfo. UTB_PushNotificationData reads the seconds left through
 * GetCurrentTimerValue.
 */
using System;
using UnityEngine;

/// <summary>
/// Countdown of a warehouse tank model (upgrade or recovery); calls back when it reaches zero.
/// </summary>
public class UTB_WareHouseShowTimer : MonoBehaviour
{
  private float timeLeft;
  private bool isRunning;
  private UTB_ItemInfoBO info;
  private Action onFinish;
  private Action<UTB_ItemInfoBO> onFinishWithInfo;

  public void setInfo(UTB_ItemInfoBO info)
  {
    this.info = info;
  }

  public void SetTime(float time, Action onFinish)
  {
    this.timeLeft = time;
    this.onFinish = onFinish;
    this.onFinishWithInfo = null;
    this.isRunning = true;
  }

  public void SetTime(float time, Action<UTB_ItemInfoBO> onFinish)
  {
    this.timeLeft = time;
    this.onFinish = null;
    this.onFinishWithInfo = onFinish;
    this.isRunning = true;
  }

  private void Update()
  {
    if (!this.isRunning)
      return;
    this.timeLeft -= Time.deltaTime;
    if (this.timeLeft > 0f)
      return;
    // Stopping first means a callback that calls SetTime again starts a fresh countdown rather
    // than having it cleared.
    this.OnTimeFinish();
    if (this.onFinish != null)
      this.onFinish();
    else
      this.onFinishWithInfo(this.info);
  }

  public float GetCurrentTimerValue()
  {
    return this.timeLeft;
  }

  // Stops the countdown without calling back.
  public void OnTimeFinish()
  {
    this.isRunning = false;
    this.timeLeft = 0f;
  }
}
