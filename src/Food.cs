/*
 * A networked food item. When Photon instantiates it, it reads Id, Exp and Prefab from the
 * instantiation data, parents itself under FoodSet, names itself after its view id, and grows from
 * 0.05 to its original scale over 0.2 seconds. Only the master client destroys food; other clients
 * ask the master through an RPC. isTrigger stops a second destroy and is reset on each enable.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class Food : Photon.PunBehaviour
{
    public bool isDestroyTrigger;

    public int Id;
    public int Exp;
    public string Prefab;

    private bool isTrigger = false;

    public void OnEnable()
    {
        isTrigger = false;
    }

    public void SetState()
    {
        this.transform.SetParent(GamePlay.Instance.foodItemManager.FoodSet);
    }

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        // The data order is fixed as [0] Id, [1] Exp, [2] Prefab, and the sender must pack the
        // values in that order.
        Id = Convert.ToInt32(photonView.instantiationData[0]);
        Exp = Convert.ToInt32(photonView.instantiationData[1]);
        Prefab = Convert.ToString(photonView.instantiationData[2]);
        SetState();
        // The prefab's scale is read before shrinking so the tween can return to it.
        float scale = this.transform.localScale.x;
        this.transform.localScale = new Vector3(0.05f, 0.05f, 0.05f);

        //스케일을 다시 되돌리는 코드.
        this.transform.DOScale(new Vector3(scale, scale, scale), 0.2f);

        // For example, viewID 1005 gives "item_1005".
        this.gameObject.name = "item_" + photonView.viewID;
    }

    private void OnTriggerEnter(Collider other)
    {
    }

    public void DestroyGO()
    {
        if (PhotonNetwork.isMasterClient)
        {
            if (!isTrigger)
            {
                isTrigger = true;
                GamePlay.Instance.tordalio_NetworkManager.Destroy(this.gameObject);
            }
        }
        else
        {
            // Non-master clients do not set isTrigger, so repeated calls send repeated RPCs, and
            // the master's isTrigger check ignores all but the first.
            photonView.RPC("DestroyGO_RPC", PhotonTargets.MasterClient);
        }
    }

    [PunRPC]
    public void DestroyGO_RPC()
    {
        if (!isTrigger)
        {
            isTrigger = true;
            GamePlay.Instance.tordalio_NetworkManager.Destroy(this.gameObject);
        }
    }
}
