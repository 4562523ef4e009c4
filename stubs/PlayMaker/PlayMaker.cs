// Stand-in for PlayMaker (PlayMakerFSM and HutongGames.PlayMaker): a state machine component that
// runs no graph; it keeps the state it was put in and the events sent to it, and logs them.
using System.Collections.Generic;
using UnityEngine;
using HutongGames.PlayMaker;

namespace HutongGames.PlayMaker
{
	/// <summary>The machine's bookkeeping: the active state and the events it received, in order.</summary>
	public class Fsm
	{
		public string ActiveStateName { get; internal set; } = "";
		public List<string> SentEvents { get; } = new List<string> ();
	}
}

public class PlayMakerFSM : MonoBehaviour
{
	[System.NonSerialized] Fsm fsm;

	public Fsm Fsm { get { return fsm ?? (fsm = new Fsm ()); } }

	public string ActiveStateName { get { return Fsm.ActiveStateName; } }

	public void SendEvent (string eventName)
	{
		Fsm.SentEvents.Add (eventName);
		Debug.Log ("PlayMakerFSM.SendEvent: " + eventName + " (" + name + ")");
	}

	public void SetState (string stateName)
	{
		Fsm.ActiveStateName = stateName;
		Debug.Log ("PlayMakerFSM.SetState: " + stateName + " (" + name + ")");
	}
}
