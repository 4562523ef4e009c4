/*
 * Editor gizmo that sweeps a sphere along dir up to maxDistance and draws the path, plus a wire
 * sphere where it hits.
 */
using UnityEngine;

// 스피어 캐스팅 Test 용
public class SphereCaster : MonoBehaviour {

    public float maxDistance = 1;
    public Vector3 dir = new Vector3(0, 0, 0);

    public SphereCaster() { }

    void OnCreate()
    {

    }

    void OnUpdate()
    {

    }

    void OnDrawGizmos()
    {
        RaycastHit hit;

        // Radius is one twelfth of the x world scale; dir isn't normalized, so drawn lengths scale
        // with its magnitude.
        bool hitChk = Physics.SphereCast(transform.position, transform.lossyScale.x / 12, dir, out hit, maxDistance);
        Gizmos.color = Color.red;
        if (hitChk)
        {
            Gizmos.DrawRay(transform.position, dir * hit.distance);
            Gizmos.DrawWireSphere(transform.position + dir * hit.distance, transform.lossyScale.x / 12);
        }
        else
        {
            Gizmos.DrawRay(transform.position, dir * maxDistance);
        }
    }
}
