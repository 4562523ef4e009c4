/*
 * Tracks HP for both player characters and mobs and keeps the energy bar in sync. AddDamage first
 * subtracts DEF_Base. At zero HP, objects with a GameCharacterDeathController die through that
 * controller. Otherwise the Mob component dies and the attacking GameCharacter gains the mob's
 * GetExp. The attacker is found with GameObject.Find(srcName), and its TargetGO is cleared. A hit
 * effect plays at the end of every call.
 */
using UnityEngine;

public class EnergyController : MonoBehaviour
{
    public GameCharacterDeathController gameCharacterDeathController;

    public CharacterFXPositonController characterFXPositonController;

    public tk2dUIProgressBar EnergyBar;

    public int DEF_Base = 0;

    public int MaxHP = 100;
    public int CurrentHP = 100;

    public void SetEnergyBar()
    {
        // Casting both values to float avoids integer division, so 50 / 100 gives 0.5 instead of
        // 0.
        EnergyBar.Value = (float)CurrentHP / (float)MaxHP;
    }

    public void AddEnergy(int energy)
    {
        Singleton<GameSoundManager>.Instance.PlayAttack_Fx_Heal(this.transform);
        GamePlay.Instance.gameEffectManager.Play_fx_Heal(this.GetComponent<GameCharacter>().characterFXPositonController.Position_FxHeal);

        // Healing is capped at MaxHP: 90 HP plus 20 energy with MaxHP 100 gives 100. The sound and
        // effect play even when HP is already full.
        CurrentHP = CurrentHP + energy;
        if (MaxHP < CurrentHP)
        {
            CurrentHP = MaxHP;
        }
        SetEnergyBar();
    }

    public void AddDamage(string srcName, int damage)
    {
        // For example, 12 damage against DEF 5 removes 7 HP. Damage at or below DEF leaves HP
        // unchanged, but the hit effects still play.
        damage -= DEF_Base;
        if (damage > 0)
        {
            CurrentHP = CurrentHP - damage;
            if (CurrentHP <= 0)
            {
                CurrentHP = 0;
            }
            SetEnergyBar();
        }

        // This death check runs whether or not any damage got through.
        if (CurrentHP <= 0)
        {
            CurrentHP = 0;
            SetEnergyBar();

            if (gameCharacterDeathController != null)
            {
                gameCharacterDeathController.Death(srcName);

                // The attacker is found by object name, so srcName must exactly match a scene
                // object's name for its target to be cleared.
                var srcGO = GameObject.Find(srcName);
                if (srcGO != null)
                {
                    var gamecharacter = srcGO.GetComponent<GameCharacter>();
                    if (gamecharacter != null)
                    {
                        gamecharacter.TargetGO = null;
                    }

                    var mob = srcGO.GetComponent<Mob>();
                    if (mob != null)
                    {
                        mob.TargetGO = null;
                    }
                }
            }
            else
            {
                var myMob = this.GetComponent<Mob>();
                if (myMob != null)
                {
                    myMob.Death();
                    var srcGO = GameObject.Find(srcName);
                    if (srcGO != null)
                    {
                        var gamecharacter = srcGO.GetComponent<GameCharacter>();
                        if (gamecharacter != null)
                        {
                            gamecharacter.TargetGO = null;

                            /* only isMine */
                            srcGO.GetComponent<GameCharacterPhotonController>().AddExp(myMob.GetExp);
                        }
                    }
                }
            }
        }

        if (gameCharacterDeathController != null)
        {
            GamePlay.Instance.gameEffectManager.Play_fx_Gun_Hit(characterFXPositonController.Position_FxHit);
        }
        else
        {
            // An object without a death controller must have a Mob component, or these calls
            // throw.
            GamePlay.Instance.gameEffectManager.Play_fx_Mob_Hit(this.GetComponent<Mob>().Postion_FxMobHit);
            this.GetComponent<Mob>().mobAIAgent.BeShot();
        }
    }
}
