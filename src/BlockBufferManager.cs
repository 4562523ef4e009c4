/*
 * A singleton holder whose only member is a protected constructor.
 */
using UnityEngine;

public class BlockBufferManager : Singleton<BlockBufferManager>
{
    protected BlockBufferManager() { }
}
