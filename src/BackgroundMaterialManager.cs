/*
 * Turns pixel rectangles on stage background sheets into normalized UV rectangles and keeps one
 * MaterialRecord per sheet. Initialise registers every stage sheet through AddMaterial, and each
 * call converts its rectangles with PixelRectToUVRect. PrepareMaterial then builds the shared
 * static material for one sheet and picks the record whose textureName matches. Both statics are
 * overwritten on each PrepareMaterial call, so callers read whatever stage was prepared last.
 * Records must be added before PrepareMaterial is called, or no record can match.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BackgroundMaterialManager
{
	public static Material material;
	public static MaterialRecord currentMaterialRecord;
	/// <summary>
	/// Records are kept in the order they were added. PrepareMaterial scans them in order, so if
	/// two records share a texture name, the first one added wins.
	/// </summary>
	private static List<MaterialRecord> materialRecords = new List<MaterialRecord>();
	
	/// <summary>
	/// Guards Initialise so the stage records are added only once. Without it, repeated calls would
	/// append duplicate records that PrepareMaterial never reaches.
	/// </summary>
	private static bool s_initialised = false;
	
	public static void Initialise()
	{
		if (s_initialised)
		{
			return;
		}
		
		// Adds 14 records, Stage1BGSheet through Stage14BGSheet. All of them use the same pixel
		// layout on a 1024x2048 sheet.
		for(int i=1; i<15; ++i)
		{
			AddMaterial("Backgrounds/Stage" + i + "BGSheet", new Vector2(1024, 2048), 	new Rect(139, 273, 500, 600), 	true, true,		new Rect(5, 1146, 500, 600), 	true, true,
							new Rect(515, 1151, 40, 40), 	false, false,		new Rect(710, 1151, 40, 40),	false, false,
							new Rect(580, 1151, 40, 40), 	false, false,		new Rect(645, 1151, 40, 40), 	false, false,
							new Rect(5, 5, 768, 268),		new Rect(5, 873, 768, 268),
							new Rect(5, 273, 134, 600),		new Rect(639, 273, 134, 600),
							new Rect(5, 1146, 500, 600),
							new Rect(515, 1216, 40, 40),	new Rect(710, 1216, 40, 40),
							new Rect(580, 1216, 40, 40),	new Rect(645, 1216, 40, 40));
		}
		
		s_initialised = true;
	}
	
	public static void AddMaterial(String textureName, Vector2 texturePixelSize, 
								   	Rect frontFaceRasterPixelUV, bool divideFrontFaceL2R, bool divideFrontFaceT2B,
									Rect backFaceRasterPixelUV, bool divideBackFaceL2R, bool divideBackFaceT2B,
									Rect topFaceRasterPixelUV, bool divideTopFaceL2R, bool divideTopFaceT2B,
									Rect bottomFaceRasterPixelUV, bool divideBottomFaceL2R, bool divideBottomFaceT2B,
									Rect leftFaceRasterPixelUV, bool divideLeftFaceL2R, bool divideLeftFaceT2B,
									Rect rightFaceRasterPixelUV, bool divideRightFaceL2R, bool divideRightFaceT2B,
									
									Rect aboveFaceRasterPixelUV, Rect belowFaceRasterPixelUV,
									Rect toLeftFaceRasterPixelUV, Rect toRightFaceRasterPixelUV,
									Rect behindFaceRasterPixelUV,
									
									Rect bevelTopRasterPixelUV, Rect bevelBottomRasterPixelUV,
								 	Rect bevelLeftRasterPixelUV, Rect bevelRightRasterPixelUV)
	{
		// Slot layout: UVs 0-5 hold the front, back, top, bottom, left and right faces, and UVs
		// 6-9 hold the top, bottom, left and right bevels. ExtraUVs 0-4 hold above, below,
		// to-left, to-right and behind. Only divideFace rows 0-5 are set here; rows 6-9 stay
		// false.
		MaterialRecord materialRecord = new MaterialRecord();
		materialRecord.textureName = textureName;
		materialRecord.UVs[0] = PixelRectToUVRect(frontFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[0,0] = divideFrontFaceL2R;
		materialRecord.divideFace[0,1] = divideFrontFaceT2B;
		materialRecord.UVs[1] = PixelRectToUVRect(backFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[1,0] = divideBackFaceL2R;
		materialRecord.divideFace[1,1] = divideBackFaceT2B;
		materialRecord.UVs[2] = PixelRectToUVRect(topFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[2,0] = divideTopFaceL2R;
		materialRecord.divideFace[2,1] = divideTopFaceT2B;
		materialRecord.UVs[3] = PixelRectToUVRect(bottomFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[3,0] = divideBottomFaceL2R;
		materialRecord.divideFace[3,1] = divideBottomFaceT2B;
		materialRecord.UVs[4] = PixelRectToUVRect(leftFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[4,0] = divideLeftFaceL2R;
		materialRecord.divideFace[4,1] = divideLeftFaceT2B;
		materialRecord.UVs[5] = PixelRectToUVRect(rightFaceRasterPixelUV, texturePixelSize);
		materialRecord.divideFace[5,0] = divideRightFaceL2R;
		materialRecord.divideFace[5,1] = divideRightFaceT2B;
		materialRecord.ExtraUVs[0] = PixelRectToUVRect(aboveFaceRasterPixelUV, texturePixelSize);
		materialRecord.ExtraUVs[1] = PixelRectToUVRect(belowFaceRasterPixelUV, texturePixelSize);
		materialRecord.ExtraUVs[2] = PixelRectToUVRect(toLeftFaceRasterPixelUV, texturePixelSize);
		materialRecord.ExtraUVs[3] = PixelRectToUVRect(toRightFaceRasterPixelUV, texturePixelSize);
		materialRecord.ExtraUVs[4] = PixelRectToUVRect(behindFaceRasterPixelUV, texturePixelSize);
		materialRecord.UVs[6] = PixelRectToUVRect(bevelTopRasterPixelUV, texturePixelSize);
		materialRecord.UVs[7] = PixelRectToUVRect(bevelBottomRasterPixelUV, texturePixelSize);
		materialRecord.UVs[8] = PixelRectToUVRect(bevelLeftRasterPixelUV, texturePixelSize);
		materialRecord.UVs[9] = PixelRectToUVRect(bevelRightRasterPixelUV, texturePixelSize);
		materialRecords.Add(materialRecord);
	}
	
	public static Rect PixelRectToUVRect(Rect sourceRect, Vector2 texturePixelSize)
	{
		Rect uvRect = new Rect (0, 0, 0, 0);
		uvRect.x = sourceRect.x/texturePixelSize.x;
		// Pixel rects measure y down from the top of the image, while UVs measure up from the
		// bottom, so the rect's bottom edge is flipped. Example: on a 1024x2048 sheet, (139, 273,
		// 500, 600) gives x 139/1024 ≈ 0.136, y (2048-873)/2048 ≈ 0.574, width ≈ 0.488 and height
		// ≈ 0.293.
		uvRect.y = (texturePixelSize.y-(sourceRect.y+sourceRect.height))/texturePixelSize.y;
		uvRect.width = sourceRect.width/texturePixelSize.x;
		uvRect.height = sourceRect.height/texturePixelSize.y;
		return uvRect;
	}
	
	public static void PrepareMaterial(String textureName)
	{
		// A new Material is created on every call and replaces the previous static reference.
		material = new Material(Shader.Find("Shaders/UnlitColored"));
		Texture2D texture = Resources.Load(textureName) as Texture2D;
		material.mainTexture = texture;

		// Linear search by exact name; the first match wins. If nothing matches,
		// currentMaterialRecord keeps its earlier value, which is null before any match.
		for (int n=0; n<materialRecords.Count; n++)
		{
			if (materialRecords[n].textureName == textureName)
			{
				currentMaterialRecord = materialRecords[n];
				break;
			}	
		}
	}
}
