using UnityEngine;

/// <summary>
/// Base for grid blocks: moves itself, rides islands, and falls only when a subclass opts into
/// gravity via FeelsGravity.
/// </summary>
public class Block : MonoBehaviour
{
    protected int _BlockNumber;

    private const float k_minFallingSpeed = 5f;
    private const int k_moverPauseInFrames = 10;

    protected Controller m_controller;
    
    protected BlockIsland m_island;
    protected Vector3 m_velocity = Vector3.zero;
    protected Vector3 m_frameDiff = Vector3.zero;
    protected Vector3 m_oldPosition = Vector3.zero;
    
    public bool AntiGravity = false;
    
    public bool Selected = false;
    public bool AtRestFromGravity = false;

    protected bool m_collidable = true;

    protected int m_pauseTimer = 0;
    private bool m_first = true;

    /// <summary>
    /// Counts down once per PreUpdate; gravity stays off while it is above zero.
    /// </summary>
    private int m_islandBrokenFrameCount = 0;

    public bool Collidable { get { return m_collidable; } }
    public bool ControlledByIsland { get { return m_island != null; } }
    public BlockIsland Island { get { return m_island; } }

    public Vector3 Velocity { get { return m_velocity; } }

    public Vector3 FrameDiff { get { return m_frameDiff; } }
    
    public Bounds Bounds
    {
        // Cells are 12 units square, so the bounds are one cell centred on the block.
        get { return new Bounds(gameObject.transform.position, Vector3.one * 12f); }
    }

    public bool IsHorizontalMover
    {
        // Codes at or above 70 are horizontal movers, so this test must come before the vertical
        // one (50) for codes in both ranges.
        get { return BlockNumber >= Cube.HorizontalMovementFlag; }
    }

    public bool IsVerticalMover
    {
        get { return BlockNumber >= Cube.VerticalMovementFlag && !IsHorizontalMover; }
    }

    public bool IsMover
    {
        get { return IsVerticalMover || IsHorizontalMover; }
    }

    /// <summary>
    /// Strips any movement flag and makes the result zero-based, e.g. code 73 gives 2 and code 4
    /// gives 3.
    /// </summary>
    public int GoonIndex
    {
        get
        {
            if (IsHorizontalMover)
            {
                return (BlockNumber - Cube.HorizontalMovementFlag) - 1;
            }
            else if (IsVerticalMover)
            {
                return (BlockNumber - Cube.VerticalMovementFlag) - 1;
            }
            else
            {
                return BlockNumber - 1;
            }
        }
    }

    public virtual int BlockNumber
    {
        get
        {
            return _BlockNumber;
        }

        set
        {
            _BlockNumber = value;
        }
    }

    protected string DebugStateString()
    {
        string s = "S: ";

        if (AtRestFromGravity)
        {
            s += "rest ";
        }

        if (ControlledByIsland)
        {
            s += "island ";
        }

        if (!Collidable)
        {
            s += "noclip ";
        }

        // Only true when none of the tokens above were appended.
        if (s == "S: ") // No other tokens added. State is default.
        {
            s += "default";
        }

        return s;
    }

	public void Awake()
	{
        GameObject controllerGO = GameObject.Find("Controller");
        DebugHelper.NullCheckRequiredObject(controllerGO, "Controller");

        m_controller = controllerGO.GetComponent<Controller>();
        DebugHelper.NullCheckRequiredObject(m_controller, "Controller");

        m_oldPosition = gameObject.transform.position;
	}

    public void PreUpdate() // Called by controller
    {
        m_islandBrokenFrameCount--; // Broken islands must wait before falling again so the player doesn't lose blocks as new matches are made.
    }

