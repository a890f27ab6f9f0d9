/*
 * Spawns and recycles effect and model instances through two PathologicalGames SpawnPools parented
 * under this object. The effect pool is created in Awake with two preloaded prefabs. The model
 * pool exists only after CreateModlePool(int) runs, and each such call tears it down and rebuilds
 * it. Spawn lowercases the name, registers a prefab pool on first use by loading the prefab
 * through ResourceManager, and then spawns from that pool; the Despawn methods return instances to
 * it. init is a coroutine that warms up the prefabNames entries once per run.
 */
using System.Collections.Generic;
using PathologicalGames;
using UnityEngine;

public class ObjectFactory : MonoBehaviour
{
    /// <summary>
    /// The key under which CreateEffectPool adds the UI press effect to prefabNames.
    /// </summary>
    private const long UIEffectKeyStartIndex = 2000;

    public SpawnPool pool;            //特效对象池
    public SpawnPool modlePool;        //模型对象池
    public string skillPoolName = "SkillEffect";
    private string modlePoolName = "Modle";
    public Dictionary<long, string> prefabNames = new Dictionary<long, string>();
    private Dictionary<long, string> npcNames = new Dictionary<long, string>();

    private List<int> modles = new List<int>();

    /// <summary>
    /// It is static, so the warm-up in init runs once per run even if the factory object is
    /// recreated.
    /// </summary>
    private static bool inited;

    private GameObject clickEffectGo;
    public GameObject ClickEffectGO
    {
        get
        {
            // Spawned lazily with a preload of 2 and then kept. If the spawn fails, the property
            // returns null and tries again on the next read.
            if (clickEffectGo == null)
            {
                var obj = Spawn("DianDiMian", PoolResType.Effect, 2);
                if (obj != null)
                {
                    clickEffectGo = obj.gameObject;
                }
            }
            return clickEffectGo;
        }
    }

