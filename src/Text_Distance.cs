/*
 * Holds the text mesh that Text_DistanceList fills with a distance label.
 */
using UnityEngine;

public class Text_Distance : MonoBehaviour
{
    public EasyFontTextMesh distanceText;
    public Text_Distance()
    {
    }
}
