/*
 * Holds the MachineGunIcon, BazzokaIcon and BombIcon object references.
 */
using UnityEngine;

public class SpecialItemButton : MonoBehaviour
{
	public GameObject MachineGunIcon;
	public GameObject BazzokaIcon;
	public GameObject BombIcon;
	public SpecialItemButton()
	{
	}
}
