using UnityEngine;

/// <summary>
/// This is a simple script that is just used for equipping a number of items on the character.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	/// <summary>
	/// ID of the items to wear
	/// </summary>

	public int[] itemIDs;

	/// <summary>
	/// Runs once, equips every listed item, then removes itself.
	/// </summary>
	void Start ()
	{
		// With no IDs, nothing is equipped, but the component is still removed.
		if (itemIDs != null && itemIDs.Length > 0)
		{
			// Make sure that we have a game equipment component
			InvEquipment equipment = GetComponent<InvEquipment>();
			// Adds the equipment component if none exists, so Equip always has a receiver.
			if (equipment == null) equipment = gameObject.AddComponent<InvEquipment>();

			// Maximum item quality we want to attain
			int maxQuality = 12;

			// Equip all items
			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int itemID = itemIDs[i];
				InvBaseItem baseItem = InvDatabase.FindByID(itemID);

				// Unknown IDs are logged and skipped; the remaining IDs are still processed.
				if (baseItem != null)
				{
					InvGameItem item = new InvGameItem(itemID, baseItem);
					// The integer Random.Range excludes its upper bound, so quality falls in
					// 0..11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(baseItem.minItemLevel, baseItem.maxItemLevel);
					equipment.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + itemID);
			}
		}

		// No need to keep this script alive
		Destroy(this);
	}
}
