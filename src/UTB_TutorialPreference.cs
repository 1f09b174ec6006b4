using UnityEngine;

/// <summary>
/// Tutorial flags kept in PlayerPrefs.
/// </summary>
public class UTB_TutorialPreference
{
  private const string MY_BASE_TUTORIAL_KEY = "mybasetutorialkey";

  public static bool GetHasMyBaseTutorialShown()
  {
    return PlayerPrefs.GetInt(MY_BASE_TUTORIAL_KEY, 0) == 1;
  }
}
