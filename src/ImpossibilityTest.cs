using System;
using System.Collections.Generic;
using UnityEngine;

public class ImpossibilityTest
{
    public static bool CheckImpossibility(PlayAreaGrid grid)
    {
        // Any fallen goon makes the level unsolvable at once.
        if (grid.CheckForFallenGoons()) return true;

        bool hasMovingBlocks = HasLifts(grid);

        List<List<Goon>> countedGoonList = CountGoons(grid);

        // A colour with exactly one goon can never be matched.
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

    static bool AllGoonsStuck(List<List<Goon>> countedGoonList)
    {
        // One cell to each side; the level counts as stuck only if every goon is blocked both ways
        // by non-goons and rests.
        Vector3[] directions = new Vector3[2] { new Vector3(12f, 0f, 0f), new Vector3(-12f, 0f, 0f) };

        //Go through all goons in the level
        foreach (List<Goon> l in countedGoonList)
        {
            foreach (Goon g in l)
            {

                foreach (Vector3 direction in directions)
                {
                    // Any goon free to slide, or not resting, means a move is still possible.
                    if (g.CollisionTest(direction) == false || !g.AtRestFromGravity)  // AtRestFromGravity checks if there's a goon BELOW the goon in question
                        return false;

                    if (PlayAreaGrid.JustHit.GetComponent<Goon>() != null)
                        return false;

                }
            }
        }

        return true;
    }


    #region Lifts

    static bool HasLifts(PlayAreaGrid grid)
    {
        foreach (GameObject obj in grid.ActiveGridBlocks)
        {
            if (obj.GetComponent<Block>().IsMover) return true;
        }

        return false;
    }
    #endregion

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
            Goon cube = obj.GetComponent<Goon>();

            if (cube)
            {
                int num = cube.BlockNumber;
                // Colour-change goons are counted in the second pass, after fixed colours.
                if (!GoonTypes.IsColourChange(num)) // Count ColourChange further below, being the versatile block it is
                {
                    // Remove movement flags
                    if (num > Cube.HorizontalMovementFlag)
                    {
                        num -= Cube.HorizontalMovementFlag;
                    }
                    else if (num > Cube.VerticalMovementFlag)
                    {
                        num -= Cube.VerticalMovementFlag;
                    }
                    else if (num >= GoonTypes.RED_COLOURCHANGE)
                    {
                        num -= 30;
                    }
                    else if (num >= GoonTypes.RED_BOMB)
                    {
                        num -= 20;
                    }
                    else if (num >= GoonTypes.RED_ANTIGRAV)
                    {
                        num -= 10;
                    }

                    if (num < countedGoonList.Count)
                    {
                        countedGoonList[num].Add(cube);
                    }
                    else
                    {
                        DebugHelper.TraceError("Controller", "CheckForSolitaryGoons: Unexpected value for \'magic number\' c = " + num);
                    }
                }
            }
        }

        foreach (GameObject obj in grid.ActiveGridBlocks)
        {
            Goon cube = obj.GetComponent<Goon>();

            if (cube)
            {
                int num = cube.BlockNumber;
                if (GoonTypes.IsColourChange(num))
                {

                    for (var i = 0; i < cube.colourChangeProperties.colourChangeNodes.Count; i++)
                    {
                        num = cube.colourChangeProperties.colourChangeNodes[i].Colour - 30;
                        // A colour-change goon joins every one of its colours whose count is odd,
                        // so it can complete a pair.
                        if (num >= 0 && num < countedGoonList.Count)
                        {
                            if (countedGoonList[num].Count % 2 != 0)
                            {
                                countedGoonList[num].Add(cube);
                            }
                        }
                        else
                        {
                            DebugHelper.TraceError("Controller", "CheckForSolitaryGoons: Unexpected value for \'magic number\' c = " + num);
                        }
                    }
                }

            }
        }

        return countedGoonList;
    }
}
