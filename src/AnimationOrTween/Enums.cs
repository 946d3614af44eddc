using UnityEngine;

public enum Aspect
{
	FourThree,
	ThreeTwo,
	SixteenNine
}
/// <summary>
/// NumPositions is a count, not a position; it holds only while values run 0 to 2 gaplessly.
/// </summary>
public enum BGPosition
{
	Left=0,
	Centre=1,
	Right=2,
	NumPositions=3
}
public enum CubeFace
{
	Front,
	Back,
	Top,
	Bottom, 
	Left, 
	Right,
	BevelTop,
	BevelBottom,
	BevelLeft,
	BevelRight,
	/// <summary>
	/// NumFaces is 10, counting the bevel faces.
	/// </summary>
	NumFaces
}
public enum CubeFaceDivision
{
	L2R,
	T2B, 
	NumFaceDivisions
}
public enum CubeFacePosition
{
	BottomLeft,
	BottomRight, 
	TopLeft, 
	TopRight, 
	NumFacePositions
}
public enum ExtraFace
{
	Above, 
	Below, 
	ToLeft, 
	ToRight, 
	Behind, 
	 NumFaces
}
public enum LevelTheme
{
	Desert, 
	Autumn, 
	Water, 
	Temple, 
	Bamboo, 
	Castle, 
	Forest, 
	Ice, 
	Jungle, 
	Shed,
	Spaceship, 
	Autumn2,
	/// <summary>
	/// New themes go before NumThemes so it stays the count (12) and existing values don't shift.
	/// </summary>
	NumThemes
}
public enum MaterialIndex
{
	BGFront=0,
	BGBack=1,
	NumIndices=2,
}
public enum NeighbourPosition{
	Above=0,
	Below,
	Left,
	Right,
	AboveLeft,
	AboveRight,
	BelowLeft,
	BelowRight,
	NumPositions
}


namespace AnimationOrTween {
/// <summary>
/// Direction that the tween should play.
/// </summary>

public enum Direction
{
	/// <summary>
	/// Values match DisableCondition: Reverse and DisableAfterReverse are both -1, Forward and
	/// DisableAfterForward both 1.
	/// </summary>
	Reverse = -1,
	Toggle = 0,
	Forward = 1,
}

/// <summary>
/// Condition that must be satisfied in order for the disable-after condition to take effect.
/// </summary>

public enum DisableCondition
{
	/// <summary>
	/// Disable after playing in reverse.
	/// </summary>

	DisableAfterReverse = -1,

	/// <summary>
	/// Do not use the disable on finish flag.
	/// </summary>

	DoNotDisable = 0,

	/// <summary>
	/// Disable after playing forward.
	/// </summary>

	DisableAfterForward = 1,
}

/// <summary>
/// What to do if the object this tween is attached to is disabled.
/// </summary>

public enum EnableCondition
{
	/// <summary>
	/// Do nothing -- whatever the tween was doing, it will continue.
	/// </summary>

	DoNothing = 0,

	/// <summary>
	/// Enable the game object, let the tween play, and disable the game object again afterwards.
	/// </summary>

	EnableThenPlay,
}
}

public enum SpecialJoinProperty
{
	None,
	MatchJoin,
	MatchBombJoin,
	NumProperties
}