    private static ObjectFactory mInstance;
    public static ObjectFactory Instance
    {
        get
        {
            // Creates a new GameObject instead of searching the scene. AddComponent runs Awake at
            // once, so the effect pool already exists when Instance returns.
            if (mInstance == null)
            {
                GameObject g = new GameObject("ObjectFactory");
                mInstance = g.AddComponent<ObjectFactory>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        pool = PoolManager.Pools.Create(skillPoolName);
        pool.group.parent = transform;

        //技能特效对象池
        CreateSkillPool("3dModelAgent", 50);

        //技能：驱邪破
        CreateSkillPool("JuFengPo_ShiFa", 5);
    }
    public System.Collections.IEnumerator init()
    {
        if (!inited)
        {
            yield return CreateEffectPool();
            inited = true;
        }
        yield break;
    }
    private System.Collections.IEnumerator CreateEffectPool()
    {
        // Dictionary.Add throws if key 2000 is already present. The inited check in init keeps a
        // second call from reaching this line.
        prefabNames.Add(UIEffectKeyStartIndex, "UiAnXia");

        int index = 0;
        int length = prefabNames.Count;

        foreach (var item in prefabNames.Keys)
        {
            Spawn(prefabNames[item], PoolResType.Effect, 5).gameObject.SetActive(false);
            index++;

            // Yields one frame per prefab, so the loading is spread across frames.
            yield return 0;
        }

        // Hiding after spawning keeps the warmed instances in the pool without showing them.
        HideAllSkills();
    }

    /// <summary>
    /// 压加载角色，NPC,怪物
    /// </summary>
    /// <param name="mapId"></param>
    public void CreateModlePool(int mapId)
    {
        // Destroying the old pool takes its instances with it, so model transforms obtained before
        // this call belong to a pool that no longer exists.
        if (PoolManager.Pools.ContainsKey(modlePoolName))
        {
            PoolManager.Pools.Destroy(modlePoolName);
        }
        modlePool = null;
        modles.Clear();
        npcNames.Clear();
        modlePool = PoolManager.Pools.Create(modlePoolName);
        modlePool.group.parent = transform;
    }

    void CreateSkillPool(string name, int preloadAmount = 5)
    {
        CreatePrefabPool(name, pool, preloadAmount);
    }

    void CreateModlePool(string prefabName, int preloadAmount = 5)
    {
        CreateModlePool(prefabName, modlePool, preloadAmount);
    }

    void CreatePrefabPool(string name, SpawnPool sp, int preloadAmount)
    {
        CreatePrefabPool(name, sp, preloadAmount, 5);
    }

    public void CreatePrefabPool(string name, SpawnPool sp, int preloadAmount, int limitAmount)
    {
        GameObject prefab = ResourceManager.Load(name, true) as GameObject;
        if (prefab == null)
        {
            SLog.error("Does not exist skillEffect:" + name);
            return;
        }

        PrefabPool prefabPool = new PrefabPool(prefab.transform);
        prefabPool.preloadAmount = preloadAmount;
        // For effects, despawned instances above limitAmount (5 by default through the shorter
        // overload) are culled one second after despawn.
        prefabPool.cullDespawned = true;
        prefabPool.cullAbove = limitAmount;
        prefabPool.cullDelay = 1;
        prefabPool.limitInstances = false;
        prefabPool.limitAmount = limitAmount;
        prefabPool.limitFIFO = true;
        sp.CreatePrefabPool(prefabPool);
    }

    void CreateModlePool(string prefabName, SpawnPool sp, int preloadAmount = 5)
    {
        GameObject prefab = ResourceManager.Load(prefabName, true) as GameObject;
        if (prefab == null)
        {
            SLog.error("Does not exist Modle:" + prefabName);
            return;
        }

        PrefabPool prefabPool = new PrefabPool(prefab.transform);
        prefabPool.preloadAmount = preloadAmount;
        // Despawned models are kept rather than culled, with room for up to 20.
        prefabPool.cullDespawned = false;
        prefabPool.cullAbove = 20;
        prefabPool.cullDelay = 1;
        prefabPool.limitInstances = false;
        prefabPool.limitAmount = 20;
        prefabPool.limitFIFO = false;
        sp.CreatePrefabPool(prefabPool);
    }


    /// <summary>
    /// 创建NPC
    /// </summary>
    /// <param name="path"></param>
    /// <param name="name"></param>
    /// <param name="sp"></param>
    void CreateNPCModlePool(string path, string name, SpawnPool sp)
    {
        // An empty name returns without loading. A created NPC pool preloads one instance.
        if (name == "")
        {
            return;
        }
        GameObject prefab = ResourceManager.Load(path, true) as GameObject;
        if (prefab == null)
        {
            Debug.LogError("Does not exist npc:" + name);
            return;
        }

        PrefabPool prefabPool = new PrefabPool(prefab.transform);
        prefabPool.preloadAmount = 1;
        prefabPool.cullDespawned = false;
        prefabPool.cullAbove = 10;
        prefabPool.cullDelay = 1;
        prefabPool.limitInstances = false;
        prefabPool.limitAmount = 1;
        prefabPool.limitFIFO = false;
        sp.CreatePrefabPool(prefabPool);
    }

    /// <summary>
    /// 隐藏所有模型
    /// </summary>
    public void HideAllModles()
    {
        if (PoolManager.Pools.ContainsKey(modlePoolName))
        {
            PoolManager.Pools.Hide(modlePoolName);
        }
    }

    /// <summary>
    /// 隐藏所有特效
    /// </summary>
    public void HideAllSkills()
    {
        if (PoolManager.Pools.ContainsKey(skillPoolName))
        {
            PoolManager.Pools.Hide(skillPoolName);
        }
    }


    /// <summary>
    /// 隐藏所有资源
    /// </summary>
    public void HideAllPool()
    {
        if (PoolManager.Pools.ContainsKey(modlePoolName))
        {
            PoolManager.Pools.Hide(modlePoolName);
        }
        if (PoolManager.Pools.ContainsKey(skillPoolName))
        {
            PoolManager.Pools.Hide(skillPoolName);
        }
    }

    /// <summary>
    /// 实例化模型
    /// </summary>
    /// <param name="prefabName"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public Transform Spawn(string prefabName, PoolResType type = PoolResType.Model, int preloadAmount = 5)
    {
        Transform instance = null;
        if (string.IsNullOrEmpty(prefabName))
        {
            return instance;
        }

        // Lowercasing means both the pool key and the ResourceManager load path use lowercase,
        // e.g. "DianDiMian" loads "diandimian".
        prefabName = prefabName.ToLower();
        if (type == PoolResType.Model)
        {
            if (modlePool != null)
            {
                if (modlePool.prefabs != null)
                {
                    // A prefab pool is registered only on the first request for a name, so
                    // preloadAmount matters only on that call.
                    if (!modlePool.prefabs.ContainsKey(prefabName))
                    {
                        CreateModlePool(prefabName, preloadAmount);
                    }
                }
                // A model request made before CreateModlePool(int) has run finds modlePool null
                // and ends in the logged error below.
                instance = modlePool.Spawn(prefabName, modlePool.transform);
            }
            if (instance == null)
            {
                Debug.LogError("模型名字不正确==".FormatMore(prefabName, "===="));
            }
            else
            {
                // Every spawned model gets the same fixed world rotation of 52 degrees about X.
                instance.eulerAngles = new Vector3(52, 0, 0);
            }
        }
        else if (type == PoolResType.Effect)
        {
            if (pool != null)
            {
                if (pool.prefabs != null)
                {
                    if (!pool.prefabs.ContainsKey(prefabName))
                    {
                        CreateSkillPool(prefabName, preloadAmount);
                    }
                }
                instance = pool.Spawn(prefabName, pool.transform);
            }
            if (instance == null)
            {
                Debug.LogError("特效名字不正确==".FormatMore(prefabName, "===="));
            }
        }

        if (instance != null)
        {
            // Puts the instance at the origin of its pool's transform, whatever its last position
            // was.
            instance.transform.localPosition = Vector3.zero;
        }
        return instance;
    }
    public void DespawnModel(Transform transform)
    {
        if (transform == null)
            return;
        // modlePool must exist here, since this call uses it directly.
        modlePool.Despawn(transform, modlePool.transform);
    }
    public void DespawnEffect(Transform transform)
    {
        if (transform == null)
            return;
        if (pool == null)
            return;
        pool.Despawn(transform, pool.transform);
    }

    public void SetScene(string sceneName)
    {
    }

}
