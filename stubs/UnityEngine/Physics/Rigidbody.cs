// Stand-in for UnityEngine.Rigidbody: the velocity the game's scripts set. Nothing here is
// simulated (no gravity, no forces): the transform moves only when a script moves it.

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity { get; set; } = Vector3.zero;
	}
}
