// The level editor scene that Common.LoadLevelEditor opens, and the prefabs its BuildControl makes cells from.
using UnityEngine;

public static partial class Scenes
{
    static GameObject buildCube;

    /// <summary>The cell cube (BuildControl's BuildCube field) and the four goon families' palette and cell sprites.</summary>
    static void PrefabsEditor()
    {
        System.Type[] parts = { typeof(MeshRenderer), typeof(tk2dSprite), typeof(BoxCollider), typeof(BuildCube) };
        buildCube = Prefab("BuildCube", parts);
        buildCube.GetComponent<tk2dSprite>().SetSprite("Block");
        foreach (string form in new[] { "Standard", "AntiGrav", "Bomb", "ColourChange" }) Prefab("BuilderGoons/BuilderGoon" + form, parts);
    }

    static void BuildLevelEditor()
    {
        MainCamera(80).transform.position = new Vector3(80, 60, -500);
        FileBrowser save = Obj("SaveFileBrowser").With<FileBrowser>(), load = Obj("LoadFileBrowser").With<FileBrowser>();
        Obj("BuildControl").With<BuildControl>(b => { b.BuildCube = buildCube; b.saveFileBrowser = save; b.loadFileBrowser = load; });
    }
}
