/*
 * Counts consecutive hits that land within a time window and lights one combo image for each step.
 * When comboTime passes without a new hit, the count and all images are cleared. Reset reloads
 * comboTime and comboDamage from balance data, parsing them as invariant-culture floats so a dot
 * decimal is read the same in every locale.
 */
using UnityEngine;
using System;
using UniRx;
using System.Globalization;

public class ComboManager : MonoBehaviour
{
    [HideInInspector]
    public int comboCount = 0;
    [HideInInspector]
    public bool comboContinue = false;

    [HideInInspector]
    public float comboTime = 3;
    [HideInInspector]
    public float comboDamage = 0.1f;

    public GameObject[] ComboImgs;

    IDisposable timer = Disposable.Empty;

    public void Reset()
    {
        comboCount = 0;

        // int.Parse-style failures apply here: a missing or non-numeric stored value makes
        // float.Parse throw.
        comboTime = float.Parse(BalanceDataManager.Instance.GetData("comboTime"), CultureInfo.InvariantCulture);
        comboDamage = float.Parse(BalanceDataManager.Instance.GetData("comboDamage"), CultureInfo.InvariantCulture);

        foreach (var item in ComboImgs)
        {
            item.SetActive(false);
        }
    }

    public void AddCombo()
    {
        if (!comboContinue)
        {
            comboContinue = true;
            comboCount = 1;
        }
        else
        {
            comboCount++;
        }

        // Only counts 1 to 7 have images, so ComboImgs needs at least seven entries. The third
        // hit, for example, activates ComboImgs[2]. Past seven the count keeps rising but nothing
        // new is shown.
        if (comboCount <= 7)
        {
            ComboImgs[comboCount - 1].SetActive(true);
        }

        // Disposing the previous timer restarts the window on every hit. With comboTime 3, the
        // combo ends 3 seconds after the last hit, not the first.
        timer.Dispose();
        timer = Disposable.Empty;
        timer = Observable
                .Timer(TimeSpan.FromSeconds(comboTime))
                .Subscribe(_ =>
                {
                    comboContinue = false;
                    comboCount = 0;
                    foreach (var item in ComboImgs)
                    {
                        item.SetActive(false);
                    }
                });

        print("AddCombo / comboCount = " + comboCount);
    }

    void Start()
    {

    }
    void Update()
    {

    }
}
