/*
 * Holds a block's grid coordinates and one of nine colors, which is None until assigned.
 */
using UnityEngine;

public class BlockItem : MonoBehaviour
{
    public enum ColorType
    {
        Color_0, Color_1, Color_2, Color_3, Color_4, Color_5, Color_6, Color_7, Color_8, None
    }
    
    public int posX, posY;
    public ColorType colorType = ColorType.None;
}
