/*
 * Shows the local coin count in this object's Text each time it is enabled.
 */
using UnityEngine;

public class Text_Gold : MonoBehaviour
{
	public Text_Gold()
	{
	}

	public void OnEnable()
	{
		this.GetComponent<UnityEngine.UI.Text>().text = Singleton<LocalDataManager>.Instance.GetCoin().ToString();
	}
}
