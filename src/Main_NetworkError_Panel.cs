/*
 * Retry button of the network-lost panel: restarts the NetworkManager's HTTP request and hides the
 * network-lost object.
 */
using UnityEngine;

public class Main_NetworkError_Panel : MonoBehaviour
{
    public Main_NetworkError_Panel ()
    {
    }

    void Start ()
    {
    }

    void Update ()
    {
    }

    public void Click_Button ()
    {
        Singleton<NetworkManager>.Instance.Start_HTTPRequest ();
        Singleton<NetworkManager>.Instance.NetworkLost.SetActive (false);
    }
}
