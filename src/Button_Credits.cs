using UnityEngine;

/// <summary>
/// Plays the click sound only.
/// </summary>
public class Button_Credits : MonoBehaviour {

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	public void Click_Button ()
	{
			Singleton<GameSoundManager>.Instance.PlayClick ();
	}
}
