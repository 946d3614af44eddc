// The four tutorial scenes: each has its controller on an object named TutorialsController (TutorialButtons
// finds it by that name) holding the demo's hand, goons, merge sprites, texts and screens, and its skip buttons.
using UnityEngine;

public static partial class Scenes
{
    static void BuildTutorials()
    {
        MainCamera();
        // The object is kept in go so it can be created before its controller's fields are filled.
        GameObject go = Obj("TutorialsController");
        // The lambda runs after the component is added, so every sprite below is created and
        // assigned in one pass.
        var c = go.With<TutorialsController>(t =>
        {
            // The hands sit at z -49, the lowest z in the scene and so nearest the camera at -500.
            t.Hand = Sprite("Hand", "hand", 28, -155, -49); t.Hand2 = Sprite("Hand2", "hand", 28, -147, -49);
            t.BlueGoon = Sprite("BlueGoon", "bluegoon", 14, -25, -10); t.BlueGoon1_1 = Sprite("BlueGoon1_1", "bluegoon", 80, -25, -10);
            // Each merge sprite sits one unit nearer the camera than the goon it covers (-11
            // against -10) and starts inactive.
            t.Merge1_1 = OffAtStart(Sprite("Merge1_1", "merge", 53, -24, -11)); t.Merge1_2 = OffAtStart(Sprite("Merge1_2", "merge", 80, -25, -11));
            t.BlueGoon2 = Sprite("BlueGoon2", "bluegoon", 56, -24, -17); t.BlueGoon3 = Sprite("BlueGoon3", "bluegoon", 24, -10, -17);
            t.BlueGoon4 = Sprite("BlueGoon4", "block", 24, -24, -17); t.BlueGoon5 = Sprite("BlueGoon5", "block", 8, -24, -17);
            t.BlueGoon6 = Sprite("BlueGoon6", "bluegoon", 40, -38, -17);
            t.Merge1 = OffAtStart(Sprite("Merge1", "merge", 40, -24, -18)); t.Merge2 = OffAtStart(Sprite("Merge2", "merge", 56, -24, -18));
            t.Merge3 = OffAtStart(Sprite("Merge3", "merge", 40, -38, -18));
            t.HeaderText = Text("HeaderText", "HOW TO PLAY", 0, 120);
            t.Help1Text = Text("Help1Text", "Drag a goon left or right", 0, 60); t.Help2Text = Text("Help2Text", "Goons of one colour merge", 0, 40);
            t.Help3Text = Text("Help3Text", "Goons fall when they can", 0, 60); t.Help4Text = Text("Help4Text", "Merge every goon to win", 0, 40);
            t.Screen3 = OffAtStart(Sprite("Screen3", "tutorialscreen3")); t.Screen4 = OffAtStart(Sprite("Screen4", "tutorialscreen4"));
            // NEXT is built and then deactivated. Until the controller turns it on, "click
            // SkipText" finds no active object.
            t.SkipText = OffAtStart(TutorialButton("SkipText", "NEXT", 60));
        });
        // This link is made after With returns, because c is not yet assigned inside the lambda.
        // SkipCompletelyText gets no controller here.
        c.SkipText.GetComponent<TutorialButtons>().controller = c;
        // SKIP TUTORIAL mirrors NEXT at x -60, on the same y -120 row.
        TutorialButton("SkipCompletelyText", "SKIP TUTORIAL", -60);
    }

    static void BuildTutorialsAntiGrav()
    {
        MainCamera();
        Obj("TutorialsController").With<TutorialsAntiGravController>(t =>
        {
            t.Hand = Sprite("Hand", "hand", 16.87f, -147, -49);
            t.Goon1 = Sprite("Goon1", "antigravgoon", 17.5f, -63.5f, -10); t.Goon2 = Sprite("Goon2", "redgoon", 32.24f, -5, -10);
            // Both merge sprites share Goon2's x of 32.24, one at Goon2's own height.
            t.Merge1_1 = OffAtStart(Sprite("Merge1_1", "merge", 32.24f, -21.22f, -11)); t.Merge1_2 = OffAtStart(Sprite("Merge1_2", "merge", 32.24f, -5, -11));
        });
        TutorialButton("SkipAGTText", "SKIP", -60);
    }

    static void BuildTutorialsBomb()
    {
        MainCamera();
        Obj("TutorialsController").With<TutorialsBombController>(t =>
        {
            t.Hand = Sprite("Hand", "hand", 17.86f, -147, -49);
            t.Goon1 = Sprite("Goon1", "bombgoon", 18, -56.88f, -10); t.Goon2 = Sprite("Goon2", "redgoon", 57, -56.88f, -10);
            t.Goon3 = Sprite("Goon3", "redgoon", -20, -20, -10); t.Goon4 = Sprite("Goon4", "redgoon", 60, 10, -10);
            t.Merge1_1 = OffAtStart(Sprite("Merge1_1", "merge", 41.59f, -56.88f, -11)); t.Merge1_2 = OffAtStart(Sprite("Merge1_2", "merge", 57, -56.88f, -11));
            t.Merge1_3 = OffAtStart(Sprite("Merge1_3", "merge", -20, -20, -11)); t.Merge1_4 = OffAtStart(Sprite("Merge1_4", "merge", 60, 10, -11));
        });
        TutorialButton("SkipBombText", "SKIP", -60);
    }

    static void BuildTutorialsColourChange()
    {
        MainCamera();
        Obj("TutorialsController").With<TutorialsColourChangeController>(t =>
        {
            // Goon2 sits on Goon1's spot but starts inactive.
            t.Goon1 = Sprite("Goon1", "redgoon", 0, -40, -10); t.Goon2 = OffAtStart(Sprite("Goon2", "bluegoon", 0, -40, -10));
        });
        // The timer sits over the goons at z -11. Its clip length follows
        // ColourChangeProperties.TimerFrames, and playAutomatically starts it without a script
        // call.
        Clips(Obj("ColourChangeTimer", 0, -40, -11), new tk2dSpriteAnimationClip("colourchangetimer", ColourChangeProperties.TimerFrames, 4, false))
            .GetComponent<tk2dAnimatedSprite>().playAutomatically = true;
        TutorialButton("SkipColourChangeText", "SKIP", -60);
    }

    static GameObject TutorialButton(string name, string text, float x)
    {
        // Every tutorial button is a text at y -120, so only x and the words tell them apart.
        GameObject go = Text(name, text, x, -120);
        // No controller is set here, so a caller must wire one where needed, as BuildTutorials
        // does for NEXT.
        go.AddComponent<TutorialButtons>();
        return go;
    }

    /// <summary>
    /// It returns the same object so that it can wrap a creation inside a field assignment.
    /// </summary>
    static GameObject OffAtStart(GameObject go) { go.SetActive(false); return go; }
}
