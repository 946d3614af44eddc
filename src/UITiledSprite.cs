/*
 * Sliced sprite subclass whose type property always reports Tiled.
 */
using UnityEngine;

[ExecuteInEditMode]
public class UITiledSprite : UISlicedSprite
{

	public override UISprite.Type type
	{
		get { 
			return UISprite.Type.Tiled;	
		}
	}
}
