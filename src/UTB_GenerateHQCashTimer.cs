using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The HQ's income clock: ticks every quarter of its interval.
/// </summary>
public class UTB_GenerateHQCashTimer : MonoBehaviour
{
  public void startTimer(float interval, Action tick)
  {
    this.StopAllCoroutines();
    this.StartCoroutine(this.Tick(interval / 4f, tick));
  }

  private IEnumerator Tick(float period, Action tick)
  {
    while (true)
    {
      yield return new WaitForSeconds(period);
      tick();
    }
  }
}
