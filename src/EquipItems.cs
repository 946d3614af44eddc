/*
 * On start, equips an item for each ID in itemIDs onto this object's InvEquipment, adding that
 * component if absent, with random quality and level. Unknown IDs are logged and skipped.
 */
using UnityEngine;

/// <summary>
/// This script is used to equip your character with a number of random items.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Items")]
public class EquipItems : MonoBehaviour
{
	public int[] itemIDs;

	void Start ()
	{
		if (itemIDs != null && itemIDs.Length > 0)
		{
			InvEquipment eq = GetComponent<InvEquipment>();
			if (eq == null) eq = gameObject.AddComponent<InvEquipment>();

			int maxQuality = 12;

			for (int i = 0, imax = itemIDs.Length; i < imax; ++i)
			{
				int id = itemIDs[i];
				InvBaseItem itemBase = InvDatabase.FindByID(id);

				if (itemBase != null)
				{
					InvGameItem item = new InvGameItem(id, itemBase);
					// Integer Random.Range excludes the upper bound, so quality is 0 to 11.
					item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
					item.itemLevel = NGUITools.RandomRange(itemBase.minItemLevel, itemBase.maxItemLevel);
					eq.Equip(item);
				}
				else Debug.LogWarning("Can't resolve the item ID of " + id);
			}
		}
		// Removes only this script, and does so even when itemIDs is empty.
		Destroy(this);
	}
}
