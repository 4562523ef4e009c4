// Stand-in for Amplify Color's camera effect: keeps its enabled switch and its colour grading
// lookup texture; nothing is graded, since nothing draws.
using UnityEngine;

public class AmplifyColorEffect : MonoBehaviour
{
	public Texture LutTexture;
}
