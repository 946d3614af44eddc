/*
 * Runs the level editor scene. It lays out a 10 by 12 grid of clickable cells beside a column of
 * tool blocks, keeps the shared Common.BuilderLevel array in step with what is painted, and draws
 * immediate-mode buttons to play, clear, open and save the level. Start must run first, because it
 * fills the colour palette and every per-cell object array that SetNewValueToGrid and
 * SelectGridBlock index. Clicks arrive through each block's BuildCube, which calls back into
 * SetNewValueToGrid or SelectGridBlock. Saving turns the grid into one comma-separated line
 * through CreateSaveArray, and loading parses that line back and reopens the editor.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using UnityEngine;

public class BuildControl : MonoBehaviour
{
    /// <summary>
    /// Prefab instantiated for every plain cell, for the selection overlay and for the non-goon
    /// tool blocks. It needs a BuildCube component, because each of those objects is coloured
    /// through that component's blockSprite.
    /// </summary>
    public GameObject BuildCube;
    /// <summary>
    /// The tool block currently chosen in the palette. BuildCube sets it when a tool is clicked and
    /// DeselectBlocks clears it; while it is null, clicks on grid cells do nothing.
    /// </summary>
    public GameObject SelectedGridBlock;
    /// <summary>
    /// Base cell objects in the order Start creates them, row by row from the top.
    /// SetLevelGridFromBuild relies on that order to map each entry back to its cell.
    /// </summary>
    public List<GameObject> BuildGridBlocks;
    /// <summary>
    /// Every palette block Start creates, walked by DeselectBlocks to undo the selected-tool fade.
    /// </summary>
    public List<GameObject> BuildToolBlocks;
    /// <summary>
    /// Per-cell object arrays, all sized nGridY by nGridX and indexed [row, column], that is [y,
    /// x]. Each cell has one base cube, one selection overlay and one goon object per goon family,
    /// of which SetNewValueToGrid leaves at most one goon visible.
    /// </summary>
    private GameObject[,] gridBaseBlocks;
    private GameObject[,] gridSelectedBlocks;
    private GameObject[,] gridGoonsStandard;
    private GameObject[,] gridGoonsAntiGrav;
    private GameObject[,] gridGoonsBomb;
    private GameObject[,] gridGoonsColourChange;

    /// <summary>
    /// Cell whose properties OnGUI shows. Both start at 0, so the top-left cell is described before
    /// anything is selected.
    /// </summary>
    private int selectedGridBlockX;
    private int selectedGridBlockY;

    /// <summary>
    /// Palette indexed by block value: SetNewValueToGrid colours a base cube with Colours[value]
    /// only when the value is below the count, and the tool column takes its colours from the same
    /// entries.
    /// </summary>
    public List<Color> Colours = new List<Color>();

    /// <summary>
    /// Grid is 10 columns by 12 rows. Cells sit CubeSize units apart and Padding shrinks each drawn
    /// cube, so neighbours keep a gap and each cube is 9 units wide.
    /// </summary>
    private int nGridX = 10;
    private int nGridY = 12;
    private int CubeSize = 10;
		private int Padding = 1;
    /// <summary>
    /// World position of the top-left cell; nStartY is only computed in Start, and nStartZ stays 0.
    /// </summary>
    private int nStartX = 10;
    private int nStartY;
    private int nStartZ;
	/// <summary>
	/// Both titles start as Common.BuilderLevelTitle. SaveLevelData drops the stored level named
	/// LevelTitleText, stores the grid under levelTitleText, then makes the two equal again.
	/// </summary>
	public string LevelTitleText;
	public string levelTitleText;
	
	private string cachedSaveFilename = string.Empty;
	
	/// <summary>
	/// File browsers shown by the SAVE, SAVE AS and OPEN buttons; they report the chosen path
	/// through OnSaveFileSelected and OnLoadFileSelected.
	/// </summary>
	public FileBrowser saveFileBrowser;
	public FileBrowser loadFileBrowser;
		
	/// <summary>
	/// Tool value of the select brush: a grid click with this tool moves the selection overlay
	/// instead of painting, and GetBuildObjectForIndex builds a plain cube for it.
	/// </summary>
	public static int SelectValue = 99;

    /// <summary>
    /// Hides the overlay of every cell before showing the one at (x, y), so at most one cell looks
    /// selected. x and y must lie inside the grid or the array access throws.
    /// </summary>
    public void SelectGridBlock(int x, int y)
    {
        for (int j = 0; j < nGridY; j++)
        {
            for (int i = 0; i < nGridX; i++)
            {
                gridSelectedBlocks[j, i].SetActive(false);
            }
        }

        selectedGridBlockX = x;
        selectedGridBlockY = y;
        gridSelectedBlocks[y, x].SetActive(true);
    }

    /// <summary>
    /// Maps the stored value of cell (x, y) to the label OnGUI shows. Both dark pink variants of a
    /// family share one label, and any value not listed yields an empty string.
    /// </summary>
    public string GetStringTypeForBlock(int x, int y)
    {
        switch (Common.BuilderLevel[y, x].blockValue)
        {
            case (int)Common.GoonValues.GRID_EMPTY:
                return "Empty";

            case (int)Common.GoonValues.GRID_WALL:
                return "Wall";

            case GoonTypes.RED_STANDARD:
                return "Red Goon (Standard)";

            case GoonTypes.ORANGE_STANDARD:
                return "Orange Goon (Standard)";

            case GoonTypes.YELLOW_STANDARD:
                return "Yellow Goon (Standard)";

            case GoonTypes.GREEN_STANDARD:
                return "Green Goon (Standard)";

            case GoonTypes.LIGHT_BLUE_STANDARD:
                return "Light Blue Goon (Standard)";

            case GoonTypes.BLUE_STANDARD:
                return "Blue Goon (Standard)";

            case GoonTypes.DARK_BLUE_STANDARD:
                return "Dark Blue Goon (Standard)";

            case GoonTypes.DARK_PINK_STANDARD:
                return "Dark Pink Goon (Standard)";

            case GoonTypes.DARK_PINK_STANDARD_2:
                return "Dark Pink Goon (Standard)";

            case GoonTypes.PINK_STANDARD:
                return "Pink Goon (Standard)";

            case GoonTypes.RED_ANTIGRAV:
                return "Red Goon AntiGrav";

            case GoonTypes.ORANGE_ANTIGRAV:
                return "Orange Goon AntiGrav";

            case GoonTypes.YELLOW_ANTIGRAV:
                return "Yellow Goon AntiGrav";

            case GoonTypes.GREEN_ANTIGRAV:
                return "Green Goon AntiGrav";

            case GoonTypes.LIGHT_BLUE_ANTIGRAV:
                return "Light Blue Goon AntiGrav";

            case GoonTypes.BLUE_ANTIGRAV:
                return "Blue Goon AntiGrav";

            case GoonTypes.DARK_BLUE_ANTIGRAV:
                return "Dark Blue Goon AntiGrav";

            case GoonTypes.DARK_PINK_ANTIGRAV:
                return "Dark Pink Goon AntiGrav";

            case GoonTypes.DARK_PINK_ANTIGRAV_2:
                return "Dark Pink Goon AntiGrav";

            case GoonTypes.PINK_ANTIGRAV:
                return "Pink Goon AntiGrav";

            case GoonTypes.RED_BOMB:
                return "Red Goon Bomb";

            case GoonTypes.ORANGE_BOMB:
                return "Orange Goon Bomb";

            case GoonTypes.YELLOW_BOMB:
                return "Yellow Goon Bomb";

            case GoonTypes.GREEN_BOMB:
                return "Green Goon Bomb";

            case GoonTypes.LIGHT_BLUE_BOMB:
                return "Light Blue Goon Bomb";

            case GoonTypes.BLUE_BOMB:
                return "Blue Goon Bomb";

            case GoonTypes.DARK_BLUE_BOMB:
                return "Dark Blue Goon Bomb";

            case GoonTypes.DARK_PINK_BOMB:
                return "Dark Pink Goon Bomb";

            case GoonTypes.DARK_PINK_BOMB_2:
                return "Dark Pink Goon Bomb";

            case GoonTypes.PINK_BOMB:
                return "Pink Goon Bomb";

            case GoonTypes.RED_COLOURCHANGE:
                return "Red Goon ColourChange";

            case GoonTypes.ORANGE_COLOURCHANGE:
                return "Orange Goon ColourChange";

            case GoonTypes.YELLOW_COLOURCHANGE:
                return "Yellow Goon ColourChange";

            case GoonTypes.GREEN_COLOURCHANGE:
                return "Green Goon ColourChange";

            case GoonTypes.LIGHT_BLUE_COLOURCHANGE:
                return "Light Blue Goon ColourChange";

            case GoonTypes.BLUE_COLOURCHANGE:
                return "Blue Goon ColourChange";

            case GoonTypes.DARK_BLUE_COLOURCHANGE:
                return "Dark Blue Goon ColourChange";

            case GoonTypes.DARK_PINK_COLOURCHANGE:
                return "Dark Pink Goon ColourChange";

            case GoonTypes.DARK_PINK_COLOURCHANGE_2:
                return "Dark Pink Goon ColourChange";

            case GoonTypes.PINK_COLOURCHANGE:
                return "Pink Goon ColourChange";




            case (int)Common.GoonValues.GRID_VLIFT:
                return "Vertical Lift";

            case (int)Common.GoonValues.GRID_HLIFT:
                return "Horizontal Lift";

            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Paints cell (x, y) with newValue: it stores the value in Common.BuilderLevel, recolours and
    /// resizes the base cube, and swaps which goon object is visible. It does not touch the cube's
    /// BlockNumber, so callers set that themselves, as BuildCube.OnMouseDown and Start do.
    /// </summary>
    public void SetNewValueToGrid(int x, int y, int newValue)
    {
        BuildCube bc = gridBaseBlocks[y, x].GetComponent<BuildCube>();

        Common.BuilderLevel[y, x].blockValue = newValue;
        // A colour-change goon's first step is its painted colour, so with no other step it keeps it.
        if (GoonTypes.IsColourChange(newValue) && Common.BuilderLevel[y, x].colourChangeProperties.colourChangeNodes.Count == 0)
            Common.BuilderLevel[y, x].colourChangeProperties.AddNewNode(newValue, 1.0f);

        // A value past the end of the palette keeps the cube's previous colour; only its alpha
        // changes below.
        if (newValue < Colours.Count)
        {
            bc.blockSprite.color = Colours[Common.BuilderLevel[y, x].blockValue];
        }

        // Only walls and lifts keep a visible base cube. Empty cells and goons get alpha 0, so a
        // goon cell shows just its goon sprite over an invisible cube.
        if (newValue == (int)Common.GoonValues.GRID_WALL || newValue == (int)Common.GoonValues.GRID_VLIFT || newValue == (int)Common.GoonValues.GRID_HLIFT)
        {
            bc.blockSprite.color = new Color(bc.blockSprite.color.r, bc.blockSprite.color.g, bc.blockSprite.color.b, 1.0f);
        }
        else
        {
            bc.blockSprite.color = new Color(bc.blockSprite.color.r, bc.blockSprite.color.g, bc.blockSprite.color.b, 0.0f);
        }

        // Lifts are half a cell thick along their axis: with CubeSize 10 and Padding 1 a vertical
        // lift is 4 x 9 and a horizontal one 9 x 4; any other value gets the full 9 x 9 back.
        if (Common.BuilderLevel[y, x].blockValue == (int)Common.GoonValues.GRID_VLIFT)
        {
            bc.blockSprite.transform.localScale = new Vector3((CubeSize / 2) - Padding, CubeSize - Padding, CubeSize - Padding);
        }
        else if (Common.BuilderLevel[y, x].blockValue == (int)Common.GoonValues.GRID_HLIFT)
        {
            bc.blockSprite.transform.localScale = new Vector3(CubeSize - Padding, (CubeSize / 2) - Padding, CubeSize - Padding); 
        }
        else
        {
            bc.blockSprite.transform.localScale = new Vector3(CubeSize - Padding, CubeSize - Padding, CubeSize - Padding);
        }

        // All four goon objects are hidden first, so repainting a cell with another family or with
        // a non-goon value leaves no stale goon behind.
        gridGoonsStandard[y, x].SetActive(false);
        gridGoonsAntiGrav[y, x].SetActive(false);
        gridGoonsBomb[y, x].SetActive(false);
        gridGoonsColourChange[y, x].SetActive(false);

        // GOONS
        if ((newValue >= GoonTypes.RED_STANDARD) && (newValue <= GoonTypes.PINK_STANDARD))
        {
            gridGoonsStandard[y, x].SetActive(true);
            SetSpriteFromIndex(gridGoonsStandard[y, x].GetComponent<tk2dSprite>(), newValue);
        }
        else if ((newValue >= GoonTypes.RED_ANTIGRAV) && (newValue <= GoonTypes.PINK_ANTIGRAV))
        {
            gridGoonsAntiGrav[y, x].SetActive(true);
            SetSpriteFromIndex(gridGoonsAntiGrav[y, x].GetComponent<tk2dSprite>(), newValue);
        }
        else if ((newValue >= GoonTypes.RED_BOMB) && (newValue <= GoonTypes.PINK_BOMB))
        {
            gridGoonsBomb[y, x].SetActive(true);
            SetSpriteFromIndex(gridGoonsBomb[y, x].GetComponent<tk2dSprite>(), newValue);
        }
        else if ((newValue >= GoonTypes.RED_COLOURCHANGE) && (newValue <= GoonTypes.PINK_COLOURCHANGE))
        {
            gridGoonsColourChange[y, x].SetActive(true);
            SetSpriteFromIndex(gridGoonsColourChange[y, x].GetComponent<tk2dSprite>(), newValue);
        }
    }

    /// <summary>
    /// Sets the goon sprite to the first frame named for theIndex. The dark pink 2 values reuse the
    /// dark pink frame, and any other value leaves the sprite unchanged.
    /// </summary>
    private void SetSpriteFromIndex(tk2dSprite blockSprite, int theIndex)
    {
        // GOONS
        switch (theIndex)
        {
            case (int)Common.GoonValues.GOON_STANDARD_RED:       blockSprite.SetSprite("Red Goon0001");        break;
            case (int)Common.GoonValues.GOON_STANDARD_ORANGE:    blockSprite.SetSprite("Orange Goon0001");     break;
            case (int)Common.GoonValues.GOON_STANDARD_YELLOW:    blockSprite.SetSprite("Yellow Goon0001");     break;
            case (int)Common.GoonValues.GOON_STANDARD_GREEN:     blockSprite.SetSprite("Green Goon0001");      break;
            case (int)Common.GoonValues.GOON_STANDARD_LIGHTBLUE: blockSprite.SetSprite("Light Blue Goon0001"); break;
            case (int)Common.GoonValues.GOON_STANDARD_BLUE:      blockSprite.SetSprite("Blue Goon0001");       break;
            case (int)Common.GoonValues.GOON_STANDARD_DARKBLUE:  blockSprite.SetSprite("Dark Blue Goon0001");  break;
            case (int)Common.GoonValues.GOON_STANDARD_DARKPINK:  blockSprite.SetSprite("Dark Pink Goon0001");  break;
            case (int)Common.GoonValues.GOON_STANDARD_DARKPINK2: blockSprite.SetSprite("Dark Pink Goon0001");  break;
            case (int)Common.GoonValues.GOON_STANDARD_PINK:      blockSprite.SetSprite("Pink Goon0001");       break;


            case (int)Common.GoonValues.GOON_ANTIGRAV_RED:       blockSprite.SetSprite("Red Goon AntiGrav0001");        break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_ORANGE:    blockSprite.SetSprite("Orange Goon AntiGrav0001");     break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_YELLOW:    blockSprite.SetSprite("Yellow Goon AntiGrav0001");     break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_GREEN:     blockSprite.SetSprite("Green Goon AntiGrav0001");      break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_LIGHTBLUE: blockSprite.SetSprite("Light Blue Goon AntiGrav0001"); break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_BLUE:      blockSprite.SetSprite("Blue Goon AntiGrav0001");       break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_DARKBLUE:  blockSprite.SetSprite("Dark Blue Goon AntiGrav0001");  break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_DARKPINK:  blockSprite.SetSprite("Dark Pink Goon AntiGrav0001");  break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_DARKPINK2: blockSprite.SetSprite("Dark Pink Goon AntiGrav0001");  break;
            case (int)Common.GoonValues.GOON_ANTIGRAV_PINK:      blockSprite.SetSprite("Pink Goon AntiGrav0001");       break;


            case (int)Common.GoonValues.GOON_BOMB_RED:           blockSprite.SetSprite("Red Goon Bomb0001");        break;
            case (int)Common.GoonValues.GOON_BOMB_ORANGE:        blockSprite.SetSprite("Orange Goon Bomb0001");     break;
            case (int)Common.GoonValues.GOON_BOMB_YELLOW:        blockSprite.SetSprite("Yellow Goon Bomb0001");     break;
            case (int)Common.GoonValues.GOON_BOMB_GREEN:         blockSprite.SetSprite("Green Goon Bomb0001");      break;
            case (int)Common.GoonValues.GOON_BOMB_LIGHTBLUE:     blockSprite.SetSprite("Light Blue Goon Bomb0001"); break;
            case (int)Common.GoonValues.GOON_BOMB_BLUE:          blockSprite.SetSprite("Blue Goon Bomb0001");       break;
            case (int)Common.GoonValues.GOON_BOMB_DARKBLUE:      blockSprite.SetSprite("Dark Blue Goon Bomb0001");  break;
            case (int)Common.GoonValues.GOON_BOMB_DARKPINK:      blockSprite.SetSprite("Dark Pink Goon Bomb0001");  break;
            case (int)Common.GoonValues.GOON_BOMB_DARKPINK2:     blockSprite.SetSprite("Dark Pink Goon Bomb0001");  break;
            case (int)Common.GoonValues.GOON_BOMB_PINK:          blockSprite.SetSprite("Pink Goon Bomb0001");       break;


            case (int)Common.GoonValues.GOON_COLOURCHANGE_RED:       blockSprite.SetSprite("Red Goon ColourChange0001");        break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_ORANGE:    blockSprite.SetSprite("Orange Goon ColourChange0001");     break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_YELLOW:    blockSprite.SetSprite("Yellow Goon ColourChange0001");     break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_GREEN:     blockSprite.SetSprite("Green Goon ColourChange0001");      break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_LIGHTBLUE: blockSprite.SetSprite("Light Blue Goon ColourChange0001"); break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_BLUE:      blockSprite.SetSprite("Blue Goon ColourChange0001");       break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_DARKBLUE:  blockSprite.SetSprite("Dark Blue Goon ColourChange0001");  break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_DARKPINK:  blockSprite.SetSprite("Dark Pink Goon ColourChange0001");  break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_DARKPINK2: blockSprite.SetSprite("Dark Pink Goon ColourChange0001");  break;
            case (int)Common.GoonValues.GOON_COLOURCHANGE_PINK:      blockSprite.SetSprite("Pink Goon ColourChange0001");       break;
			
            default: break;
        }
    }

    /// <summary>
    /// Creates the scene object for a block value at thePosition. Plain cube values and the select
    /// value get the BuildCube prefab at 9 units. Goon values get their family prefab from
    /// Resources, scaled to 4 * 9 = 36 units, with the matching sprite frame. The callers in Start
    /// use the returned object at once.
    /// </summary>
    private GameObject GetBuildObjectForIndex(int theIndex, Vector3 thePosition)
    {
		// Every branch sets the object; the last one leaves it null.
		GameObject newObject = null;
        // The literals 10 and 11 are the values of palette rows 10 and 11 in column 0, which Start
        // builds through this method and then turns into the two lift tools.
        if (theIndex == (int)Common.GoonValues.GRID_EMPTY ||
            theIndex == (int)Common.GoonValues.GRID_WALL ||
            theIndex == 10 ||
            theIndex == 11 ||
            theIndex == (int)Common.GoonValues.GRID_VLIFT ||
            theIndex == (int)Common.GoonValues.GRID_HLIFT ||
            theIndex == SelectValue)
        {
            newObject = (GameObject)Instantiate(BuildCube, thePosition, Quaternion.identity);
            newObject.transform.localScale = new Vector3(CubeSize - Padding, CubeSize - Padding, CubeSize - Padding);
        }
        else if (theIndex >= (int)Common.GoonValues.GRID_GOON_STANDARD_RED &&
                 theIndex <  (int)Common.GoonValues.GRID_VLIFT)
        {
            if (theIndex >= (int)Common.GoonValues.GRID_GOON_STANDARD_RED && theIndex <= (int)Common.GoonValues.GRID_GOON_STANDARD_PINK)
            {
                newObject = (GameObject)Instantiate(Resources.Load("BuilderGoons/BuilderGoonStandard"), thePosition, Quaternion.identity);
            }
            else if (theIndex >= (int)Common.GoonValues.GRID_GOON_ANTIGRAV_RED && theIndex <= (int)Common.GoonValues.GRID_GOON_ANTIGRAV_PINK)
            {
                newObject = (GameObject)Instantiate(Resources.Load("BuilderGoons/BuilderGoonAntiGrav"), thePosition, Quaternion.identity);
            }
            else if (theIndex >= (int)Common.GoonValues.GRID_GOON_BOMB_RED && theIndex <= (int)Common.GoonValues.GRID_GOON_BOMB_PINK)
            {
                newObject = (GameObject)Instantiate(Resources.Load("BuilderGoons/BuilderGoonBomb"), thePosition, Quaternion.identity);
            }
            else if (theIndex >= (int)Common.GoonValues.GRID_GOON_COLOURCHANGE_RED && theIndex <= (int)Common.GoonValues.GRID_GOON_COLOURCHANGE_PINK)
            {
                newObject = (GameObject)Instantiate(Resources.Load("BuilderGoons/BuilderGoonColourChange"), thePosition, Quaternion.identity);
            }
            newObject.transform.localScale = new Vector3(4 * (CubeSize - Padding), 4 * (CubeSize - Padding), 4 * (CubeSize - Padding));

            SetSpriteFromIndex(newObject.GetComponent<tk2dSprite>(), theIndex);
        }
        else
        {
            newObject = null;
        }
		
		return newObject;
    }

    /// <summary>
    /// Builds the editor scene. It reads the level title, fills the palette, allocates the per-cell
    /// arrays, creates and initialises every cell from Common.BuilderLevel, then lays out the tool
    /// column.
    /// </summary>
    void Start()
    {
		GameButtons.ShowEditorButtons = true;
		
        BackgroundMaterialManager.Initialise();
		
		LevelTitleText = Common.BuilderLevelTitle;
		levelTitleText = Common.BuilderLevelTitle;
		
        // With 12 rows and CubeSize 10 this is 12 * 11 - 20 = 112, so row 0 sits at y 112 and row
        // 11 at y 2.
        nStartY = nGridY * (CubeSize + 1) - 20;
        
		// Twelve palette entries are appended in block-value order; the two greys at the end
		// colour the lift tools in rows 10 and 11. They must exist before the cell loop, because
		// SetNewValueToGrid reads them.
		Colours.Add(Color.white);
		Colours.Add(Color.grey);
        Colours.Add(new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(64), MathHelper.ByteToUnit(64)));
        Colours.Add(new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(192), MathHelper.ByteToUnit(64)));
        Colours.Add(new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(128)));
        Colours.Add(new Color(MathHelper.ByteToUnit(64), MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(64)));
        Colours.Add(new Color(MathHelper.ByteToUnit(192), MathHelper.ByteToUnit(224), MathHelper.ByteToUnit(255)));
        Colours.Add(new Color(MathHelper.ByteToUnit(128), MathHelper.ByteToUnit(160), MathHelper.ByteToUnit(255)));
        Colours.Add(new Color(MathHelper.ByteToUnit(64), MathHelper.ByteToUnit(64), MathHelper.ByteToUnit(255)));
        Colours.Add(new Color(MathHelper.ByteToUnit(255), MathHelper.ByteToUnit(64), MathHelper.ByteToUnit(255)));
		Colours.Add(Color.grey);
        Colours.Add(Color.grey);

		// For each cell, every array entry is filled before SetNewValueToGrid runs for that cell,
		// since it reads all four goon objects at the same index.
		gridBaseBlocks = new GameObject[nGridY, nGridX];
        gridSelectedBlocks = new GameObject[nGridY, nGridX];
        gridGoonsStandard = new GameObject[nGridY, nGridX];
        gridGoonsAntiGrav = new GameObject[nGridY, nGridX];
        gridGoonsBomb = new GameObject[nGridY, nGridX];
        gridGoonsColourChange = new GameObject[nGridY, nGridX];

        for (int j = 0; j < nGridY; j++)
        {
            for (int i = 0; i < nGridX; i++)
            {

                // Cell (i, j) sits at x = 10 + 10 * i and y = 112 - 10 * j, so column 9 of row 11
                // lands at (100, 2, 0). Every object for a cell shares that position.
                gridBaseBlocks[j, i] = GetBuildObjectForIndex((int)Common.GoonValues.GRID_EMPTY, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                gridSelectedBlocks[j, i] = GetBuildObjectForIndex(SelectValue, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                // Overlays lose their colliders so clicks at this spot reach only the base cube.
                RemoveHitBox(gridSelectedBlocks[j, i]);
                gridSelectedBlocks[j, i].GetComponent<BuildCube>().blockSprite.color = Color.yellow;
                gridSelectedBlocks[j, i].SetActive(false);

                // Each goon object is built with its family's red value and left active;
                // SetNewValueToGrid below hides it unless the cell holds that family.
                gridGoonsStandard[j, i] = GetBuildObjectForIndex((int)Common.GoonValues.GRID_GOON_STANDARD_RED, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                RemoveHitBox(gridGoonsStandard[j, i]);

                gridGoonsAntiGrav[j, i] = GetBuildObjectForIndex((int)Common.GoonValues.GRID_GOON_ANTIGRAV_RED, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                RemoveHitBox(gridGoonsAntiGrav[j, i]);

                gridGoonsBomb[j, i] = GetBuildObjectForIndex((int)Common.GoonValues.GRID_GOON_BOMB_RED, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                RemoveHitBox(gridGoonsBomb[j, i]);

                gridGoonsColourChange[j, i] = GetBuildObjectForIndex((int)Common.GoonValues.GRID_GOON_COLOURCHANGE_RED, new Vector3(nStartX + i * CubeSize, nStartY - j * CubeSize, nStartZ));
                RemoveHitBox(gridGoonsColourChange[j, i]);

                // Named column first, then row: column 3 of row 7 becomes BB3-7.
                gridBaseBlocks[j, i].name = "BB" + i.ToString() + "-" + j.ToString();
                BuildCube gridCube = gridBaseBlocks[j, i].GetComponent<BuildCube>();
                // The cube carries the cell's colour-change properties, so OnGUI can draw them
                // when this cell is selected.
                gridCube.colourChangeProperties = Common.BuilderLevel[j, i].colourChangeProperties;
                gridCube.buildControl = this;
                gridCube.GridX = i;
                gridCube.GridY = j;

                // Applies the stored value to the new objects. This writes the value back into
                // Common.BuilderLevel and may add the first colour-change step.
                SetNewValueToGrid(i, j, Common.BuilderLevel[j, i].blockValue);

                // BlockNumber mirrors the cell value, because SetLevelGridFromBuild later copies
                // it back.
                gridCube.BlockNumber = Common.BuilderLevel[j, i].blockValue;
                gridCube.BlockType = "grid";
                BuildGridBlocks.Add(gridBaseBlocks[j,i]);
            }
        }

        // Palette rows follow the colour entries, and columns j 0 to 3 hold tool value i + j * 10,
        // so row 3 of column 2 gets 23. Column 0 is filled for every row, rows 2 to 9 are filled
        // in all four columns, and row 0 of column 1 holds the select brush; the other slots stay
        // empty.
        for (int i = 0; i < Colours.Count; i++)
        {
            for (int j = 0; j < 4; j++)
            {

                if (j == 0 || (i >= 2 && i <= 9) || (j == 1 && i == 0))
                {
                    // Column j sits at x 120 + 10 * j, just right of the grid, and row i at y 112
                    // - 10 * i, level with grid row i.
                    GameObject buildToolBlock = GetBuildObjectForIndex(i + j * 10, new Vector3(10 * 12 + j * 10, nStartY - i*CubeSize, nStartZ));
                    BuildCube toolCube = buildToolBlock.GetComponent<BuildCube>();
                    toolCube.buildControl = this;
                    toolCube.BlockType = "tool";

                    // Rows 10 and 11 of column 0 become the vertical and horizontal lift tools,
                    // with the same half-thick shapes the grid uses.
                    if (i == 10 && j == 0)
                    {
                        toolCube.blockSprite.color = Colours[i];
                        toolCube.BlockNumber = (int)Common.GoonValues.GRID_VLIFT;
                        buildToolBlock.transform.localScale = new Vector3((CubeSize / 2) - Padding, CubeSize - Padding, CubeSize - Padding);
                    }
                    else if (i == 11 && j == 0)
                    {
                        toolCube.blockSprite.color = Colours[i];
                        toolCube.BlockNumber = (int)Common.GoonValues.GRID_HLIFT;
                        buildToolBlock.transform.localScale = new Vector3(CubeSize - Padding, (CubeSize / 2) - Padding, CubeSize - Padding);
                    }
                    else if (j == 1 && i == 0)
                    {
                        toolCube.BlockNumber = SelectValue;
                        toolCube.blockSprite.color = Color.yellow;
                    }
                    else
                    {
                        // Rows 0 and 1 take their palette colour here; rows 2 to 9 keep whatever
                        // GetBuildObjectForIndex gave them.
                        if (i < 2 || i > 11)
                        {
                            toolCube.blockSprite.color = Colours[i];
                        }
                        toolCube.BlockNumber = i + j * 10;
                    }

                    // Named after the tool value, as the select brush (row 0 of column 1) and the
                    // vertical lift (row 10 of column 0) both sit at i + j * 10 = 10.
                    buildToolBlock.name = "SB" + toolCube.BlockNumber.ToString();
                    BuildToolBlocks.Add(buildToolBlock);
                }
            }
        }
    }

    /// <summary>
    /// Without a BoxCollider the object gets no OnMouseDown and does not block clicks on the cube
    /// at the same spot. Unity carries out the Destroy at the end of the current frame.
    /// </summary>
    private void RemoveHitBox(GameObject target)
    {
        Destroy(target.GetComponent<BoxCollider>());
    }

    /// <summary>
    /// Clears the chosen tool and returns every palette block to full opacity. BuildCube calls it
    /// before marking a newly clicked tool, so only one tool looks selected.
    /// </summary>
    public void DeselectBlocks()
    {
        SelectedGridBlock = null;

        foreach (GameObject go in BuildToolBlocks)
        {
            if (go != null)
            {
                go.GetComponent<BuildCube>().DeselectMe();
            }
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Copies each base cube's BlockNumber into Common.BuilderLevel, turning list index k into
    /// column k % 10 and row k / 10; for example, k = 12 lands in row 1, column 2. It relies on
    /// BuildGridBlocks holding the cells in the order Start added them.
    /// </summary>
    private void SetLevelGridFromBuild()
    {
        int i = 0;
        int j = 0;

        foreach (GameObject go in BuildGridBlocks)
        {
            Common.BuilderLevel[j, i].blockValue = go.GetComponent<BuildCube>().BlockNumber;
            
            i++;
            if (i == nGridX)
            {
                i = 0;
                j++;
            }
        }
    }

    /// <summary>
    /// Rewrites LevelData/Levels.txt, whose lines are title#data. It reloads every stored level
    /// except the one titled LevelTitleText, adds the current grid under levelTitleText, sorts all
    /// entries by title and writes them back.
    /// </summary>
    private void SaveLevelData()
    {
        try
        {
            using (StreamReader reader = new StreamReader("LevelData/Levels.txt"))
            {
                // The lists are cleared so they end up as an exact copy of the file, minus the
                // replaced entry.
                Common.LevelTitles.Clear();
                Common.LevelArrays.Clear();
                
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    // A line without a # leaves lineBits with one entry, so lineBits[1] throws and
                    // the catch ends the save before anything is written.
                    string[] lineBits = line.Split('#');
                    if (lineBits[0] != LevelTitleText)
                    {
                        Common.LevelTitles.Add(lineBits[0]);
                        Common.LevelArrays.Add(lineBits[1]);
                    }
                }
                Common.LevelTitles.Add(levelTitleText);
				Common.LevelArrays.Add(CreateSaveArray());
				LevelTitleText = levelTitleText;
                Common.BuilderLevelTitle = LevelTitleText;
                
				int i = 0;
				// Titles must be unique. Two entries with one title, such as a level renamed to
				// the name of another stored level, make Add throw, and the catch skips the write.
				SortedDictionary<string, string> dictionarySort = new SortedDictionary<string, string>();
				foreach (string title in Common.LevelTitles)
				{
					dictionarySort.Add(title, Common.LevelArrays[i]);
					i++;
				}
				
				// The parallel lists are rebuilt in the dictionary's key order, which keeps each
				// title next to its data.
				Common.LevelTitles.Clear();
				Common.LevelArrays.Clear();
				foreach (string title in dictionarySort.Keys) {
					Common.LevelTitles.Add(title);
					Common.LevelArrays.Add(dictionarySort[title]);
				}
            }

            
            StringBuilder sb = new StringBuilder();
            int j = 0;
            foreach (string title in Common.LevelTitles)
            {
                // Each level becomes one line, title#data, ending with Environment.NewLine.
                sb.AppendFormat("{0}#{1}{2}", title, Common.LevelArrays[j], Environment.NewLine);
                j++;
            }
            
            File.WriteAllText("LevelData/Levels.txt", sb.ToString());
        }
        catch (Exception e)
        {
            // Let the user know what went wrong.
            Debug.Log("The file could not be read:");
            Debug.Log(e.Message);
        }		

	}
	
	/// <summary>
	/// Serialises the grid row by row: each cell's GridBlockData text is followed by a comma, so
	/// 120 cells give 120 entries. TrimEnd strips only whitespace, so the final comma stays;
	/// OnLoadFileSelected reads just the first 120 entries and ignores the empty one after it.
	/// </summary>
	public string CreateSaveArray()
	{
		string saveString = string.Empty;
		
        for (int j = 0; j < nGridY; j++)
        {
            for (int i = 0; i < nGridX; i++)
            {
                saveString = saveString + Common.BuilderLevel[j, i] + ",";
            }
        }
		return saveString.TrimEnd();
	}
	
	
	/// <summary>
	/// Unity calls this for each GUI event, so each button check both draws its button and reports
	/// a click from that event.
	/// </summary>
	void OnGUI()
	{	
		if (GUI.Button(new Rect(5, 85, 100, 60), "PLAY")) {
            // The painted cubes are copied into Common.BuilderLevel first, so the grid is current
            // when Common.SetLevelToCommonGrid runs and the Game scene loads.
            SetLevelGridFromBuild();
            Common.SetLevelToCommonGrid(Common.CurrentLevel);
			TransitionHelper.FadeOutToNewScene("Game");
		}

		if (GUI.Button(new Rect(5, 165, 100, 60), "NEW")) {
			Common.ClearEditorLevel();
			Common.LoadLevelEditor();
		}

		if (GUI.Button(new Rect(5, 245, 100, 60), "OPEN")) {
			loadFileBrowser.ShowBrowser("Choose Level File...", OnLoadFileSelected);
		}

		// Save and SaveAs both open the save browser, so either branch asks the user for a
		// location.
		if (GUI.Button(new Rect(5, 325, 100, 60), "SAVE")) {
			SetLevelGridFromBuild();
			if (Common.cachedSaveFilename == string.Empty)
			{
				SaveAs();
			}
			else
			{
				Save();
			}
		}
		
		if (GUI.Button(new Rect(5, 405, 100, 60), "SAVE AS...")) {
			SetLevelGridFromBuild();
			SaveAs();
		}

		if (GUI.Button(new Rect(5, 485, 100, 60), "BACK")) {
			TransitionHelper.FadeOutToNewScene("Intro");
		}
		
		GUI.Label(new Rect(110, 85, 150, 20), "Properties");
		// The panel describes the cell last chosen with the select brush.
		GUI.Label(new Rect(110, 125, 150, 40), "Block Type: " + GetStringTypeForBlock(selectedGridBlockX, selectedGridBlockY));
		
		// Colour-change cells also get their step editor drawn below the label.
		if (GoonTypes.IsColourChange(Common.BuilderLevel[selectedGridBlockY, selectedGridBlockX].blockValue))
		{
			gridBaseBlocks[selectedGridBlockY, selectedGridBlockX].GetComponent<BuildCube>().colourChangeProperties.OnGUI(110, 215);
		}
	}
	
	private void Save()
	{
		saveFileBrowser.ShowBrowser("Choose Save Location...", OnSaveFileSelected);
	}

	private void SaveAs()
	{
		saveFileBrowser.ShowBrowser("Choose Save Location...", OnSaveFileSelected);
	}

	/// <summary>
	/// Reads the first line of the chosen file as comma-separated cell entries, builds a fresh 12
	/// by 10 array, makes it Common.BuilderLevel, then reloads the editor so Start rebuilds the
	/// grid from it. An empty file or one with fewer than 120 entries makes the read throw;
	/// Common.BuilderLevel then keeps its old contents, and the editor still reloads.
	/// </summary>
	public void OnLoadFileSelected(string filename)
	{
		Debug.Log("Load file selected: " + filename);
		try
		{
			// Create an instance of StreamReader to read from a file.
			// The using statement also closes the StreamReader.
			using (StreamReader sr = new StreamReader(filename))
			{

				string[] lineBits = sr.ReadLine().Split(',');
				int counter = 0;
				GridBlockData[,] level = new GridBlockData[nGridY, nGridX];
				for (int j = 0; j < nGridY; j++)
				{
					for (int i = 0; i < nGridX; i++)
					{
						level[j, i] = new GridBlockData(lineBits[i + counter]);
						Debug.Log("Level block read: " + level[j, i].blockValue);
					}
					// The row offset steps by nGridX, so cell (i, j) reads entry j * nGridX + i.
					counter = counter + nGridX;
				}
				Common.BuilderLevel = level;

			}
		}
		catch (Exception e)
		{
			// Let the user know what went wrong.
			Debug.Log("The file could not be read:");
			Debug.Log(e.Message);
		}

		Debug.Log("Level Loaded...");
		
		// Runs whether or not the read succeeded.
		Common.LoadLevelEditor();
	}

	/// <summary>
	/// Writes the current Common.BuilderLevel as one line, built by CreateSaveArray, to the chosen
	/// path, replacing any existing file; a failed write is only logged.
	/// </summary>
	public void OnSaveFileSelected(string filename)
	{
		string saveString = CreateSaveArray();
		try
		{
		    File.WriteAllText(filename, saveString);                    
        }
		catch (Exception e)
		{
			// Let the user know what went wrong.
			Debug.Log("The file could not be read:");
			Debug.Log(e.Message);
		}		
		
	}
	

}
