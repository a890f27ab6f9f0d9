// Stand-in for PathologicalGames PoolManager (PoolManager, SpawnPool, PrefabPool; plug-in stand-in; see README).
// Pools keep instances of a prefab: Spawn reuses a despawned (inactive) instance or instantiates
// a new one, Despawn deactivates it; culling destroys despawned instances above cullAbove.
using System.Collections;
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

        public SpawnPool this[string key]
        {
            get { return pools[key]; }
        }

        // Makes a GameObject "<name>Pool" holding a new SpawnPool.
        public SpawnPool Create(string poolName)
        {
            var go = new GameObject(poolName + "Pool");
            var pool = go.AddComponent<SpawnPool>();
            pool.poolName = poolName;
            pools[poolName] = pool;
            return pool;
        }

        public bool ContainsKey(string poolName)
        {
            if (pools.TryGetValue(poolName, out var pool) && pool == null)
            {
                pools.Remove(poolName);
            }
            return pools.ContainsKey(poolName);
        }

        // Destroys the pool's GameObject (and with it every instance under the pool).
        public bool Destroy(string poolName)
        {
            if (!pools.TryGetValue(poolName, out var pool))
            {
                return false;
            }
            pools.Remove(poolName);
            if (pool != null)
            {
                Object.Destroy(pool.gameObject);
            }
            return true;
        }

        // Despawns every spawned instance of the pool.
        public void Hide(string poolName)
        {
            if (ContainsKey(poolName))
            {
                pools[poolName].DespawnAll();
            }
        }
    }

    public class SpawnPool : MonoBehaviour
    {
        public string poolName = "";
        public readonly Dictionary<string, Transform> prefabs = new Dictionary<string, Transform>();
        private readonly List<PrefabPool> prefabPools = new List<PrefabPool>();

        public Transform group
        {
            get { return transform; }
        }

        public PrefabPool CreatePrefabPool(PrefabPool prefabPool)
        {
            string key = prefabPool.prefab.name;
            if (prefabs.ContainsKey(key))
            {
                Debug.LogError(string.Format("SpawnPool {0}: a prefab pool for '{1}' already exists", poolName, key));
                return null;
            }
            prefabPool.spawnPool = this;
            prefabPools.Add(prefabPool);
            prefabs[key] = prefabPool.prefab;
            prefabPool.Preload();
            return prefabPool;
        }

        public Transform Spawn(string prefabName, Transform parent)
        {
            if (!prefabs.TryGetValue(prefabName, out var prefab))
            {
                Debug.LogError(string.Format("SpawnPool {0}: no prefab pool for '{1}'", poolName, prefabName));
                return null;
            }
            Transform inst = Find(prefab).SpawnInstance();
            if (inst != null)
            {
                inst.SetParent(parent, false);
                inst.gameObject.SetActive(true);
            }
            return inst;
        }

        public void Despawn(Transform instance, Transform parent)
        {
            foreach (var pp in prefabPools)
            {
                if (pp.spawned.Contains(instance))
                {
                    pp.DespawnInstance(instance);
                    instance.SetParent(parent, false);
                    return;
                }
            }
            Debug.LogError(string.Format("SpawnPool {0}: {1} was not spawned by this pool", poolName, instance.name));
        }

        public bool IsSpawned(Transform instance)
        {
            return prefabPools.Exists(pp => pp.spawned.Contains(instance));
        }

        public void DespawnAll()
        {
            foreach (var pp in prefabPools)
            {
                foreach (var inst in pp.spawned.ToArray())
                {
                    pp.DespawnInstance(inst);
                }
            }
        }

        private PrefabPool Find(Transform prefab)
        {
            return prefabPools.Find(pp => pp.prefab == prefab);
        }
    }

    public class PrefabPool
    {
        public Transform prefab;
        public int preloadAmount = 1;
        public bool limitInstances;
        public int limitAmount = 100;
        public bool limitFIFO;
        public bool cullDespawned;
        public int cullAbove = 50;
        public int cullDelay = 60;
        internal SpawnPool spawnPool;
        internal readonly List<Transform> spawned = new List<Transform>();
        internal readonly List<Transform> despawned = new List<Transform>();
        private bool culling;

        public PrefabPool(Transform prefab)
        {
            this.prefab = prefab;
        }

        private int Total
        {
            get { return spawned.Count + despawned.Count; }
        }

        internal void Preload()
        {
            while (Total < preloadAmount && !(limitInstances && Total >= limitAmount))
            {
                Transform inst = NewInstance();
                inst.gameObject.SetActive(false);
                despawned.Add(inst);
            }
        }

        internal Transform SpawnInstance()
        {
            despawned.RemoveAll(t => t == null);
            spawned.RemoveAll(t => t == null);
            Transform inst;
            if (despawned.Count > 0)
            {
                inst = despawned[0];
                despawned.RemoveAt(0);
            }
            else if (limitInstances && Total >= limitAmount)
            {
                if (!limitFIFO || spawned.Count == 0)
                {
                    return null;
                }
                inst = spawned[0];
                spawned.RemoveAt(0);
                inst.gameObject.SetActive(false);
            }
            else
            {
                inst = NewInstance();
            }
            spawned.Add(inst);
            return inst;
        }

        internal void DespawnInstance(Transform inst)
        {
            spawned.Remove(inst);
            despawned.Add(inst);
            inst.gameObject.SetActive(false);
            if (cullDespawned && !culling && Total > cullAbove && spawnPool != null && spawnPool.isActiveAndEnabled)
            {
                culling = true;
                spawnPool.StartCoroutine(Cull());
            }
        }

        /// <summary>
        /// After one wait of cullDelay seconds, this destroys every despawned instance above
        /// cullAbove in a single pass, newest first; PoolManager culls at most cullMaxPerPass
        /// instances per pass and waits cullDelay between passes.
        /// </summary>
        private IEnumerator Cull()
        {
            yield return new WaitForSeconds(cullDelay);
            while (Total > cullAbove && despawned.Count > 0)
            {
                Transform inst = despawned[despawned.Count - 1];
                despawned.RemoveAt(despawned.Count - 1);
                if (inst != null)
                {
                    Object.Destroy(inst.gameObject);
                }
            }
            culling = false;
        }

        private Transform NewInstance()
        {
            Transform inst = Object.Instantiate(prefab, spawnPool.group);
            inst.name = prefab.name + (Total + 1).ToString("000");
            return inst;
        }
    }
}
