// Stand-in for the 2D Toolkit (tk2d) parts the scripts use: a progress bar that keeps its value,
// a clipped sprite that keeps its colour, and the camera's native resolution. Nothing draws.
using UnityEngine;

public class tk2dUIProgressBar : MonoBehaviour
{
	[SerializeField] float filled;

	/// <summary>The filled part, kept within 0 to 1.</summary>
	public float Value { get { return filled; } set { filled = Mathf.Clamp01 (value); } }
}

public class tk2dBaseSprite : MonoBehaviour
{
	[SerializeField] Color spriteColor = Color.white;

	public Color color { get { return spriteColor; } set { spriteColor = value; } }
}

public class tk2dClippedSprite : tk2dBaseSprite { }

public class tk2dCamera : MonoBehaviour
{
	/// <summary>The resolution the 2D layout was made for.</summary>
	public int nativeResolutionWidth = 1280;
	public int nativeResolutionHeight = 720;
}
