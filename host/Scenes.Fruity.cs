// The Fruity bonus scene: the slot machine that FruityControl spins, with the reel strip prefab it clones six times.
using UnityEngine;

public static partial class Scenes
{
    static void BuildFruity()
    {
        MainCamera();
        // The reel strip is made with CreateAsset, not Obj, so it is a template handed to
        // FruityControl rather than an object in the scene. Its renderer and sprite are what each
        // clone shows.
        GameObject reel = GameObject.CreateAsset("Reel"); reel.AddComponent<MeshRenderer>(); reel.AddComponent<tk2dSprite>().SetSprite("Reel");
        // Each object here uses its own name as its sprite name, and z defaults to 0.
        GameObject S(string name, float x, float y, float z = 0) => Sprite(name, name, x, y, z);
        FruityControl fc = Obj("FruityControl").With<FruityControl>(f =>
        {
            f.Reel = reel; f.StarBurst = S("StarBurst", 33, 0, 10); f.DailyBonusImage = S("DailyBonusImage", 0, 190);
            f.SkipLevelIcon1 = S("SkipLevelIcon1", -60, -140); f.SkipLevelIcon2 = S("SkipLevelIcon2", 0, -140); f.SkipLevelIcon3 = S("SkipLevelIcon3", 60, -140);
            f.BonusDollarsText = Text("BonusDollarsText", "0", 0, -100); f.TakeASpin = S("TakeASpin", 0, -200);
            f.SpinFruityButton = S("SpinFruityButton", 110, -200); f.SpinFruityButtonDown = S("SpinFruityButtonDown", 110, -200);
        });
        // The up and down sprites both sit at (110, -200), and each gets a FruityButtons pointing
        // back at fc.
        fc.SpinFruityButton.With<FruityButtons>(b => b.controller = fc); fc.SpinFruityButtonDown.With<FruityButtons>(b => b.controller = fc);
    }
}
