/*
 * Keeps a networked pool of food items under FoodSet topped up to a cap of 150. It also removes
 * objects that have been parked far out along x. Start_FoodTimer fills the pool at once, then
 * every five seconds runs CheckTrashGO followed by SetFoodItem through one UniRx subscription that
 * Stop_FoodTimer disposes. Food is spawned as a Photon scene object at x = 1000, then reparented
 * and moved to a random spot from GameStartManager. Parked food is destroyed on the first sweep
 * that sees it, but children of PlayerPos and AIPlayers must be seen on two sweeps before removal.
 */
using System;
using System.Collections.Generic;
using UniRx;
using UnityEngine;

public class FoodItemManager : MonoBehaviour
{
    public Transform FoodSet;

    public Transform PlayerPos;

    public Transform AIPlayers;

    /// <summary>
    /// Starts as Disposable.Empty so Stop_FoodTimer can dispose it before any timer has been
    /// created.
    /// </summary>
    private IDisposable foodTimerDispose = Disposable.Empty;

    /// <summary>
    /// Counts sweeps since the name buffer was last cleared.
    /// </summary>
    private int bufferCount = 0;
    /// <summary>
    /// Names of characters already seen past x = 999 on an earlier sweep; a second sighting
    /// destroys them.
    /// </summary>
    private List<string> bufferNameList = new List<string> ();

    /// <summary>
    /// Cap on FoodSet children; SetFoodItem spawns only the shortfall below it.
    /// </summary>
    int MaxFoodCount = 150;

    public void Start_FoodTimer()
    {
        SetFoodItem ();

        // Disposing first means repeated Start_FoodTimer calls leave just one interval
        // subscription running.
        Stop_FoodTimer ();
        // Observable.Interval first fires after five seconds, not immediately, which is why
        // SetFoodItem is also called directly above.
        foodTimerDispose = Observable.Interval (TimeSpan.FromSeconds (5)).Subscribe ((_) => 
        {
            CheckTrashGO();
            SetFoodItem () ;
        });
    }

    public void Stop_FoodTimer()
    {
        foodTimerDispose.Dispose ();
        foodTimerDispose = Disposable.Empty;
    }

    void CheckTrashGO()
    {
        for (int i = 0; i < FoodSet.childCount; i++) {
            // x beyond 999 marks a parked object; spawns and dead AI characters are placed at x =
            // 1000.
            if (FoodSet.GetChild(i).transform.position.x > 999f) {
                PhotonNetwork.Destroy (FoodSet.GetChild (i).gameObject);
            }
        }

        for (int i = 0; i < PlayerPos.childCount; i++) {
            if (PlayerPos.GetChild(i).transform.position.x > 999f) {
                // First sighting only records the name; the next sweep destroys it. Example: seen
                // on sweep 1, destroyed on sweep 2, five seconds later, unless the buffer was
                // cleared in between.
                if (bufferNameList.Contains(PlayerPos.GetChild (i).gameObject.name)) {
                    bufferNameList.Remove(PlayerPos.GetChild (i).gameObject.name);
                    PhotonNetwork.Destroy (PlayerPos.GetChild (i).gameObject);
                } else {
                    bufferNameList.Add(PlayerPos.GetChild (i).gameObject.name);
                }
            }
        }

        for (int i = 0; i < AIPlayers.childCount; i++) {
            if (AIPlayers.GetChild(i).transform.position.x > 999f) {
                if (bufferNameList.Contains(AIPlayers.GetChild (i).gameObject.name)) {
                    bufferNameList.Remove(AIPlayers.GetChild (i).gameObject.name);
                    PhotonNetwork.Destroy (AIPlayers.GetChild (i).gameObject);
                } else {
                    bufferNameList.Add(AIPlayers.GetChild (i).gameObject.name);
                }
            }
        }

        bufferCount++;
        // Every fifth sweep clears the buffer, so a name recorded on that sweep needs two new
        // sightings.
        if (bufferCount >= 5) {
            bufferCount = 0;
            bufferNameList.Clear ();
        }
    }

    public void SetFoodItem()
    {
        if (CheckItem ()) {
            // Shortfall to spawn, e.g. a cap of 150 with 140 children gives 10 new items.
            int setCount = MaxFoodCount - FoodSet.childCount;

            for (int i = 0; i < setCount; i++) {
                // Weighted random pick: the first loop sums itemChance over every entry in the
                // item set.
                int item_chanceCount = 0;
                CustomData_ItemSet_Item itemData = null;
                foreach (CustomData_ItemSet_Item item in CustomGameBalanceData.Instance.customData_ItemSet.itemSet) {
                    item_chanceCount += item.itemChance;
                }

                // The int overload of Random.Range excludes its max, so value lies in [0, total).
                // Example: chances 50, 30, 20 give total 100; value 72 passes 50 and falls under
                // 80, so the second entry is picked.
                int value = UnityEngine.Random.Range (0, item_chanceCount);

                item_chanceCount = 0;
                foreach (CustomData_ItemSet_Item item in CustomGameBalanceData.Instance.customData_ItemSet.itemSet) {
                    item_chanceCount += item.itemChance;

                    if (value < item_chanceCount) {
                        itemData = item;
                        break;
                    }
                }

                // Id, Exp and Prefab go out as instantiation data so other clients receive the
                // same item values.
                List<object> foodProperty = new List<object> ();
                foodProperty.Add (itemData.Id);
                foodProperty.Add (itemData.Exp);
                foodProperty.Add (itemData.Prefab);

                GameObject foodGO = PhotonNetwork.InstantiateSceneObject (itemData.Prefab, new Vector3 (1000f, 0f, 0f), Quaternion.identity, 0, foodProperty.ToArray());

                foodGO.transform.SetParent (FoodSet);
                // Position is relative to FoodSet, whose parent was just set.
                foodGO.transform.localPosition = Singleton<GameStartManager>.Instance.GetRandomPosition ();

                Food food = foodGO.GetComponent<Food> ();
                food.Id = itemData.Id;
                food.Exp = itemData.Exp;
                food.Prefab = itemData.Prefab;
                // SetState runs after all three fields are assigned.
                food.SetState ();
            }
        }
    }

    public bool CheckItem()
    {
        bool result = false;

        // True only while FoodSet holds fewer children than the cap.
        if (FoodSet.childCount < MaxFoodCount) {
            result = true;
        }

        return result;
    }

}
