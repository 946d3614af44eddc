/*
 * Holds one background sheet's UV rectangles and turns them into quad corner coordinates. Corners
 * are ordered 0 bottom-left, 1 bottom-right, 2 top-left and 3 top-right. The first six faces can
 * be cut into a per-cell slice of a grid, while the bevels and extra faces always use their whole
 * rectangle.
 */
using UnityEngine;

public class MaterialRecord
{
	public string textureName;
	
	public Rect[] UVs = new Rect[10];
	public Rect[] ExtraUVs = new Rect[5];
	/// <summary>
	/// Only rows 0-5 are read, by GetFaceUVs. Column 0 splits a face left to right and column 1
	/// splits it top to bottom.
	/// </summary>
	public bool[,] divideFace = new bool[10, 2];
	
	public Vector2[,] GetExtraUVs()
	{
		Vector2[,] extraUVs = new Vector2[5, 4];
		
		for (int i=0; i<5; i++)
		{
			for (int a=0; a<4; a++)
			{
				extraUVs[i, a] = new Vector2();	
			}
			
			extraUVs[i, 0].x = ExtraUVs[i].x;
			extraUVs[i, 0].y = ExtraUVs[i].y;
			extraUVs[i, 1].x = ExtraUVs[i].x + ExtraUVs[i].width;
			extraUVs[i, 1].y = ExtraUVs[i].y;
			extraUVs[i, 2].x = ExtraUVs[i].x;
			extraUVs[i, 2].y = ExtraUVs[i].y + ExtraUVs[i].height;
			extraUVs[i, 3].x = ExtraUVs[i].x + ExtraUVs[i].width;
			extraUVs[i, 3].y = ExtraUVs[i].y + ExtraUVs[i].height;
		}		
		
		return extraUVs;
	}
	
	public Vector2[,] GetFaceUVs(int gridX, int gridY, int gridWidth, int gridHeight)
	{
		Vector2[,] faceUVs = new Vector2[10, 4];
		
		// Flips the row index, so row 0 maps to slice 11 and row 11 maps to slice 0. This turns
		// rows counted from the top into slices counted from the bottom.
		gridY = 11-gridY;
		for (int i=0; i<10; i++)
		{
			for (int a=0; a<4; a++)
			{
				faceUVs[i, a] = new Vector2();
			}
			
			if (i < 6)
			{
				if (divideFace[i, 0])
				{
					// Example: face x 0.136 and width 0.488, with gridWidth 4 and gridX 1. The
					// left edge is 0.136 + 0.122 = 0.258 and the right edge is 0.380.
					faceUVs[i, 0].x = UVs[i].x + UVs[i].width/gridWidth*gridX;
					faceUVs[i, 2].x = faceUVs[i, 0].x;
					faceUVs[i, 1].x = UVs[i].x + UVs[i].width/gridWidth*(gridX+1);
					faceUVs[i, 3].x = faceUVs[i, 1].x;
				}
				else
				{
					faceUVs[i, 0].x = UVs[i].x;
					faceUVs[i, 2].x = faceUVs[i, 0].x;
					faceUVs[i, 1].x = UVs[i].x + UVs[i].width;
					faceUVs[i, 3].x = faceUVs[i, 1].x;
				}
				
				if (divideFace[i, 1])
				{
					faceUVs[i, 0].y = UVs[i].y + UVs[i].height/gridHeight*gridY;
					faceUVs[i, 1].y = UVs[i].y + UVs[i].height/gridHeight*gridY;
					faceUVs[i, 2].y = UVs[i].y + UVs[i].height/gridHeight*(gridY+1);
					faceUVs[i, 3].y = UVs[i].y + UVs[i].height/gridHeight*(gridY+1);
				}
				else
				{
					faceUVs[i, 0].y = UVs[i].y;
					faceUVs[i, 1].y = UVs[i].y;
					faceUVs[i, 2].y = UVs[i].y + UVs[i].height;
					faceUVs[i, 3].y = UVs[i].y + UVs[i].height;
				}
			}
			else
			{
				// Bevel slots 6-9 ignore the grid arguments and always span their full rectangle.
				faceUVs[i, 0].x = UVs[i].x;
				faceUVs[i, 2].x = faceUVs[i, 0].x;
				faceUVs[i, 1].x = UVs[i].x + UVs[i].width;
				faceUVs[i, 3].x = faceUVs[i, 1].x;
				
				faceUVs[i, 0].y = UVs[i].y;
				faceUVs[i, 1].y = UVs[i].y;
				faceUVs[i, 2].y = UVs[i].y + UVs[i].height;
				faceUVs[i, 3].y = UVs[i].y + UVs[i].height;
			}
		}

		return faceUVs;
	}
}
