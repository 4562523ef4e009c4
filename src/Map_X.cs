/*
 * Holds four Transforms in inspector fields: ListUser, ListMob, ListItemPoint and ListItemHeal.
 */
using UnityEngine;

public class Map_X : MonoBehaviour 
{
	public Transform ListUser;
	public Transform ListMob;
	public Transform ListItemPoint;
	public Transform ListItemHeal;
}
