/*
 * Each time it is enabled, turns the attached AmplifyColorEffect on for every platform except
 * Android screens shorter than 1300 pixels, where it is switched off.
 */
using UnityEngine;

public class CameraGrading : MonoBehaviour
{
    public void OnEnable()
    {
        if (Application.platform == RuntimePlatform.Android)
        {
            if (Screen.height >= 1300)
            {
                GetComponent<AmplifyColorEffect>().enabled = true;
            }
            else
            {
                GetComponent<AmplifyColorEffect>().enabled = false;
            }
        }
        else
        {
            GetComponent<AmplifyColorEffect>().enabled = true;
        }
    }
}
