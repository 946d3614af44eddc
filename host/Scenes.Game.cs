// The Game scene (a level in play: the Controller, its HUD and in-game windows) and the Completed scene, with
// the prefabs a level loads: goons and their decorations, animation libraries, the merge animation, the
// explosion, the hazard strip and the stage background sheets.
using System;
using UnityEngine;

public static partial class Scenes
{
    /// <summary>
    /// PrefabsGame fills both of these. Start runs every Prefabs method before it loads a scene, so
    /// they are set before BuildGame hands them to the Controller.
    /// </summary>
    static GameObject s_cube, s_mergeAnim;

    static void BuildGame()
    {
        // The camera is narrower than the default 240 and moves over the board at (64, 70). With
        // the 320 by 480 screen, a size of 90 shows x from 4 to 124.
        MainCamera(90).transform.position = new Vector3(64, 70, -100);
        Controller c = Obj("Controller").With<Controller>(k => { k.Cube = s_cube; k.MergeAnim = s_mergeAnim; });
        // x -1000 is far outside that 4 to 124 span, so the highlight starts off screen.
        Sprite("Highlight", "Highlight", -1000);
        Sprite("Finger", "Finger", -150, 45, -10);
        // Everything under the panel or the text holder is placed relative to it. For example,
        // TotalDollars ends up at (34, 150).
        GameObject hud = Obj("LevelPanel", 64, 150, -5), texts = Obj("TextHolder", 0, 0, 0, hud);
        Texts("TotalDollars", -30, 0, texts); Texts("Dollars", 30, 0, texts); Texts("RetriesText", 40, -10, texts);
        Texts("ChallengeTimer", 0, -10, texts); Sprite("SwagBag", "SwagBag", -45, 0, 0, hud);
        Button("PauseButton", -50, -10, hud, c); Button("RetryButton", 50, -20, hud, c); Button("EditorButton", 0, -20, hud, c);
        // These are bare objects with an AudioSource each. The field loop below links them only if
        // Controller has GameObject fields of these names.
        foreach (string s in new[] { "SoundZap1", "SoundLevelComplete", "SoundButtonClick", "SoundCoin" }) Obj(s).With<AudioSource>();

        // w is reused for each window in turn. Children and buttons take the window's position as
        // their origin.
        GameObject w = Window("PauseWindow");
        Obj("PausePanel", 0, 0, 1, w);
        Buttons(w, c, "ResumeButton", "QuitButton", "SkipButton", "SoundButton", "MusicButton");
        Buttons(Window("RestartWindow"), c, "ConfirmRestartButton", "DeclineRestartButton", "SkipFromRestartButton");
        w = Window("CompleteWindow");
        Texts("CompleteDollarsText", 0, 20, w);
        Buttons(w, c, "RetryCompleteButton", "SkipCompleteButton", "QuitCompleteButton");
        w = Window("ChallengeCompleteWindow");
        Texts("ChallengeTime", 0, 20, w);
        Buttons(w, c, "ChallengeCompleteButton");
        w = Window("SkipWindow");
        Texts("SkippingText", 0, 30, w); Texts("WillCostYouText", 0, 20, w); Texts("CantAffordText", 0, 10, w);
        Texts("ContinueText", 0, 0, w); Texts("SkipDollars", 10, -10, w); Sprite("SquidIconSkipWindow", "SquidIcon", -10, -10, 0, w);
        Buttons(w, c, "CrossButton", "TickButton", "StoreFromSkip", "DeclineStoreButton", "SkipIfFailedButton", "RetryIfFailedButton");
        w = Window("RetriesWindow");
        // Both screens sit at the window's origin, so only their children's offsets tell them
        // apart.
        GameObject s1 = Obj("RetriesWindowScreen1", 0, 0, 0, w), s2 = Obj("RetriesWindowScreen2", 0, 0, 0, w);
        Texts("ClockText", 0, 30, s1); Texts("TimeoutText", 0, 40, s1); Texts("FreeAttemptsText", 0, 30, s2);
        Buttons(s1, c, "SquidsForAttempts3Button", "SquidsForAttempts10Button", "SquidsForAttempts20Button", "SkipFromRetriesButton", "BuyAttemptsButton");
        // Each locked overlay copies its button's y from the column that Buttons laid out: 20, 8,
        // -4 and -16. It sits at z 1, behind the buttons' -1. Find only works here because each
        // button was made just above and is active.
        foreach (string s in new[] { "SquidsForAttempts3", "SquidsForAttempts10", "SquidsForAttempts20", "SkipFromRetries" })
            Sprite(s + "ButtonLocked", s + "ButtonLocked", 0, GameObject.Find(s + "Button").transform.localPosition.y, 1, s1);
        Buttons(s2, c, "ResumeFromFreeAttemptsButton");

        // As the inspector would: each GameObject or TextMesh field takes the scene object of its name.
        foreach (var f in typeof(Controller).GetFields())
        {
            // Static fields are skipped. Each instance field looks for the scene object of the
            // same name, so a name used twice would bind to whichever object Find returns.
            GameObject go = f.IsStatic ? null : GameObject.Find(f.Name);
            // A field of any other type is left as it was, and so is a field with no matching
            // object. A TextMesh field takes the component, not the object.
            if (go != null && f.FieldType == typeof(GameObject)) f.SetValue(c, go);
            else if (go != null && f.FieldType == typeof(TextMesh)) f.SetValue(c, go.GetComponent<TextMesh>());
        }
    }

