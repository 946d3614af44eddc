// Stand-in for the iTween animation plug-in: Hash, a camera fade (an object whose "amount" is the fade's
// opacity) and MoveTo, run as HOTween stand-in tweens over "time" after "delay", then "oncomplete" is sent.
using System;
using System.Collections;
using Holoville.HOTween;
using UnityEngine;

public class iTween
{
    /// <summary>The full-screen fade: how opaque it is (0 clear, 1 covered).</summary>
    public class CameraFade : MonoBehaviour { public float amount; }
    static CameraFade fade;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static Texture2D CameraTexture(Color color)
    {
        var t = new Texture2D(1, 1);
        t.SetPixel(0, 0, color);
        return t;
    }

    public static GameObject CameraFadeAdd(Texture2D texture)
    {
        if (!fade) fade = new GameObject("iTween Camera Fade").AddComponent<CameraFade>();
        return fade.gameObject;
    }

    public static void CameraFadeTo(Hashtable args) { if (fade) Run(fade, "amount", Convert.ToSingle(args["amount"]), args); }

    public static void CameraFadeFrom(Hashtable args)
    {
        if (!fade) return;
        float back = fade.amount;
        fade.amount = Convert.ToSingle(args["amount"]);
        Run(fade, "amount", back, args);
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3 to = args.ContainsKey("position") ? (Vector3)args["position"] : target.transform.position;
        if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
        Run(target.transform, "position", to, args);
    }

    static void Run(Component target, string property, object to, Hashtable args)
    {
        var parms = new TweenParms().Prop(property, to).Delay(Convert.ToSingle(args["delay"]));
        if (args["oncomplete"] is string method)
        {
            GameObject receiver = args["oncompletetarget"] as GameObject ?? target.gameObject;
            parms.OnComplete(() => receiver.SendMessage(method, args["oncompleteparams"]));
        }
        HOTween.To(target, Convert.ToSingle(args["time"]), parms);
    }
}
