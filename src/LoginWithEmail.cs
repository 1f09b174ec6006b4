using UnityEngine;



/// <summary>
/// Closes the login screen when the button is pressed.
/// </summary>
public class LoginWithEmail : MonoBehaviour
{
    public GameObject loginFbScreen;
    // Use this for initialization
    void Start()
    {

    }


    // Update is called once per frame
    void Update()
    {
    }


    public void OnGooglePressed()
    {

        this.loginFbScreen.SetActive(false);

    }
}
