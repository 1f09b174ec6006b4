// Stand-in of the UI kit's inventory example: the items a character wears, one per slot.
using System;
using UnityEngine;

public class InvEquipment : MonoBehaviour
{
    readonly InvGameItem[] slots = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];

    // Puts the item in its own slot and gives back what was there.
    public InvGameItem Equip(InvGameItem item)
    {
        return item == null ? null : Replace(item.baseItem.slot, item);
    }

    // An item of another slot is refused and given back; null empties the slot.
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || (item != null && item.baseItem.slot != slot)) return item;
        InvGameItem previous = slots[(int)slot];
        slots[(int)slot] = item;
        return previous;
    }

    public InvGameItem GetItem(InvBaseItem.Slot slot)
    {
        return slots[(int)slot];
    }
}
