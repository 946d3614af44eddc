using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class EquipmentTests : GameTest
{
    static string Label(string slot) { return Find(slot).GetComponent<TextMesh>().text; }

    [Fact]
    public void ExampleSceneEquipsAttachesAndSwaps()
    {
        var log = new List<string>();
        Debug.Sink = log.Add;
        UIItemSlot.carried = null;
        Scenes.Start("Equipment");
        Run("wait 1");
        Assert.Contains("[warning] Can't resolve the item ID of 9", log);
        Assert.Contains("Sword", Label("WeaponSlot"));
        Assert.Contains("Shield", Label("ShieldSlot"));
        Assert.Equal("Hand", Find("SwordModel(Clone)").transform.parent.name);

        Run("click WeaponSlot", "click StorageSlot1", "wait 1");
        Assert.Equal("", Label("WeaponSlot"));
        Assert.Contains("Sword", Label("StorageSlot1"));
        Assert.Null(Find("SwordModel(Clone)"));
        Run("click StorageSlot1", "click WeaponSlot", "wait 1");
        Assert.Contains("Sword", Label("WeaponSlot"));
        Assert.NotNull(Find("SwordModel(Clone)"));

        var eq = Find("Character").GetComponent<InvEquipment>();
        InvGameItem weapon = eq.GetItem(InvBaseItem.Slot.Weapon), shield = eq.GetItem(InvBaseItem.Slot.Shield);
        Run("click RandomItemButton");
        Assert.True(eq.GetItem(InvBaseItem.Slot.Weapon) != weapon ^ eq.GetItem(InvBaseItem.Slot.Shield) != shield);

        Run("gui http://itween.pixelplacement.com");
        Assert.Contains("[log] OpenURL: http://itween.pixelplacement.com", log);
    }

    [Fact]
    public void ViewportFitsCornersAndFollowersKeepOffsets()
    {
        Scenes.Start("Equipment");
        Run("wait 1");
        Camera cam = Find("ViewportCamera").GetComponent<Camera>();
        Assert.Equal(new Rect(0.25f, 0.75f, 0.5f, 0.25f), cam.rect);
        Assert.Equal(0.25f, cam.orthographicSize);
        Find("TopLeft").transform.position = new Vector3(-160, 240, 0);
        Run("wait 1");
        Assert.Equal(new Rect(0, 0.75f, 0.75f, 0.25f), cam.rect);

        GameObject parent = Scenes.Obj("Leader", 10, 20, 5), a = Scenes.Obj("A", 15, 30, 1), b = Scenes.Obj("B", 3, 4, 2);
        var followers = new FollowerManager();
        followers.Init(parent);
        followers.AddChild(a, true);
        followers.AddChild(b, false);
        parent.transform.position = new Vector3(100, 200, 5);
        followers.Update();
        followers.Update();
        Assert.Equal(new Vector3(105, 210, 1), a.transform.position);
        Assert.Equal(new Vector3(103, 204, 2), b.transform.position);
    }
}
