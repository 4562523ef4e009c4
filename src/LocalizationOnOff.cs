/*
 * Keeps a GameObject active only when its selectLanguage matches the device language. Every
 * language other than English or Korean is treated as English.
 */
using UnityEngine;

public class LocalizationOnOff : MonoBehaviour
{
	public SystemLanguage				selectLanguage;

	public void OnEnable()
	{
		SystemLanguage userLangu = Application.systemLanguage;
		// For example, on a Japanese device only objects set to English stay active.
		if (userLangu == SystemLanguage.English || userLangu == SystemLanguage.Korean)
		{
		}
		else
		{
			userLangu = SystemLanguage.English;
		}

		if (userLangu == selectLanguage)
		{
			gameObject.SetActive(true);
		}
		else
		{
			gameObject.SetActive(false);
		}
	}
}
