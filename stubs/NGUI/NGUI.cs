// Stand-in for the NGUI UI plug-in's inventory example classes and the few NGUI types the game's example
// scripts derive from: items, item databases, equipment with attachment points, storage and clickable slots.
using System;
using System.Collections.Generic;
using UnityEngine;

public class InvBaseItem
{
    public enum Slot { None, Weapon, Shield }
    public int id;
    public string name;
    public Slot slot;
    public int minItemLevel = 1, maxItemLevel = 50;
    /// <summary>The prefab shown at the matching attachment point when the item is equipped.</summary>
    public GameObject attachment;
}

public class InvGameItem
{
    public enum Quality { Broken, Cursed, Damaged, Worn, Sturdy, Polished, Improved, Crafted, Superior, Enchanted, Epic, Legendary }
    public InvBaseItem baseItem;
    public Quality quality = Quality.Sturdy;
    public int itemLevel = 1;
    public InvGameItem(int id, InvBaseItem baseItem) { this.baseItem = baseItem; }
}

/// <summary>A list of base items; every database awake in the scene is in <see cref="list"/>.</summary>
public class InvDatabase : MonoBehaviour
{
    static readonly List<InvDatabase> all = new List<InvDatabase>();
    public static List<InvDatabase> list { get { all.RemoveAll(d => d == null); return all; } }
    public List<InvBaseItem> items = new List<InvBaseItem>();
    void Awake() { all.Add(this); }
    public static InvBaseItem FindByID(int id)
    {
        foreach (InvDatabase db in list) foreach (InvBaseItem item in db.items) if (item.id == id) return item;
        return null;
    }
}

/// <summary>One item per slot; equipping shows the item's prefab at the child attachment point of that slot.</summary>
public class InvEquipment : MonoBehaviour
{
    InvGameItem[] mItems = new InvGameItem[Enum.GetValues(typeof(InvBaseItem.Slot)).Length];
    public InvGameItem Equip(InvGameItem item) { return item == null ? null : Replace(item.baseItem.slot, item); }
    /// <summary>Puts the item in the slot and returns the one that was there; an item of another slot is handed back.</summary>
    public InvGameItem Replace(InvBaseItem.Slot slot, InvGameItem item)
    {
        if (slot == InvBaseItem.Slot.None || item != null && item.baseItem.slot != slot) return item;
        // InvAttachmentPoint is the game's own class (src/), so it is reached late-bound.
        foreach (dynamic ap in GetComponentsInChildren<MonoBehaviour>())
            if (ap.GetType().Name == "InvAttachmentPoint" && ap.slot == slot) ap.Attach(item != null ? item.baseItem.attachment : null);
        InvGameItem prev = mItems[(int)slot];
        mItems[(int)slot] = item;
        return prev;
    }
    public InvGameItem GetItem(InvBaseItem.Slot slot) { return mItems[(int)slot]; }
}

/// <summary>maxItemCount numbered places for items.</summary>
public class UIItemStorage : MonoBehaviour
{
    public int maxItemCount = 8;
    List<InvGameItem> mItems = new List<InvGameItem>();
    public InvGameItem GetItem(int slot) { return slot >= 0 && slot < mItems.Count ? mItems[slot] : null; }
    public InvGameItem Replace(int slot, InvGameItem item)
    {
        if (slot < 0 || slot >= maxItemCount) return item;
        while (mItems.Count <= slot) mItems.Add(null);
        InvGameItem prev = mItems[slot];
        mItems[slot] = item;
        return prev;
    }
}

/// <summary>A slot showing an item (in its label); a click swaps it with the carried item.</summary>
public abstract class UIItemSlot : MonoBehaviour
{
    /// <summary>The item picked up and carried between slots.</summary>
    public static InvGameItem carried;
    public TextMesh label;
    protected abstract InvGameItem observedItem { get; }
    protected abstract InvGameItem Replace(InvGameItem item);

    void OnClick()
    {
        if (carried != null) carried = Replace(carried);
        else if (observedItem != null) carried = Replace(null);
    }

    void Update()
    {
        InvGameItem item = observedItem;
        if (label != null) label.text = item != null ? item.quality + " " + item.baseItem.name + " (level " + item.itemLevel + ")" : "";
    }
}

public class UISprite : MonoBehaviour
{
    public enum Type { Simple, Tiled }
    public string spriteName = "";
    public virtual Type type { get { return Type.Simple; } }
}

public class UISlicedSprite : UISprite { }

public static class NGUITools
{
    /// <summary>A random int from min to max, both included.</summary>
    public static int RandomRange(int min, int max) { return UnityEngine.Random.Range(min, max + 1); }
}
