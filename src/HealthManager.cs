using UnityEngine;

// Health of the player's tank in the offline missions, kept in the prefs as a fraction of full (1 = full).
public class HealthManager
{
    public const int MaxHealth = 10;
    public const string HealthKey = "HealthPercentage";

    public static float HealthPercentage
    {
        get { return PlayerPrefs.GetFloat(HealthKey, 1f); }
    }

    public static float HealthValue
    {
        get { return HealthPercentage * MaxHealth; }
    }

    public static void FillHealth()
    {
        PlayerPrefs.SetFloat(HealthKey, 1f);
    }
}
