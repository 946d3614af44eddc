using System.Collections.Generic;
using UnityEngine;

/// <summary>One step of a colour-change goon: the goon value it shows, for Duration seconds.</summary>
public class ColourChangeNode
{
    public int Colour;
    public float Duration;

    public ColourChangeNode(int colour, float duration)
    {
        Colour = colour;
        Duration = duration;
    }
}

/// <summary>
/// The steps a colour-change goon cycles through, and where it is in them.
/// </summary>
public class ColourChangeProperties
{
    /// <summary>Frames of the timer sprite's clip; currentFrame runs 0 to this less one over each step.</summary>
    public const int TimerFrames = 8;

    public List<ColourChangeNode> colourChangeNodes = new List<ColourChangeNode>();
    public int currentFrame;

    private int m_node;
    private float m_time;

    /// <summary>The colour of the current step, or 0 with no steps.</summary>
    public int CurrentColour
    {
        get { return colourChangeNodes.Count == 0 ? 0 : colourChangeNodes[m_node].Colour; }
    }

    public void AddNewNode(int colour, float duration)
    {
        colourChangeNodes.Add(new ColourChangeNode(colour, duration));
    }

    /// <summary>Moves on by seconds, going to the next step (and from the last to the first) as each ends. A step of 0 seconds or less stays.</summary>
    public void Update(float seconds)
    {
        if (colourChangeNodes.Count == 0)
            return;
        m_node %= colourChangeNodes.Count;
        m_time += seconds;
        float duration = colourChangeNodes[m_node].Duration;
        while (duration > 0 && m_time >= duration)
        {
            m_time -= duration;
            m_node = (m_node + 1) % colourChangeNodes.Count;
            duration = colourChangeNodes[m_node].Duration;
        }
        currentFrame = duration > 0 ? Mathf.Min(TimerFrames - 1, (int)(m_time / duration * TimerFrames)) : 0;
    }

    /// <summary>The editor's panel: a row for each step with its colour and seconds to edit and a remove button, then an add button.</summary>
    public void OnGUI(int x, int y)
    {
        GUI.Label(new Rect(x, y, 200, 20), "Colour Change Steps (colour, seconds)");
        for (int i = 0; i < colourChangeNodes.Count; i++)
        {
            ColourChangeNode node = colourChangeNodes[i];
            int rowY = y + 25 * (i + 1);
            GUI.Label(new Rect(x, rowY, 20, 20), (i + 1).ToString());
            // A field that does not read as a number keeps the step's value.
            int colour;
            float duration;
            if (int.TryParse(GUI.TextField(new Rect(x + 20, rowY, 40, 20), node.Colour.ToString()), out colour))
                node.Colour = colour;
            if (float.TryParse(GUI.TextField(new Rect(x + 65, rowY, 40, 20), node.Duration.ToString()), out duration))
                node.Duration = duration;
            if (GUI.Button(new Rect(x + 110, rowY, 80, 20), "Remove " + (i + 1)))
            {
                colourChangeNodes.RemoveAt(i);
                break;
            }
        }
        if (GUI.Button(new Rect(x, y + 25 * (colourChangeNodes.Count + 1), 100, 20), "Add Step"))
            AddNewNode((int)Common.GoonValues.GOON_COLOURCHANGE_RED, 1.0f);
    }
}
