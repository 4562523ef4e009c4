/*
 * Holds a special item type; Active_SpecialAttack has an empty body.
 */
using UnityEngine;

public class SpecialAttack : MonoBehaviour
{
    public WeaponManager.SpecialItemType specialItemType;
    public SpecialAttack()
    {   
    }
    public void Active_SpecialAttack()
    {
	}

}
