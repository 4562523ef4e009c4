// Stand-in for UnityEngine.Canvas and CanvasGroup: nothing draws; a CanvasGroup's interactable
// switch is honoured by the UI controls under it (see UnityEngine.UI.Selectable).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour { }

	public sealed class CanvasGroup : Behaviour
	{
		public float alpha = 1f;
		public bool interactable = true;
		public bool blocksRaycasts = true;
		public bool ignoreParentGroups;
	}
}
