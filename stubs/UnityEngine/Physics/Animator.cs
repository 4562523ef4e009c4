// Stand-in for UnityEngine.Animator, AnimatorStateInfo and RuntimeAnimatorController: nothing is
// drawn, but the animator remembers which state each layer plays, since when, and its parameters.
// The controller is the asset the host builds: its layers and their states (the first is where a
// layer starts), each state's length, and transitions taken when a state's time is up or when an
// integer parameter takes a value. Without a controller there is one layer that takes any state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class RuntimeAnimatorController : Object
	{
		internal class Transition
		{
			public string from, to, parameter;
			public int value;
		}

		internal readonly List<KeyValuePair<string, List<string>>> layers = new List<KeyValuePair<string, List<string>>> ();
		internal readonly Dictionary<string, float> lengths = new Dictionary<string, float> ();
		internal readonly List<Transition> transitions = new List<Transition> ();

		public RuntimeAnimatorController () { name = "AnimatorController"; }

		/// <summary>Adds a layer and its states; the first state is the one it starts in.</summary>
		public RuntimeAnimatorController AddLayer (string layerName, params string [] states)
		{
			layers.Add (new KeyValuePair<string, List<string>> (layerName, states.ToList ()));
			return this;
		}

		/// <summary>How long one pass of a state's clip lasts (1 second when not set).</summary>
		public RuntimeAnimatorController SetLength (string state, float seconds)
		{
			lengths [state] = seconds;
			return this;
		}

		/// <summary>From one state to another when the first has played once through.</summary>
		public RuntimeAnimatorController AddTransition (string from, string to)
		{
			transitions.Add (new Transition { from = from, to = to });
			return this;
		}

		/// <summary>From one state to another as soon as an integer parameter has that value.</summary>
		public RuntimeAnimatorController AddTransition (string from, string to, string parameter, int value)
		{
			transitions.Add (new Transition { from = from, to = to, parameter = parameter, value = value });
			return this;
		}

		internal float LengthOf (string state)
		{
			float length;
			return lengths.TryGetValue (state, out length) && length > 0f ? length : 1f;
		}
	}

	public struct AnimatorStateInfo
	{
		internal string layerName, stateName;

		public float normalizedTime { get; internal set; }

		public float length { get; internal set; }

		/// <summary>"State" or "Layer.State".</summary>
		public bool IsName (string name)
		{
			if (stateName == null) return false;
			return name == stateName || name == layerName + "." + stateName;
		}
	}

	public class Animator : Behaviour
	{
		const string BaseLayer = "Base Layer";

		class Playing
		{
			public string state;
			public float since;
		}

		public RuntimeAnimatorController runtimeAnimatorController;

		readonly Dictionary<int, Playing> playing = new Dictionary<int, Playing> ();
		readonly Dictionary<string, int> integers = new Dictionary<string, int> ();

		List<KeyValuePair<string, List<string>>> Layers
		{
			get {
				if (runtimeAnimatorController != null) return runtimeAnimatorController.layers;
				return new List<KeyValuePair<string, List<string>>> { new KeyValuePair<string, List<string>> (BaseLayer, null) };
			}
		}

		public int GetLayerIndex (string layerName)
		{
			return Layers.FindIndex (l => l.Key == layerName);
		}

		/// <summary>Plays a state from the given point of its clip. Layer -1 is the first layer that
		/// has the state. Without a point, a state already playing goes on and another starts at 0.</summary>
		public void Play (string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			var layers = Layers;
			if (layer < 0) layer = layers.FindIndex (l => l.Value == null || l.Value.Contains (stateName));
			if (layer < 0 || layer >= layers.Count || (layers [layer].Value != null && !layers [layer].Value.Contains (stateName))) {
				Debug.LogWarning ("Animator.GotoState: State could not be found");
				return;
			}
			Playing now = Current (layer);
			if (float.IsNegativeInfinity (normalizedTime)) {
				if (now != null && now.state == stateName) return;
				normalizedTime = 0f;
			}
			playing [layer] = new Playing { state = stateName, since = Time.time - normalizedTime * LengthOf (stateName) };
			Follow (layer);
		}

		public void SetInteger (string name, int value)
		{
			integers [name] = value;
			for (int i = 0; i < Layers.Count; i++) Follow (i);
		}

		public int GetInteger (string name)
		{
			int value;
			return integers.TryGetValue (name, out value) ? value : 0;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo (int layerIndex)
		{
			var layers = Layers;
			if (layerIndex < 0 || layerIndex >= layers.Count) return new AnimatorStateInfo ();
			Follow (layerIndex);
			Playing now = Current (layerIndex);
			if (now == null) return new AnimatorStateInfo { layerName = layers [layerIndex].Key };
			float length = LengthOf (now.state);
			return new AnimatorStateInfo {
				layerName = layers [layerIndex].Key, stateName = now.state, length = length,
				normalizedTime = (Time.time - now.since) / length
			};
		}

		float LengthOf (string state) { return runtimeAnimatorController == null ? 1f : runtimeAnimatorController.LengthOf (state); }

		/// <summary>The state a layer plays: its first state until something else is played.</summary>
		Playing Current (int layer)
		{
			Playing now;
			if (playing.TryGetValue (layer, out now)) return now;
			List<string> states = Layers [layer].Value;
			if (states == null || states.Count == 0) return null;
			now = new Playing { state = states [0], since = 0f };
			playing [layer] = now;
			return now;
		}

		/// <summary>Takes the layer's transitions that are due, in time order.</summary>
		void Follow (int layer)
		{
			if (runtimeAnimatorController == null) return;
			for (int guard = 0; guard < 64; guard++) {
				Playing now = Current (layer);
				if (now == null) return;
				var next = runtimeAnimatorController.transitions.FirstOrDefault (t => t.from == now.state && t.parameter != null && GetInteger (t.parameter) == t.value)
					?? runtimeAnimatorController.transitions.FirstOrDefault (t => t.from == now.state && t.parameter == null);
				if (next == null) return;
				float ends = now.since + LengthOf (now.state);
				if (next.parameter == null) {
					if (ends > Time.time) return;
					playing [layer] = new Playing { state = next.to, since = ends };
				} else playing [layer] = new Playing { state = next.to, since = Time.time };
			}
		}
	}
}
