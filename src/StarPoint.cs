/*
 * A networked star pickup. On Photon instantiation it names itself by view ID and reads its target
 * position from the first instantiation datum. It then parents itself under StarPointPos and rises
 * from 5 units below into place over 3 seconds. A player touching it gains a star point; the
 * pickup is then moved away, reparented to the destroy buffer and asks the master client to
 * destroy it. IsDestroy and IsDestroyGO_RPC keep each of those steps from running twice.
 */
using System;
using UniRx;
using UnityEngine;
using DG.Tweening;

public class StarPoint : Photon.PunBehaviour
{
	public Vector3 SpawnPostion = Vector3.zero;
	private bool IsDestroy;
	private bool IsDestroyGO_RPC;
    IDisposable TimerDestoryDispose = Disposable.Empty;
    public StarPoint()
    {
    }

	public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
	{
		this.gameObject.name = "StarPoint_" + photonView.viewID;
		this.SpawnPostion = (Vector3)photonView.instantiationData[0];

		this.transform.SetParent(GamePlay.Instance.StarPointPos);
		this.transform.localScale = new Vector3(1, 1, 1);
		this.transform.position = SpawnPostion + new Vector3(0f, -5f, 0f);
        this.transform.DOMoveY(SpawnPostion.y, 3f);
	}

	public virtual void OnPhotonPlayerConnected(PhotonPlayer newPlayer)
	{
	}

	public void OnTriggerEnter(Collider other)
    {
        if (!IsDestroy)
        {
			if (other.gameObject.tag.Equals(GameDefine.Tag.Player.ToString()))
			{
				IsDestroy = true;

				other.gameObject.GetComponent<GameCharacter>().gameCharacterStatusInfo.AddStarPoint();

                this.gameObject.transform.position = new Vector3(1000, 0, 0);
                this.gameObject.transform.SetParent(GamePlay.Instance.DestroyBufferPos);
                this.DestroyGO();
			}
        }
	}

    public void OnDestroy()
    {
        TimerDestoryDispose.Dispose();
    }

    public void TimerDestory()
    {
        if (PhotonNetwork.isMasterClient)
		{
			TimerDestoryDispose.Dispose();
		    // Only the master client arms the 30-second expiry, and each call replaces any earlier
		    // timer.
		    TimerDestoryDispose = Observable.Timer(TimeSpan.FromSeconds(30))
		        .Subscribe(_ =>
		        {
                    this.gameObject.transform.position = new Vector3(1000, 0, 0);
					this.gameObject.transform.SetParent(GamePlay.Instance.DestroyBufferPos);
					this.DestroyGO();
		        });
		}

    }

    public void DestroyGO()
    {
        photonView.RPC("DestroyGO_RPC", PhotonTargets.MasterClient);
    }

    [PunRPC]
    public void DestroyGO_RPC()
    {
		// Several destroy requests can reach the master; this flag lets only the first one call
		// PhotonNetwork.Destroy.
		if (PhotonNetwork.isMasterClient && !IsDestroyGO_RPC)
        {
			IsDestroyGO_RPC = true;
			PhotonNetwork.Destroy(this.gameObject);
        }
    }
}
