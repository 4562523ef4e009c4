/*
 * Shows or hides TargetIcon, calling SetActive only when the icon's own active flag differs from
 * the wanted state.
 */
using UnityEngine;

public class TargetController : MonoBehaviour
{
	public GameObject TargetIcon;
	public TargetController()
	{
	}
	public void EnableTarget()
	{
		if (!this.TargetIcon.activeSelf)
		{
			this.TargetIcon.SetActive(true);
		}
	}
	public void DisableTarget()
	{
		if (this.TargetIcon.activeSelf)
		{
			this.TargetIcon.SetActive(false);
		}
	}
}
