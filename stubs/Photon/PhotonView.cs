// Stand-in for Photon PUN's PhotonView, Photon.MonoBehaviour, Photon.PunBehaviour, the PunRPC
// attribute and GameObject.GetPhotonView(): a view has an id, an owner and its instantiation data;
// an RPC runs at once on this client's behaviours of the view's GameObject for the targets that
// include it (all of them, or the master client, which this client is), never for Others.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

namespace Photon
{
	public class MonoBehaviour : UnityEngine.MonoBehaviour
	{
		public PhotonView photonView { get { return GetComponent<PhotonView> (); } }
	}

	public class PunBehaviour : MonoBehaviour
	{
		public virtual void OnPhotonInstantiate (PhotonMessageInfo info) { }

		public virtual void OnMasterClientSwitched (PhotonPlayer newMasterClient) { }

		public virtual void OnPhotonPlayerConnected (PhotonPlayer newPlayer) { }
	}
}

[AttributeUsage (AttributeTargets.Method)]
public sealed class PunRPC : Attribute { }

public enum PhotonTargets { All, Others, MasterClient, AllBuffered, OthersBuffered, AllViaServer, AllBufferedViaServer }

public class PhotonView : Photon.MonoBehaviour
{
	int id;
	public int ownerId;
	public int instantiationId;
	public object [] instantiationData;

	/// <summary>A view placed in a scene gets its id the first time it is asked.</summary>
	public int viewID
	{
		get {
			if (id == 0 && !gameObject.isAsset) id = PhotonNetwork.AllocateViewId ();
			return id;
		}
		set { id = value; }
	}

	/// <summary>Owned by this client, or a scene object while this client is the master.</summary>
	public bool isMine
	{
		get { return ownerId == 0 ? PhotonNetwork.isMasterClient : ownerId == PhotonNetwork.player.ID; }
	}

	public void TransferOwnership (int newOwnerId) { ownerId = newOwnerId; }

	internal struct Fields
	{
		public int viewId, ownerId, instantiationId;
		public object [] data;
	}

	internal Fields Save () { return new Fields { viewId = id, ownerId = ownerId, instantiationId = instantiationId, data = instantiationData }; }

	internal void Restore (Fields f)
	{
		id = f.viewId;
		ownerId = f.ownerId;
		instantiationId = f.instantiationId;
		instantiationData = f.data;
	}

	public void RPC (string methodName, PhotonTargets target, params object [] parameters)
	{
		if (!PhotonNetwork.inRoom) {
			Debug.LogWarning ("PhotonView.RPC " + methodName + ": RPCs can only be sent in rooms.");
			return;
		}
		bool here = target != PhotonTargets.Others && target != PhotonTargets.OthersBuffered
			&& (target != PhotonTargets.MasterClient || PhotonNetwork.isMasterClient);
		if (here) Execute (methodName, parameters ?? new object [0]);
	}

	/// <summary>Calls every [PunRPC] method of that name whose parameters take the arguments (and, as a
	/// last parameter, a PhotonMessageInfo) on the behaviours of this view's GameObject.</summary>
	void Execute (string methodName, object [] parameters)
	{
		var info = new PhotonMessageInfo (PhotonNetwork.player, Time.time, this);
		bool found = false;
		foreach (UnityEngine.MonoBehaviour m in GetComponents<UnityEngine.MonoBehaviour> ()) {
			object [] args;
			MethodInfo mi = FindRpc (m.GetType (), methodName, parameters, info, out args);
			if (mi == null) continue;
			found = true;
			try {
				if (mi.Invoke (m, args) is IEnumerator routine && m.gameObject.activeInHierarchy) m.StartCoroutine (routine);
			} catch (TargetInvocationException e) {
				Debug.LogException (e.InnerException ?? e);
			}
		}
		if (!found)
			Debug.LogError ("PhotonView with ID " + viewID + " has no method \"" + methodName + "\" marked with the [PunRPC] attribute that takes "
				+ parameters.Length + " argument(s): " + string.Join (", ", Array.ConvertAll (parameters, a => a == null ? "null" : a.GetType ().Name)));
	}

	static MethodInfo FindRpc (Type type, string methodName, object [] parameters, PhotonMessageInfo info, out object [] args)
	{
		for (Type t = type; t != null && t != typeof (UnityEngine.MonoBehaviour); t = t.BaseType) {
			foreach (MethodInfo mi in t.GetMethods (BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
				if (mi.Name != methodName || !mi.IsDefined (typeof (PunRPC), true)) continue;
				ParameterInfo [] ps = mi.GetParameters ();
				bool withInfo = ps.Length == parameters.Length + 1 && ps [ps.Length - 1].ParameterType == typeof (PhotonMessageInfo);
				if (ps.Length != parameters.Length && !withInfo) continue;
				if (!Fits (ps, parameters)) continue;
				args = parameters;
				if (withInfo) {
					args = new object [ps.Length];
					parameters.CopyTo (args, 0);
					args [ps.Length - 1] = info;
				}
				return mi;
			}
		}
		args = null;
		return null;
	}

	static bool Fits (ParameterInfo [] ps, object [] parameters)
	{
		for (int i = 0; i < parameters.Length; i++) {
			Type p = ps [i].ParameterType;
			if (parameters [i] == null ? p.IsValueType && Nullable.GetUnderlyingType (p) == null : !p.IsInstanceOfType (parameters [i])) return false;
		}
		return true;
	}
}

public static class GameObjectExtensions
{
	public static PhotonView GetPhotonView (this GameObject go) { return go.GetComponent<PhotonView> (); }
}
