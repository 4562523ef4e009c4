/*
 * Destroys its own object three seconds after each enable. Re-enabling restarts the countdown, and
 * OnDestroy disposes any pending timer so it cannot fire after destruction.
 */
using UnityEngine;
using UniRx;
using System;

public class Effect_Shield : Photon.PunBehaviour
{
    IDisposable disposeTimer = Disposable.Empty;

    public void OnEnable()
    {
        disposeTimer.Dispose();
        disposeTimer = Disposable.Empty;
        disposeTimer = Observable
           .Timer(TimeSpan.FromSeconds(3))
           .Subscribe(_ =>
           {
               if (this.gameObject != null)
               {
                   Destroy(this.gameObject);
               }
           });
    }

    private void OnDestroy()
    {
        disposeTimer.Dispose();
        disposeTimer = Disposable.Empty;
    }
}
