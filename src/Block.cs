/*
 * An empty MonoBehaviour that carries no data or logic of its own.
 */
using UnityEngine;

public class Block : MonoBehaviour
{
}
