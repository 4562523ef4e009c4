// Stand-in for UnityEngine.Renderer and SpriteRenderer: components that draw nothing and keep
// their enabled switch.
namespace UnityEngine
{
	public class Renderer : Behaviour { }

	public sealed class SpriteRenderer : Renderer { }
}
