// Stand-in for PoolManager (PathologicalGames): named pools of prefab clones. A SpawnPool component
// registers itself in PoolManager.Pools in Awake under its poolName (or its GameObject's name).
// Spawn clones a prefab the host added (through Instantiate), or reuses a despawned clone of it, and
// activates it under the pool; Despawn deactivates the clone, puts it back under the pool and keeps
// it for reuse.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		/// <summary>The pools by name.</summary>
		public static readonly Dictionary<string, SpawnPool> Pools = new Dictionary<string, SpawnPool> ();
	}

	public class SpawnPool : MonoBehaviour
	{
		/// <summary>The name the pool registers under; the GameObject's name when empty.</summary>
		public string poolName = "";

		/// <summary>The prefabs this pool spawns, by name. The host adds them with AddPrefab.</summary>
		public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform> ();

		[NonSerialized] readonly HashSet<Transform> spawned = new HashSet<Transform> ();
		[NonSerialized] readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform> ();
		[NonSerialized] readonly List<Transform> despawned = new List<Transform> ();

		/// <summary>For the host: makes a prefab spawnable by its name. Prefabs are best built as assets
		/// (EngineHost.BuildAsset) so that they take no part in the scene.</summary>
		public void AddPrefab (Transform prefab)
		{
			prefabs [prefab.name] = prefab;
		}

		void Awake ()
		{
			if (string.IsNullOrEmpty (poolName)) poolName = gameObject.name;
			PoolManager.Pools [poolName] = this;
		}

		void OnDestroy ()
		{
			if (PoolManager.Pools.TryGetValue (poolName, out SpawnPool p) && ReferenceEquals (p, this))
				PoolManager.Pools.Remove (poolName);
		}

		public Transform Spawn (string prefabName)
		{
			if (!prefabs.TryGetValue (prefabName, out Transform prefab))
				throw new KeyNotFoundException ("SpawnPool " + poolName + " has no prefab named \"" + prefabName + "\"");
			return Spawn (prefab);
		}

		public Transform Spawn (Transform prefab) { return Spawn (prefab, prefab.position, prefab.rotation, null); }

		public Transform Spawn (Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
		{
			Transform instance = null;
			Forget (t => t == null);
			foreach (Transform t in despawned)
				if (prefabOf [t] == prefab) { instance = t; break; }
			if (instance != null) {
				despawned.Remove (instance);
			} else {
				instance = Instantiate (prefab);
				prefabOf [instance] = prefab;
			}
			instance.SetParent (parent != null ? parent : transform, false);
			instance.position = position;
			instance.rotation = rotation;
			spawned.Add (instance);
			instance.gameObject.SetActive (true);
			return instance;
		}

		/// <summary>Drops the clones that were destroyed with what they were parented to.</summary>
		void Forget (Predicate<Transform> gone)
		{
			spawned.RemoveWhere (gone);
			despawned.RemoveAll (gone);
			foreach (Transform t in new List<Transform> (prefabOf.Keys)) if (gone (t)) prefabOf.Remove (t);
		}

		public bool IsSpawned (Transform instance)
		{
			return instance != null && spawned.Contains (instance);
		}

		public void Despawn (Transform instance)
		{
			if (!IsSpawned (instance)) {
				Debug.LogWarning ("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " is not spawned by this pool");
				return;
			}
			spawned.Remove (instance);
			instance.gameObject.SetActive (false);
			instance.SetParent (transform, false);
			despawned.Add (instance);
		}

		public void Despawn (Transform instance, float seconds)
		{
			StartCoroutine (DespawnLater (instance, seconds));
		}

		IEnumerator DespawnLater (Transform instance, float seconds)
		{
			yield return new WaitForSeconds (seconds);
			if (IsSpawned (instance)) Despawn (instance);
		}
	}
}
