/*
 * Charges coins to enter a room and shows the waiting player count. Each room type costs 100
 * coins, deducted through LocalDataManager only when the balance covers it. Otherwise Pay_Room
 * returns false and leaves the coins untouched.
 */
using UnityEngine;

public class BattleRoomManager : MonoBehaviour
{
    public enum RoomType
    {
        Level_1, Level_2, Level_3,
    }
    public int AICount;
    public int UserCount;

    public bool Pay_Room(RoomType rType)
    {
        bool paid = false;

        int currentCoin = Singleton<LocalDataManager>.Instance.GetCoin();
        if (rType == RoomType.Level_1)
        {
            if (currentCoin >= 100)
            {
                Singleton<LocalDataManager>.Instance.SetCoin(currentCoin - 100);
                paid = true;
            }
        }
        else if (rType == RoomType.Level_2)
        {
            if (currentCoin >= 100)
            {
                Singleton<LocalDataManager>.Instance.SetCoin(currentCoin - 100);
                paid = true;
            }
        }
        else if (rType == RoomType.Level_3)
        {
            if (currentCoin >= 100)
            {
                Singleton<LocalDataManager>.Instance.SetCoin(currentCoin - 100);
                paid = true;
            }
        }

        return paid;
    }

    public void SetWaitCountText()
    {
        if (PhotonNetwork.room != null)
        {
            // Outside a room, UserCount keeps its last value.
            UserCount = PhotonNetwork.room.PlayerCount;
        }
        // The label reads as the current user count and sums AI and human players.
        Singleton<GameStartManager>.Instance.WaitPlayerText.text = "현재 유저 수 : " + (AICount + UserCount).ToString() + "명";
    }
}
