/*
 * Owns the list of blocks in play and answers collision queries against it. Initialise builds the
 * level from Common.BuilderLevel and fills ActiveGridBlocks, which every other method reads. It
 * makes goons through GoonFactory and cubes with neighbour flags, and gives each block a running
 * index. Collision tests treat every collidable block as a 12-unit cube at its position and record
 * the first hit in the static JustHit; BlockPhysics and GetJoinedBlocks build on them.
 * RemoveFromPlay keeps the list and the scene in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayAreaGrid
{
    private static int Padding = -3;

    /// <summary>
    /// Number of points sampled along a movement step; with 2 the box is tested at the half step
    /// and the full step.
    /// </summary>
    private const int k_collisionIterationCount = 2;

    public const int nGridX = 10;       // Grid is 10 cells across.
    public const int nGridY = 12;       // Grid is 12 cells high.
    public const int nStartX = 10;      // The grid offset.
    /// <summary>
    /// Y of the top row, set to 136 in Initialise; rows step down 12 units from there.
    /// </summary>
    public static int nStartY;

    public GameObject SelectedGridBlock;
    public GameObject Highlight;
    /// <summary>
    /// Only a hit writes this, so after a miss it still holds the last block hit.
    /// </summary>
    public static GameObject JustHit;   // Look to see if we just hit a block!

    public List<GameObject> ActiveGridBlocks = new List<GameObject>();     // All of the blocks in play.

    /// <summary>
    /// Loaded once and shared by every grid; see InitialiseDeathTrapPrefab.
    /// </summary>
    private static GameObject s_deathTrapPrefab;

    private Controller m_controller;

    public PlayAreaGrid(Controller controller)
    {
        m_controller = controller;
        Highlight = GameObject.Find("Highlight");
    }

    public void Initialise()
    {
        InitialiseDeathTrapPrefab();

        nStartY = 136;

        GridBlockData[,] o_levelData = Common.BuilderLevel;

        // First create the grid blocks.
        int nextActiveBlockIndex = 0;
        // Reused for every cell and cleared before each cube is built; the index layout is drawn
        // further down.
        bool[] flags = new bool[8];

        for (int y = 0; y < nGridY; y++)
        {
            // Columns run right to left. Cell (x, y) sits at (10 + 12x, 136 - 12y), so x = 9, y =
            // 0 lands at (118, 136); the 12-unit pitch reuses nGridY.
            for (int x = 9; x >= 0; x--)
            {
                Vector3 pos = new Vector3(nStartX + x * nGridY, nStartY - y * nGridY, 0.0f);

                // An empty cell in the bottom row gets a death-trap strip 6 units below the cell
                // centre instead of a block; other empty or negative cells get nothing.
                if (o_levelData[y, x].blockValue == 0 && y == 11)
                {
                    GameObject o = (GameObject)GameObject.Instantiate(s_deathTrapPrefab);
                    pos.y -= 6.0f;
                    o.transform.position = pos;
                    continue;
                }
                else if (o_levelData[y, x].blockValue <= 0)
                    continue;

                GameObject blockObject;

                // Values from 2 up to just below Cube.VerticalMovementFlag become goons; 1 and
                // anything from VerticalMovementFlag up become cubes.
                if (o_levelData[y, x].blockValue > 1 && o_levelData[y, x].blockValue < Cube.VerticalMovementFlag)
                {
                    // Its a goon.
                    Debug.Log("About to make goon in the factory" );
                    blockObject = GoonFactory.MakeGoon(o_levelData[y, x].blockValue, pos + new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
                    blockObject.name = "MG" + x.ToString() + "-" + y.ToString();
                    // Padding is -3, so this gives 48 + 3 - 2 = 49 on x and y and 51 on z.
                    blockObject.transform.localScale = new Vector3(8 * 6 - Padding - 2, 8 * 6 - Padding - 2, 8 * 6 - Padding);

                    Goon g = blockObject.GetComponent<Goon>();

                    g.Controller = m_controller;
                    g.BlockNumber = o_levelData[y, x].blockValue;

                    g.colourChangeProperties = o_levelData[y, x].colourChangeProperties;

                    g.AntiGravity = GoonTypes.IsAntiGravity(o_levelData[y, x].blockValue);

                    // Goons and cubes share one counter, so indices follow creation order across
                    // both kinds.
                    g.ActiveBlockIndex = nextActiveBlockIndex;
                    nextActiveBlockIndex++;
                    ActiveGridBlocks.Add(blockObject);
                    continue;
                }

                for (int j = 0; j < 8; j++)
                    flags[j] = false;

                // Plain cubes mark which of their eight neighbours are also plain cubes, with
                // sides off the grid counted as filled; any other cube value starts with all eight
                // flags set.
                if (o_levelData[y, x].blockValue == 1)
                {
                    // Look at surround cubes.
                    if (x < 9) { flags[3] = o_levelData[y, x + 1].blockValue == 1; } else { flags[3] = true; }
                    if (x > 0) { flags[2] = o_levelData[y, x - 1].blockValue == 1; } else { flags[2] = true; }
                    if (y > 0) { flags[0] = o_levelData[y - 1, x].blockValue == 1; } else { flags[0] = true; }
                    if (y < 11) { flags[1] = o_levelData[y + 1, x].blockValue == 1; } else { flags[1] = true; }

                    // Diagonals are only read when in range; the edge cases below then force the
                    // outward side and both outward corners on.
                    if (x > 0 && y > 0) { flags[4] = o_levelData[y - 1, x - 1].blockValue == 1; }
                    if (x > 0 && y < 11) { flags[6] = o_levelData[y + 1, x - 1].blockValue == 1; }
                    if (x < 9 && y > 0) { flags[5] = o_levelData[y - 1, x + 1].blockValue == 1; }
                    if (x < 9 && y < 11) { flags[7] = o_levelData[y + 1, x + 1].blockValue == 1; }

                    // 4 0 5
                    // 2 X 3
                    // 6 1 7
                    //
                    // Missing Corners
                    if (x == 0)
                    {
                        flags[2] = true;
                        flags[4] = true;
                        flags[6] = true;
                    }
                    else if (x == 9)
                    {
                        flags[3] = true;
                        flags[5] = true;
                        flags[7] = true;
                    }

                    if (y == 0)
                    {
                        flags[4] = true;
                        flags[0] = true;
                        flags[5] = true;
                    }
                    else if (y == 11)
                    {
                        flags[6] = true;
                        flags[1] = true;
                        flags[7] = true;
                    }
                }
                else
                {
                    flags[4] = true;
                    flags[0] = true;
                    flags[5] = true;
                    flags[2] = true;
                    flags[3] = true;
                    flags[6] = true;
                    flags[1] = true;
                    flags[7] = true;
                }

                blockObject = (GameObject)GameObject.Instantiate(m_controller.Cube, new Vector3(nStartX + x * nGridY, nStartY - y * nGridY, 0.0f), Quaternion.identity);
                blockObject.name = "GB" + x.ToString() + "-" + y.ToString();
                Cube cube = blockObject.GetComponent<Cube>();
                if (cube == null)
                    DebugHelper.TraceError("A cube component is not found for gridblock '" + blockObject.name + "'Why no cube???");


                cube.controller = m_controller;

                cube.BlockNumber = o_levelData[y, x].blockValue;

                // Moving cubes clear every flag, whatever was set above; MovingDirection is 1 for
                // vertical movers and 4 for horizontal ones.
                if (o_levelData[y, x].blockValue == Cube.VerticalMovementFlag)
                {
                    for (int j = 0; j < 8; j++)
                        flags[j] = false;

                    cube.MovingDirection = 1;
                }
                if (o_levelData[y, x].blockValue == Cube.HorizontalMovementFlag)
                {
                    for (int j = 0; j < 8; j++)
                        flags[j] = false;

                    cube.MovingDirection = 4;
                }

                if (o_levelData[y, x].blockValue > 0)
                {
                    cube.ActiveBlockIndex = nextActiveBlockIndex;
                    nextActiveBlockIndex++;
                    ActiveGridBlocks.Add(blockObject);

                }
                cube.Setup(x, y, flags);

            }
        }
    }

    /// <summary>
    /// Collects the moved block plus the resting blocks that CollisionResult reports as joined to
    /// it. A moved block that is not at rest comes back on its own.
    /// </summary>
    public List<GameObject> GetJoinedBlocks(Block moved)
    {
        List<GameObject> ret = new List<GameObject>();
        ret.Add(moved.gameObject);

        if (!moved.AtRestFromGravity)
            return ret;

        // Three passes let joins spread. A block that only touches one added later in the same
        // pass is picked up on the next pass, and longer chains are cut off after the third.
        for (int i = 0; i < 3; i++)
        {
            foreach (GameObject toTest in ActiveGridBlocks)
            {
                Block testBlock = toTest.GetComponent<Block>();

                if (!testBlock.AtRestFromGravity)
                    continue;

                // here we iterate until we don't find anymore joins for the moved cube
                foreach (GameObject joined in ret)
                {
                    Block joinedBlock = joined.GetComponent<Block>();
                    CollisionResult cr = new CollisionResult(testBlock, joinedBlock, moved);

                    if (cr.didCollide)
                    {
                        ret.Add(toTest);

                        // A match-bomb join also pulls in every active block that
                        // GoonTypes.IsMatched pairs with the tested block.
                        if (cr.specialJoinProperty == SpecialJoinProperty.MatchBombJoin)
                        {
                            foreach (GameObject world in ActiveGridBlocks)
                            {
                                if (GoonTypes.IsMatched(testBlock, world.GetComponent<Block>()))
                                    ret.Add(world);
                            }
                        }

                        // ret has just grown, so the foreach over it must stop here; going on with
                        // the enumeration would throw.
                        break;
                    }
                }
            }
        }

        return ret;
    }

    /// <summary>
    /// Removing from the list first stops collision and physics passes from seeing the block at
    /// once, since Unity's Destroy only takes effect later in the frame.
    /// </summary>
    public void RemoveFromPlay(GameObject gameObject)
    {
        this.ActiveGridBlocks.Remove(gameObject);
        GameObject.Destroy(gameObject);
    }

    /// <summary>
    /// Removes at most one goon per call, the first found below y = -10, and reports whether it
    /// did. Returning straight away is needed because RemoveFromPlay changes the list being
    /// enumerated.
    /// </summary>
    public bool CheckForFallenGoons()
    {
        foreach (GameObject gridBlock in this.ActiveGridBlocks)
        {
            Goon goon = gridBlock.GetComponent<Goon>();
            if (goon != null)
            {
                if (gridBlock.transform.position.y < -10.0f)
                {
                    this.RemoveFromPlay(gridBlock);
                    return true;
                }
            }
        }
        return false;
    }

    public void DeselectBlocks()
    {
        // Parks the highlight at x = -1000, far outside the grid, rather than disabling it.
        if (this.Highlight)
            this.Highlight.transform.position = new Vector3(-1000.0f, 0.0f, 0.0f);
        SelectedGridBlock = null;

        foreach (GameObject g in this.ActiveGridBlocks)
        {
            if(g != null)
            {
                // The MG name prefix is how Initialise marks goons.
                if (g.name.StartsWith("MG"))
                {
                    Goon goon = g.GetComponent<Goon>();
                    goon.DeselectMe();
                }
            }
        }
    }

    public bool CollisionTest(GameObject gameObject, Vector3 movementStep)
    {
        return this.CollisionTest(gameObject, movementStep, true);
    }

    /// <summary>
    /// Samples the move at k_collisionIterationCount evenly spaced points, ending at the full step:
    /// a step of (12, 0, 0) tests centres at +6 and +12. The moving object is passed as toIgnore so
    /// it never hits itself. Nudging shrinks the probe to 4.2 units.
    /// </summary>
    public bool CollisionTest(GameObject gameObject, Vector3 movementStep, bool nudgeInwards)
    {
        Vector3 testSize = Vector3.one * 12.0f;

        for (int i = 0; i < k_collisionIterationCount; i++)
        {
            float iterationFactor = (1.0f + i) / k_collisionIterationCount;
            Bounds testBounds = new Bounds(
                gameObject.transform.position + (iterationFactor * movementStep),
                testSize * (nudgeInwards ? BlockPhysics.NudgeSmallerMultiplier : 1.0f));

            if (this.CollisionTest(testBounds, gameObject))
                return true;
        }

        return false;
    }

    public bool CollisionTest(Bounds bounds)
    {
        return CollisionTest(bounds, null);
    }

    /// <summary>
    /// Every collidable block is tested as a 12-unit cube at its position, whatever its scale, and
    /// the first one to intersect in list order wins.
    /// </summary>
    public bool CollisionTest(Bounds bounds, GameObject toIgnore)
    {
        Vector3 testSize = Vector3.one * 12.0f;

        foreach (GameObject gridBlock in this.ActiveGridBlocks)
        {
            if (gridBlock.GetComponent<Block>().Collidable)
            {
                if (gridBlock != toIgnore)
                {
                    Bounds testAgainst = new Bounds(gridBlock.transform.position, testSize);
                    if (testAgainst.Intersects(bounds))
                    {
                        JustHit = gridBlock;
                        return true;
                    }
                }
            }
        }

        return false;
    }

    private void InitialiseDeathTrapPrefab()
    {
        // Resources.Load runs only on first use; later grids reuse the cached prefab.
        if(s_deathTrapPrefab == null)
            s_deathTrapPrefab = Resources.Load("Particles/StripOfDoom") as GameObject;
    }
}
