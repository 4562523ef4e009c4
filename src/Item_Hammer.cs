/*
 * Exposes a HammerPoint Transform; the class has no logic of its own.
 */
using UnityEngine;

public class Item_Hammer : MonoBehaviour
{
    public Transform HammerPoint;
}
