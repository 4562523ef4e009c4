// Stand-in for DOTween's transform shortcuts (DG.Tweening): DOMoveY, DOLocalMoveY, DOLocalMoveZ and
// DOScale, each a tween on the engine stand-in's frame clock from the value at its start.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// DOTween's DOMoveY, DOLocalMoveY and DOLocalMoveZ also take a snapping argument; these
		/// take none, so moved values are never rounded to whole numbers.
		/// </summary>
		public static Tweener DOMoveY (this Transform target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener (target, duration, () => from = target.position.y, e => {
				Vector3 p = target.position;
				p.y = from + (endValue - from) * e;
				target.position = p;
			});
		}

		public static Tweener DOLocalMoveY (this Transform target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener (target, duration, () => from = target.localPosition.y, e => {
				Vector3 p = target.localPosition;
				p.y = from + (endValue - from) * e;
				target.localPosition = p;
			});
		}

		public static Tweener DOLocalMoveZ (this Transform target, float endValue, float duration)
		{
			float from = 0f;
			return new Tweener (target, duration, () => from = target.localPosition.z, e => {
				Vector3 p = target.localPosition;
				p.z = from + (endValue - from) * e;
				target.localPosition = p;
			});
		}

		public static Tweener DOScale (this Transform target, Vector3 endValue, float duration)
		{
			Vector3 from = Vector3.zero;
			return new Tweener (target, duration, () => from = target.localScale, e => target.localScale = from + (endValue - from) * e);
		}
	}
}
