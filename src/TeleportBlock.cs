/*
 * Block subtype that adds nothing beyond an empty constructor.
 */
using UnityEngine;

public class TeleportBlock : Block
{
    public TeleportBlock()
    {
    }
}
