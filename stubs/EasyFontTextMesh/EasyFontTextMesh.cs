// Stand-in for the EasyFont text mesh component: keeps its text, font, font size and character
// size, and draws nothing.
using UnityEngine;

public class EasyFontTextMesh : MonoBehaviour
{
	[SerializeField] string shownText = "";
	[SerializeField] Font textFont;
	[SerializeField] int glyphSize = 16;
	[SerializeField] float characterSize = 16f;

	/// <summary>The shown text; null is kept as an empty string.</summary>
	public string Text { get { return shownText; } set { shownText = value ?? ""; } }

	public Font FontType { get { return textFont; } set { textFont = value; } }

	/// <summary>The size the font's glyphs are made at.</summary>
	public int FontSize { get { return glyphSize; } set { glyphSize = value; } }

	/// <summary>The size the characters are shown at.</summary>
	public float Size { get { return characterSize; } set { characterSize = value; } }

	/// <summary>Rebuilds the text's mesh; there is none to build.</summary>
	public void RefreshMesh (bool updateTexureInfo) { }
}
