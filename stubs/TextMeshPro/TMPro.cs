// Stand-in for TextMeshPro (TMPro): text components that keep their text, font asset, size and
// colour (the Graphic's) and draw nothing.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	public class TMP_FontAsset : Object { }

	public abstract class TMP_Text : MaskableGraphic
	{
		[SerializeField] string shownText = "";
		[SerializeField] TMP_FontAsset fontAsset;
		[SerializeField] float textSize = 36f;

		/// <summary>The shown text; null is kept as an empty string.</summary>
		public virtual string text { get { return shownText; } set { shownText = value ?? ""; } }

		public TMP_FontAsset font { get { return fontAsset; } set { fontAsset = value; } }

		public float fontSize { get { return textSize; } set { textSize = value; } }
	}

	/// <summary>The canvas (UI) text.</summary>
	public class TextMeshProUGUI : TMP_Text { }

	/// <summary>The text in the world.</summary>
	public class TextMeshPro : TMP_Text { }
}
