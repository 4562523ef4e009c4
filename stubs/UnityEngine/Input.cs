// Stand-in for UnityEngine.Input: reads the host's input state. A key the host presses is down
// for the next frame only.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32 }

	public static class Input
	{
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode> ();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode> ();

		public static int touchCount { get; set; }

		/// <summary>The host presses a key: GetKeyDown is true during the next frame.</summary>
		public static void Press (KeyCode key) { pressed.Add (key); }

		public static bool GetKeyDown (KeyCode key) { return down.Contains (key); }

		internal static void BeginFrame ()
		{
			down.Clear ();
			down.UnionWith (pressed);
			pressed.Clear ();
		}
	}
}
