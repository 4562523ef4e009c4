// Stand-in for UnityEngine.TextAsset and Font: assets the host makes; a TextAsset holds the text
// (or bytes) it was made with, a Font only its name.
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte [] content;

		public TextAsset () : this ("") { }

		public TextAsset (string text) { content = Encoding.UTF8.GetBytes (text ?? ""); }

		public TextAsset (byte [] bytes) { content = bytes ?? new byte [0]; }

		/// <summary>The content read as UTF-8.</summary>
		public string text { get { return Encoding.UTF8.GetString (content); } }

		public byte [] bytes { get { return (byte [])content.Clone (); } }
	}

	public sealed class Font : Object
	{
		public Font () { }

		public Font (string name) { this.name = name; }
	}
}
