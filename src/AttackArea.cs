using UnityEngine;

public class AttackArea : MonoBehaviour
{
    public Transform AttackArea_Collider;
    public GameCharacter gameCharacter;

    public float AttackRange = 1f;
    public float FieldOfViewRange = 4f;

    public void SetScale_AttackRange(float s)
    {
        transform.localScale = new Vector3(s, 1, s);
        AttackRange = s;
    }

    public void SetScale_FieldOfViewRange(float s)
    {
        FieldOfViewRange = s;
    }

    public Collider CheckCollider_AttackRange()
    {
        Collider ba = null;
        Collider[] sbs = Physics.OverlapSphere(AttackArea_Collider.position, 2.5f * AttackRange);
        ba = gameCharacter.gameCharacter_AttackManager.CheckAttackPriority(sbs);

        return ba;
    }

    public Collider CheckCollider_FieldOfViewRange()
    {
        Collider ba = null;
        Collider[] sbs = Physics.OverlapSphere(AttackArea_Collider.position, 2.5f * FieldOfViewRange);
        ba = gameCharacter.gameCharacter_AttackManager.CheckAttackPriority(sbs);

        return ba;
    }

    void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(AttackArea_Collider.position, 2.5f * FieldOfViewRange);
    }
}
