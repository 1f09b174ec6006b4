/*
 * Passes an integer straight through as Unity's quality shadow distance.
 */
using UnityEngine;

public class UTB_QualitySettingManager
{

    public static void SetShadowsDistance(int value)
    {
        QualitySettings.shadowDistance = value;
    }

}
