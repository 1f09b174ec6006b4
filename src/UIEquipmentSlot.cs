using UnityEngine;

/// <summary>
/// Inventory slot class specialized for Equipment.
/// </summary>

[AddComponentMenu("NGUI/Examples/UI Equipment Slot")]
public class UIEquipmentSlot : UIItemSlot
{
	/// <summary>
	/// Slot contents are read from and written to this equipment component.
	/// </summary>
	public InvEquipment equipment;
	public InvBaseItem.Slot slot;

	// Currently observed item
	protected override InvGameItem observedItem { get { return (equipment != null) ? equipment.GetItem(slot) : null; } }

	/// <summary>
	/// Retrieve the item from the equipped items.
	/// </summary>

	protected override InvGameItem Replace (InvGameItem item) { return (equipment != null) ? equipment.Replace(slot, item) : item; }
}
