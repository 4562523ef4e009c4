/*
 * Spawns networked characters through Photon, using prefab names built from an index. For example,
 * index 2 becomes "Mine_GameCharacter_2". Player characters use PhotonNetwork.Instantiate and
 * belong to the local client. AI doves and AI children use InstantiateSceneObject, which PUN
 * allows only on the master client and which ties the object to the room. Every spawn starts at
 * (1000, 0, 0), and the first instantiation data entry carries a role or index value for the
 * receiving object to read.
 */
using UnityEngine;
using System.Collections.Generic;

public class CharacterManager : MonoBehaviour
{
    public GameObject Dove_0;

    public enum PlayerType
    {
        None,
        AI,
        Player,
        OtherPlayer
    }

    public GameObject Instantiate_Mine_GameCharacter(int index)
    {

        List<object> instantiationData = new List<object>();
        /* 없을시 None_Player로 설정. */
        instantiationData.Add((int)CharacterManager.PlayerType.Player);

        // The first data entry is PlayerType.Player cast to int, which is 2 given the enum's
        // order.
        GameObject go = PhotonNetwork.Instantiate("Mine_GameCharacter_" + index, new Vector3(1000, 0, 0), Quaternion.identity, 0, instantiationData.ToArray());
        return go;
    }

    public GameObject Instantiate_AIDove(int index, string nickName)
    {
        List<object> instantiationData = new List<object>();
        /*0 is ai */
        instantiationData.Add(0);
        // The nickname goes second, after the role value, so readers must expect two entries in
        // this order.
        instantiationData.Add(nickName);
        GameObject goDove = PhotonNetwork.InstantiateSceneObject("Dove_" + index, new Vector3(1000, 0, 0), Quaternion.identity, 0, instantiationData.ToArray());
        return goDove;
    }

    /* 없을시 None_Player로 설정. */
    public GameObject Instantiate_ChildDove(int index, Transform p)
    {
        List<object> instantiationData = new List<object>();
        // The only data entry is -1, which sets this child apart from AI children, whose entry is
        // the AI index.
        instantiationData.Add(-1);

        GameObject go = PhotonNetwork.Instantiate("Child_Dove_" + index.ToString(),
            new Vector3(1000, 0, 0),
            Quaternion.identity, 0, instantiationData.ToArray());

        return go;
    }

    public GameObject Instantiate_AIChildDove(int index, int aiIndex)
    {
        List<object> instantiationData = new List<object>();
        // The AI index is passed as the only data entry.
        instantiationData.Add(aiIndex);

        GameObject go = PhotonNetwork.InstantiateSceneObject("Child_Dove_" + index.ToString(),
            new Vector3(1000, 0, 0),
            Quaternion.identity, 0, instantiationData.ToArray());

        return go;
    }
}
