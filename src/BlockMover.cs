/*
 * A singleton type whose only member is a protected constructor.
 */
using UnityEngine;

public class BlockMover : Singleton<BlockMover>
{
    protected BlockMover() { }
}
