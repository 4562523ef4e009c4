/*
 * Lays out 100 pooled distance labels up a vertical scale and returns them to the pool on Reset.
 */
using UnityEngine;

public class Text_DistanceList : MonoBehaviour
{
	public Text_DistanceList()
	{
	}

	public void SetDistance()
	{
		for (int i = 1; i <= 100; i++)
		{
			Transform x_DistanceObject = PathologicalGames.PoolManager.Pools["PoolManager_Block"].Spawn("Text_Distance");
			x_DistanceObject.SetParent(this.transform);
			x_DistanceObject.localScale = new Vector3(1f, 1f, 1f);
            // Label i sits at y = 5i - 0.5 and reads 10i; for example, i = 3 is placed at 14.5 and
            // shows "30".
            x_DistanceObject.localPosition = new Vector3(-0.288f, ((float)i * 5f) - 0.5f, 0f);
			x_DistanceObject.GetComponent<Text_Distance>().distanceText.Text = ((i * 5) * 2).ToString();
		}

	}

	public void Reset()
	{
		// Children that the pool did not spawn are left in place.
		for (int i = this.transform.childCount - 1; i >= 0; i--)
		{
			Transform x_DistanceObject = this.transform.GetChild(i);
			if (PathologicalGames.PoolManager.Pools["PoolManager_Block"].IsSpawned(x_DistanceObject))
			{
				PathologicalGames.PoolManager.Pools["PoolManager_Block"].Despawn(x_DistanceObject);
			}

		}
	}
}
