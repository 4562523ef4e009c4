// Stand-in for UnityEngine.UI's controls (Selectable, Button, InputField, Scrollbar) and
// ContentSizeFitter. Button.Click and InputField.Type are the host's taps and typing: they do
// what a user's tap or edit does, and only on an active, interactable control.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
		[SerializeField] bool canInteract = true;

		public bool interactable { get { return canInteract; } set { canInteract = value; } }

		/// <summary>Interactable, and no CanvasGroup above it (up to one that ignores its parents)
		/// turns interaction off.</summary>
		public virtual bool IsInteractable ()
		{
			if (!canInteract) return false;
			for (Transform t = transform; t != null; t = t.parent) {
				foreach (CanvasGroup g in t.GetComponents<CanvasGroup> ()) {
					if (!g.enabled) continue;
					if (!g.interactable) return false;
					if (g.ignoreParentGroups) return true;
				}
			}
			return true;
		}

		/// <summary>Runs a user action as the event system does: an exception is logged, not thrown.</summary>
		internal static void Guard (Action action)
		{
			try {
				action ();
			} catch (Exception e) {
				Debug.LogException (e);
			}
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent { }

		[SerializeField] ButtonClickedEvent clicked = new ButtonClickedEvent ();

		public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

		/// <summary>The host's tap: when the button is active and interactable, runs onClick and
		/// tells that it did.</summary>
		public bool Click ()
		{
			if (!IsActive () || !IsInteractable ()) return false;
			Guard (clicked.Invoke);
			return true;
		}

		public virtual void OnPointerClick (PointerEventData eventData) { Click (); }
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class SubmitEvent : UnityEvent<string> { }

		[Serializable]
		public class OnChangeEvent : UnityEvent<string> { }

		[SerializeField] string fieldText = "";
		[SerializeField] int limit;
		[SerializeField] SubmitEvent editEnded = new SubmitEvent ();
		[SerializeField] OnChangeEvent valueChanged = new OnChangeEvent ();

		/// <summary>The field's text; a change raises onValueChanged.</summary>
		public string text
		{
			get { return fieldText; }
			set {
				string v = value ?? "";
				if (v == fieldText) return;
				fieldText = v;
				valueChanged.Invoke (v);
			}
		}

		/// <summary>Most characters a user can type; 0 for no limit.</summary>
		public int characterLimit { get { return limit; } set { limit = value; } }

		public SubmitEvent onEndEdit { get { return editEnded; } set { editEnded = value; } }

		public OnChangeEvent onValueChanged { get { return valueChanged; } set { valueChanged = value; } }

		/// <summary>The host's typing: when the field is active and interactable, replaces its text
		/// as a user would (within characterLimit), then ends the edit (onEndEdit with the text).</summary>
		public bool Type (string value)
		{
			if (!IsActive () || !IsInteractable ()) return false;
			value = value ?? "";
			if (limit > 0 && value.Length > limit) value = value.Substring (0, limit);
			Guard (() => {
				text = value;
				editEnded.Invoke (fieldText);
			});
			return true;
		}
	}

	public class Scrollbar : Selectable { }

	public class ContentSizeFitter : UIBehaviour { }
}
