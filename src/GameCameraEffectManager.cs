/*
 * Holds the camera's Amplify Color effect and a texture; EffectOff disables the effect component,
 * while EffectOn leaves it as it is.
 */
using UnityEngine;

public class GameCameraEffectManager : MonoBehaviour {

    public AmplifyColorEffect amplifyColorEffect;
    public Texture sephia3;

    public void EffectOn()
    {
    }

    public void EffectOff()
    {
        amplifyColorEffect.enabled = false;
    }


}
