/*
 * Spawns star points as Photon scene objects. The intended position goes in as instantiation data,
 * and the new object is parked far away until StarPoint moves it in. Make_StarPoint draws random
 * star spots until one matches no existing star's SpawnPostion. Make_DropStarPoint scatters count
 * stars around a position and calls TimerDestory on each one.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class StarPointManager : MonoBehaviour
{
	public StarPointManager()
	{
	}

	public void Make_StarPoint()
	{
			bool x_IsFreePos = false;
			Vector3 x_StarPos = Vector3.zero;
			// After 100 draws the loop stops even if every draw was taken, so a star can then
			// share a spot.
			int x_TriesLeft = 100;
			do
			{
				x_IsFreePos = true;

				x_StarPos = GamePlay.Instance.spawnPointManager.Get_StarPoint_WorldPosition();

				for (int i = 0; i < GamePlay.Instance.StarPointPos.childCount; i++)
				{
					// Matching uses exact Vector3 equality, so only identical positions count as
					// taken.
					if (x_StarPos.Equals(GamePlay.Instance.StarPointPos.GetChild(i).GetComponent<StarPoint>().SpawnPostion))
					{
						x_IsFreePos = false;
						break;
					}
				}

				x_TriesLeft--;

				if (x_TriesLeft <= 0)
				{
					break;
				}
			}
			while (!x_IsFreePos);

            Transform x_GoTemp = null;
            List<object> instantiateData = new List<object>();
            instantiateData.Add(x_StarPos);
		    GameObject newGO_ = PhotonNetwork.InstantiateSceneObject("StarPoint", 
                                                                     new Vector3(1000, 0, 0), 
                                                                     Quaternion.identity, 
                                                                     0,
		                                                             instantiateData.ToArray());
            x_GoTemp = newGO_.transform;
			x_GoTemp.SetParent(GamePlay.Instance.StarPointPos);
	}

	// Drop
	public void Make_DropStarPoint(Vector3 pos, int count)
	{
		for (int i = 0; i < count; i++)
		{
			// x and z are each offset by up to 2 units; for example, pos (10,3,4) can give
			// (11.5,1,2.2).
			Vector3 x_StarPos = new Vector3(pos.x + UnityEngine.Random.Range(-2f, 2f), 1, pos.z + UnityEngine.Random.Range(-2f, 2f));

            Transform x_GoTemp = null;
            List<object> instantiateData = new List<object>();
            instantiateData.Add(x_StarPos);
            GameObject newGO_ = PhotonNetwork.InstantiateSceneObject("StarPoint",
                                                                     new Vector3(1000, 0, 0),
                                                                     Quaternion.identity,
                                                                     0,
                                                                     instantiateData.ToArray());
            x_GoTemp = newGO_.transform;
            x_GoTemp.SetParent(GamePlay.Instance.StarPointPos);
            newGO_.GetComponent<StarPoint>().TimerDestory();
		}
	}
}
