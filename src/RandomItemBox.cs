using UnityEngine;

/// <summary>
/// On trigger, grants a special attack to any GameCharacter that touches it.
/// </summary>
public class RandomItemBox : MonoBehaviour
{
	public RandomItemBox()
	{
	}
	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.GetComponent<GameCharacter>() != null)
		{
			other.gameObject.GetComponent<GameCharacter>().SetSpecialAttack();
		}
		// The box is used up whether or not the entering object had a GameCharacter.
		GameObject.Destroy(gameObject);
	}
}
