// Stand-in for UnityEngine.AndroidJavaClass: Application.platform is never Android here, so the
// scripts never reach Java; a call that does is logged.
namespace UnityEngine
{
	public class AndroidJavaClass
	{
		readonly string className;

		public AndroidJavaClass (string className)
		{
			this.className = className;
			Debug.Log ("AndroidJavaClass: " + className);
		}

		public void CallStatic (string methodName, params object [] args)
		{
			Debug.Log ("AndroidJavaClass.CallStatic: " + className + "." + methodName + " (" + string.Join (", ", args ?? new object [0]) + ")");
		}
	}
}
