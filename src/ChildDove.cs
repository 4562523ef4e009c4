/*
 * Makes a networked follower trail a parent transform every frame while enabled, scale itself by
 * level from balance data, and add a kill when its own copy touches another dove. The parent is
 * looked up by object name through a buffered RPC, and a failed lookup destroys this object. Each
 * frame, the follower keeps within a distance that shrinks as its facing lines up with the parent.
 * It also snaps between two fixed orientations depending on which way it steps. SetScale sets that
 * base distance, so it must run again after Lv changes.
 */
using System;
using UniRx;
using UnityEngine;

public class ChildDove : Photon.PunBehaviour
{
    public bool isDestroyTrigger;
    public Transform ParentDove;
    public Transform CharacterRotation;
    public Transform Scale;
    public Animator TrashDove_X_Anim;
    public int Exp;
    public int NextExp;
    public int Lv = 1;
    public int isAIPlay = -1;

    float distance = 1.8f;
    IDisposable timerDispose = Disposable.Empty;

    public virtual void OnPhotonInstantiate(PhotonMessageInfo info)
    {
        PlayAnim_Move();
        this.transform.SetParent(Singleton<GameStartManager>.Instance.PlayerPos);
        // The first instantiation value is stored here, and the kill check in OnTriggerEnter only
        // runs while it is -1.
        isAIPlay = Convert.ToInt32(photonView.instantiationData[0]);
        this.gameObject.name = "Child_Dove_" + photonView.viewID;
    }

    public void SetParentDove(string name)
    {
        if (photonView.isMine)
        {
            // AllBuffered also delivers the call to players who join later, so they resolve the
            // same parent.
            photonView.RPC("SetParentDove_RPC", PhotonTargets.AllBuffered, name);
        }
    }

    [PunRPC]
    public void SetParentDove_RPC(string name)
    {
        // The parent is resolved by global object name; if nothing has that name, this follower is
        // removed instead of left without a parent.
        if (GameObject.Find(name) != null)
        {
            ParentDove = GameObject.Find(name).transform;
        }
        else
        {
            GamePlay.Instance.tordalio_NetworkManager.Destroy(this.gameObject);
        }
    }

    public void PlayAnim_Idle()
    {
        TrashDove_X_Anim.Play("Idle", -1, 0);
    }

    public void PlayAnim_Move()
    {
        TrashDove_X_Anim.Play("Move", -1, 0);
    }

    public void OnEnable()
    {
        // Disposing any earlier subscription first means that repeated enables never stack two
        // follow loops.
        timerDispose.Dispose();
        timerDispose = Disposable.Empty;
        timerDispose = Observable.EveryUpdate().Subscribe(_ =>
        {
            if (ParentDove != null)
            {
                float currentDistance = Vector3.Distance(transform.position, ParentDove.position);
                // mid is how far the angle to the parent is from 90 degrees. For example, with
                // distance 1.8, an angle of 90 gives a max of 1.8, and an angle of 10 gives mid 80
                // and a max of 0.
                float mid = Mathf.Abs(Vector3.Angle(transform.forward, ParentDove.position - transform.position) - 90);
                float maxdistance = distance - (distance * (mid / 80));

                if (maxdistance < currentDistance)
                {
                    // Only the excess over maxdistance is covered, so the follower ends exactly
                    // maxdistance from the parent.
                    var nextPosition = Vector3.MoveTowards(transform.position, ParentDove.position, currentDistance - maxdistance);
                    // The sign of x+z of the step picks a facing. Each branch only changes
                    // rotation from the opposite preset, so it flips once per change of direction.
                    if (((transform.position - nextPosition).x + (transform.position - nextPosition).z) > 0)
                    {
                        if (CharacterRotation.eulerAngles.y == 135)
                        {
                            CharacterRotation.eulerAngles = new Vector3(50, 315, 0);
                        }
                    }
                    else
                    {
                        if (CharacterRotation.eulerAngles.y == 315)
                        {
                            CharacterRotation.eulerAngles = new Vector3(310, 135, 0);
                        }
                    }
                    transform.position = nextPosition;
                }
            }
        });
    }

    public void OnDisable()
    {
        timerDispose.Dispose();
        timerDispose = Disposable.Empty;
    }

    public void SetScale()
    {
        // The first entry whose Id equals Lv wins. With no match, both scale and distance stay as
        // they were.
        foreach (CustomData_lvUpData_Item item in Singleton<CustomGameBalanceData>.Instance.customData_lvUpData.lvUpData)
        {
            if (Lv == item.Id)
            {
                Scale.localScale = new Vector3(item.Scale, item.Scale, item.Scale);
                // The gap grows with size, so scale 0.4 gives 1.8, the same as the initial value.
                distance = Scale.localScale.x * 4.5f;
                break;
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (!photonView.isMine)
            return;
        // This object's own name starts with "Child_", so other followers do not match the "Dove_"
        // prefix test.
        if (other.gameObject.Equals(this.gameObject) == false &&
            other.gameObject.name.IndexOf("Dove_") == 0 &&
            isAIPlay == -1)
        {
            // The other object must carry a Dove component, and only one owned elsewhere, or with
            // a non -1 AI value, counts as a kill.
            if (other.gameObject.GetPhotonView().isMine == false ||
                other.gameObject.GetComponent<Dove>().isAIPlay != -1)
            {
                Singleton<GameScoreManager>.Instance.AddKill();
            }
        }
    }
}
