using UnityEngine;
using System.Collections;

// Script of the "Loading" scene: opens TargetScene once the loading images have cycled for LoadingTime.
public class UTB_SwitchSceneScript : MonoBehaviour {

    public static string TargetScene;
    public float LoadingTime = 1f;

    IEnumerator Start ()
    {
        yield return new WaitForSeconds(LoadingTime);
        Application.LoadLevel(TargetScene);
        UTB_Constants.CurrentScene = GetScene(TargetScene);
    }

    UTB_Constants.SCENES GetScene(string scene)
    {
        switch (scene)
        {
            case UTB_Constants.SceneNames.PLAYER_BASE:
                return UTB_Constants.SCENES.PLAYER_BASE;
            case UTB_Constants.SceneNames.BATTLE_BASE:
                return UTB_Constants.SCENES.BATTLE_BASE;
            case UTB_Constants.SceneNames.MISSIONS:
                return UTB_Constants.SCENES.MISSIONS;
            case UTB_Constants.SceneNames.MENU:
                return UTB_Constants.SCENES.USERBASE; // the home scene, also loaded as "UserBase"
        }
        // The other names are their SCENES value in capitals: "Mission3" is MISSION3.
        UTB_Constants.SCENES value;
        if (System.Enum.TryParse(scene.ToUpper(), out value))
        {
            return value;
        }
        return UTB_Constants.CurrentScene;
    }
}
