/*
 * Forced-update button: opens the store page and leaves the panel open.
 */
using UnityEngine;

public class Main_NewUpdate_Panel : MonoBehaviour
{
    public Main_NewUpdate_Panel ()
    {
    }

    public void Click_OK ()
    {
        Application.OpenURL (StaticSet.Instance.OpenURLStore);
    }
}
