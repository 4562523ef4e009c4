/*
 * Tracks a character's in-match level, experience and stat upgrades, with every coefficient parsed
 * from string balance data. SetFirstLevelData must run first: it loads the per-character base and
 * status rows, resets level and points, and seeds the attack area, energy and dash controllers.
 * AddExp feeds LevelUp, which grants a skill point to players and spends it on a random stat for
 * AI. Each AddSkill method raises one stat up to its max level and then calls SyncUpgrade.
 */
using UnityEngine;
using System.Globalization;

public class CharacterBalanceController : MonoBehaviour
{
    public GameCharacter gameCharacter;

    public int Lv, LvMax, Exp, NextExp, SkillPoint, ATKPoint, HPPoint, DashGaugePoint, AttackDelayPoint;

    /// <summary>
    /// This is the status row chosen in SetFirstLevelData. The AddSkill methods read their max
    /// levels and per-level gains from it.
    /// </summary>
    public CharacterBalanceData_CharacterStatus_Item characterBalanceData_CharacterStatus;
    public int ATK_Base;
    public float MOV_Base;
    public float DASH_Base;
    public float SPIN_Base;
    public float Attack_Delay_Base;
    public float Move_Delay;

    public float DieDropPoint;

    /// <summary>
    /// These are the coefficients of the next-level threshold NextExp = InLvExp1 + InLvExp2 *
    /// InLvExp3 * Lv squared, truncated to int.
    /// </summary>
    private float InLvExp1;
    private float InLvExp2;
    private float InLvExp3;


    public void AddSkill_Attack()
    {
        // ATKPoint counts purchased attack levels and stops at ATK_MaxLv. Once that is reached,
        // nothing happens, including the sync.
        if (ATKPoint < int.Parse(characterBalanceData_CharacterStatus.ATK_MaxLv))
        {
            ATKPoint++;
            ATK_Base = ATK_Base + int.Parse(characterBalanceData_CharacterStatus.ATK_LvUp);
            // The call carries all six current values rather than only attack, so each AddSkill
            // method ends with this same line.
            gameCharacter.gameCharacterPhotonController.SyncUpgrade(ATK_Base, gameCharacter.energyController.CurrentHP, gameCharacter.energyController.MaxHP, gameCharacter.characterBalanceController.Attack_Delay_Base, gameCharacter.dashController.CurrentST, gameCharacter.dashController.MaxST);
        }
    }

    public void AddSkill_HP()
    {
        if (HPPoint < int.Parse(characterBalanceData_CharacterStatus.HP_MaxLv))
        {
            HPPoint++;
            // Max and current HP grow by the same amount, so a damaged character keeps its missing
            // HP. The clamp below keeps current HP from exceeding max.
            gameCharacter.energyController.MaxHP = gameCharacter.energyController.MaxHP + int.Parse(characterBalanceData_CharacterStatus.HP_LvUp);
            gameCharacter.energyController.CurrentHP = gameCharacter.energyController.CurrentHP + int.Parse(characterBalanceData_CharacterStatus.HP_LvUp);
            if (gameCharacter.energyController.MaxHP < gameCharacter.energyController.CurrentHP)
            {
                gameCharacter.energyController.CurrentHP = gameCharacter.energyController.MaxHP;
            }
            gameCharacter.gameCharacterPhotonController.SyncUpgrade(ATK_Base, gameCharacter.energyController.CurrentHP, gameCharacter.energyController.MaxHP, gameCharacter.characterBalanceController.Attack_Delay_Base, gameCharacter.dashController.CurrentST, gameCharacter.dashController.MaxST);
        }
    }

    public void AddSkill_AttackDealy()
    {
        if (AttackDelayPoint < int.Parse(characterBalanceData_CharacterStatus.Attack_Delay_MaxLv))
        {
            AttackDelayPoint++;
            // Unlike the other stats, this one is subtracted. The invariant culture makes a
            // decimal point parse the same way on any device locale.
            Attack_Delay_Base = Attack_Delay_Base - float.Parse(characterBalanceData_CharacterStatus.Attack_Delay_LvUp, CultureInfo.InvariantCulture);
            gameCharacter.gameCharacterPhotonController.SyncUpgrade(ATK_Base, gameCharacter.energyController.CurrentHP, gameCharacter.energyController.MaxHP, gameCharacter.characterBalanceController.Attack_Delay_Base, gameCharacter.dashController.CurrentST, gameCharacter.dashController.MaxST);
        }
    }

