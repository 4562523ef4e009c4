using UnityEngine;

/// <summary>
/// One shared instance per type: the scene's object of type T when there is one, else a new
/// GameObject named after T with T added.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T _instance;

	protected Singleton () {}

	public static T Instance
	{
		get
		{
			if ( _instance == null ) {
				_instance = (T) FindObjectOfType ( typeof ( T ) );

				if ( _instance == null ) {
					GameObject singleton = new GameObject ( typeof ( T ).Name );
					_instance = singleton.AddComponent<T> ();
				}
			}

			return _instance;
		}
	}
}
