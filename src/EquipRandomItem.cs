using UnityEngine;

/// <summary>
/// This is a simple script that is used for the example in the Inventory scene.
/// It simply equips a random item from the inventory's item database.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	/// <summary>
	/// Type of equipment that should be used.
	/// </summary>

	public InvEquipment equipment;

	/// <summary>
	/// Accept the OnClick call and equip a random item.
	/// </summary>

	void OnClick ()
	{
		if (equipment == null) return;
		// Only the first database list is used as the item pool.
		System.Collections.Generic.List<InvBaseItem> itemsToPickFrom = InvDatabase.list[0].items;
		// An empty pool returns early, because the index below would be out of range.
		if (itemsToPickFrom.Count == 0) return;

		// Maximum item quality we want to attain.
		int maxQuality = 12;

		// Get a random item
		int randomIndex = UnityEngine.Random.Range(0, itemsToPickFrom.Count);
		// The integer Random.Range excludes its maximum, so the index is always within the pool.
		InvBaseItem item = itemsToPickFrom[randomIndex];

		// Create a new item
		InvGameItem gi = new InvGameItem(randomIndex, item);

		// Random chance for it to be in good condition
		gi.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);

		// Random item level
		gi.itemLevel = NGUITools.RandomRange(item.minItemLevel, item.maxItemLevel);

		// Equip the item
		equipment.Equip(gi);
	}
}
