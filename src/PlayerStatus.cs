/*
 * Holds level, health gauge and XP UI references; SetValues has an empty body.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerStatus : MonoBehaviour
{
	public Text LV_Value;
	public Image HealthBar_Gauge;
	public Text XP_Value; 
	public PlayerStatus()
	{
	}
	public void SetValues()
	{
	}
}
