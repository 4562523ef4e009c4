// Stand-in for UnityEngine.UI's graphics (Graphic, MaskableGraphic, Text, Image): components that
// keep their values (text, font, size, colour, sprite, fill amount) and draw nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] Color graphicColor = Color.white;

		public virtual Color color { get { return graphicColor; } set { graphicColor = value; } }

		public bool raycastTarget = true;

		public RectTransform rectTransform { get { return transform as RectTransform; } }
	}

	public abstract class MaskableGraphic : Graphic
	{
		public bool maskable = true;
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] string shownText = "";
		[SerializeField] Font textFont;
		[SerializeField] int textSize = 14;

		/// <summary>The shown text; null is kept as an empty string.</summary>
		public virtual string text { get { return shownText; } set { shownText = value ?? ""; } }

		public Font font { get { return textFont; } set { textFont = value; } }

		public int fontSize { get { return textSize; } set { textSize = value; } }
	}

	public class Image : MaskableGraphic
	{
		[SerializeField] Sprite shownSprite;
		[SerializeField] float filled = 1f;

		public Sprite sprite { get { return shownSprite; } set { shownSprite = value; } }

		/// <summary>The filled part, kept within 0 to 1.</summary>
		public float fillAmount { get { return filled; } set { filled = Mathf.Clamp01 (value); } }
	}
}
