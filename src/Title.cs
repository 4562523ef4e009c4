/*
 * Waits two Update frames, then loads the scene named "GameStart" plus StaticSet's SceneName.
 */
using System;
using UniRx;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Title : MonoBehaviour
{
	public Title()
	{
	}

	private void Start()
	{
        Observable.TimerFrame(2, FrameCountType.Update).Subscribe<long>(delegate (long _)
		{
			SceneManager.LoadScene("GameStart" + (string)Singleton<StaticSet>.Instance.SceneName);
		});
	}
}