    // Linearly interpolate movement frames
    public void PhysicsUpdate() // Called by controller
    {
        // Captured before any movement so FrameDiff is the full displacement this step.
        m_oldPosition = gameObject.transform.position;

        HandleAutoMovement();

        // Treats tiny residual velocities as stationary.
        bool moving = m_velocity.sqrMagnitude > 0.01f;

        // Island members never move themselves; only the base drives the whole island.
        if (ControlledByIsland)
        {
            ResolveIslandMovement(moving);
            UpdateFrameDiff();
            return;
        }

        // Movers keep their fixed speed; only free falling blocks get a minimum fall speed.
        if (moving && !IsMover)
        {
            if (AntiGravity)
            {
                if (m_velocity.y > 0 && m_velocity.y < k_minFallingSpeed)
                {
                    m_velocity.y = k_minFallingSpeed; // Fall faster once we hit a platform so we don't look like Santa flying :)
                }
            }
            else
            {
                if (m_velocity.y < 0 && m_velocity.y > -k_minFallingSpeed)
                {
                    m_velocity.y = -k_minFallingSpeed; // Fall faster once we hit a platform so we don't look like Santa flying :)
                }
            }
        }

        if (moving || IsMover)
        {
            ResolveMovement();
        }

        bool needsToApplyGravity = (!AtRestFromGravity
                                    && FeelsGravity()
                                    && m_islandBrokenFrameCount <= 0);

        if (needsToApplyGravity) // Falling affects all cubes.
        {
            if (AntiGravity)
            {
                // Scales by fixedDeltaTime / 0.02 so the per-step gain matches a 50 Hz step, e.g.
                // a 0.01 step adds half as much.
                m_velocity -= Time.fixedDeltaTime / 0.02f * Physics.gravity * 0.033333335f * .1f;
            }
            else
            {
                m_velocity += Time.fixedDeltaTime / 0.02f * Physics.gravity * 0.033333335f * .1f;
            }
        }

        UpdateFrameDiff();
    }

    public void AddToIsland(BlockIsland island)
    {
        if (m_island != null)
        {
            DebugHelper.TraceWarning("Adding block to physics island when it already belongs to one!");
        }

        // Island members are held by the island, so they must not take gravity themselves.
        AtRestFromGravity = true;
        m_island = island;
    }

    public void RemoveFromIsland()
    {
        m_island = null;
        // Two PreUpdates must pass before gravity resumes.
        m_islandBrokenFrameCount = 2; // So the blocks don't immedietally fall apart after the match has been made.
    }

    public bool CollisionTest()
    {
        return CollisionTest(m_velocity);
    }

    public bool CollisionTest(Vector3 velocity)
    {
        return m_controller.PlayAreaGrid.CollisionTest(gameObject, velocity);
    }

    public void RequestReverseDirection()
    {
        ReverseDirection();
        // The mover stands still for this many frames after turning round.
        m_pauseTimer = k_moverPauseInFrames;
    }

    public void ReverseDirection()
    {
        m_velocity = -m_velocity;
    }

    public void ResolvePositionToGrid()
    {
        Vector3 gridPosition = gameObject.transform.position;

        // Snaps to the nearest 12-unit cell, with the grid origin at x = PlayAreaGrid.nStartX and
        // y = PlayAreaGrid.nStartY.
        gridPosition.x = Mathf.Round((gridPosition.x - PlayAreaGrid.nStartX) * (1f / 12f));
        gridPosition.y = Mathf.Round((gridPosition.y - PlayAreaGrid.nStartY) * (1f / 12f));
        gridPosition.z = Mathf.Round((gridPosition.z * (1f / 12f)));

        // Convert back to grid coords and then to space coords
        gameObject.transform.position = (gridPosition * 12f) + new Vector3(PlayAreaGrid.nStartX, PlayAreaGrid.nStartY, 0f);
    }

    private void UpdateFrameDiff()
    {
        m_frameDiff = gameObject.transform.position - m_oldPosition;
        OnAnimation();
        // Decremented every step even when it is already at or below zero.
        m_pauseTimer--;
    }

