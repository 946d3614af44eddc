// The Challenge scene: ChallengeControl with its sign-in fields (its own OnGUI), the friend and challenge button
// templates it clones, the friend view with StartChallenge/CancelChallenge, and FBLoginButton; FBButtons on each.
using UnityEngine;

public static partial class Scenes
{
    static void BuildChallenge()
    {
        MainCamera();
        var control = Obj("ChallengeControl").With<ChallengeControl>();
        GameObject Button(GameObject go) { go.With<FBButtons>(b => b.controller = control); return go; }
        GameObject Template(string name, params string[] texts)
        {
            GameObject go = Button(GameObject.CreateAsset(name));
            go.AddComponent<MeshRenderer>();
            foreach (string t in texts) { var c = GameObject.CreateAsset(t); c.transform.parent = go.transform; c.AddComponent<TextMesh>(); }
            return go;
        }
        control.FBHolder = Template("FBHolder", "Name");
        control.FBChallengeHolder = Template("FBChallengeHolder", "Name", "Versus", "Times");
        control.FBLoginButton = Button(Sprite("FBLoginButton", "FBLoginButton", 0, -100));
        GameObject view = control.FBPlayerView = Sprite("FBPlayerView", "FBPlayerView", 0, 0, -10);
        Text("Won", "", -40, 20, 0, view); Text("Name", "", 0, 40, 0, view); Text("Lost", "", 40, 20, 0, view);
        Button(Sprite("StartChallenge", "StartChallenge", -40, -40, 0, view)); Button(Sprite("CancelChallenge", "CancelChallenge", 40, -40, 0, view));
    }
}
