// The host's part of Unity: builds each scene's objects (what the editor's scene files and inspector would
// hold) and the prefabs the code loads, and carries out typed commands. Scene builders are the methods named
// Build<Scene>; prefab makers are the methods named Prefabs<Part>, all run once at the start. Tests call this too.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
    const BindingFlags Statics = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;

    /// <summary>Sets up the player, makes the prefabs and opens the first scene.</summary>
    public static void Start(string scene)
    {
        Engine.Reset();
        typeof(SoundManager).GetField("_instance", Statics).SetValue(null, null);  // a fresh player: no sound manager yet,
        TransitionHelper.Unlock();                                                 // no fade under way
        typeof(MobFox).GetField("k_clientID", Statics).SetValue(null, "");          // no ad client id read yet
        Screen.width = 320; Screen.height = 480;
        Engine.SceneBuilder = Build;
        foreach (var m in typeof(Scenes).GetMethods(Statics).Where(m => m.Name.StartsWith("Prefabs") && m.GetParameters().Length == 0))
            m.Invoke(null, null);
        Engine.LoadScene(scene);
        Engine.Step();
    }

    static void Build(string scene)
    {
        MethodInfo builder = typeof(Scenes).GetMethod("Build" + scene, Statics);
        if (builder == null) Debug.LogWarning("No scene named " + scene);
        else builder.Invoke(null, null);
    }

    /// <summary>Carries out one typed command and returns what it prints.</summary>
    public static string Command(string verb, string arg)
    {
        switch (verb)
        {
            case "scene": Application.LoadLevel(arg); Engine.Step(); Engine.Step(); return "";
            case "click": return Click(arg);
            case "key":
                Input.keysDown.Add(arg); Engine.Step();
                Input.keysUp.Add(arg); Engine.Step();
                return "";
            case "drag": return Drag(arg);
            case "gui": GUI.PendingButton = arg; Engine.Step(); return "";
            case "field":
                string[] p = arg.Split(' ', 2);
                GUI.PendingFields[int.Parse(p[0])] = p.Length > 1 ? p[1] : "";
                Engine.Step();
                return "";
            case "wait": Wait(int.Parse(arg)); return "";
            case "show": return Show();
            case "prefs": return string.Concat(PlayerPrefs.All.Select(kv => kv.Key + " = " + kv.Value + "\n"));
            default: return "unknown command: " + verb + "\n";
        }
    }

    /// <summary>Runs frames; waits on pending web requests in real time so their answers arrive.</summary>
    public static void Wait(int frames)
    {
        for (int i = 0; i < frames; i++)
        {
            while (Engine.WaitingOnWeb) System.Threading.Thread.Sleep(5);
            Engine.Step();
        }
    }

    static string Click(string name)
    {
        GameObject go = GameObject.Find(name);
        if (go == null) return "no active object named " + name + "\n";
        foreach (string message in new[] { "OnMouseDown", "OnMouseUp", "OnClick" })
            foreach (var c in go.GetComponents<MonoBehaviour>()) if (c.enabled) Engine.Send(c, message, null);
        Engine.Step();
        return "";
    }

    static string Drag(string arg)
    {
        float[] x = arg.Split(' ').Select(float.Parse).ToArray();
        const int steps = 6;
        Input.mousePosition = new Vector3(x[0], Screen.height / 2f, 0);
        Input.mouseDown = true;
        Engine.Step();
        for (int i = 1; i <= steps; i++)
        {
            Input.mousePosition = new Vector3(x[0] + (x[1] - x[0]) * i / steps, Screen.height / 2f, 0);
            Engine.Step();
        }
        Input.mouseUp = true;
        Engine.Step();
        return "";
    }

    /// <summary>Each active object: name, position, sprite or clip, text, renderer state; then the last IMGUI pass.</summary>
    public static string Show()
    {
        var sb = new StringBuilder("scene " + Application.loadedLevelName + "\n");
        foreach (GameObject go in Engine.SceneObjects.Where(o => o.activeInHierarchy).ToList())
        {
            sb.Append("  ").Append(go.name).Append(' ').Append(go.transform.position);
            var anim = go.GetComponent<tk2dAnimatedSprite>();
            var sprite = go.GetComponent<tk2dSprite>();
            if (anim != null && anim.CurrentClip != null) sb.Append(" clip=").Append(anim.CurrentClip.name);
            else if (sprite != null) sb.Append(" sprite=").Append(sprite.spriteName);
            if (sprite != null && sprite.color.a < 1) sb.Append(" alpha=").Append(sprite.color.a);
            var text = go.GetComponent<TextMesh>();
            if (text != null) sb.Append(" text=\"").Append(text.text).Append('"');
            if (go.renderer != null && !go.renderer.enabled) sb.Append(" (hidden)");
            sb.Append('\n');
        }
        foreach (var control in GUI.LastPass) sb.Append("  gui ").Append(control).Append('\n');
        return sb.ToString();
    }

    // Builders' helpers: one compact line an object.

    /// <summary>A scene object, optionally under a parent (position then local to it).</summary>
    public static GameObject Obj(string name, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A prefab asset registered for Resources.Load at the given path.</summary>
    public static GameObject Prefab(string path, params Type[] components)
    {
        GameObject go = GameObject.CreateAsset(path.Substring(path.LastIndexOf('/') + 1));
        foreach (Type t in components) go.AddComponent(t);
        Resources.Register(path, go);
        return go;
    }

    /// <summary>Adds a component and returns it, for chaining field settings.</summary>
    public static T With<T>(this GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.GetComponent<T>() ?? go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    /// <summary>An object with a renderer and a tk2d sprite showing a blank placeholder of that name.</summary>
    public static GameObject Sprite(string name, string sprite, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, z, parent);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<tk2dSprite>().SetSprite(sprite);
        return go;
    }

    /// <summary>An object with a renderer and a TextMesh.</summary>
    public static GameObject Text(string name, string text, float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject go = Obj(name, x, y, z, parent);
        go.AddComponent<MeshRenderer>();
        go.AddComponent<TextMesh>().text = text;
        return go;
    }

    /// <summary>Gives an object a renderer and an animated sprite playing from its own library of these clips.</summary>
    public static GameObject Clips(GameObject go, params tk2dSpriteAnimationClip[] clips)
    {
        go.With<MeshRenderer>();
        go.With<tk2dAnimatedSprite>().Library = go.With<tk2dSpriteAnimation>(l => l.clips = clips);
        return go;
    }

    /// <summary>The main camera, orthographic, as every scene has.</summary>
    public static Camera MainCamera(float size = 240)
    {
        GameObject go = Obj("Main Camera", 0, 0, -500);
        go.tag = "MainCamera";
        go.AddComponent<AudioListener>();
        Camera cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }
}
