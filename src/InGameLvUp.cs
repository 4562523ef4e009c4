/*
 * Drives the in-game level panel, which shows either an experience bar or skill-upgrade buttons
 * using the local character's balance controller. AddExp picks the view: any unspent skill point
 * shows the buttons, and otherwise the bar is shown. Each Click_ handler spends one point on one
 * stat while that stat is below its maximum, refreshes the buttons, and switches back to the bar
 * once no points remain.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameLvUp : MonoBehaviour
{
    public GameObject Exp;
    public GameObject LvUp;

    public Image ExpBarGauge;

    public LocalizationItem SkillPoint;

    public Text AtkPoint;
    public Text HPPoint;
    public Text DashGaugePoint;
    public Text AttackDelayPoint;

    public LocalizationItem Lv_Value;
    public GameObject LvMax_Value;

    public void AddExp()
    {
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint > 0)
        {
            SetSkillUpButton();
        }
        else
        {
            SetLevelGauge();
        }
    }

    public void SetSkillUpButton()
    {
        // The activeSelf checks call SetActive only when the state actually changes.
        if (Exp.activeSelf == true)
        {
            Exp.SetActive(false);
        }
        if (LvUp.activeSelf == false)
        {
            LvUp.SetActive(true);
        }

        SkillPoint.SetText(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint);

        // Each stat is shown as current/max, e.g. "3/5"; the maximum comes from the character
        // status balance data.
        AtkPoint.text = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.ATKPoint.ToString() + "/" + GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.ATK_MaxLv.ToString();
        HPPoint.text = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.HPPoint.ToString() + "/" + GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.HP_MaxLv.ToString();
        DashGaugePoint.text = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.DashGaugePoint.ToString() + "/" + GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.DashGauge_MaxLv.ToString();
        AttackDelayPoint.text = GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AttackDelayPoint.ToString() + "/" + GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.Attack_Delay_MaxLv.ToString();
    }

    public void SetLevelGauge()
    {
        if (Exp.activeSelf == false)
        {
            Exp.SetActive(true);
        }
        if (LvUp.activeSelf == true)
        {
            LvUp.SetActive(false);
        }

        // Float casts avoid integer division, which would show 0 until Exp reached NextExp. For
        // example, 30/120 fills a quarter of the bar.
        ExpBarGauge.fillAmount = (float)GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Exp / (float)GamePlay.Instance.gameController.gameCharacter.characterBalanceController.NextExp;

        // At or above LvMax the numeric level is replaced by the max label.
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Lv >= GamePlay.Instance.gameController.gameCharacter.characterBalanceController.LvMax)
        {
            LvMax_Value.SetActive(true);
            Lv_Value.gameObject.SetActive(false);
        }

        else
        {
            LvMax_Value.SetActive(false);
            Lv_Value.gameObject.SetActive(true);
            Lv_Value.SetText(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.Lv);
        }
    }

    public void Click_Attack()
    {
        // The max level is stored as a string and parsed here; int.Parse throws if it is not an
        // integer. At the cap, the click changes nothing, including the view.
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.ATKPoint < int.Parse(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.ATK_MaxLv))
        {
            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint > 0)
            {
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint -= 1;
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AddSkill_Attack();

                SetSkillUpButton();
            }

            // Runs even when no point was spent. With SkillPoint 1 and ATK 2/5, one click spends
            // the point, shows 3/5, then switches to the bar.
            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint <= 0)
            {
                SetLevelGauge();
            }
        }
    }

    /// <summary>
    /// Same flow as Click_Attack, applied to the HP stat and its maximum.
    /// </summary>
    public void Click_HP()
    {
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.HPPoint < int.Parse(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.HP_MaxLv))
        {
            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint > 0)
            {
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint -= 1;
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AddSkill_HP();

                SetSkillUpButton();
            }

            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint <= 0)
            {
                SetLevelGauge();
            }
        }
    }

    /// <summary>
    /// Same flow as Click_Attack, applied to the dash gauge stat.
    /// </summary>
    public void Click_DashGauge()
    {
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.DashGaugePoint < int.Parse(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.DashGauge_MaxLv))
        {
            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint > 0)
            {
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint -= 1;
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AddSkill_DashGauge();

                SetSkillUpButton();
            }

            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint <= 0)
            {
                SetLevelGauge();
            }
        }
    }

    /// <summary>
    /// Same flow as Click_Attack, applied to the attack delay stat.
    /// </summary>
    public void Click_AttackDelay()
    {
        if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AttackDelayPoint < int.Parse(GamePlay.Instance.gameController.gameCharacter.characterBalanceController.characterBalanceData_CharacterStatus.Attack_Delay_MaxLv))
        {
            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint > 0)
            {
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint -= 1;
                GamePlay.Instance.gameController.gameCharacter.characterBalanceController.AddSkill_AttackDealy();

                SetSkillUpButton();
            }

            if (GamePlay.Instance.gameController.gameCharacter.characterBalanceController.SkillPoint <= 0)
            {
                SetLevelGauge();
            }
        }
    }
}
