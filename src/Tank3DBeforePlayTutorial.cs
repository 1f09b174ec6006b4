using UnityEngine;

// First-play tutorial of the garage: the hand points at Battle, then at Missions, which starts level 1 at once.
public class Tank3DBeforePlayTutorial : MonoBehaviour
{
    public static bool GoToGameplay = false;
    public GameObject Pointer;
    public Vector3 battlePosition;
    public Vector3 missionPosition;

    void OnEnable()
    {
        GoToGameplay = true;
        MainMenu.OnLevel1Pressed += OnLevel1Pressed;
        Pointer.transform.localPosition = battlePosition;
        Pointer.SetActive(true);
    }

    void OnDisable()
    {
        MainMenu.OnLevel1Pressed -= OnLevel1Pressed;
    }

    public void resetPointerPosition()
    {
        Pointer.transform.localPosition = missionPosition;
    }

    void OnLevel1Pressed()
    {
        Pointer.SetActive(false);
        gameObject.SetActive(false);
    }
}