    public void AddSkill_DashGauge()
    {
        if (DashGaugePoint < int.Parse(characterBalanceData_CharacterStatus.DashGauge_MaxLv))
        {
            DashGaugePoint++;
            // This follows the same pattern as HP: max and current stamina rise together, then
            // current is clamped to max.
            gameCharacter.dashController.MaxST = gameCharacter.dashController.MaxST + int.Parse(characterBalanceData_CharacterStatus.DashGauge_LvUp);
            gameCharacter.dashController.CurrentST = gameCharacter.dashController.CurrentST + int.Parse(characterBalanceData_CharacterStatus.DashGauge_LvUp);
            if (gameCharacter.dashController.MaxST < gameCharacter.dashController.CurrentST)
            {
                gameCharacter.dashController.CurrentST = gameCharacter.dashController.MaxST;
            }
            gameCharacter.gameCharacterPhotonController.SyncUpgrade(ATK_Base, gameCharacter.energyController.CurrentHP, gameCharacter.energyController.MaxHP, gameCharacter.characterBalanceController.Attack_Delay_Base, gameCharacter.dashController.CurrentST, gameCharacter.dashController.MaxST);
        }
    }

    public void AddExp(int _exp)
    {
        // Only one level is taken here, and only when Exp strictly exceeds NextExp; an equal value
        // does not level up. LevelUp itself recurses for any surplus.
        Exp = Exp + _exp;
        if (NextExp < Exp && Lv < LvMax)
        {
            // For example, with NextExp 22, Exp 20 and a gain of 5, Exp becomes 25 and 3 carries
            // over before LevelUp computes the new threshold.
            Exp = Exp - NextExp;
            LevelUp();
            Singleton<GameSoundManager>.Instance.PlayAttack_Fx_LvUp(transform);
            GamePlay.Instance.gameEffectManager.Play_fx_LvUp(gameCharacter.characterFXPositonController.Position_FxLvUp);
            gameCharacter.energyController.SetEnergyBar();
        }
        // Only the locally owned character notifies GamePlay's inGameLvUp.
        if (gameCharacter.photonView.isMine == true)
        {
            GamePlay.Instance.inGameLvUp.AddExp();
        }
    }

    public void LevelUp()
    {
        // At LvMax the call does nothing, which also ends the recursion below.
        if (Lv >= LvMax)
        {
            return;
        }
        SkillPoint++;
        Lv++;
        // The threshold uses the new Lv. With InLvExp1 10, InLvExp2 2, InLvExp3 1.5 and Lv 2, it
        // is 10 + 2*2*(2*1.5) = 22.
        NextExp = (int)(InLvExp1 + Lv * InLvExp2 * (Lv * InLvExp3));

        // Every level-up fully restores HP.
        gameCharacter.energyController.CurrentHP = gameCharacter.energyController.MaxHP;
        if (gameCharacter.CurrentPlayerType == GameCharacter.PlayerType.AI)
        {
            // AI characters never keep the point: it is taken back and one of four stats is
            // upgraded instead, since Random.Range(0, 4) returns 0 to 3.
            SkillPoint = SkillPoint - 1;
            int r = UnityEngine.Random.Range(0, 4);
            if (r == 0)
            {
                AddSkill_Attack();
            }
            else if (r == 1)
            {
                AddSkill_HP();
            }
            else if (r == 2)
            {
                AddSkill_AttackDealy();
            }
            else if (r == 3)
            {
                AddSkill_DashGauge();
            }
        }

        // Surplus experience can chain several levels in one AddExp call, and each step subtracts
        // the new threshold.
        if (NextExp < Exp)
        {
            Exp = Exp - NextExp;
            LevelUp();
        }
    }

