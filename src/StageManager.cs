/*
 * Holds map placement settings and a current direction that defaults to Left; Reset and
 * SetMap_First have empty bodies.
 */
using UnityEngine;

public class StageManager : MonoBehaviour
{
    public enum DirType
    {
        Right,
        Left,
    }

    public PlayMakerFSM ColorChangeManager;
	public Transform MapPos;
    public Vector3 MakePos = Vector3.zero;
	public float panSize = 3f;
	public DirType currentDirType = DirType.Left;

	public StageManager()
	{
	}

    public void Reset()
    {
    }

	public void SetMap_First()
	{
	}
}
