using UnityEngine;

// The scene's environment (sky, terrain, lights) under the object tagged Constants.T_ENV_LOCATOR.
public class EnvironmentManager : MonoBehaviour
{
    public GameObject[] environment;

    public void SetEnvironmentActive(bool active)
    {
        foreach (GameObject part in environment)
        {
            part.SetActive(active);
        }
    }
}
