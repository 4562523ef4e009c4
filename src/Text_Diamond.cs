/*
 * Shows the local coin count in this object's own Text; Awake looks that Text up, replacing any
 * assigned reference.
 */
using UnityEngine;
using UnityEngine.UI;

public class Text_Diamond : MonoBehaviour
{
	public Text rubyText;
    public Text_Diamond()
    {
    }

    private void Awake()
    {
		this.rubyText = this.GetComponent<Text>();

    }

	public void OnEnable()
	{
		this.rubyText.text = Singleton<LocalDataManager>.Instance.GetCoin().ToString();
    }
}
