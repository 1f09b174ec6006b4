using UnityEngine;

// Picks the garage tutorial to run when Play is pressed: the first-play one until the first mission is done,
// then the post-play one until a gun upgrade has gone through.
public class Tank3DMenuTutorialManager : MonoBehaviour
{
    const string PostPlayKey = "PostPlayTutorialDone";

    public Tank3DBeforePlayTutorial beforePlayTutorial;
    public Tank3DPostPlayTutorial postPlayTutorial;

    public static bool IsPostPlayTutorialDone()
    {
        return PlayerPrefs.GetInt(PostPlayKey, 0) == 1;
    }

    public static void SetPostPlayTutorialDone(int done)
    {
        PlayerPrefs.SetInt(PostPlayKey, done);
    }

    // The mission being played, as the analytics events name it.
    public static int GetTutorialLevelTrack()
    {
        return Constants.Selected_Level;
    }

    public void RunTutorialAfterCheck()
    {
        if (!MainMenu.IsTutorialAllowed)
        {
            return;
        }
        if (!PreferenceManager.getGameTutorialShowin())
        {
            beforePlayTutorial.gameObject.SetActive(true);
        }
        else if (!IsPostPlayTutorialDone())
        {
            postPlayTutorial.gameObject.SetActive(true);
        }
    }
}
