/*
 * Decides, once at construction, whether two blocks form a matching join after a move and whether
 * that join is a plain or a bomb match. The two read-only properties only report that result.
 */
using UnityEngine;

public class CollisionResult
{
	private const float k_joinTolerance = 5f;

	private bool _didCollide = false;
	private SpecialJoinProperty _specialJoinProperty;



	/// <summary>
	/// A join needs firstBlock to be a goon other than the moved block and matched to secondBlock,
	/// aligned within 5 units on one axis and less than 17 apart on the other. For example, (0,0)
	/// and (12,1) join, but (0,0) and (24,0) do not.
	/// </summary>
	public CollisionResult (Block firstBlock, Block secondBlock, Block moved)
	{
		if (firstBlock != null && firstBlock != moved)
		{
			if (firstBlock is Goon && GoonTypes.IsMatched(firstBlock, secondBlock))
			{
				if (Mathf.Abs(firstBlock.transform.position.x - secondBlock.transform.position.x) < k_joinTolerance)
				{
					if (Mathf.Abs(firstBlock.transform.position.y - secondBlock.transform.position.y) < 12f + k_joinTolerance)
					{
						_didCollide = true;
					}
				}

				if (Mathf.Abs(firstBlock.transform.position.y - secondBlock.transform.position.y) < k_joinTolerance)
				{
					if (Mathf.Abs(firstBlock.transform.position.x - secondBlock.transform.position.x) < 12f + k_joinTolerance)
					{
						_didCollide = true;
					}
				}
				if (_didCollide)
				{
					// Either block being a bomb makes the whole join a bomb join; IsBomb takes type ids.
					if (GoonTypes.IsBomb(firstBlock.GoonIndex + 1) || GoonTypes.IsBomb(secondBlock.GoonIndex + 1))
					{
						_specialJoinProperty = SpecialJoinProperty.MatchBombJoin;
					}
					else
					{
						_specialJoinProperty = SpecialJoinProperty.MatchJoin;
					}
				}
			}
		}
	}

	public bool didCollide
	{
		get
		{
			return _didCollide;
		}
	}

	public SpecialJoinProperty specialJoinProperty
	{
		get
		{
			return _specialJoinProperty;
		}
	}


	
}
