/*
 * A component whose OnEnable is empty, so enabling it does nothing.
 */
using UnityEngine;

public class EasyTouchScaler : MonoBehaviour
{

    public void OnEnable()
    {

    }
}
