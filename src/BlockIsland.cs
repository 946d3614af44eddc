using System.Collections.Generic;
using UnityEngine;

// Static helper that creates a BlockIsland (Floating bunch of blocks). So far it just helps break
// collisions between falling and resting blocks, and move the container.

public class BlockIsland
{
    /// <summary>
    /// The first entry is always the base block, since Base reads index 0.
    /// </summary>
    private List<Block> m_blocks = new List<Block>();

    private BlockIsland(params Block[] blocks)
    {
        foreach (Block block in blocks)
        {
            m_blocks.Add(block);
        }
    }

    private static Vector3 k_verticalOffset = new Vector3(0f, 12f, 0f);

    public static void ProcessCollision(Block baseBlock, Block collidingBlock)
    {
        bool collidingIsFree = collidingBlock.Collidable;

        // We don't want pickups to fall, and we want the Goons that the player is currently
        // colliding with to stay where they are. hence checking if it's at rest from gravity
        bool baseIsPlatform = baseBlock.Collidable && ((baseBlock is Goon && baseBlock.AtRestFromGravity) || baseBlock.IsHorizontalMover || baseBlock.IsVerticalMover);

        if (collidingIsFree && baseIsPlatform)
        {
            // Joins when the base rises, the block falls or rises, or an anti-gravity block meets
            // a descending base; else any islands break.
            if (baseBlock.Velocity.y > 0f || collidingBlock.Velocity.y < 0 || (collidingBlock.AntiGravity && baseBlock.Velocity.y < 0) || (collidingBlock.Velocity.y > 0))
            {
                if (baseBlock.ControlledByIsland)
                {
                    collidingBlock.AddToIsland(baseBlock.Island);
                    // AddToIsland only records the island on the block, so the list must be
                    // updated here too.
                    baseBlock.Island.m_blocks.Add(collidingBlock);
                }
                else
                {
                    BlockIsland islandBody = new BlockIsland(baseBlock, collidingBlock);
                    baseBlock.AddToIsland(islandBody);
                    collidingBlock.AddToIsland(islandBody);
                }


                if (collidingBlock.AntiGravity)
                {
                    // Snaps the rider exactly one cell below or above the base so the group stays
                    // grid aligned.
                    collidingBlock.transform.position = baseBlock.transform.position - k_verticalOffset;
                }
                else
                {
                    collidingBlock.transform.position = baseBlock.transform.position + k_verticalOffset;
                }
            }
            else
            {
                if (baseBlock.ControlledByIsland)
                {
                    baseBlock.Island.Break();
                }

                if (collidingBlock.ControlledByIsland)
                {
                    collidingBlock.Island.Break();
                }
            }
        }
    }

    public Block Base
    {
        get
        {
            return m_blocks[0];
        }
    }

    /// <summary>
    /// Clears every member's island and rest flag so all of them fall again once their delay ends.
    /// </summary>
    public void Break()
    {
        foreach (Block block in m_blocks)
        {
            block.RemoveFromIsland();
            block.AtRestFromGravity = false;
        }
    }

    public void Move(Vector3 velocity)
    {
        bool willCollide = false;

        foreach (Block block in m_blocks)
        {
            if (block.CollisionTest(velocity))
            {
                Block otherBlock = PlayAreaGrid.JustHit.GetComponent<Block>();

                // Hits on blocks of the same island are ignored, so members never block each
                // other.
                if (otherBlock && !m_blocks.Contains(otherBlock))
                {
                    willCollide = true;
                    break;
                }
            }
        }

        bool breakIsland = willCollide;
        Vector3 movement = velocity;

        if (willCollide && Base.ReverseDirectionOnCollide())
        {
            // A vertical base keeps the island whole while reversing; a horizontal one breaks it.
            breakIsland = Base.IsHorizontalMover;
            Base.RequestReverseDirection(); // Request does not reverse it instantly.
            movement = Vector3.zero; // Don't move this frame, instead we'll move the reverse direction on the next frame.
        }

        if (!breakIsland)
        {
            foreach (Block block in m_blocks)
            {
                block.transform.position += movement;
            }
        }
        else
        {
            Break(); // If we hit something, move as a single block
        }
    }

    public void ResolvePositionsToGrid()
    {
        foreach (Block block in m_blocks)
        {
            block.ResolvePositionToGrid();
        }
    }
}
