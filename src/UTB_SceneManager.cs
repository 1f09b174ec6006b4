using UnityEngine;
using System.Collections.Generic;

public class UTB_SceneManager
{
    static Dictionary<string, int> FX;

    public static string LastScene;
    /// <summary>
    /// Goes to the new scene after fading out the current one.
    /// This is the Only Scene Loader method called from the Entire Project
    /// </summary>
    /// <param name="NextScene">Screen name to be Opened after the screen turns black after fadeout.</param>
    public static void OpenScene(string NextScene)
    {
        // Saved before TargetScene is overwritten, so LastScene holds the scene being left.
        LastScene = UTB_SwitchSceneScript.TargetScene;

        // Every case is empty, so any name, known or not, goes on to the same loading path.
        switch (NextScene)
        {
            case "Splash":
                break;
            case "UserBase":
                 break;
            case "Menu":
                 break;
            case "PlayerBase":
                break;
            case "BattleBase":
                 break;

        }
        UTB_SwitchSceneScript.TargetScene = NextScene;
        UTB_Constants.CurrentScene = UTB_Constants.SCENES.LOADING;
        // All moves go through the "Loading" scene, which is expected to read TargetScene and open
        // it.
        Application.LoadLevel("Loading");
    }

}
