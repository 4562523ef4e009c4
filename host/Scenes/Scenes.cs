using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes and assets of the build, registered by the names the scripts load them by.
/// </summary>
public static class Scenes
{
	public static void Register ()
	{
		SceneManager.Register ("Title", () => Build (TitleScene));
		SceneManager.Register ("GameStart_MG012", () => Build (GameStartScene.Build));
		SceneManager.Register ("Main_MG012", () => Build (MainScene));
		SceneManager.Register ("Map_0", () => Build (MapScene.Build));
		MenuAssets.Register ();
		MatchAssets.Register ();
	}

	/// <summary>Builds a scene, then fills the references its builders left unset.</summary>
	static void Build (Action build)
	{
		Kit.Begin ();
		build ();
		foreach (GameObject root in SceneManager.GetSceneAt (SceneManager.sceneCount - 1).GetRootGameObjects ().Concat (Kit.Roots ()).Distinct ().ToArray ())
			foreach (MonoBehaviour m in root.GetComponentsInChildren<MonoBehaviour> (true))
				if (m.GetType ().Assembly == typeof (Main).Assembly) Kit.Fill (m);
	}

	static void TitleScene ()
	{
		Kit.Node ("Title").AddComponent<Title> ();
	}

	static void MainScene ()
	{
		MainMenu.Build ();
		MainPlay.Build ();
	}
}
