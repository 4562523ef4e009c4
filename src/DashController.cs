/*
 * Manages stamina for dashing. CheckRunButton reads Action2 on the active InControl device and
 * switches the GameCharacter between Run and Walk. It refills stamina while the button is up or
 * while in OverHit. SubStemina spends stamina, and OverHit blocks dashing for OverHitTime while
 * tinting the bar. All amounts are scaled by Time.deltaTime, so AddST and SpendST act as
 * per-second rates when called once per frame.
 */
using UnityEngine;
using System;
using InControl;
using UniRx;

public class DashController : MonoBehaviour
{
    public GameCharacter gameCharacter;

    public tk2dUIProgressBar SteminaBar;

    public tk2dClippedSprite SteminaBarColor;

    public float MaxST = 100;
    public float AddST = 200;
    public float SpendST = 200;
    public float CurrentST = 100;

    public float OverHitTime = 0.5f;

    public enum DashState
    {
        None,
        Dash,
        OverHit
    }

    public DashState CurrentDashState = DashState.None;

    public void SetSteminaBar()
    {
        // The bar shows a fraction, so 50 out of 100 displays as 0.5.
        SteminaBar.Value = CurrentST / MaxST;
    }

    public void AddStemina()
    {
        if (CurrentST < MaxST)
        {
            // For example, with AddST 200 and a deltaTime of 0.02, each call adds 4, clamped to
            // MaxST.
            CurrentST = CurrentST + AddST * Time.deltaTime;
            if (MaxST < CurrentST)
            {
                CurrentST = MaxST;
            }
            SetSteminaBar();
        }
    }

    public bool SubStemina()
    {
        bool result = false;
        // With SpendST 200 and a deltaTime of 0.02 the cost is 4. Stamina must be strictly greater
        // than the cost, so at exactly 4 the method spends nothing and returns false.
        if (CurrentST > SpendST * Time.deltaTime)
        {
            result = true;
            CurrentST = CurrentST - SpendST * Time.deltaTime;
            SetSteminaBar();
        }

        return result;
    }

    IDisposable OverHitTimer = Disposable.Empty;
    public void OverHit()
    {
        // Calls made while already in OverHit are ignored, so the lock lasts OverHitTime from the
        // first call and is not extended.
        if (CurrentDashState != DashState.OverHit)
        {
            CurrentDashState = DashState.OverHit;
            SteminaBarColor.color = new Color32(244, 43, 66, 255);

            OverHitTimer.Dispose();
            OverHitTimer = Disposable.Empty;
            OverHitTimer = Observable
                .Timer(TimeSpan.FromSeconds(OverHitTime))
                .Subscribe(_ =>
                {
                    SteminaBarColor.color = new Color32(252, 184, 43, 255);
                    CurrentDashState = DashState.None;
                });
        }
    }

    public void CheckRunButton()
    {
        var inputDevice = InputManager.ActiveDevice;
        if (inputDevice.Action2.IsPressed)
        {
            // While in OverHit, holding the button refills stamina instead of starting a dash.
            if (CurrentDashState == DashController.DashState.OverHit)
            {
                AddStemina();
            }
            else
            {
                // This only checks that a dash is affordable. CheckRunButton never spends stamina
                // itself; only SubStemina does.
                if (CurrentST > SpendST * Time.deltaTime)
                {
                    CurrentDashState = DashState.Dash;
                    gameCharacter.Run();
                }
            }
        }
        else
        {
            // Releasing the button leaves OverHit in place, so only the OverHit timer clears it.
            if (CurrentDashState != DashState.OverHit)
            {
                CurrentDashState = DashState.None;
            }
            gameCharacter.Walk();

            AddStemina();
        }
    }
}
