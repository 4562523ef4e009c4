/*
 * Networked heal pickup. When created through Photon it takes its spawn point from the
 * instantiation data, rises from 5 units below that point over 3 seconds, and loads its heal
 * amount from map-item balance data. The first Player-tagged collider to enter it gains energy and
 * syncs it. The kit is then moved out of view, and the master client is asked by RPC to destroy it
 * on the network.
 */
using DG.Tweening;
using UnityEngine;

public class HealKit : Photon.PunBehaviour
{
    /// <summary>
    /// Set on the first Player contact so later trigger events on this client cannot heal again
    /// before the network destroy arrives.
    /// </summary>
    private bool IsDestroy = false;

    /// <summary>
    /// Default of 10, replaced in OnPhotonInstantiate by the balance data's HP_Heal.
    /// </summary>
    private int HealPoint = 10;
    public Vector3 SpawnPostion = Vector3.zero;

    /// <summary>
    /// Makes the master destroy the object only once, even if several clients send the RPC.
    /// </summary>
    private bool IsDestroyGO_RPC = false;

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        //Name Object
        this.gameObject.name = "HealKit_" + this.photonView.viewID;

        // The first instantiation-data entry must be a Vector3, otherwise this cast throws.
        SpawnPostion = (Vector3)photonView.instantiationData[0];

        this.transform.SetParent(GamePlay.Instance.HealkitPos);

        this.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);

        this.transform.position = SpawnPostion + new Vector3(0.0f, -5.0f, 0.0f);

        transform.DOMoveY(SpawnPostion.y, 3.0f);

        ItemBalanceData_MapItem itemData = Singleton<CharacterBalanceDataManager>.Instance.GetData_MapItem(40001);

        HealPoint = itemData.HP_Heal;
    }

    public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
    {

    }

    public void OnTriggerEnter(Collider other)
    {
        if (IsDestroy == false)
        {
            if (other.gameObject.tag.Equals(GameDefine.Tag.Player.ToString()))
            {
                IsDestroy = true;

                GameCharacter gc = other.gameObject.GetComponent<GameCharacter>();

                //Heal Player
                gc.energyController.AddEnergy(HealPoint);

                gc.gameCharacterPhotonController.SetEnergy();

                // The kit is hidden locally straight away, because only the master client performs
                // the actual network destroy.
                this.gameObject.transform.position = new Vector3(1000f, 0.0f, 0.0f);
                this.gameObject.transform.SetParent(GamePlay.Instance.DestroyBufferPos);

                DestroyGO();
            }
        }
    }

    public void DestroyGO()
    {
        photonView.RPC("DestroyGO_RPC", PhotonTargets.MasterClient);
    }

    [PunRPC]
    public void DestroyGO_RPC()
    {
        // The RPC targets the master client; the check repeats that condition on the receiving
        // side.
        if (PhotonNetwork.isMasterClient)
        {
            if (IsDestroyGO_RPC == false)
            {
                IsDestroyGO_RPC = true;

                PhotonNetwork.Destroy(this.gameObject);
            }
        }
    }
}
