/*
 * Turns each physics step's displacement into goon animation calls. It remembers the previous step
 * so landing and stopping fire one step after the motion ends.
 */
using UnityEngine;


public class GoonAnimator
{
	private const float k_nudge = 2f;

	private Goon m_goon;
	private Vector3 m_oldFrameDiff = Vector3.zero;

	public GoonAnimator (Goon goon)
	{
		m_goon = goon;
	}

	/// <summary>
	/// Only the first matching branch fires. With k_nudge at 2, a step of y = -3 calls OnDrop, and
	/// a still step after it calls OnLand.
	/// </summary>
	public void Animate (Vector3 frameDiff)
	{
		if (frameDiff.y < -k_nudge)
		{
			m_goon.OnDrop();
		}
		else if (m_oldFrameDiff.y < -k_nudge)
		{
			m_goon.OnLand();
		}
		else if (frameDiff.x > k_nudge)
		{
			m_goon.OnRight();
		}
		else if (frameDiff.x < -k_nudge)
		{
			m_goon.OnLeft();
		}
		else if (m_oldFrameDiff.x > k_nudge)
		{
			m_goon.OnStopRight();
		}
		else if (m_oldFrameDiff.x < -k_nudge)
		{
			m_goon.OnStopLeft();
		}

		m_oldFrameDiff = frameDiff;
	}
}
