/*
 * A click starts a two-second run phase shown by isRun, and blocks further clicks for five
 * seconds. A DOTween tween of m_MoveVariable from 0 to 1 acts as that five-second timer, and its
 * completion clears isRunButton. OnEnable clears both flags.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using DG.Tweening;
using UniRx;

public class DashButton : MonoBehaviour
{
    public bool isRun = false;
    bool isRunButton = false;

    float m_MoveVariable;

    public Image circleImg;

    public void OnEnable()
    {
        isRunButton = false;
        isRun = false;
    }

    public void ClickButton()
    {
        if (!isRunButton)
        {
            isRunButton = true;
            isRun = true;
            m_MoveVariable = 0;
            // This class never reads the tween's value; only its duration and completion matter.
            DOTween.To(() => m_MoveVariable, x => m_MoveVariable = x, 1f, 5f)
                .OnUpdate(delegate
                {
                })
                 .OnComplete(delegate
                 {
                     isRunButton = false;
                 });

            var source = Observable.Timer(TimeSpan.FromSeconds(2));
            source.Subscribe(_ =>
            {
                isRun = false;
            });
        }
    }
}