    private void ResolveIslandMovement(bool moving)
    {
        // Non-base members do nothing here; their motion comes from Island.Move.
        if (Island.Base == this) // If moving, it must be the base that is moving.
        {
            if (this is Goon)
            {
                // Goons can't lift an island, so we have to break it, sorry house!
                if (Mathf.Abs(m_velocity.x) > 0.01f)
                {
                    Island.Break();
                }
            }
            else if (m_pauseTimer <= 0) // We don't want platforms pausing when in an island.
            {
                Island.Move(m_velocity);
            }
        }
    }

    private void ResolveMovement()
    {
        if (CollisionTest())
        {
            HandleCollision();
        }
        else if (Collidable && m_pauseTimer <= 0)
        {
            gameObject.transform.position += m_velocity;
        }

        // Horizontal velocity from a push lasts one step for anything but a horizontal mover.
        if (!IsHorizontalMover)
        {
            m_velocity.x = 0;
        }
    }

    private void HandleAutoMovement()
    {
        if (IsHorizontalMover || IsVerticalMover)
        {
            if (m_velocity == Vector3.zero)
            {
                // Only sets velocity when stopped, so a reversed direction is kept; speed is half
                // a unit per 0.02 s step.
                m_velocity = (Time.fixedDeltaTime / 0.02f) * (IsHorizontalMover ? Vector3.right * .5f : Vector3.up * .5f);
            }
        }
    }

    private void HandleCollision()
    {
        if (ReverseDirectionOnCollide())
        {
            // While the island-break delay runs, a collision does not flip direction.
            if (m_islandBrokenFrameCount <= 0) // If it's moving, we can be damn sure it's on its own now.
            {
                RequestReverseDirection();
            }
        }
        // Another bit of an ugly fix. This was the easiest temporary solution to let the goon that got dragged become
        // part of the island.
        else if (Mathf.Abs(m_velocity.x) < 0.01f && this is Goon)
        {
            // Relies on PlayAreaGrid.JustHit being set by the CollisionTest call that led here.
            GameObject justHit = PlayAreaGrid.JustHit;
            Block baseBlock = justHit != null ? justHit.GetComponent<Block>() : null;
            DebugHelper.NullCheckRequiredObject(baseBlock, "baseBlock");

            BlockIsland.ProcessCollision(baseBlock, this);

            AtRestFromGravity = true;

            // AddToIsland sets the island, so a null island means the goon stayed on its own.
            if (!ControlledByIsland) // It hasn't joined an existing island, so it must be the base of a new island! :)
            {
                m_velocity.y = 0f;
                ResolvePositionToGrid();

            }

            if ((m_frameDiff.y < 0f) || m_first == true)
            {
                m_first = false;
            }

            OnCollision(baseBlock);
        }
    }

    public void MoveMe(float distance)
    {
        // Only blocks that are resting or riding an island can be pushed; falling blocks ignore
        // it.
        if (AtRestFromGravity || ControlledByIsland)
        {
            m_velocity.x = distance;
            m_velocity.y = 0;

            if (AtRestFromGravity)
            {
                AtRestFromGravity = false;
            }

            if (ControlledByIsland)
            {
                if (m_island.Base.IsHorizontalMover)
                {
                    // A push in the base's direction also gets 12 times the base's per-step speed.
                    if (Mathf.Sign(m_velocity.x) == Mathf.Sign(m_island.Base.Velocity.x)) // Only give a moving goon the boost if it is moving in the same direction as the base.
                    {
                        m_velocity.x += (12f * m_island.Base.Velocity.x);
                    }
                }

                // Pushing a block out of an island releases every member, not only this one.
                m_island.Break();
            }
        }
    }

    public virtual bool ReverseDirectionOnCollide()
    {
        return false;
    }

    protected virtual bool FeelsGravity()
    {
        return false;
    }

    protected virtual void OnCollision(Block collider)
    {
    }

    protected virtual void OnAnimation()
    {

    }
}
