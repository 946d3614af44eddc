using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Attach this script to an object to equip a random item from the database when it is clicked.
/// </summary>

[AddComponentMenu("NGUI/Examples/Equip Random Item")]
public class EquipRandomItem : MonoBehaviour
{
	public InvEquipment equipment;

	void OnClick ()
	{
		if (equipment == null) return;

		List<InvBaseItem> items = InvDatabase.list[0].items;
		if (items.Count == 0) return;

		int maxQuality = 12;
		int i = Random.Range(0, items.Count);
		InvBaseItem itemBase = items[i];
		
		// The random list index i, not a database ID, is passed as the item's ID; only the first
		// database is used.
		InvGameItem item = new InvGameItem(i, itemBase);
		item.quality = (InvGameItem.Quality)Random.Range(0, maxQuality);
		item.itemLevel = NGUITools.RandomRange(itemBase.minItemLevel, itemBase.maxItemLevel);
		equipment.Equip(item);
	}
}
