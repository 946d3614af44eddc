/*
 * Reports whether a level can no longer be finished. Goons are grouped by plain colour, with
 * colour-change goons added where they pair up a group, and the groups feed the lone-goon and
 * stuck checks. Any single check returning true makes the level impossible. Levels that contain a
 * horizontal or vertical mover skip the checks that assume nothing moves.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ImpossibilityTest
{
    /// <summary>
    /// The checks run cheapest first: fallen goons, then any colour left with a single goon, then
    /// the static-layout checks.
    /// </summary>
    public static bool CheckImpossibility(PlayAreaGrid grid)
    {
        if (grid.CheckForFallenGoons()) return true;

        bool hasMovingBlocks = HasLifts(grid);

        List<List<Goon>> countedGoonList = CountGoons(grid);

        if (CheckForLoneGoons(countedGoonList)) return true;

        // levels with moving blocks can never be determined impossible by these
        if (!hasMovingBlocks)
        {
            if (WeakReachabilityTest(countedGoonList)) return true;
            if (AllGoonsStuck(countedGoonList)) return true;
        }

        return false;
    }

    static bool WeakReachabilityTest(List<List<Goon>> countedGoonList)
    {
        return false;
    }

    /// <summary>
    /// An empty colour group is fine, and so is a group of three. Only a group of exactly one makes
    /// the level impossible.
    /// </summary>
    static bool CheckForLoneGoons(List<List<Goon>> countedGoonList)
    {
        foreach (List<Goon> l in countedGoonList)
        {
            if (l.Count == 1)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// This returns true only if every goon is at rest and blocked both left and right by something
    /// other than a goon. One goon that can slide, is not at rest, or touches another goon makes it
    /// return false. With no goons at all it returns true.
    /// </summary>
    static bool AllGoonsStuck(List<List<Goon>> countedGoonList)
    {
        Vector3[] directions = new Vector3[2] { new Vector3(12f, 0f, 0f), new Vector3(-12f, 0f, 0f) };

        //Go through all goons in the level
        foreach (List<Goon> l in countedGoonList)
        {
            foreach (Goon g in l)
            {

                foreach (Vector3 direction in directions)
                {
                    if (g.CollisionTest(direction) == false || !g.AtRestFromGravity)  // AtRestFromGravity checks if there's a goon BELOW the goon in question
                        return false;

                    // JustHit is read right after the CollisionTest above, as
                    // Block.HandleCollision does, to see what blocked this direction.
                    if (PlayAreaGrid.JustHit.GetComponent<Goon>() != null)
                        return false;

                }
            }
        }

        return true;
    }


    #region Lifts

    /// <summary>
    /// This returns on the first mover found, so one lift anywhere disables the static checks.
    /// </summary>
    static bool HasLifts(PlayAreaGrid grid)
    {
        foreach (GameObject obj in grid.ActiveGridBlocks)
        {
            if (obj.GetComponent<Block>().IsMover) return true;
        }

        return false;
    }
    #endregion

    /// <summary>
    /// Movement flags are stripped to reach the slot. For example, BlockNumber 73 is above 70 and
    /// goes to slot 3, and 55 goes to slot 5. Colour-change goons are skipped here and only added
    /// in the second pass.
    /// </summary>
    static List<List<Goon>> CountGoons(PlayAreaGrid grid)
    {
        // Twelve slots indexed by standard id 2-11 (0 and 1 stay empty); higher values are logged
        // and skipped.
        List<List<Goon>> countedGoonList = new List<List<Goon>>
        {
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>(),
            new List<Goon>()
        };


        foreach (GameObject obj in grid.ActiveGridBlocks)
        {
            Goon goon = obj.GetComponent<Goon>();

            if (goon)
            {
                int colour = goon.BlockNumber;
                if (!GoonTypes.IsColourChange(colour)) // Count ColourChange further below, being the versatile block it is
                {
                    // Remove movement flags
                    if (colour > Cube.HorizontalMovementFlag)
                    {
                        colour -= Cube.HorizontalMovementFlag;
                    }
                    else if (colour > Cube.VerticalMovementFlag)
                    {
                        colour -= Cube.VerticalMovementFlag;
                    }
                    else if (colour >= GoonTypes.RED_COLOURCHANGE)
                    {
                        colour -= 30;
                    }
                    else if (colour >= GoonTypes.RED_BOMB)
                    {
                        colour -= 20;
                    }
                    else if (colour >= GoonTypes.RED_ANTIGRAV)
                    {
                        colour -= 10;
                    }

                    if (colour < countedGoonList.Count)
                    {
                        countedGoonList[colour].Add(goon);
                    }
                    else
                    {
                        DebugHelper.TraceError("Controller", "CheckForSolitaryGoons: Unexpected value for \'magic number\' c = " + colour);
                    }
                }
            }
        }

        // This pass runs after all plain goons are counted. For each node colour, a colour-change
        // goon joins a group only when that group's count is odd. A group of 1 becomes 2 and is no
        // longer lone, while a group of 2 is left as it is.
        foreach (GameObject obj in grid.ActiveGridBlocks)
        {
            Goon goon = obj.GetComponent<Goon>();

            if (goon)
            {
                int colour = goon.BlockNumber;
                if (GoonTypes.IsColourChange(colour))
                {

                    for (var i = 0; i < goon.colourChangeProperties.colourChangeNodes.Count; i++)
                    {
                        colour = goon.colourChangeProperties.colourChangeNodes[i].Colour - 30;
                        if (colour >= 0 && colour < countedGoonList.Count)
                        {
                            if (countedGoonList[colour].Count % 2 != 0)
                            {
                                countedGoonList[colour].Add(goon);
                            }
                        }
                        else
                        {
                            DebugHelper.TraceError("Controller", "CheckForSolitaryGoons: Unexpected value for \'magic number\' c = " + colour);
                        }
                    }
                }

            }
        }

        return countedGoonList;
    }
}