    public void SetFirstLevelData(int outGamelevel)
    {
        // This stays null unless the character type matches one of the three branches below. Later
        // lines read it, so the type must be one of them.
        CharacterBalanceData_CharacterBase_Item characterBalanceData_CharacterBase = null;

        if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10000)
        {
            characterBalanceData_CharacterBase = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterBase(10000).Character_Base;
            // Base data depends only on the character id. Status data also depends on
            // outGamelevel, and only its first entry is used.
            characterBalanceData_CharacterStatus = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterStatus(10000, outGamelevel).Character_Status[0];
        }
        else if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10100)
        {
            characterBalanceData_CharacterBase = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterBase(10100).Character_Base;
            characterBalanceData_CharacterStatus = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterStatus(10100, outGamelevel).Character_Status[0];
        }
        else if (gameCharacter.CurrentChracterType == GameCharacter.ChracterType.Character_10200)
        {
            characterBalanceData_CharacterBase = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterBase(10200).Character_Base;
            characterBalanceData_CharacterStatus = Singleton<CharacterBalanceDataManager>.Instance.GetData_CharacterStatus(10200, outGamelevel).Character_Status[0];
        }

        CharacterBalanceData_Dash dash = Singleton<CharacterBalanceDataManager>.Instance.GetData_Dash();

        // Level state restarts at 1 with zero experience, so the first threshold is InLvExp1 +
        // InLvExp2 * InLvExp3.
        Lv = 1;
        LvMax = int.Parse(characterBalanceData_CharacterBase.InGameMaxLv);
        Exp = 0;
        InLvExp1 = float.Parse(characterBalanceData_CharacterBase.InLvExp1, CultureInfo.InvariantCulture);
        InLvExp2 = float.Parse(characterBalanceData_CharacterBase.InLvExp2, CultureInfo.InvariantCulture);
        InLvExp3 = float.Parse(characterBalanceData_CharacterBase.InLvExp3, CultureInfo.InvariantCulture);
        NextExp = (int)(InLvExp1 + Lv * InLvExp2 * (Lv * InLvExp3));


        // All purchased stat levels reset, so upgrades from an earlier match do not carry over.
        SkillPoint = 0;
        ATKPoint = 0;
        HPPoint = 0;
        DashGaugePoint = 0;
        AttackDelayPoint = 0;

        ATK_Base = System.Convert.ToInt32(characterBalanceData_CharacterStatus.ATK_Base);
        Attack_Delay_Base = System.Convert.ToSingle(characterBalanceData_CharacterStatus.Attack_Delay_Base, CultureInfo.InvariantCulture);

        // Attack range also scales the attack area's transform in X and Z, while view range only
        // sets the overlap radius.
        gameCharacter.gameCharacter_AttackManager.attackArea.SetScale_AttackRange(System.Convert.ToSingle(characterBalanceData_CharacterBase.Attack_Range, CultureInfo.InvariantCulture));
        gameCharacter.gameCharacter_AttackManager.attackArea.SetScale_FieldOfViewRange(System.Convert.ToSingle(characterBalanceData_CharacterBase.View_Range, CultureInfo.InvariantCulture));

        MOV_Base = System.Convert.ToSingle(characterBalanceData_CharacterStatus.MOV_Base, CultureInfo.InvariantCulture);
        Move_Delay = System.Convert.ToSingle(characterBalanceData_CharacterBase.Move_Delay, CultureInfo.InvariantCulture);
        SPIN_Base = System.Convert.ToSingle(characterBalanceData_CharacterStatus.SPIN_Base, CultureInfo.InvariantCulture);

        // HP starts full at the base value.
        gameCharacter.energyController.MaxHP = System.Convert.ToInt32(characterBalanceData_CharacterStatus.HP_Base);
        gameCharacter.energyController.CurrentHP = System.Convert.ToInt32(characterBalanceData_CharacterStatus.HP_Base);
        gameCharacter.energyController.DEF_Base = System.Convert.ToInt32(characterBalanceData_CharacterStatus.DEF_Base);

        // Dash speed, DashGauge_Down and DashOverHitTime come from one shared dash table. Stamina
        // capacity and recovery come from the character's status row.
        DASH_Base = System.Convert.ToSingle(dash.DashSpeed, CultureInfo.InvariantCulture);
        gameCharacter.dashController.MaxST = System.Convert.ToSingle(characterBalanceData_CharacterStatus.DashGauge_Base, CultureInfo.InvariantCulture);
        gameCharacter.dashController.CurrentST = System.Convert.ToSingle(characterBalanceData_CharacterStatus.DashGauge_Base, CultureInfo.InvariantCulture);
        gameCharacter.dashController.AddST = System.Convert.ToSingle(characterBalanceData_CharacterStatus.DashRecovery_Base, CultureInfo.InvariantCulture);
        gameCharacter.dashController.SpendST = System.Convert.ToSingle(dash.DashGauge_Down, CultureInfo.InvariantCulture);
        gameCharacter.dashController.OverHitTime = System.Convert.ToSingle(dash.DashOverHitTime, CultureInfo.InvariantCulture);

        // This is read from the general balance table under the key DieDropPoint and parsed with
        // the invariant culture.
        DieDropPoint = float.Parse(Singleton<BalanceDataManager>.Instance.GetData("DieDropPoint"), CultureInfo.InvariantCulture);
    }


    public void SetInGameLevelData(int inGameLevel)
    {

    }
}
