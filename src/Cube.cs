using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Grid wall and lift block; codes at or above 50 make it a mover.
/// </summary>
public class Cube : Block
{
    // Movement Codes
    public const int HorizontalMovementFlag = 70;
    public const int VerticalMovementFlag = 50;

    // Cube Properties
    public Controller controller;

    public int MovingDirection;     //vertical : 0 = up, 1 = down ?, horizontal : 0 = left, 1 = right
    public int ActiveBlockIndex;    //vertical : 50 - 55, horizontal : 70 - 75  

    public List<GameObject> GoonsSatOnMe;   // for collision detection and cube-related Goon tracking

    private BackgroundCube _backgroundCube;
    public GameObject JustHit;
    public tk2dSprite sprite;

    int m_staticFrameCount = 0;

	void Awake () 
	{
        base.Awake();
        sprite = GetComponent<tk2dSprite>();
    }

    private void Start()
    {
        Selected = false;
        // Movers start unrested so they move at once; plain cubes rest from the start.
        AtRestFromGravity = !(IsHorizontalMover || IsVerticalMover);
    }
	
	void Update () 
	{
        DebugHelper.DrawBounds(this, Bounds);
	}

    // When a one way mover is hit by a cube, HandleCollision will stop it - this is a backup method
    public void EnsureHorizontalMovement()
    {
        if (m_pauseTimer > 0)
        {
            return;
        }

        if (IsHorizontalMover && Mathf.Abs(m_frameDiff.x) < 0.01f)
        {
            m_staticFrameCount++;

            // After three steps without horizontal movement the mover turns round by itself.
            if (m_staticFrameCount > 2)
            {
                ReverseDirection();
                m_staticFrameCount = 0;
            }
        }
        else
        {
            m_staticFrameCount = 0;
        }
    }

    public override bool ReverseDirectionOnCollide()
    {
        return true;
    }

    public void Setup(int gridX, int gridY, bool[] neighbourWalls)
    {
        // Adds BackgroundCube and then reads it back to configure it with grid position and wall
        // neighbours.
        this.gameObject.AddComponent<BackgroundCube>();
        _backgroundCube = this.gameObject.GetComponent<BackgroundCube>();
        _backgroundCube.Setup(gridX, gridY, neighbourWalls);
    }
}
