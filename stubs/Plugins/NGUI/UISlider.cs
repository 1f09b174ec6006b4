// Stand-in of the UI kit's UISlider: holds a fill value between 0 and 1.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    float current = 1f;

    public float value
    {
        get { return current; }
        set { current = Mathf.Clamp01(value); }
    }
}
