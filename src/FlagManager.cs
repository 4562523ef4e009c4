using UnityEngine;

public class FlagManager : MonoBehaviour
{
    /// <summary>
    /// Only holds flags assigned in the inspector. It has no behaviour.
    /// </summary>
    public GameObject[] Flags;
}
