/*
 * Makes the camera ride with a character. StartFollow parents Camera_0 to this object, Follow
 * moves this object along the diagonal, and StopFollow returns the camera to Gameplay_3D and
 * resets this object.
 */
using UnityEngine;

public class CameraUpMove : MonoBehaviour
{
    public Transform CharacterMover;
    public Transform Camera_0;
    public Transform Gameplay_3D;

    void Start()
    {

    }

    public void StartFollow()
    {
        Camera_0.SetParent(transform);
        Follow();
    }

    float calc;
    public void Follow()
    {
        // For example, a mover at x 4 and z 2 gives calc 3 and a local position of (3, 0, 3).
        calc = (CharacterMover.position.x + CharacterMover.position.z) / 2f;
        transform.localPosition = new Vector3(calc, 0, calc);
    }

    public void StopFollow()
    {
        Camera_0.SetParent(Gameplay_3D);
        transform.localPosition = new Vector3(0, 0, 0);
    }
}
