/*
 * Steps every active block once per fixed tick. Blocks are sorted bottom-up, and all of them get
 * PreUpdate before any gets PhysicsUpdate. Resting goons then re-check their support one cell
 * below them, or above for anti-gravity goons. The result decides whether their island breaks or
 * they snap to the grid.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BlockPhysics
{
    /// <summary>
    /// Orders blocks by world y ascending, so the lowest block sorts first.
    /// </summary>
    private class BlockComparer : IComparer<Block>
    {
        public int Compare(Block left, Block right)
        {
            float diff = left.transform.position.y - right.transform.position.y;
            if (diff == 0.0f)
                return 0;

            if (diff > 0.0f)
                return 1;

            return -1;
        }
    }

    /// <summary>
    /// Shrinks the probe in the nudged PlayAreaGrid.CollisionTest: 12 * 0.35 gives a box 4.2 units
    /// per side.
    /// </summary>
    public const float NudgeSmallerMultiplier = 0.35f;

    public static void FixedUpdate(PlayAreaGrid grid)
    {
        // We need all the blocks..
        var orderedBlocks = new List<Block>();
        foreach (var go in grid.ActiveGridBlocks)
            orderedBlocks.Add(go.GetComponent<Block>());

        // Lowest blocks first
        orderedBlocks.Sort(new BlockComparer());

        foreach (var block in orderedBlocks)
            block.PreUpdate();

        foreach (var block in orderedBlocks)
            block.PhysicsUpdate();

        foreach (var block in orderedBlocks)
        {
            if (block is Goon && block.AtRestFromGravity)
            {
                var testBounds = block.Bounds;
                // The probe is the goon's bounds halved in size and moved one 12-unit cell toward
                // its gravity, which is the same pitch the grid uses to place blocks; a hit there
                // keeps the goon at rest.
                if (block.AntiGravity)
                    testBounds = new Bounds(
                        testBounds.center + new Vector3(0.0f, 12.0f, 0.0f), testBounds.size * 0.5f);
                else
                    testBounds = new Bounds(
                        testBounds.center - new Vector3(0.0f, 12.0f, 0.0f), testBounds.size * 0.5f);

                block.AtRestFromGravity = grid.CollisionTest(testBounds);

                // Break the island
                if (block.AtRestFromGravity == false && block.ControlledByIsland)
                    block.Island.Break();

                // Pop the movement off
                if (block.ControlledByIsland == false && block.AtRestFromGravity)
                    block.ResolvePositionToGrid();
            }

            if (block is Cube)
                (block as Cube).EnsureHorizontalMovement();
        }
    }
}
