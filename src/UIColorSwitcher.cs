/*
 * Holds three Inspector-set arrays (tags, ColorType values and colors) with no behavior of its
 * own.
 */
using UnityEngine;


public class UIColorSwitcher : MonoBehaviour
{
    public string[] tags;

    public enum ColorType
    {
        Normal,
        Highlighted,
        Pressed,
        Disabled
    }

    public ColorType[] colorTypes;

    public Color[] colors;
}
