// Stand-in of the UI kit's inventory example: a clickable slot that shows its item and swaps it with the held one.
using UnityEngine;
using UnityEngine.UI;

public abstract class UIItemSlot : MonoBehaviour
{
    // The item the pointer carries between slots.
    public static InvGameItem draggedItem;

    public Text label;

    protected abstract InvGameItem observedItem { get; }

    protected abstract InvGameItem Replace(InvGameItem item);

    protected void OnClick()
    {
        draggedItem = Replace(draggedItem);
    }

    protected void Update()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.name : "";
    }
}
