/*
 * A gravity-affected, matchable Block. Block.PhysicsUpdate moves it and passes each step's
 * displacement through OnAnimation to a GoonAnimator, which calls back into the drop, land and
 * slide methods here. Setting BlockNumber swaps the explosion tint and the animation library. A
 * colour-change goon reassigns BlockNumber from its timer in Update and then asks the controller
 * to check joins. Mouse input and Update handle selection and the highlight.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(tk2dAnimatedSprite))]
public class Goon : Block
{
    /// <summary>
    /// The blink delay is counted in Update calls while Static plays. Random.Range excludes its int
    /// maximum, so the delay falls between 90 and 719.
    /// </summary>
    private const int k_minBlinkTime = 90; // In frames
    private const int k_maxBlinkTime = 720; // In frams

    public Controller Controller;

    public int ActiveBlockIndex;
    public int PauseCount = 0;

    public Color ExplosionTint = Color.white;

    public ColourChangeProperties colourChangeProperties;

    List<GameObject> hitExemptedBlocks = new List<GameObject>();

    GameObject animLibGO;

    GameObject _colourChangeTimer;

    tk2dAnimatedSprite _colourChangeTimerAnimation;

    public string SatOnBlockName = string.Empty;
    tk2dAnimatedSprite m_sprite;
    GoonAnimator m_goonAnimator;

    private int m_idleTime = 0;
    private int m_timeBeforeBlink = Random.Range(k_minBlinkTime, k_maxBlinkTime);
    private Vector3 m_oldFrameDiff = Vector3.zero;

    /// <summary>
    /// This is assigned by GoonFactory for colour-change goons. Update reads the cached animation
    /// only for those goons, so it must be set before their first Update.
    /// </summary>
    public GameObject colourChangeTimer
    {
        set
        {
            _colourChangeTimer = value;
            _colourChangeTimerAnimation = _colourChangeTimer.GetComponent<tk2dAnimatedSprite>();
        }
    }

    public override int BlockNumber
    {
        get
        {
            return _BlockNumber;
        }

        set
        {
            _BlockNumber = value;
            ExplosionTint = GoonTypes.GetExplosionTint(value);

            // Destroys the previous animation library before loading the one for the new colour's
            // standard form (the sprite is always the standard one; decorations mark the form).
            DestroyImmediate(animLibGO, true);

            // The library always comes from the base goon type, so a bomb and a plain goon of the
            // same colour share animations.
            animLibGO = Instantiate(Resources.Load("SpriteAnimations/" + GoonTypes.GetAnimLibName(GoonTypes.GetBaseGoonType(_BlockNumber)))) as GameObject;

            tk2dSpriteAnimation animLib = animLibGO.GetComponent<tk2dSpriteAnimation>();

            // m_sprite is set in Awake, so BlockNumber can only be assigned after Awake has run.
            m_sprite.Animator.Library = animLib;
        }
    }

	/// <summary>
	/// Unity calls the most derived Awake, which hides Block's. base.Awake must therefore run
	/// explicitly to find the controller and record the start position.
	/// </summary>
	void Awake () 
	{
        base.Awake();

        m_sprite = GetComponent<tk2dAnimatedSprite>();

        m_sprite.animationCompleteDelegate = OnAnimationComplete;

        m_goonAnimator = new GoonAnimator(this);
	}

    /// <summary>
    /// Any finished clip except Static and StartDrop returns to Static. StartDrop is left alone so
    /// it stays until OnLand plays FinishDrop.
    /// </summary>
    public void OnAnimationComplete(tk2dAnimatedSprite sprite, int clipId)
    {
        if (sprite.CurrentClip != null && sprite.CurrentClip.name != "Static" && sprite.CurrentClip.name != "StartDrop")
        {
            sprite.Play("Static");
        }
    }

    protected override void OnAnimation()
    {
        m_goonAnimator.Animate(m_frameDiff);
    }

    void Start()
    {
        Selected = false;
    }

    /// <summary>
    /// Block's default is false and Cube does not override it, so among these types only goons
    /// receive gravity in PhysicsUpdate.
    /// </summary>
    protected override bool FeelsGravity()
    {
        return true;
    }

	void Update () 
	{
        HandleIdleAnim();
        HandleHighlight();

        colourChangeProperties.Update(Time.deltaTime);     

        if (GoonTypes.IsColourChange(BlockNumber))
        {
            _colourChangeTimerAnimation.SetFrame(colourChangeProperties.currentFrame);
            // The timer's colour now differs from the goon's, so the sprite and BlockNumber switch
            // to it. The new colour may match neighbours, so joins are checked again straight
            // away.
            if (BlockNumber != colourChangeProperties.CurrentColour)
            {
                Debug.Log("Registered colour change in Goon Update, new colour is: " + colourChangeProperties.CurrentColour);
                m_sprite.SetSprite(GoonTypes.GetSpriteName(GoonTypes.GetBaseGoonType(colourChangeProperties.CurrentColour)));
                BlockNumber = colourChangeProperties.CurrentColour;
                this.Controller.TellJoin(this.Controller.PlayAreaGrid.GetJoinedBlocks(this));
            }
        }

		DebugHelper.DrawBounds(this, Bounds, Color.green);
	}

    void OnMouseDown()
    {
        this.Controller.PlayAreaGrid.DeselectBlocks();
        this.Controller.PlayAreaGrid.SelectedGridBlock = this.gameObject;
        Selected = true;
    }

    void OnGUI()
    {
        DebugHelper.AttachedDebugMessage(this, DebugStateString());
    }

    /// <summary>
    /// The island is broken first so its other blocks fall free. A non-collidable block is then no
    /// longer moved by Block.ResolveMovement.
    /// </summary>
    public void RemoveCollision()
    {
        if (ControlledByIsland)
        {
            m_island.Break();
        }

        m_collidable = false;
    }

    public void DeselectMe()
    {
        m_sprite.color = new Color(m_sprite.color.r, m_sprite.color.g, m_sprite.color.b, 1f);
        Selected = false;
    }

    public void PlayStaticAnim()
    {
        m_sprite.Play("Static");
    }

    /// <summary>
    /// The guard stops StartDrop from restarting on every step of a fall.
    /// </summary>
    public void OnDrop()
    {
        if (m_sprite.CurrentClip == null || m_sprite.CurrentClip.name != "StartDrop")
        {
            m_sprite.Play("StartDrop");
        }
    }

    public void OnLand()
    {
        m_sprite.Play("FinishDrop");
    }

    public void OnLeft()
    {
    }

    public void OnRight()
    {
    }

    public void OnStopLeft()
    {
        m_sprite.Play("FinishSlideLeft");
    }

    public void OnStopRight()
    {
        m_sprite.Play("FinishSlideRight");
    }

    /// <summary>
    /// Playing Idle is not Static, so the next Update resets the counter. When Idle finishes,
    /// OnAnimationComplete returns the goon to Static and counting starts again.
    /// </summary>
    void HandleIdleAnim()
    {
        if (m_sprite.CurrentClip != null && m_sprite.CurrentClip.name == "Static")
        {
            m_idleTime++;

            if (m_idleTime > m_timeBeforeBlink)
            {
                m_sprite.Play("Idle");
                m_timeBeforeBlink = Random.Range(k_minBlinkTime, k_maxBlinkTime);
            }
        }
        else
        {
            m_idleTime = 0;
        }
    }

    void HandleHighlight()
    {
        if (Controller.State.IsPlaying && Selected)
        {          
            this.Controller.PlayAreaGrid.Highlight.transform.position = new Vector3(this.gameObject.transform.position.x - 0.4f, this.gameObject.transform.position.y, this.gameObject.transform.position.z + 0.5f);
        }
    }

    /// <summary>
    /// Block.HandleCollision calls this after a non-reversing goon settles against a block, so
    /// joins are checked on landing.
    /// </summary>
    protected override void OnCollision(Block collider)
    {
        this.Controller.TellJoin(this.Controller.PlayAreaGrid.GetJoinedBlocks(this));
    }

}
