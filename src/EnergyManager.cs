using System;
using UnityEngine;

// Energy of the garage part. It refills over real time, also while the game is closed: the prefs keep
// the fraction of full energy (UTB_PreferneceManager's energy value) and the time it was stored.
public class EnergyManager
{
    const int MaxEnergy = 5;
    const float SecondsPerEnergy = 600f;
    const string EnergyTimeKey = "adrenalineTime";

    // 1 = full.
    public static float EnergyPercentage
    {
        get
        {
            double seconds = (DateTime.UtcNow.Ticks - long.Parse(PlayerPrefs.GetString(EnergyTimeKey, "0"))) / (double)TimeSpan.TicksPerSecond;
            return Math.Min(1f, UTB_PreferneceManager.getEnergyValue() + (float)(seconds / (SecondsPerEnergy * MaxEnergy)));
        }
    }

    public static float EnergyValue
    {
        get { return EnergyPercentage * MaxEnergy; }
    }

    // Seconds until the next whole energy point.
    public static float TimeTillNextEnergy
    {
        get { return (1f - EnergyValue % 1f) * SecondsPerEnergy; }
    }

    // Seconds until energy is full again.
    public static float RemainingSeconds
    {
        get { return (1f - EnergyPercentage) * MaxEnergy * SecondsPerEnergy; }
    }

    public static bool HasEnoughEnergyToPlay()
    {
        return EnergyValue >= 1f;
    }

    public static void UseEnergy()
    {
        SetEnergyPercentage(EnergyPercentage - 1f / MaxEnergy);
    }

    public static void FillEnergy()
    {
        SetEnergyPercentage(1f);
    }

    static void SetEnergyPercentage(float value)
    {
        UTB_PreferneceManager.setEnergyValue(value);
        PlayerPrefs.SetString(EnergyTimeKey, DateTime.UtcNow.Ticks.ToString());
    }
}
