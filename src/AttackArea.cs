/*
 * Finds a target for its character by gathering colliders in a sphere around AttackArea_Collider
 * and letting the attack manager's CheckAttackPriority choose among them. There are two radii,
 * attack range and field-of-view range, and each is multiplied by 2.5, so the defaults 1 and 4
 * give 2.5 and 10 world units.
 */
using UnityEngine;

public class AttackArea : MonoBehaviour
{
    public Transform AttackArea_Collider;
    public GameCharacter gameCharacter;

    public float AttackRange = 1f;
    public float FieldOfViewRange = 4f;

    public void SetScale_AttackRange(float s)
    {
        // Scales the object in X and Z only, keeping Y at 1, and stores the same value as the
        // attack overlap radius.
        transform.localScale = new Vector3(s, 1, s);
        AttackRange = s;
    }

    public void SetScale_FieldOfViewRange(float s)
    {
        FieldOfViewRange = s;
    }

    public Collider CheckCollider_AttackRange()
    {
        Collider target = null;
        Collider[] colliders = Physics.OverlapSphere(AttackArea_Collider.position, 2.5f * AttackRange);
        target = gameCharacter.gameCharacter_AttackManager.CheckAttackPriority(colliders);

        return target;
    }

    public Collider CheckCollider_FieldOfViewRange()
    {
        Collider target = null;
        Collider[] colliders = Physics.OverlapSphere(AttackArea_Collider.position, 2.5f * FieldOfViewRange);
        target = gameCharacter.gameCharacter_AttackManager.CheckAttackPriority(colliders);

        return target;
    }

    void OnDrawGizmos()
    {
        // Draws the wider view sphere in the editor.
        Gizmos.DrawWireSphere(AttackArea_Collider.position, 2.5f * FieldOfViewRange);
    }
}
