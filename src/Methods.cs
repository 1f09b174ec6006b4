/*
 * Static helpers that start, stop and play AudioSources according to two static on/off flags, and
 * build a LevelData from an episode and level number. Nothing here reads PlayerPrefs, so the flags
 * hold whatever callers last assigned.
 */
using UnityEngine;

// Sound and level helpers of the garage part; the flags mirror PreferenceManager's settings.
public class Methods
{
    public static bool isSoundEnabled = true;
    public static bool isMusicEnabled = true;

    public static LevelData loadAndGetLevelData(int episode, int level)
    {
        LevelData data = new LevelData();
        data.episode = episode;
        data.level = level;
        return data;
    }

    public static void playMusic(AudioSource source)
    {
        if (isMusicEnabled)
        {
            source.loop = true;
            source.Play();
        }
    }

    public static void stopMusic(AudioSource source)
    {
        source.Stop();
    }

    public static void playSound(AudioSource source)
    {
        // A null source is skipped here, unlike in playMusic and stopMusic.
        if (isSoundEnabled && source != null)
        {
            source.Play();
        }
    }
}
