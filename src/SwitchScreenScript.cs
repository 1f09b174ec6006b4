using UnityEngine;
using System.Collections;

// Script of the "LoadingScene" scene of the garage part: opens Target once the loading screen has shown.
public class SwitchScreenScript : MonoBehaviour {

    public static string Target;
    public float LoadingTime = 1f;

    IEnumerator Start ()
    {
        yield return new WaitForSeconds(LoadingTime);
        Application.LoadLevel(Target);
    }
}
