/*
 * Writes four nicknames into the start screen: three names go to name_1 through name_3 and the
 * player's own name goes to name_4, with no checks on the values.
 */
using UnityEngine;

public class Main_StartUser : MonoBehaviour 
{
	public UnityEngine.UI.Text name_1;
	public UnityEngine.UI.Text name_2;
	public UnityEngine.UI.Text name_3;

	public UnityEngine.UI.Text name_4;

	public void SetNickName(string _name_1, string _name_2, string _name_3, string _myName)
	{
		name_1.text								= _name_1;
		name_2.text								= _name_2;
		name_3.text								= _name_3;

		name_4.text								= _myName;
	}
}
