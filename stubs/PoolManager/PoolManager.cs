// Stand-in for PathologicalGames' PoolManager: one pool per name, made on first use. Prefabs are
// scene content, so a spawned instance is a scene placeholder (EngineHost.CreateSceneObject) named
// after its prefab. A despawned instance is deactivated, kept under the pool's object, and given
// back, active again, by the next Spawn of the same prefab. Every spawn sends "OnSpawned".
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	public class SpawnPoolsDict
	{
		private readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		/// <summary>The pool of that name; a new one when there is none (or the old one was destroyed).</summary>
		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				if (!pools.TryGetValue(poolName, out pool) || pool == null)
				{
					pool = new GameObject(poolName).AddComponent<SpawnPool>();
					pools[poolName] = pool;
				}
				return pool;
			}
		}
	}

	public class SpawnPool : MonoBehaviour
	{
		private readonly Dictionary<Transform, string> prefabOf = new Dictionary<Transform, string>();
		private readonly List<Transform> despawned = new List<Transform>();

		public Transform Spawn(string prefabName, Transform parent)
		{
			Transform instance = null;
			despawned.RemoveAll(t => t == null);
			foreach (Transform t in despawned)
			{
				if (prefabOf[t] == prefabName)
				{
					instance = t;
					break;
				}
			}
			if (instance != null)
			{
				despawned.Remove(instance);
				instance.SetParent(parent, false);
				instance.gameObject.SetActive(true);
			}
			else
			{
				instance = EngineHost.CreateSceneObject(prefabName, parent).transform;
				prefabOf[instance] = prefabName;
			}
			instance.gameObject.SendMessage("OnSpawned", SendMessageOptions.DontRequireReceiver);
			return instance;
		}

		/// <summary>Takes back an instance of this pool; anything else is left alone.</summary>
		public void Despawn(Transform instance)
		{
			if (!prefabOf.ContainsKey(instance) || despawned.Contains(instance))
				return;
			instance.gameObject.SetActive(false);
			instance.SetParent(transform);
			despawned.Add(instance);
		}
	}
}
