/*
 * Runs a cooldown button: a click fills circleImg from 0 to 1 over 5 seconds, keeps isRun true for
 * the first 2 seconds, and ignores further clicks until the fill tween completes.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class AttackButton : MonoBehaviour
{
    public Image circleImg;
    private float m_MoveVariable;
    public bool isRun;

    private bool isRunButton;

    public void OnEnable()
    {
        // Re-enabling resets both flags so the button can be clicked again.
        isRunButton = false;
        isRun = false;
    }

    public void ClickButton()
    {
        if (!isRunButton)
        {
            isRunButton = true;
            isRun = true;
            m_MoveVariable = 0f;

            DOTween.To(() => m_MoveVariable, x => m_MoveVariable = x, 1f, 5f).
                OnUpdate(() =>
                {
                    circleImg.fillAmount = m_MoveVariable;
                }).
                OnComplete(() =>
                {
                    isRunButton = false;
                });
            Observable.Timer(TimeSpan.FromSeconds(2)).
                Subscribe(_ => isRun = false);
        }
    }
}
