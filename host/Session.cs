using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using InControl;
using MiniGame;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// One run of the game as the Unity player would make it: the save folder, the scenes and prefabs,
/// the first sign-in, then Title; afterwards the typed commands.
/// </summary>
public class Session
{
	public readonly List<string> Log = new List<string> ();

	/// <summary>Where log lines and command output go as well (the console for the program).</summary>
	public Action<string> Echo;

	public bool Quit { get; private set; }

	readonly string serverUrl, saveDir;

	/// <summary>A tap, typing or a key runs this long, so that what it starts shows.</summary>
	const float Settle = 0.5f;

	public Session (string serverUrl, string saveDir)
	{
		this.serverUrl = serverUrl;
		this.saveDir = saveDir;
	}

	/// <summary>Starts the game; false when a device's first start found no server and stopped.</summary>
	public bool Start ()
	{
		EngineHost.Reset ();
		Application.LogWriter = Write;
		Application.SetPersistentDataPath (saveDir);
		NetworkManager.ServerURL = serverUrl;
		InternetReachabilityVerifier.ServerUrl = serverUrl;
		Scenes.Register ();
		if (BalanceDataManager.Instance.GetData ("defaultGold") == null && !SignIn ()) return false;
		SceneManager.LoadScene ("Title");
		EngineHost.Run (3f);
		return true;
	}

	/// <summary>
	/// The first start parses defaultGold before it logs in, and the bundled tables are hidden, so
	/// a device with no balance data signs in once through the game's own LoginManager first; without
	/// the balance, the start would grant no starting gold, so it stops there.
	/// </summary>
	bool SignIn ()
	{
		LoginManager.Instance.FirstCheck ();
		EngineHost.RunUntil (() => NetworkDataQueue.Instance.Get () == null && !NetworkManager.Instance.IsNetwork, 30f);
		if (BalanceDataManager.Instance.GetData ("defaultGold") != null) return true;
		Write ("The game server at " + serverUrl + " did not answer; the first start needs it.");
		return false;
	}

	void Write (string line)
	{
		Log.Add (line);
		Echo?.Invoke (line);
	}

	/// <summary>Runs one typed command; tells whether the program goes on.</summary>
	public bool Execute (string line)
	{
		string [] words = line.Trim ().Split (new [] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg = words.Length > 1 ? line.Trim ().Substring (words [0].Length).Trim () : "";
		switch (words [0]) {
		case "screen":
			Write (Screen ());
			break;
		case "click":
			Button button = Find<Button> (arg);
			if (button == null || !button.Click ()) Write ("No button " + arg + " to click.");
			EngineHost.Run (Settle);
			break;
		case "type":
			InputField field = words.Length > 1 ? Find<InputField> (words [1]) : null;
			if (field == null || !field.Type (words.Length > 2 ? words [2] : "")) Write ("No input field " + (words.Length > 1 ? words [1] : "") + ".");
			EngineHost.Run (Settle);
			break;
		case "move":
			float x = words.Length > 1 ? float.Parse (words [1], CultureInfo.InvariantCulture) : 0f;
			float y = words.Length > 2 ? float.Parse (words [2], CultureInfo.InvariantCulture) : 0f;
			InputManager.ActiveDevice.SetDirection (x, y);
			EngineHost.Frame ();
			break;
		case "attack":
			InputManager.ActiveDevice.SetButton (InputControlType.Action1, arg == "on");
			EngineHost.Frame ();
			break;
		case "dash":
			InputManager.ActiveDevice.SetButton (InputControlType.Action2, arg == "on");
			EngineHost.Frame ();
			break;
		case "key":
			if (arg == "escape") Input.Press (KeyCode.Escape);
			EngineHost.Run (Settle);
			break;
		case "pause":
			EngineHost.SendToAll ("OnApplicationPause", arg == "on");
			EngineHost.Frame ();
			break;
		case "options":
			var method = typeof (SROptions).GetMethod (arg);
			if (method == null || method.GetParameters ().Length > 0) Write ("No option " + arg + ".");
			else try { method.Invoke (SROptions.Current, null); }
				catch (System.Reflection.TargetInvocationException e) { Debug.LogException (e.InnerException); }
			EngineHost.Frame ();
			break;
		case "wait":
			EngineHost.Run (words.Length > 1 ? float.Parse (words [1], CultureInfo.InvariantCulture) : 1f);
			break;
		case "quit":
			return false;
		default:
			Write ("Commands: screen, click NAME, type NAME TEXT, move X Y, attack on|off, dash on|off, key escape, pause on|off, options METHOD, wait SECONDS, quit");
			break;
		}
		if (Application.isQuitting) Quit = true;
		return !Quit;
	}

	/// <summary>The first active object of that name that has the component.</summary>
	public static T Find<T> (string name) where T : Component
	{
		foreach (GameObject root in EngineHost.RootObjects ())
			foreach (T c in root.GetComponentsInChildren<T> ())
				if (c.gameObject.name == name) return c;
		return null;
	}

	/// <summary>The active UI: each object that shows a text, a button or a field, by its path.</summary>
	public static string Screen ()
	{
		var sb = new StringBuilder ();
		foreach (GameObject root in EngineHost.RootObjects ())
			if (root.activeSelf) Describe (root.transform, "", sb);
		return sb.ToString ().TrimEnd ();
	}

	static void Describe (Transform t, string path, StringBuilder sb)
	{
		path = path.Length == 0 ? t.name : path + "/" + t.name;
		var parts = new List<string> ();
		foreach (Component c in t.GetComponents<Component> ()) {
			if (c is Text text && text.enabled) parts.Add ("\"" + text.text + "\"");
			else if (c is TMP_Text tmp && tmp.enabled) parts.Add ("\"" + tmp.text + "\"");
			else if (c is EasyFontTextMesh easy) parts.Add ("\"" + easy.Text + "\"");
			else if (c is InputField input) parts.Add ("[field \"" + input.text + "\"]");
			else if (c is Button button) parts.Add (button.interactable ? "[button]" : "[button, off]");
		}
		if (parts.Count > 0) sb.AppendLine (path + " " + string.Join (" ", parts));
		foreach (Transform child in t)
			if (child.gameObject.activeSelf) Describe (child, path, sb);
	}
}
