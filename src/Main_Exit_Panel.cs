/*
 * Shows or hides its own object, and its exit button quits the application.
 */
using UnityEngine;

public class Main_Exit_Panel : MonoBehaviour
{
	public Main_Exit_Panel ()
	{
	}

	public void Show ()
	{
		gameObject.SetActive (true);
	}

	public void Hide ()
	{
		gameObject.SetActive (false);
	}

	// 종료
	public void Click_Exit ()
	{
		Application.Quit ();
	}
}
