using UnityEngine;

// The garage's energy gauge: its fill is scaled to the energy out of MaxValue.
public class EnergyBar : MonoBehaviour
{
    public Transform fill;
    public TextMesh valueText;
    public float MaxValue = 5f;

    public void updateBar(float value)
    {
        fill.localScale = new Vector3(Mathf.Clamp01(value / MaxValue), 1f, 1f);
        valueText.text = ((int)value).ToString();
    }
}
