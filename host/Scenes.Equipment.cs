// The `Equipment` example scene for NGUI's inventory example components: a small item database, a character
// that equips items on start (one id unknown) with an attachment point for weapons, a random-item button,
// equipment and storage slots that swap items on click, a tiled sprite, a viewport camera and SampleInfo.
using UnityEngine;

public static partial class Scenes
{
    static void BuildEquipment()
    {
        MainCamera();
        Obj("ItemDatabase").With<InvDatabase>(db => db.items.AddRange(new[] {
            new InvBaseItem { id = 1, name = "Sword", slot = InvBaseItem.Slot.Weapon, attachment = GameObject.CreateAsset("SwordModel") },
            new InvBaseItem { id = 2, name = "Axe", slot = InvBaseItem.Slot.Weapon, attachment = GameObject.CreateAsset("AxeModel") },
            new InvBaseItem { id = 3, name = "Shield", slot = InvBaseItem.Slot.Shield } }));
        GameObject hero = Obj("Character", 0, 100);
        InvEquipment eq = hero.With<InvEquipment>();
        hero.With<EquipItems>(e => e.itemIDs = new[] { 1, 3, 9 });
        Obj("Hand", 20, 0, 0, hero).With<InvAttachmentPoint>(a => a.slot = InvBaseItem.Slot.Weapon);
        Sprite("RandomItemButton", "Button", 0, 20).With<EquipRandomItem>(b => b.equipment = eq);
        foreach (var s in new[] { InvBaseItem.Slot.Weapon, InvBaseItem.Slot.Shield })
        {
            GameObject go = Text(s + "Slot", "", -80, s == InvBaseItem.Slot.Weapon ? -40 : -80);
            go.With<UIEquipmentSlot>(u => { u.equipment = eq; u.slot = s; u.label = go.GetComponent<TextMesh>(); });
        }
        UIItemStorage storage = Obj("Storage", 80, -60).With<UIItemStorage>(s => s.maxItemCount = 2);
        for (int i = 0; i < 2; i++)
        {
            GameObject go = Text("StorageSlot" + i, "", 80, -40 - 40 * i);
            go.With<UIStorageSlot>(u => { u.storage = storage; u.slot = i; u.label = go.GetComponent<TextMesh>(); });
        }
        Obj("TiledBackground", 0, 0, 10).With<UITiledSprite>(t => t.spriteName = "Tile");
        Transform topLeft = Obj("TopLeft", -80, 240).transform, bottomRight = Obj("BottomRight", 80, 120).transform;
        GameObject view = Obj("ViewportCamera");
        view.With<Camera>();
        view.With<UIViewport>(v => { v.topLeft = topLeft; v.bottomRight = bottomRight; });
        Obj("SampleInfo").With<SampleInfo>();
    }
}
