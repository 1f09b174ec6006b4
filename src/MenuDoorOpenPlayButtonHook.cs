using UnityEngine;

// The garage door: it opens the first time Play is pressed on the start view.
public class MenuDoorOpenPlayButtonHook : MonoBehaviour
{
    public AnimateTweenUsingPositionArray door;
    bool hasPlayed = false;

    void OnEnable()
    {
        MainMenu.OnPlayPressed += OnPlayPressed;
    }

    void OnDisable()
    {
        MainMenu.OnPlayPressed -= OnPlayPressed;
    }

    void OnPlayPressed()
    {
        if (!hasPlayed)
        {
            hasPlayed = true;
            door.MoveToPostion(1, false, 0f);
        }
    }

    // Coming back from a level the door is already open.
    public void ForceSetHasPlayed()
    {
        hasPlayed = true;
        door.MoveToPostion(1);
    }
}
