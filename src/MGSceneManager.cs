/*
 * Loads scenes asynchronously behind a loading view. LoadScene shows the view and starts a
 * coroutine that adds StaticSet's SceneName suffix to the name and waits for the load to finish.
 * The coroutine then hides the view unless NetworkManager's IsNetwork is true, and sends
 * ManagedStart to the object named after the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;

/**
 * Scene 컨트롤 클래스
 */
public class MGSceneManager : Singleton<MGSceneManager>
{
	[SerializeField]
	private GameObject LoadingView;

	protected MGSceneManager() { }

	void Start()
	{

	}

	void Update()
	{

	}

	// 로딩창 띄우기
	public void SetLoadingView(bool isView)
	{
		LoadingView.SetActive(isView);
	}

	public void LoadScene(string sceneName)
	{
        if (Singleton<StaticSet>.Instance.IsLog) print("LoadScene / " + sceneName);
        LoadingView.SetActive(true);

        StartCoroutine("AsynchronousLoad", sceneName);
	}

	IEnumerator AsynchronousLoad(string sceneName)
	{
		// Waits one frame after the loading view is enabled, before loading starts.
		yield return null;

		AsyncOperation ao = SceneManager.LoadSceneAsync(sceneName + (string)Singleton<StaticSet>.Instance.SceneName);

        while (!ao.isDone)
		{
			yield return null;
		}

        // 로딩 창을 종료한다.

        if ( ! Singleton<NetworkManager>.Instance.IsNetwork ) LoadingView.SetActive(false);

        GameObject.Find(sceneName).SendMessage("ManagedStart");
	}
}
