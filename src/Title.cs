using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads the start scene for the configured name after two frames.
/// </summary>
public class Title : MonoBehaviour
{
	public Title()
	{
	}

	private void Start()
	{
        Observable.TimerFrame((int)2, (FrameCountType)0).Subscribe<long>(delegate (long _)
		{
			SceneManager.LoadScene("GameStart" + (string)Singleton<StaticSet>.Instance.SceneName);
		});
	}
}
