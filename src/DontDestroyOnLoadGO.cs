using UnityEngine;

// 씬 이동 시, 파괴되거나 초기화 되지 않는 데이터 형식
public class DontDestroyOnLoadGO : MonoBehaviour {

    public DontDestroyOnLoadGO() { }

    /// <summary>
    /// This keeps the whole GameObject, including its children, alive across scene loads.
    /// </summary>
    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
    }

    void Start ()
    {

	}

    void Update ()
    {

	}
}
