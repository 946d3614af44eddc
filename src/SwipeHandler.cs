/*
 * Turns left-button drags into whole horizontal steps that callers read through static properties.
 * Update must run once per frame. It decays the step count toward zero, starts a swipe once the
 * button has been held for three frames, and adds one step per 8 world units dragged. Releasing
 * the button resets the swipe and raises ShouldDeselectBlocks until the next Update.
 */
using UnityEngine;

public static class SwipeHandler
{
    private const float k_swipeSize = 8.0f;
    private const int k_framesBeforeSwipe = 3;

    /// <summary>
    /// Positive for rightward drags. Update moves it one toward zero each frame, so a burst of 2
    /// reads as a strong swipe for one frame, then as a plain move.
    /// </summary>
    private static int m_cumulativeMoveAmount = 0;
    private static float m_swipeStartX = 0.0f;
    private static int m_startSwipeFrameCount = 0;
    private static bool m_shouldDeselectBlocks = false;
    private static bool m_swiping = false;
    private static bool m_mouseDown = false;

    public static bool Swiping { get { return m_swiping; } }
    public static bool ShouldDeselectBlocks { get { return m_shouldDeselectBlocks; } }
    public static bool ShouldMoveNegative { get { return m_cumulativeMoveAmount < 0; } }
    public static bool ShouldMovePositive { get { return m_cumulativeMoveAmount > 0; } }
    public static bool ShouldNegativeStrongSwipe { get { return m_cumulativeMoveAmount < -1; } }
    public static bool ShouldPositiveStrongSwipe { get { return m_cumulativeMoveAmount > 1; } }
    public static float SwipeStartX { get { return m_swipeStartX; } }

    public static void Invalidate()
    {
        m_mouseDown = false;
        m_swiping = false;
        m_startSwipeFrameCount = 0;
        m_swipeStartX = 0.0f;
        m_shouldDeselectBlocks = true;
    }

    public static void Update()
    {
        Vector3 currentMouse = Camera.main.ScreenToWorldPoint(
            new Vector3(Input.mousePosition.x, Input.mousePosition.y, 200.0f));

        m_shouldDeselectBlocks = false;

        if (m_cumulativeMoveAmount > 0)
            --m_cumulativeMoveAmount;
        else if (m_cumulativeMoveAmount < 0)
            ++m_cumulativeMoveAmount;

        if (Input.GetMouseButtonDown(0))
        {
            m_mouseDown = true;
            m_swipeStartX = currentMouse.x;
        }

        if (m_mouseDown)
        {
            // The press frame counts, so swiping starts on the third frame the button is down.
            ++m_startSwipeFrameCount;
            if (m_startSwipeFrameCount >= k_framesBeforeSwipe)
                m_swiping = true;
        }

        // Checked before the drag step, so movement on the release frame is not counted.
        if (Input.GetMouseButtonUp(0))
            Invalidate();

        if (m_swiping)
        {
            // A 20-unit drag to the right gives -20 and adds floor(20 / 8) = 2 steps; the anchor
            // then jumps to the mouse, which drops the 4-unit remainder.
            float moveAmount = SwipeStartX - currentMouse.x;
            if (moveAmount < -k_swipeSize)
            {
                m_cumulativeMoveAmount += Mathf.FloorToInt(-moveAmount / k_swipeSize);
                m_swipeStartX = currentMouse.x;
            }
            else if (moveAmount > k_swipeSize)
            {
                m_cumulativeMoveAmount -= Mathf.FloorToInt(moveAmount / k_swipeSize);
                m_swipeStartX = currentMouse.x;
            }
        }
    }
}
