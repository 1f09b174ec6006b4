using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Health bar of a unit: fills by the unit's health against its starting health.
/// </summary>
public class FillerBar : MonoBehaviour {
	public Image bar;
	public HealthController owner;

	public void updateBar(float value)
	{
		bar.fillAmount = Mathf.Clamp01(value / owner.TotalHealth);
	}
}
