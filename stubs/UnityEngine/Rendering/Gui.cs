// Stand-in for UnityEngine.GUI and Gizmos: immediate-mode drawing that draws nothing. GUI.Button
// is never pressed and GUI.TextArea hands back the text it was given.
namespace UnityEngine
{
	public static class GUI
	{
		public static bool Button (Rect position, string text) { return false; }

		public static void Label (Rect position, string text) { }

		public static string TextArea (Rect position, string text) { return text; }
	}

	public static class Gizmos
	{
		public static Color color { get; set; } = Color.white;

		public static void DrawRay (Vector3 from, Vector3 direction) { }

		public static void DrawWireSphere (Vector3 center, float radius) { }

		public static void DrawWireCube (Vector3 center, Vector3 size) { }
	}
}
