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
		// Destroys the entering object whether or not it had a GameCharacter.
		GameObject.Destroy(other.gameObject);
	}
}
