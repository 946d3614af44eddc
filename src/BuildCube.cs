/*
 * Gives each editor block, grid cell or palette tool, its click behaviour. Clicking a tool makes
 * it BuildControl's current tool and fades it. Clicking a grid cell either moves the selection
 * there, with the select brush, or paints the cell with the tool's value. BuildControl fills in
 * the public fields after creating the block.
 */
using UnityEngine;

public class BuildCube : MonoBehaviour {

    public BuildControl buildControl;
    public int BlockNumber;
    public bool Selected;
    public string BlockType;
    public int GridX;
    public int GridY;
    public tk2dSprite blockSprite;
	public ColourChangeProperties colourChangeProperties;
    private int CubeSize = 10;
    private int Padding = 1;

	/// <summary>
	/// Runs during creation, before BuildControl sets the fields, so blockSprite is ready when the
	/// creator colours the block. Grid cells later swap in the level's colour-change properties.
	/// </summary>
	void Awake()
	{
		blockSprite = GetComponent<tk2dSprite>();
		colourChangeProperties = new ColourChangeProperties();
	}
		
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {	
	}

    /// <summary>
    /// With no tool chosen, a grid click does nothing.
    /// </summary>
    void OnMouseDown()
    {
        if (BlockType == "tool")
        {
            buildControl.DeselectBlocks();
            // Alpha 0.2 marks the chosen tool; DeselectBlocks restores 1.0 on the next tool click.
            blockSprite.color = new Color(blockSprite.color.r, blockSprite.color.g, blockSprite.color.b, 0.2f);
            buildControl.SelectedGridBlock = gameObject;
            Selected = true;
        }
        else if (BlockType == "grid")
        {
            if (buildControl.SelectedGridBlock != null)
            {
                BuildCube selectedTool = buildControl.SelectedGridBlock.GetComponent<BuildCube>();
                if (selectedTool.BlockNumber == BuildControl.SelectValue)
                {
                    buildControl.SelectGridBlock(GridX, GridY);
                }
                else
                {
                    buildControl.SetNewValueToGrid(GridX, GridY, selectedTool.BlockNumber);
                    // Set here because SetNewValueToGrid leaves BlockNumber alone.
                    BlockNumber = selectedTool.BlockNumber;
                }
            }
        }
    }

    /// <summary>
    /// Restores the full opacity that a tool lost when it was chosen.
    /// </summary>
    public void DeselectMe()
    {
        blockSprite.color = new Color(blockSprite.color.r, blockSprite.color.g, blockSprite.color.b, 1.0f);
        Selected = false;
    }
}
