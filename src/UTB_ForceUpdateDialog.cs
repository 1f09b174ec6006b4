/*
 * Shows an update prompt. OpenDialog(message) displays it with that text, ForceUpdate opens the
 * store listing for UTB_Constants.PACKAGE_NAME, SKIP only closes it, and Cancle closes it and
 * quits the application.
 */
using UnityEngine;
using UnityEngine.UI;
public class UTB_ForceUpdateDialog : UTB_Dialog
{

    public Text t_message;
    string message = string.Empty;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
    public void CloseDialog()
    {
        base.CloseDialog();
        gameObject.SetActive(false);
    }
    public void OpenDialog()
    {
         base.OpenDialog();
        gameObject.SetActive(true);
    }
    public void OpenDialog(string message)
    {
        OpenDialog();
        this.message = message;
        t_message.text = message;
    }

    public void ForceUpdate()
    {
        Application.OpenURL("market://details?id=" + UTB_Constants.PACKAGE_NAME);
    }

    public void SKIP()
    {
        CloseDialog();
    }
    public void Cancle()
    {
        CloseDialog();
        Application.Quit();
    }
}
