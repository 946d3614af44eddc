// The Stages scene (level select): StageControl with StagesScript and StageImageHelper, the arrow, challenge and
// store buttons, the squid count and swag bag, and the prefabs StagesScript clones (backer, level button with
// its ImageThinger thumbnail, number texts, tick).
using UnityEngine;

public static partial class Scenes
{
    static void BuildStages()
    {
        MainCamera(80).transform.position = new Vector3(35, -15, -500);
        GameObject button = Asset("LevelButton", "Stage1Button"), thumb = GameObject.CreateAsset("ImageThinger");
        button.With<LevelButtonScript>();
        thumb.transform.parent = button.transform;
        thumb.With<MeshRenderer>(r => r.sharedMaterial = new Material(Shader.Find("Unlit/Texture")));
        GameObject fore = Sprite("ButtonFore", "ButtonFore", 80, -15), back = Sprite("ButtonBack", "ButtonBack", -10, -15);
        foreach (GameObject b in new[] { fore, back, Sprite("ButtonChallenge", "ButtonChallenge", 10, 40), Sprite("StoreButton", "StoreButton", 60, 40) })
            b.With<LevelButtonScript>();
        fore.transform.localScale = back.transform.localScale = new Vector3(80, 80, 1);
        GameObject squids = Text("TotalDollars", "", 35, 50), shadow = Text("TotalDollarsShadow", "", 35.3f, 49.7f, 1), bag = Sprite("SwagBag", "SwagBag", 20, 50);
        Obj("StageControl").With<StageImageHelper>().gameObject.With<StagesScript>(s =>
        {
            s.stageBacker = Asset("StageBacker", "Stage1Backer"); s.levelButton = button; s.LevelCompleteTick = Asset("LevelCompleteTick", "LevelCompleteTick");
            s.riflemanText = Asset("RiflemanText", null); s.riflemanTextShadow = Asset("RiflemanTextShadow", null);
            s.ButtonFore = fore; s.ButtonBack = back; s.TotalDollars = squids; s.TotalDollarsShadow = shadow; s.SwagBag = bag;
        });
    }

    /// <summary>A prefab that is not in the scene: a sprite of that name, or a text when the sprite is null.</summary>
    static GameObject Asset(string name, string sprite)
    {
        GameObject go = GameObject.CreateAsset(name);
        go.AddComponent<MeshRenderer>();
        if (sprite == null) go.AddComponent<TextMesh>(); else go.AddComponent<tk2dSprite>().SetSprite(sprite);
        return go;
    }
}
