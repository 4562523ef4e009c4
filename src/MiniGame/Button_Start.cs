/*
 * Empty MonoBehaviour with a public constructor in the MiniGame namespace.
 */
using UnityEngine;

namespace MiniGame
{
    public class Button_Start : MonoBehaviour
    {
        public Button_Start() { }
    }
}
