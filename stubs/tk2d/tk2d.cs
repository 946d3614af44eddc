// Stand-in for the 2D Toolkit sprite plug-in (tk2d): sprites known by name, with colour and flip, and
// animated sprites that play named clips (frame count, fps, looping) from an animation library, advanced
// each Update. Nothing is drawn.
using UnityEngine;

public class tk2dSprite : MonoBehaviour
{
    public string spriteName;
    public Color color = Color.white;
    public bool FlipY;
    public void SetSprite(string name) { spriteName = name; }
}

public class tk2dAnimatedSprite : tk2dSprite
{
    public delegate void AnimationCompleteDelegate(tk2dAnimatedSprite sprite, int clipId);
    public AnimationCompleteDelegate animationCompleteDelegate;
    public tk2dSpriteAnimation Library;
    /// <summary>The clip Play() plays: the default one until Play(name) picks another.</summary>
    public int clipId;
    public bool playAutomatically;
    public bool Playing { get; private set; }
    public int CurrentFrame { get; private set; }
    float time;

    public tk2dAnimatedSprite Animator { get { return this; } }
    public tk2dSpriteAnimationClip CurrentClip { get { return Library != null && clipId < Library.clips.Length ? Library.clips[clipId] : null; } }

    void Start() { if (playAutomatically) Play(); }

    public void Play() { Playing = CurrentClip != null; time = 0; CurrentFrame = 0; }
    public void Play(string name)
    {
        int id = Library == null ? -1 : System.Array.FindIndex(Library.clips, c => c.name == name);
        if (id < 0) return;
        clipId = id;
        Play();
    }
    public void SetFrame(int frame) { CurrentFrame = frame; time = CurrentClip == null ? 0 : frame / CurrentClip.fps; }

    void Update()
    {
        var clip = CurrentClip;
        if (!Playing || clip == null) return;
        time += Time.deltaTime;
        CurrentFrame = (int)(time * clip.fps);
        if (CurrentFrame < clip.frameCount) return;
        if (clip.looping) { CurrentFrame %= clip.frameCount; return; }
        CurrentFrame = clip.frameCount - 1;
        Playing = false;
        animationCompleteDelegate?.Invoke(this, clipId);
    }
}

public class tk2dSpriteAnimation : MonoBehaviour { public tk2dSpriteAnimationClip[] clips; }

public class tk2dSpriteAnimationClip
{
    public string name;
    public int frameCount;
    public float fps;
    public bool looping;
    public tk2dSpriteAnimationClip(string name, int frameCount, float fps, bool looping)
    { this.name = name; this.frameCount = frameCount; this.fps = fps; this.looping = looping; }
}

public class tk2dSpriteCollectionData : MonoBehaviour { }
