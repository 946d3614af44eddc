// The title and front-end scenes (Intro, Loading, BuildSelect, LevelSelect) with the intro art, loading
// texture and sound prefabs they load.
using System;
using UnityEngine;

public static partial class Scenes
{
    static void BuildIntro()
    {
        // Size 480 is twice the default 240. The front-end scenes lay out in a larger unit space
        // than the in-game ones.
        MainCamera(480);
        // The two small buttons are made first so that IntroScreen and every IntroButtons below
        // can be handed them.
        GameObject sound = Sprite("SoundButtonSmall", "SoundButtonSmall", -250, -420), music = Sprite("MusicButtonSmall", "MusicButtonSmall", -170, -420);
        IntroScreen intro = Obj("IntroScreen").With<IntroScreen>(s => { s.SoundButtonSmall = sound; s.MusicButtonSmall = music; });
        // Every IntroButtons gets the same controller and the same two small buttons. This local
        // function also shadows the class's Button helper.
        void Button(GameObject go) { go.With<IntroButtons>(b => { b.controller = intro; b.SoundButtonSmall = sound; b.MusicButtonSmall = music; }); }
        // These eight are bare objects with no renderer or sprite. Show never marks them hidden,
        // and they are found by name only.
        foreach (var (name, x, y) in new[] { ("PlayButton", 7, -120), ("StoreButton", 196, 448), ("CreateButton", -200, 448), ("ResetDataButton", -250, 300),
            ("EditorButton1", -240, -300), ("EditorButton2", -80, -300), ("EditorButton3", 80, -300), ("EditorButton4", 240, -300) })
            Button(Obj(name, x, y));
        // The sound and music sprites also get IntroButtons, so clicks on them reach the same
        // handler as the other buttons.
        Button(sound); Button(music);
        // The Facebook and Twitter buttons carry their own components instead of IntroButtons.
        Sprite("FBButton", "FBButton", 170, -420).With<FBButton>(); Sprite("TwitterButton", "TwitterButton", 250, -420).With<TwitterButton>();
    }

    static void BuildLoading() { MainCamera(480); Obj("Loading").With<LoadingController>(); }

    static void BuildBuildSelect()
    {
        MainCamera(480);
        string[] names = { "PlayButton", "CreateButton", "EditorButton1", "EditorButton2", "EditorButton3", "EditorButton4" };
        // The six buttons form a column 120 apart, from y 300 for PlayButton down to -300 for
        // EditorButton4.
        for (int i = 0; i < names.Length; i++) Sprite(names[i], names[i], 0, 300 - i * 120).With<EditorButtons>();
    }

    static void BuildLevelSelect() { MainCamera(480); Obj("LevelSelector").With<LevelSelector>(); }

    static void PrefabsIntro()
    {
        Prefab("Intro/IntroSprites", typeof(MeshRenderer), typeof(tk2dSprite));
        Clips(Prefab("Intro/IntroPlayButton"), new tk2dSpriteAnimationClip("PlayButton", 8, 8, true));
        Clips(Prefab("Intro/IntroPlayFlash"), new tk2dSpriteAnimationClip("Flash", 6, 12, false));
        // The loading texture is registered directly as a 64 by 64 Texture2D, not as a prefab.
        Resources.Register("Loading/Loading", new Texture2D(64, 64) { name = "Loading" });
        // Each id becomes a prefab at Sounds/ plus the id, named by its last segment; for example,
        // Sounds/SFX/CoinGO is named CoinGO. Its clip keeps the full id as its name and is 120
        // long for music or 0.5 for the rest.
        foreach (string id in new[] { "Music/MainMusicGO", "SFX/ButtonClickGO", "SFX/BuzzGO", "SFX/CoinGO", "SFX/LevelCompleteGO", "SFX/PlingGO", "SFX/SlotMachineGo",
            "SFX/SlotMachineThudGo", "SFX/SpinTokenWonGO", "SFX/Win1GO", "SFX/Win2GO", "SFX/Win3GO", "SFX/Win4GO", "SFX/Zap1GO", "SFX/Zap2GO" })
            Prefab("Sounds/" + id, typeof(AudioSource)).audio.clip = new AudioClip { name = id, length = id.StartsWith("Music") ? 120 : 0.5f };
    }
}
