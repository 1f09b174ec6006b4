using UnityEngine;

// Garage tutorial after the first mission: the hand points at Upgrade until the upgrade view opens.
public class Tank3DPostPlayTutorial : MonoBehaviour
{
    public GameObject Pointer;
    public Vector3 upgradePosition;

    void OnEnable()
    {
        MainMenu.OnUpgradePressedEvent += OnUpgradePressed;
        resetPointerPosition();
        Pointer.SetActive(true);
    }

    void OnDisable()
    {
        MainMenu.OnUpgradePressedEvent -= OnUpgradePressed;
    }

    public void resetPointerPosition()
    {
        Pointer.transform.localPosition = upgradePosition;
    }

    void OnUpgradePressed()
    {
        Pointer.SetActive(false);
        gameObject.SetActive(false);
    }
}