    static void BuildCompleted()
    {
        MainCamera();
        // Both objects get a CompletedButton, which tells them apart only by their names.
        Sprite("CompleteThingy", "CompleteThingy").With<CompletedButton>();
        Sprite("MoreGamesButton", "MoreGamesButton", 0, -100).With<CompletedButton>();
    }

    static void PrefabsGame()
    {
        s_cube = Prefab("Cube", typeof(MeshFilter), typeof(MeshRenderer), typeof(Cube));
        // The merge animation is created as an asset but not registered with Resources. Only the
        // Controller reaches it, through MergeAnim.
        s_mergeAnim = Clips(GameObject.CreateAsset("MergeAnimation"), new tk2dSpriteAnimationClip("Merge1", 10, 20, false));
        // This one array is assigned to every goon library, so all ten libraries hold the same
        // clip instances.
        var goonClips = new[] { new tk2dSpriteAnimationClip("Static", 1, 1, false), new tk2dSpriteAnimationClip("Idle", 6, 12, false),
            new tk2dSpriteAnimationClip("StartDrop", 3, 12, false), new tk2dSpriteAnimationClip("FinishDrop", 4, 12, false),
            new tk2dSpriteAnimationClip("FinishSlideLeft", 4, 12, false), new tk2dSpriteAnimationClip("FinishSlideRight", 4, 12, false) };
        // Goon prefabs are named by the standard id less one, as GoonFactory asks: goon-1 (red) to goon-10 (pink).
        for (int id = GoonTypes.RED_STANDARD; id <= GoonTypes.PINK_STANDARD; id++)
        {
            Prefab("MiniGoons/goon-" + (id - 1), typeof(MeshRenderer), typeof(tk2dAnimatedSprite), typeof(Goon)).GetComponent<tk2dSprite>().SetSprite(GoonTypes.GetSpriteName(id));
            // The prefab is made with no components, and With then adds the library.
            Prefab("SpriteAnimations/" + GoonTypes.GetAnimLibName(id)).With<tk2dSpriteAnimation>().clips = goonClips;
        }
        Prefab("MiniGoons/dynamite", typeof(MeshRenderer), typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("dynamite");
        Prefab("MiniGoons/antigravsign", typeof(MeshRenderer), typeof(tk2dSprite)).GetComponent<tk2dSprite>().SetSprite("antigravsign");
        // The timer clip takes its frame count from ColourChangeProperties.TimerFrames, the same
        // value the tutorial's timer uses.
        Clips(Prefab("MiniGoons/colourchangetimer"), new tk2dSpriteAnimationClip("Timer", ColourChangeProperties.TimerFrames, 8, false));
        Prefab("Explosions/Goon1Explosion", typeof(ParticleSystem));
        Prefab("Particles/StripOfDoom", typeof(MeshRenderer), typeof(ParticleSystem));
        // i runs from 1 to 14, which registers fourteen 4 by 4 sheets from Stage1BGSheet to
        // Stage14BGSheet.
        for (int i = 1; i < 15; i++) Resources.Register("Backgrounds/Stage" + i + "BGSheet", new Texture2D(4, 4) { name = "Stage" + i + "BGSheet" });
    }

    /// <summary>An in-game window, parked above the screen (y 300) until InGameState slides it to y 80.</summary>
    static GameObject Window(string name) { return Sprite(name, name, 64, 300, -20); }

    /// <summary>A text and its shadow (0.4 right, 0.2 down, 1 behind).</summary>
    static void Texts(string name, float x, float y, GameObject parent)
    {
        Text(name, "", x, y, 0, parent);
        // The shadow is the same text object offset by +0.4 x, -0.2 y and +1 z. A field named with
        // the Shadow suffix therefore finds this object.
        Text(name + "Shadow", "", x + .4f, y - .2f, 1, parent);
    }

    static GameObject Button(string name, float x, float y, GameObject parent, Controller c)
    {
        // z is -1 relative to the parent, one unit in front of the window or panel it sits on.
        GameObject go = Sprite(name, name, x, y, -1, parent);
        go.With<GameButtons>(b => b.controller = c);
        return go;
    }

    /// <summary>GameButtons in a column down a window.</summary>
    static void Buttons(GameObject parent, Controller c, params string[] names)
    {
        // Buttons are spaced 12 apart, starting at y 20. The six in SkipWindow land at 20, 8, -4,
        // -16, -28 and -40.
        for (int i = 0; i < names.Length; i++) Button(names[i], 0, 20 - 12 * i, parent, c);
    }
}
