using UnityEngine;

public class UTB_Dialog : MonoBehaviour
{
    // The dialog shown last. Opening another one over it hides it and keeps it on UTB_DailogStack,
    // from which the back buttons bring it back.
    static UTB_Dialog current;

    public void OpenDialog()
    {
        if (current != null && current != this && current.gameObject.activeSelf)
        {
            UTB_DailogStack.ob.Push(current.gameObject);
            current.gameObject.SetActive(false);
        }
        current = this;
        UTB_Constants.isDailogueOpen = true;
        gameObject.SetActive(true);
    }

    public void CloseDialog()
    {
        if (current == this)
        {
            current = UTB_DailogStack.ob.Count > 0 ? UTB_DailogStack.ob.Peek().GetComponent<UTB_Dialog>() : null;
        }
        UTB_Constants.isDailogueOpen = false;
        gameObject.SetActive(false);
    }
}
