/*
 * Editor gizmo that sweeps a box forward up to 100 units and draws the ray, plus a wire cube where
 * it hits.
 */
using UnityEngine;

// 박스 캐스팅 Test 용
public class BoxCaster : MonoBehaviour {

    public BoxCaster() { }

    void OnCreate()
    {

    }

    void OnUpdate()
    {

    }

    void OnDrawGizmos()
    {
        float range = 100;
        RaycastHit hit;

        // Half-extents are lossyScale / 6, so the full-scale cube drawn at the hit is larger than
        // the box that was swept.
        bool hitChk = Physics.BoxCast(transform.position, transform.lossyScale / 6, transform.forward, out hit, transform.rotation, range);
        Gizmos.color = Color.red;
        if (hitChk)
        {
            Gizmos.DrawRay(transform.position, transform.forward * hit.distance);
            Gizmos.DrawWireCube(transform.position + transform.forward * hit.distance, transform.lossyScale);
        }
        else
        {
            Gizmos.DrawRay(transform.position, transform.forward * range);
        }
    }
}
