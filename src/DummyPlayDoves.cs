/*
 * Each time the object is enabled, this restarts the animator's "Move" state from its beginning.
 */
using UnityEngine;

public class DummyPlayDoves : MonoBehaviour
{

    public Animator anim;

    public void OnEnable()
    {
        anim.Play("Move", -1, 0);
    }
}
