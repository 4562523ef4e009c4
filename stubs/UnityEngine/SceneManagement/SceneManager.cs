// Stand-in for UnityEngine.SceneManagement: scenes are builders the host registers by name.
// A single load destroys the objects of the scenes loaded before (but DontDestroyOnLoad ones),
// an additive load keeps them, an unload destroys that scene's objects; loads and unloads take
// effect at the end of the frame, and their AsyncOperation is done from then on.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal int handle;
		internal string sceneName;

		public string name { get { return sceneName; } }

		public int buildIndex { get { return SceneManager.BuildIndex (sceneName); } }

		public bool isLoaded { get { return SceneManager.IsLoaded (this); } }

		public bool IsValid () { return handle != 0; }

		public GameObject [] GetRootGameObjects ()
		{
			int h = handle;
			return EngineHost.LiveObjects ().Where (go => go.transform.parent == null && go.sceneOf.handle == h).ToArray ();
		}

		public static bool operator == (Scene a, Scene b) { return a.handle == b.handle; }

		public static bool operator != (Scene a, Scene b) { return a.handle != b.handle; }

		public override bool Equals (object o) { return o is Scene s && s.handle == handle; }

		public override int GetHashCode () { return handle; }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static readonly Dictionary<string, Action> builders = new Dictionary<string, Action> ();
		static readonly List<string> buildOrder = new List<string> ();
		static readonly List<Scene> loaded = new List<Scene> ();
		static readonly List<Action> pending = new List<Action> ();
		static int nextHandle = 2;
		static Scene active = new Scene { handle = 1, sceneName = "" };
		static Scene? building;

		internal static readonly Scene DontDestroyScene = new Scene { handle = -1, sceneName = "DontDestroyOnLoad" };

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		/// <summary>The host registers each scene of the build by name with the code that builds it.</summary>
		public static void Register (string sceneName, Action build)
		{
			if (!builders.ContainsKey (sceneName)) buildOrder.Add (sceneName);
			builders [sceneName] = build;
		}

		internal static int BuildIndex (string sceneName) { return buildOrder.IndexOf (sceneName); }

		internal static bool IsLoaded (Scene s) { return loaded.Contains (s); }

		internal static Scene SceneForNewObjects () { return building ?? active; }

		public static int sceneCount { get { return loaded.Count; } }

		public static Scene GetActiveScene () { return active; }

		public static bool SetActiveScene (Scene scene)
		{
			if (!loaded.Contains (scene)) return false;
			active = scene;
			return true;
		}

		public static Scene GetSceneByName (string sceneName) { return loaded.LastOrDefault (s => s.name == sceneName); }

		public static Scene GetSceneAt (int index) { return loaded [index]; }

		public static void LoadScene (string sceneName) { LoadSceneAsync (sceneName, LoadSceneMode.Single); }

		public static void LoadScene (string sceneName, LoadSceneMode mode) { LoadSceneAsync (sceneName, mode); }

		public static void LoadScene (int sceneBuildIndex) { LoadScene (buildOrder [sceneBuildIndex]); }

		public static AsyncOperation LoadSceneAsync (string sceneName) { return LoadSceneAsync (sceneName, LoadSceneMode.Single); }

		public static AsyncOperation LoadSceneAsync (string sceneName, LoadSceneMode mode)
		{
			if (!builders.ContainsKey (sceneName)) {
				Debug.LogError ("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings");
				return null;
			}
			var op = new AsyncOperation ();
			pending.Add (() => {
				Load (sceneName, mode);
				op.Complete ();
			});
			return op;
		}

		public static AsyncOperation UnloadSceneAsync (string sceneName) { return UnloadSceneAsync (GetSceneByName (sceneName)); }

		public static AsyncOperation UnloadSceneAsync (Scene scene)
		{
			if (!loaded.Contains (scene)) return null;
			var op = new AsyncOperation ();
			pending.Add (() => {
				Unload (scene);
				op.Complete ();
			});
			return op;
		}

		internal static void RunPending ()
		{
			while (pending.Count > 0) {
				Action next = pending [0];
				pending.RemoveAt (0);
				next ();
			}
		}

		static void Load (string sceneName, LoadSceneMode mode)
		{
			if (mode == LoadSceneMode.Single) {
				foreach (GameObject go in EngineHost.LiveObjects ())
					if (go.transform.parent == null && go.sceneOf != DontDestroyScene) EngineHost.DestroyNow (go);
				loaded.Clear ();
			}
			var scene = new Scene { handle = nextHandle++, sceneName = sceneName };
			loaded.Add (scene);
			if (mode == LoadSceneMode.Single) active = scene;
			building = scene;
			EngineHost.DeferActivation++;
			try {
				builders [sceneName] ();
			} finally {
				EngineHost.DeferActivation--;
				building = null;
			}
			foreach (GameObject root in scene.GetRootGameObjects ()) EngineHost.Activate (root);
			sceneLoaded?.Invoke (scene, mode);
		}

		static void Unload (Scene scene)
		{
			foreach (GameObject root in scene.GetRootGameObjects ()) EngineHost.DestroyNow (root);
			loaded.Remove (scene);
			if (active == scene) active = loaded.Count > 0 ? loaded [0] : new Scene { handle = 1, sceneName = "" };
		}

		internal static void ResetScenes ()
		{
			loaded.Clear ();
			pending.Clear ();
			active = new Scene { handle = 1, sceneName = "" };
		}
	}
}
