// Stand-in for UnityEngine.EventSystems: UIBehaviour (the base of the UI components), the event
// system object, the event data and the click handler interface that Button answers. Nothing is
// hit-tested: the host taps a component directly.
using System.Linq;

namespace UnityEngine.EventSystems
{
	public abstract class UIBehaviour : MonoBehaviour
	{
		/// <summary>Active in the hierarchy and enabled.</summary>
		public virtual bool IsActive () { return isActiveAndEnabled; }

		public bool IsDestroyed () { return this == null; }
	}

	public class EventSystem : UIBehaviour
	{
		/// <summary>The first active, enabled event system of the loaded scenes.</summary>
		public static EventSystem current
		{
			get { return FindObjectsOfType<EventSystem> ().FirstOrDefault (e => e.enabled); }
		}
	}

	public class BaseEventData
	{
		public BaseEventData (EventSystem eventSystem) { this.eventSystem = eventSystem; }

		public EventSystem eventSystem { get; private set; }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData (EventSystem eventSystem) : base (eventSystem) { }
	}

	public interface IEventSystemHandler { }

	public interface IPointerClickHandler : IEventSystemHandler
	{
		void OnPointerClick (PointerEventData eventData);
	}
}
