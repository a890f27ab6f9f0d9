/*
 * Exposes static helpers that Lua scripts call to reach Unity, DOTween and Android platform
 * features. It wraps Lua functions in C# delegates, loads and instantiates resources, runs
 * coroutines and HTTP requests on GameMain.instance, lays out text and UI, and reads device state.
 * Some wrappers record their LuaFunction in a shared table keyed by the delegate, so that
 * RemoveLuaFuncion or ClientReset can release it later; wrappers that take a LuaTable record
 * nothing. Battle effects are counted in shared circular regions. Atlas sprites are converted to
 * textures once per atlas name and cached for the floating-number renderer in the nested PiaoZi
 * class.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;
using System.Collections.Generic;
using LuaInterface;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Collections;
using System.Security.Cryptography;
using System.Runtime.InteropServices;
using Object = UnityEngine.Object;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.U2D;
using System.Linq;
using DG.Tweening;
using GallaVan;

/// <summary>
/// luaLibrary，扩展lua功能必须在此类添加
/// </summary>
/// 
public class LuaHelper
{
    /// <summary>
    /// Filled by emojiText, which replaces the whole dictionary on each call. It stays null until
    /// the first call, and getEmojiText hands out this same instance.
    /// </summary>
    public static Dictionary<int, EmojiText> emojitextDic = null;
    /// <summary>
    /// Maps a wrapper key to the LuaFunction it calls. Keys are delegate instances or boxed hash
    /// codes. A Hashtable compares boxed ints by value, so getHttp2 can remove its entry with a
    /// freshly boxed hash code.
    /// </summary>
    private static Hashtable delegate2LuaFuncs = new Hashtable();

    /// <summary>
    /// Sentinel scale: Effect_PlayInParent leaves the pooled effect's own scale untouched when the
    /// caller passes exactly (10000, 10000, 10000).
    /// </summary>
    private static Vector3 localscale = new Vector3(10000, 10000, 10000);
    //用于记录每块区域内贴花效果数量和中心位置
    public static int battleEffectRaduis = 2500;
    /// <summary>
    /// canAddBattleEffect refuses a region once its set holds more than this many effects, e.g.
    /// once it holds 31 with the default of 30.
    /// </summary>
    public static int battleEffectCount = 30;//默认最大战斗特效数量
    /// <summary>
    /// Regions are created lazily by canAddBattleEffect. They are dropped when
    /// removeBattleEffectCallback empties them or when clearBattleEffectRange runs.
    /// </summary>
    private static List<BattleEffectRange> battleEffectRangeList = new List<BattleEffectRange>();
    /// <summary>
    /// One battle-effect region: a centre fixed from the position that created it, plus the effect
    /// objects counted against it. The HashSet ignores a second add of the same object.
    /// </summary>
    class BattleEffectRange
    {
        public Vector3 centerPos;
        public HashSet<GameObject> effects = new HashSet<GameObject>();
    }
    //////////////////////////////////////////////////////////////////////////
    //=============================记录c#对Lua的绑定
    private static void recordLuaFunc(object key, LuaFunction func)
    {
        // Re-registering the same key overwrites the stored function instead of throwing, as
        // Hashtable.Add would for a duplicate key.
        if (delegate2LuaFuncs.Contains(key))
        {
            delegate2LuaFuncs[key] = func;
            return;
        }
        delegate2LuaFuncs.Add(key, func);
    }
    //=============================删除c#对Lua的绑定
    public static void RemoveLuaFuncion(object action)
    {
        // A null action, or one that was never recorded, is ignored. Otherwise the Lua reference
        // is released before the entry is dropped.
        if (action != null && delegate2LuaFuncs.Contains(action))
        {
            ((LuaFunction)delegate2LuaFuncs[action]).Release();
            delegate2LuaFuncs.Remove(action);
        }
    }
    public static int Xor(int a, int b)
    {
        return a ^ b;
    }
    //客户端重置
    public static void ClientReset()
    {
        try
        {
            // Releases each recorded function that is not already disposed, then empties the
            // table. If anything throws, the error is logged, the table is left as it was at that
            // point, and the reset still goes on.
            foreach (LuaFunction func in delegate2LuaFuncs.Values)
            {
                if (!func.isDisposed())
                {
                    func.Release();
                }
            }
            delegate2LuaFuncs.Clear();
        }
        catch (Exception e)
        {
            Debug.LogError(e);
        }
        //清除lua副本
        LuaScriptMgr.Instance.Clear();
        // The start view is loaded from a coroutine, so it happens only after the Lua script
        // manager has been cleared and one frame has passed.
        GameMain.instance.StartCoroutine(ClientReset2());
    }

    private static IEnumerator ClientReset2()
    {
        // Yielding 0 suspends the coroutine until the next frame.
        yield return 0;
        GameMain.instance.LoadView("GameStart/UI_GameStart");
    }

    public static int NameToLayer(string layerName)
    {
        // Unity returns -1 when no layer has that name.
        return LayerMask.NameToLayer(layerName);
    }

    /// <summary>
    /// dotween 的回调
    /// </summary>
    /// <param name="func"></param>
    /// <returns></returns>
    public static TweenCallback DOTweenCallback(LuaFunction func)
    {
        // The wrapper is recorded under itself as key, so passing this same delegate to
        // RemoveLuaFuncion releases func.
        TweenCallback t = delegate ()
        {
            func.Call();
        };
        recordLuaFunc(t, func);
        return t;
    }

    //=============================UI部分

    public static void SetOnMovieOver(GameObject go, LuaFunction func)
    {
        // Nothing happens when the object has no VideoPlayer.
        UnityEngine.Video.VideoPlayer video = go.GetComponent<UnityEngine.Video.VideoPlayer>();
        if (video != null)
        {
            video.targetCamera = Camera.main;
            // Each call adds another handler, so two calls on the same player run func twice when
            // playback reaches its end. The handler is not recorded in delegate2LuaFuncs.
            video.loopPointReached += delegate (UnityEngine.Video.VideoPlayer source)
            {
                func.Call();
            };
        }
    }

    ////////////////////////old
    public static void SetOnClick(GameObject go, double lua_instid)
    {
    }

    /// <summary>
    /// Like every wrapper here that takes a LuaTable, this passes luaObj as the first argument, so
    /// the Lua function runs as a method of that table. It is not recorded in delegate2LuaFuncs, so
    /// neither ClientReset nor RemoveLuaFuncion releases func.
    /// </summary>
    public static Action<int> ActionTouchDirType(LuaTable luaObj, LuaFunction func)
    {
        Action<int> t = delegate (int touchDirType)
        {
            func.Call(luaObj, touchDirType);
        };
        return t;
    }

    /// <summary>
    /// The int and the bool are forwarded after luaObj, in the order the UnityAction receives them.
    /// </summary>
    public static UnityAction<int, bool> UnityActionIntBool(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<int, bool> t = delegate (int intVal, bool boolVal)
        {
            func.Call(luaObj, intVal, boolVal);
        };
        return t;
    }

    public static UnityAction<bool> UnityActionBool(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<bool> t = delegate (bool value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    public static UnityAction<float> UnityActionFloat(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<float> t = delegate (float value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    public static UnityAction<string> UnityActionString(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<string> t = delegate (string value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    /// <summary>
    /// The value is passed to Lua as a plain object, with no conversion here.
    /// </summary>
    public static UnityAction<object> UnityAction2Obj(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<object> t = delegate (object value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    /// <summary>
    /// The dictionary itself is handed to Lua, not a copy converted to a table.
    /// </summary>
    public static UnityAction<Dictionary<string, object>> UnityActionDictionary(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<Dictionary<string, object>> t = delegate (Dictionary<string, object> value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }
    public static UnityAction<string, int> UnityActionStringInt(LuaTable luaObj, LuaFunction func)
    {
        UnityAction<string, int> t = delegate (string value, int ii)
        {
            func.Call(luaObj, value, ii);
        };
        return t;
    }


    /// <summary>
    /// Calls func with luaObj as its only argument.
    /// </summary>
    public static UnityAction UnityAction(LuaTable luaObj, LuaFunction func)
    {
        UnityAction t = delegate ()
        {
            func.Call(luaObj);
        };
        return t;
    }

    public static Action<DragItem> ActionDragItem(LuaTable luaObj, LuaFunction func)
    {
        Action<DragItem> t = delegate (DragItem dragItem)
        {
            func.Call(luaObj, dragItem);
        };
        return t;
    }

    /// <summary>
    /// Recorded under the returned delegate. The overload below that also takes a LuaTable records
    /// nothing.
    /// </summary>
    public static Action Action(LuaFunction func)
    {
        Action t = delegate ()
        {
            func.Call();
        };
        recordLuaFunc(t, func);
        return t;
    }

    /// <summary>
    /// Same shape as Action(LuaFunction), including the recording under the returned delegate.
    /// </summary>
    public static Action PolyNavAgentAction(LuaFunction func)
    {
        Action t = delegate ()
        {
            func.Call();
        };
        recordLuaFunc(t, func);
        return t;
    }

    public static void TweeneronComplete(Tweener tweener, LuaFunction func)
    {
        // Assigning onComplete replaces any callback already set on the tweener. func is not
        // recorded.
        tweener.onComplete = delegate ()
        {
            func.Call();
        };
    }

    public static void SetEase(Tweener tweener, int type)
    {
        // type is cast straight to DOTween's Ease enum, so Lua must use that enum's numeric
        // values.
        tweener.SetEase((Ease)type);
    }

    /// <summary>
    /// Not recorded in delegate2LuaFuncs, unlike the one-argument overload.
    /// </summary>
    public static Action Action(LuaTable luaObj, LuaFunction func)
    {
        Action t = delegate ()
        {
            func.Call(luaObj);
        };
        return t;
    }

    public static Action<GameObject, Vector2> ActionGameObjectVector2(LuaTable luaObj, LuaFunction func)
    {
        Action<GameObject, Vector2> t = delegate (GameObject value1, Vector2 value2)
        {
            func.Call(luaObj, value1, value2);
        };
        return t;
    }
    public static Action<Transform, int> ActionTransformInt(LuaTable luaObj, LuaFunction func)
    {
        Action<Transform, int> t = delegate (Transform value1, int value2)
        {
            func.Call(luaObj, value1, value2);
        };
        return t;
    }
    public static Action<GameObject> ActionGameObject(LuaTable luaObj, LuaFunction func)
    {
        Action<GameObject> t = delegate (GameObject value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    public static Action<object> ActionObject(LuaTable luaObj, LuaFunction func)
    {
        Action<object> t = delegate (object value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    /// <summary>
    /// The five message arguments follow luaObj in the same order.
    /// </summary>
    public static Action<int, string, string, string, string> ActionMsg(LuaTable luaObj, LuaFunction func)
    {
        Action<int, string, string, string, string> t = delegate (int type, string typeTag, string message1, string message2, string message3)
        {
            func.Call(luaObj, type, typeTag, message1, message2, message3);
        };
        return t;
    }

    public static UnityAction<int> UnityActionInt(LuaTable luaObj, LuaFunction func)
    {
        // A lambda here rather than an anonymous delegate; the behaviour matches the other
        // LuaTable wrappers.
        UnityAction<int> t = (int value) =>
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    //////old
    //清空缓存目录
    public static void deleteCache()
    {
        // Removes every subdirectory of the cache with its contents, then the two version files at
        // the cache root. Other files directly in the cache folder stay. A missing cache directory
        // makes GetDirectories throw.
        string[] dirs = Directory.GetDirectories(GameConfig.cachePath);
        for (int i = 0; i < dirs.Length; i++)
        {
            Directory.Delete(dirs[i], true);
        }

        string path1 = GameConfig.cachePath + "/luaversion";
        if (File.Exists(path1)) File.Delete(path1);

        string path = GameConfig.cachePath + "/versions.xml";
        if (File.Exists(path))
            File.Delete(path);
    }

    public static bool FileExist(string file)
    {
        var userPrefs = new UserPrefs(file);
        return userPrefs.Exist();

    }

    public static Action<bool> ActionBool(LuaTable luaObj, LuaFunction func)
    {
        Action<bool> t = delegate (bool value)
        {
            func.Call(luaObj, value);
        };
        return t;
    }

    //添加common的回调函数
    public static CommonEventHandler CommonEventHandler(LuaFunction func)
    {
        // Recorded under the returned handler. sender and the event args are passed through with
        // no LuaTable in front.
        CommonEventHandler t = delegate (object sender, EventArgs eventArgsItemInfo)
        {
            func.Call(sender, eventArgsItemInfo);
        };
        recordLuaFunc(t, func);
        return t;
    }

    public static void ClearAllChildren(GameObject go)
    {
        // Walks children from last to first. Destroy is deferred to the end of the frame, so the
        // children still count towards childCount until then.
        int count = go.transform.childCount;
        Transform trans = go.transform;
        for (int i = count - 1; i > -1; --i)
        {
            GameObject.Destroy(trans.GetChild(i).gameObject);
        }
    }
    /// <summary>
    /// DestroyImmediate detaches each child at once. Iterating from the highest index keeps the
    /// indices of the remaining children valid.
    /// </summary>
    public static void ClearAllChildrenImmediate(GameObject go)
    {
        int count = go.transform.childCount;
        Transform trans = go.transform;
        for (int i = count - 1; i > -1; --i)
        {
            GameObject.DestroyImmediate(trans.GetChild(i).gameObject);
        }
    }

    public static void LoadMap(string sceneName)
    {
        // The scene loads in a coroutine on GameMain.instance, so this returns before the scene is
        // ready.
        GameMain.instance.StartCoroutine(AssetBundleManager.LoadScene(sceneName));
    }


    public static void StartCoroutine(object self, LuaFunction func)
    {
        // func is called with self one frame later, from a coroutine hosted by GameMain.instance.
        GameMain.instance.StartCoroutine(StartCoroutineEx(self, func));
    }

    private static IEnumerator StartCoroutineEx(object self, LuaFunction func)
    {
        yield return 0;
        func.Call(self);
    }

    public static void StartCoroutine2(object self, float time, LuaFunction func)
    {
        // func is called with self after time seconds.
        GameMain.instance.StartCoroutine(StartCoroutineEx(self, time, func));
    }
    private static IEnumerator StartCoroutineEx(object self, float time, LuaFunction func)
    {
        // WaitForSeconds counts scaled game time, so a timeScale of 0 holds the call until time
        // resumes.
        yield return new WaitForSeconds(time);
        func.Call(self);
    }

    //---------------------------------升级相--------------------
    //加载资源,返回Object，lua要用Object转换成GameObject，然后再给GameObject赋值
    public static Object Load(string path)
    {
        // The same as Load(path, true): the flag is forwarded to ResourceManager.Load as true.
        return ResourceManager.Load(path, true);
    }

    public static GameObject Instantiate(string fileName, GameObject parent)
    {
        // A missing resource, or one that is not a GameObject, yields null, and nothing is
        // instantiated.
        Object obj = ResourceManager.Load(fileName, true);
        GameObject prefab = obj as GameObject;
        if (prefab == null)
        {
            return null;
        }

        GameObject go = null;
        if (parent)
        {
            // Parented without keeping the world position. The local reset below puts the copy at
            // the parent's origin with no rotation and unit scale.
            go = GameObject.Instantiate(prefab, parent.transform, false);
        }
        else
        {
            go = GameObject.Instantiate(prefab);
        }

        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ResourceManager.initTexture(go);
        return go;
    }


    public static Object Instantiate(GameObject prefab, GameObject parent)
    {
        // Created without a parent, then attached with SetParent, which keeps the world pose. The
        // local reset that follows still gives the same final local transform as the string
        // overload.
        GameObject go = GameObject.Instantiate(prefab);
        if (parent)
        {
            go.transform.SetParent(parent.transform);
        }
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = Vector3.one;
        ResourceManager.initTexture(go);
        return go;
    }

    //加载资源,返回Object，lua要用Object转换成GameObject，然后再给GameObject赋值
    public static Object LoadGo(string path, bool autoUnloadBundle)
    {
        // This overload forwards autoUnloadBundle and passes false for cachePrefab.
        return ResourceManager.LoadGO(path, autoUnloadBundle, false);
    }

    //加载资源,返回Object，lua要用Object转换成GameObject，然后再给GameObject赋值
    public static Object LoadGo(string path, bool autoUnloadBundle, bool cachePrefab)
    {
        return ResourceManager.LoadGO(path, autoUnloadBundle, cachePrefab);
    }

    //加载资源,返回Object，lua要用Object转换成GameObject，然后再给GameObject赋值
    public static Object Load(string path, bool cachePrefab)
    {
        return ResourceManager.Load(path, cachePrefab);
    }

    public static Object Load(string assetPath, Type type)
    {
        return ResourceManager.Load(assetPath, type, true);
    }

    public static Object Load(string assetPath, Type type, bool cachePrefab)
    {
        return ResourceManager.Load(assetPath, type, cachePrefab);
    }

    public static bool hasAnimation(Animator go, string sName)
    {
        // Without a runtime controller the answer is false. A name matches when CompareTo returns
        // 0, and the first matching clip ends the search.
        if (go.runtimeAnimatorController)
        {
            AnimationClip[] clips = go.runtimeAnimatorController.animationClips;
            foreach (AnimationClip ai in clips)
            {
                if (ai.name.CompareTo(sName) == 0)
                {
                    return true;
                }
            }
        }

        return false;
    }

    public static float getAnimationTime(Animator go, string sName)
    {
        // Returns the first matching clip's length in seconds, or -1 when there is no controller
        // or no clip with that name.
        if (go.runtimeAnimatorController)
        {
            AnimationClip[] clips = go.runtimeAnimatorController.animationClips;
            foreach (AnimationClip ai in clips)
            {
                if (ai.name.CompareTo(sName) == 0)
                {
                    return ai.length;
                }
            }
        }

        return -1;
    }

    private static bool inScreen(Vector3 point)
    {

        // Projects to screen pixels and drops depth. The point counts as on screen when it lies
        // strictly inside a band 500 px wider than the screen on every side, e.g. x between -500
        // and Screen.width + 500. Points behind the camera are not filtered out.
        Vector2 p = Camera.main.WorldToScreenPoint(point);
        float x = p.x;
        float y = p.y;
        if (x > -500 && x < Screen.width + 500
            && y > -500 && y < Screen.height + 500 //就这样吧。尺寸过大会有问题。
            )
        {
            return true;
        }

        return false;
    }

    public static void removeBattleEffectCallback(GameObject go)
    {
        // Walks backwards so RemoveAt does not skip the next region. The object is removed from
        // every region that holds it, and any region left empty is discarded.
        for (int i = battleEffectRangeList.Count - 1; i >= 0; i--)
        {
            BattleEffectRange br = battleEffectRangeList[i];
            HashSet<GameObject> effects = br.effects; ;
            effects.Remove(go);
            if (effects.Count == 0)
            {
                battleEffectRangeList.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// 添加一个战斗特效
    /// </summary>
    /// <returns>可添加的区域;null:添加失败</returns>
    private static BattleEffectRange canAddBattleEffect(Vector3 pos)
    {
        // Scans every region. A nearby region already over battleEffectCount refuses at once;
        // otherwise the last nearby region found is returned. If no region is nearby, a new one
        // centred at pos is added before returning, so it exists even if the caller then adds no
        // effect.
        int battleEffectRangeCount = battleEffectRangeList.Count;
        BattleEffectRange br = null;
        for (int i = 0; i < battleEffectRangeCount; i++)
        {
            BattleEffectRange part = battleEffectRangeList[i];
            float sqrDistance = (part.centerPos - pos).sqrMagnitude;
            // The squared distance is tested against the unsquared radius. With centre (0, 0, 0),
            // pos (30, 0, 30) gives 1800 and is nearby, while (40, 0, 30) gives 2500 and is not.
            if (sqrDistance < battleEffectRaduis)
            {
                if (part.effects.Count > battleEffectCount)
                {
                    return null;
                }
                br = part;
            }
        }
        if (br == null)
        {
            br = new BattleEffectRange();
            br.centerPos = pos;
            battleEffectRangeList.Add(br);
        }
        return br;
    }

    /// <summary>
    /// 获取战斗特效区域的数量
    /// </summary>
    public static int clearBattleEffectRangeCount()
    {
        // Returns the current number of regions without clearing anything.
        return battleEffectRangeList.Count;
    }

    /// <summary>
    /// 清除所有的战斗特效信息
    /// </summary>
    public static void clearBattleEffectRange()
    {
        // Forgets every region and its effect set. The effect objects themselves are not touched.
        battleEffectRangeList.Clear();
    }

    public static void drawLine(Vector3 startPos, Vector3 endPos, Color c, float duration)
    {
        Debug.DrawLine(startPos, endPos, c, duration);
    }
    /// <summary>
    /// 播特效不需要知道目标加载是否完成，完成自动播放
    /// </summary>
    public static void Effect_PlayInParent(Transform parent, string path, Vector3 pos, Quaternion rotation, Vector3 scale, float effectTime)
    {
        // Takes an effect from the pool, passing 5 through to Spawn. Nothing is placed when Spawn
        // yields nothing or the parent is missing.
        Transform currentEffect = ObjectFactory.Instance.Spawn(path, PoolResType.Effect, 5);
        if (currentEffect && parent)
        {
            // Kept inactive while it is reparented and posed, and activated only at the end, so it
            // is enabled with its final placement.
            currentEffect.gameObject.SetActive(false);
            currentEffect.parent = parent;
            currentEffect.localPosition = pos;
            currentEffect.localRotation = rotation;

            if (localscale != scale)
                currentEffect.transform.localScale = scale;

            DelayDestroy dd = ObjectUtil.AddMissingComponent<DelayDestroy>(currentEffect.gameObject);
            // The effect is handed back to the pool by DelayDestroy. The delay is overwritten only
            // when effectTime is not exactly -1, so -1 keeps the component's current delay.
            dd.destroyType = DestroyType.Pool;
            if (effectTime != -1)
            {
                dd.deleyTime = effectTime;
            }

            currentEffect.gameObject.SetActive(true);
        }
    }

    public static void Effect_delayHide(Transform go, float effectTime, int destroyType)
    {

        if (go != null)
        {
            DelayDestroy b = ObjectUtil.AddMissingComponent<DelayDestroy>(go.gameObject);
            // destroyType is cast straight to DestroyType. Any effectTime above -1 sets the delay,
            // so -1 or lower keeps the existing one. A null transform is ignored.
            b.destroyType = (DestroyType)destroyType;
            if (effectTime > -1f)
            {
                b.deleyTime = effectTime;
            }
        }
    }

    //获取一个MeshCollider
    public static void AddComponentMeshCollider(GameObject gameObject)
    {
        // With a MeshRenderer, the new MeshCollider takes its mesh from the object's MeshFilter. A
        // SkinnedMeshRenderer has no MeshFilter, so its shared mesh is assigned explicitly.
        // Objects with neither renderer get no collider, and an existing collider does not stop
        // another from being added.
        if (gameObject.GetComponent<MeshRenderer>())
        {
            gameObject.AddComponent<MeshCollider>();
        }
        else if (gameObject.GetComponent<SkinnedMeshRenderer>())
        {
            SkinnedMeshRenderer skin = gameObject.GetComponent<SkinnedMeshRenderer>();
            MeshCollider m = gameObject.AddComponent<MeshCollider>();
            m.sharedMesh = skin.sharedMesh;
        }
    }

    //获取mesh包围盒大小 scale= ratio
    public static void AddComponentBoxCollider(GameObject gameObject, float scale)
    {
        bool haveComponent = false;
        if (gameObject.GetComponent<MeshRenderer>())
        {
            haveComponent = true;
        }
        else if (gameObject.GetComponent<SkinnedMeshRenderer>())
        {
            haveComponent = true;
        }

        if (haveComponent)
        {
            GetMeshBoundSize(gameObject);
            // Unity fits a newly added BoxCollider to the renderer's bounds. Only its x and z are
            // then multiplied by scale, e.g. size (2, 3, 4) with scale 0.5 becomes (1, 3, 2).
            BoxCollider m = gameObject.AddComponent<BoxCollider>();
            Vector3 ss = m.size;
            ss.Set(m.size.x * scale, m.size.y, m.size.z * scale);
            m.size = ss;
        }
    }

    //圆形碰撞
    public static void AddComponentSphereCollider(GameObject gameObject)
    {
        bool haveComponent = false;
        if (gameObject.GetComponent<MeshRenderer>())
        {
            haveComponent = true;
        }
        else if (gameObject.GetComponent<SkinnedMeshRenderer>())
        {
            haveComponent = true;
        }

        if (haveComponent)
        {
            GetMeshBoundSize(gameObject);
            // The sphere keeps the size Unity chooses when the component is added. Objects with
            // neither renderer type get nothing.
            gameObject.AddComponent<SphereCollider>();
        }
    }

    public static Vector3 GetMeshBoundSize(GameObject gameObject)
    {
        // Takes the per-axis maximum of the world-space bounds of every skinned and plain mesh
        // renderer on the object and its active children. This is not the union of the boxes:
        // sizes (1, 5, 2) and (3, 1, 1) give (3, 5, 2). With no renderers the result is zero.
        Vector3 meshSize = Vector3.zero;
        foreach (SkinnedMeshRenderer mesh in gameObject.GetComponentsInChildren<SkinnedMeshRenderer>())
        {
            // Skinned renderers without a shared mesh are skipped.
            if (mesh && mesh.sharedMesh)
            {
                Vector3 size = mesh.bounds.max - mesh.bounds.min;
                if (size.x > meshSize.x)
                {
                    meshSize.x = size.x;
                }

                if (size.y > meshSize.y)
                {
                    meshSize.y = size.y;
                }
                if (size.z > meshSize.z)
                {
                    meshSize.z = size.z;
                }
            }
        }

        foreach (MeshRenderer mesh in gameObject.GetComponentsInChildren<MeshRenderer>())
        {
            if (mesh && mesh)
            {
                Vector3 size = mesh.bounds.max - mesh.bounds.min;
                if (size.x > meshSize.x)
                {
                    meshSize.x = size.x;
                }

                if (size.y > meshSize.y)
                {
                    meshSize.y = size.y;
                }
                if (size.z > meshSize.z)
                {
                    meshSize.z = size.z;
                }
            }
        }

        return meshSize;
    }
    /// <summary>
    /// 异步加载package，（在协成里回调函数）
    /// </summary>
    public static void LoadPackageFileAsync(string path, LuaFunction func)
    {
        // A fresh PackageFile goes to the loader coroutine together with func. When func runs
        // depends on AssetBundleManager.LoadPackageFile.
        PackageFile packageFile = new PackageFile();
        GameMain.instance.StartCoroutine(AssetBundleManager.LoadPackageFile(path, packageFile, func));
    }

    //异步方式下载
    public static void httpRequest(string url, LuaFunction luaCallback)
    {
        // url may list several addresses separated by commas. They are tried in order, and the
        // next one only after the current one fails. This overload uses no start delay and a
        // timeout of 3 seconds.
        string[] urls = url.Split(splitChars);
        GameMain.instance.StartCoroutine(getHttp2(urls, 0, false, luaCallback, 0f, 3));
    }

    public static void httpRequest(string url, LuaFunction luaCallback, float time)
    {
        string[] urls = url.Split(splitChars);
        // time is a delay in seconds, applied again before every retry.
        GameMain.instance.StartCoroutine(getHttp2(urls, 0, false, luaCallback, time, 3));
    }

    public static void httpRequest2(string url, LuaFunction luaCallback, float time)
    {
        string[] urls = url.Split(splitChars);
        // Same behaviour as httpRequest with a delay.
        GameMain.instance.StartCoroutine(getHttp2(urls, 0, false, luaCallback, time, 3));
    }


    public static void httpRequest2(string url, bool needFireEvent, float time)
    {
        string[] urls = url.Split(splitChars);
        // With no callback, a failure in the network/HTTP-error branch is neither retried nor
        // reported.
        GameMain.instance.StartCoroutine(getHttp2(urls, 0, needFireEvent, null, time, 3));
    }

    public static void httpRequest3(string url, LuaFunction luaCallback, float time, int timeOut)
    {
        string[] urls = url.Split(splitChars);
        // timeOut is in seconds; a negative value leaves the request's default timeout.
        GameMain.instance.StartCoroutine(getHttp2(urls, 0, false, luaCallback, time, timeOut));
    }


    private static IEnumerator getHttp2(string[] urls, int retryCount, bool needFireEvent, LuaFunction luaCallback, float time, int timeOut)
    {
        // Fetches urls[retryCount] as text after an optional delay and calls luaCallback(errorTag,
        // text): ("", body) on success, ("isNetworkError", "") or ("isHttpError", "") once the
        // last address has failed, and ("wwwRequest isDone == null", "") when the request ended
        // without an error flag but also without usable data. A failure moves to the next address
        // by running this coroutine nested inside the current one.
        string url = urls[retryCount];
        if (time > 0f)
        {
            yield return new WaitForSeconds(time);
        }
        Debug.Log("getHttp2请求_____" + url);
        if (luaCallback != null)
        {
            // While the request is in flight, the callback is recorded under its hash code, so
            // ClientReset can release it.
            recordLuaFunc(luaCallback.GetHashCode(), luaCallback);
        }


        using (UnityEngine.Networking.UnityWebRequest www = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            if (timeOut >= 0)
            {
                // UnityWebRequest.timeout is in seconds, and 0 means no timeout.
                www.timeout = timeOut;
            }
            yield return www.SendWebRequest();

            if (www.isNetworkError || www.isHttpError)
            {
                // In this branch, a retry or error report happens only while the callback is
                // present and not disposed; otherwise the chain ends silently.
                if (luaCallback != null && !luaCallback.isDisposed())
                {
                    retryCount++;
                    if (retryCount < urls.Length)
                    {
                        yield return getHttp2(urls, retryCount, needFireEvent, luaCallback, time, timeOut);
                    }
                    else
                    {
                        if (www.isNetworkError)
                        {
                            luaCallback.Call("isNetworkError", "");
                        }
                        else
                        {
                            luaCallback.Call("isHttpError", "");
                        }
                    }
                }
            }
            else
            {
                // Success needs both the request and its download handler to be done, with no
                // error text.
                if (www.isDone && www.downloadHandler.isDone && string.IsNullOrEmpty(www.error))
                {
                    string txt = www.downloadHandler.text;

                    if (luaCallback != null && !luaCallback.isDisposed())
                    {
                        luaCallback.Call("", txt);
                    }
                }
                else
                {
                    retryCount++;
                    if (retryCount < urls.Length)
                    {
                        yield return getHttp2(urls, retryCount, needFireEvent, luaCallback, time, timeOut);
                    }
                    else
                    {
                        if (luaCallback != null && !luaCallback.isDisposed())
                        {
                            luaCallback.Call("wwwRequest isDone == null", "");
                        }
                    }
                }
            }
            // When the attempt and any nested retries have finished, the recorded entry is
            // released and removed.
            if (luaCallback != null && !luaCallback.isDisposed())
            {
                RemoveLuaFuncion(luaCallback.GetHashCode());
            }
        }
    }

    /// <summary>
    /// Separator for the comma-separated address lists taken by the httpRequest overloads.
    /// </summary>
    static char[] splitChars = new char[] { ',' };
    //合成一个Long
    public static long genLong(int high, int low)
    {
        // Casting low to uint stops sign extension. Example: high 1, low -1 gives 0x1_FFFFFFFF,
        // that is 8589934591. Without the cast, -1 would widen to all ones and wipe out the high
        // half.
        return ((long)high << 32) | (uint)low;
    }

    public static void SetActiveRecursively(GameObject go, bool active)
    {
        // Sets activeSelf on the object and on every descendant, depth-first. Children that were
        // switched off one by one end up in the same state as the root.
        go.SetActive(active);
        Transform trans = go.transform;
        int childCount = trans.childCount;
        for (int i = 0; i < childCount; i++)
        {
            SetActiveRecursively(trans.GetChild(i).gameObject, active);
        }
    }

    public static Transform GetSkinnedMeshRendererRootBoneTran(GameObject go)
    {
        // Uses the first SkinnedMeshRenderer on the object or its active children. When there is
        // none, smr is null and reading rootBone throws.
        SkinnedMeshRenderer smr = go.GetComponentInChildren<SkinnedMeshRenderer>();
        return smr.rootBone;
    }

    //打印
    public static void Print(string msg)
    {
        Debug.Log(msg);
    }

    /*获取网络状态
	 * -1 ：无网络
	 * 0：Wifi
	 * 1：2G/3G/4G
	 */
    public static int getNetType()
    {
        // Codes: -1 no network, 0 local area network, 1 carrier data. GetNetWorkType further down
        // uses a different numbering for the same states.
        if (Application.internetReachability == NetworkReachability.NotReachable)
            return -1;
        if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            return 0;
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
            return 1;
        return -1;
    }

    public static int getWifiSignalStrength(int levelCount)
    {
        // Falls back to levelCount when the Java call throws; the exception is logged as a
        // warning.
        int signalLevel = levelCount;
        try
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.pip.Platform"))
            {
                signalLevel = obj.CallStatic<int>("getWifiSignalStrength", levelCount);
            }
        }
        catch (Exception e)
        {
            SLog.warn(e);
            return signalLevel;
        }
        return signalLevel;
    }

    /*
     * 是否是Wifi
     */
    public static bool IsWifi
    {
        get { return Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork; }
    }

    /// <summary>
    /// 电池电量
    /// </summary>
    public static int getBatteryLevel()
    {
        // Falls back to 100 when the Java call throws.
        int batteryLevel = 100;
        try
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.pip.Platform"))
            {
                batteryLevel = obj.CallStatic<int>("getBatteryLevel");
            }
        }
        catch (Exception e)
        {
            SLog.warn(e);
            return batteryLevel;
        }
        return batteryLevel;
    }

    /// <summary>
    /// 获取当前可用内存，返回数据以字节为单位。
    /// </summary>
    public static int getAvailMemory()
    {
        // Falls back to 0 when the Java call throws. Otherwise it returns whatever int the Java
        // method gives.
        int availMem = 0;
        try
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.pip.Platform"))
            {
                availMem = obj.CallStatic<int>("getAvailMemory");
            }
        }
        catch (Exception e)
        {
            SLog.warn(e);
            return availMem;
        }
        return availMem;
    }

    /// <summary>
    /// 获取总内存。
    /// </summary>
    public static int getTotalMemory()
    {
        // Falls back to 0 when the Java call throws.
        int totalMem = 0;
        try
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.pip.Platform"))
            {
                totalMem = obj.CallStatic<int>("getTotalMemory");
            }
        }
        catch (Exception e)
        {
            SLog.warn(e);
            return totalMem;
        }
        return totalMem;
    }

    /// <summary>
    /// 获取手机存储路径。
    /// </summary>
    public static string getStorgePath()
    {
        // persistentDataPath is returned when the Java call throws.
        string path = Application.persistentDataPath;
        try
        {
            using (AndroidJavaClass obj = new AndroidJavaClass("com.pip.Platform"))
            {
                path = obj.CallStatic<string>("getStorgePath");
            }
        }
        catch (Exception e)
        {
            SLog.warn(e);
            return path;
        }
        return path;
    }

    /// <summary>
    /// 获取手机当前时区相对UTC的小时偏移。
    /// </summary>
    public static int getTimeZoneOffset()
    {
        // Only the whole-hour part of the offset is returned: UTC+5:30 gives 5 and UTC-3:30 gives
        // -3.
        return System.TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now).Hours;
    }

    /// <summary>
    /// 显示子物体或隐藏子物体
    /// </summary>
    public static void showChildren(Transform transform, bool show)
    {
        // Direct children only; grandchildren keep their own active flags.
        int childCount = transform.childCount;
        for (int i = 0; i < childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(show);
        }
    }

    /// <summary>
    /// 定义一个颜色,eg:LuaHelper.defineColor("#ff00ff00")
    /// </summary>
    public static Color defineColor(string hexARGB)
    {
        // The text is parsed as a signed 32-bit value, so "#ff00ff00" becomes negative. The shift
        // then fills with sign bits, but masking with 0xFF still gives a = 255, r = 0, g = 255, b
        // = 0, which is opaque green. A six-digit string such as "#ff0000" leaves the top byte
        // zero, giving red with alpha 0.
        int hex = System.Convert.ToInt32(hexARGB.TrimStart('#'), 16);
        float a = ((hex >> 24) & 0xFF);
        float r = ((hex >> 16) & 0xFF);
        float g = ((hex >> 8) & 0xFF);
        float b = ((hex) & 0xFF);
        return new Color(r / 255f, g / 255f, b / 255f, a / 255f);
    }

    public static int internetReachability()
    {
        // Returns the raw value of the NetworkReachability enum.
        return (int)(Application.internetReachability);
    }

    public static string getIpAddress()
    {
        return IPManager.GetIP(ADDRESSFAM.IPv4);
    }

    public static int IntToObject(int param)
    {
        return param;
    }

    public static Component AddMissingComponent(GameObject go, Type t)
    {
        // An existing component of that type is returned, so one call adds at most one component.
        Component c = go.GetComponent(t);
        if (c)
        {
            return c;
        }

        return go.AddComponent(t);
    }

    /// <summary>
    /// 用蓝图界面锚点写死代码.
    /// </summary>
    public static void SetAchorPos(RectTransform rect, AnchorEnum  anchorEnum = AnchorEnum.None)
    {
        // Corner and edge cases shift the anchored position by half of sizeDelta, so the rect's
        // edges touch the anchor only when its pivot is centred. Left and Right instead move the
        // pivot to that edge and use a zero position. Example: UpLeft with sizeDelta (200, 100)
        // gives (100, -50, 0). None and unlisted values change nothing.
        switch (anchorEnum)
        {
            // Centred and sized to the UI root's current rect, so the rect covers the whole canvas
            // as it is at call time.
            case AnchorEnum.CenterAndUICanvasWight:
                rect.anchorMin = Vector2.one * 0.5f;
                rect.anchorMax = Vector2.one * 0.5f;
                rect.anchoredPosition3D = Vector3.zero;
                RectTransform uiRoot = GameMain.uiRoot.GetComponent<RectTransform>();
                rect.sizeDelta = new Vector2(uiRoot.rect.width, uiRoot.rect.height);
                break;
            case AnchorEnum.UpLeft:
                rect.anchorMin = Vector2.up;
                rect.anchorMax = Vector2.up;
                rect.anchoredPosition3D = new Vector3(rect.sizeDelta.x / 2, -rect.sizeDelta.y / 2, 0);
                break;
            case AnchorEnum.Up:
                rect.anchorMin = new Vector2(0.5f, 1);
                rect.anchorMax = new Vector2(0.5f, 1);
                rect.anchoredPosition3D = new Vector3(0, -rect.sizeDelta.y / 2, 0);
                break;
            case AnchorEnum.UpRight:
                rect.anchorMin = Vector2.one;
                rect.anchorMax = Vector2.one;
                rect.anchoredPosition3D = new Vector3(-rect.sizeDelta.x / 2, -rect.sizeDelta.y / 2, 0);
                break;
            case AnchorEnum.Left:
                rect.anchorMin = new Vector2(0, 0.5f);
                rect.anchorMax = new Vector2(0, 0.5f);
                rect.pivot = new Vector2(0, 0.5f);
                rect.anchoredPosition3D = new Vector3(0, 0, 0);
                break;
            case AnchorEnum.Center:
                rect.anchorMin = Vector2.one * 0.5f;
                rect.anchorMax = Vector2.one * 0.5f;
                rect.anchoredPosition3D = Vector3.zero;
                break;
            case AnchorEnum.Right:
                rect.anchorMin = new Vector2(1, 0.5f);
                rect.anchorMax = new Vector2(1, 0.5f);
                rect.pivot = new Vector2(1, 0.5f);
                rect.anchoredPosition3D = new Vector3(0, 0, 0);
                break;
            case AnchorEnum.BottomLeft:
                rect.anchorMin = Vector2.zero;
                rect.anchorMax = Vector2.zero;
                rect.anchoredPosition3D = new Vector3(rect.sizeDelta.x / 2, rect.sizeDelta.y / 2, 0);
                break;
            case AnchorEnum.Bottom:
                rect.anchorMin = new Vector2(0.5f, 0);
                rect.anchorMax = new Vector2(0.5f, 0);
                rect.anchoredPosition3D = new Vector3(0, rect.sizeDelta.y / 2, 0);
                break;
            // Anchors stretch vertically from the bottom to the middle of the parent and stay
            // centred horizontally.
            case AnchorEnum.MidBottom:
                rect.anchorMin = new Vector2(0.5f, 0);
                rect.anchorMax = new Vector2(0.5f, 0.5f);
                rect.anchoredPosition3D = Vector3.zero;
                break;
            case AnchorEnum.BottomRight:
                rect.anchorMin = Vector2.right;
                rect.anchorMax = Vector2.right;
                rect.anchoredPosition3D = new Vector3(-rect.sizeDelta.x / 2, rect.sizeDelta.y / 2, 0);
                break;
            default:
                break;
        }
    }



    public static List<Dropdown.OptionData> listOptionDataAdd(List<Dropdown.OptionData> list, Dropdown.OptionData od)
    {
        // Changes the given list in place and returns the same instance.
        list.Add(od);
        return list;
    }

    public static List<Dropdown.OptionData> listOptionDataRemove(List<Dropdown.OptionData> list, Dropdown.OptionData od)
    {
        list.Remove(od);
        return list;
    }

    /// <summary>
    /// Shared by every SetRenderTexture call; created on the first call and reused afterwards.
    /// </summary>
    private static RenderTexture createRoleRT;

    public static void SetRenderTexture(RawImage m_image_RawImage
        , Transform Login_Create3DModel
        , Transform m_LeftCreate_Trans
        , Transform m_RightCreate_Trans)
    {
        try
        {
            // Each call creates two new GameObjects under Login_Create3DModel. They show the altar
            // sprites in the 3D scene that modelCamera renders into the RawImage.
            SpriteRenderer LeftAltar_SPR = new GameObject("SpriteRenderer", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            LeftAltar_SPR.drawMode = SpriteDrawMode.Sliced;
            LeftAltar_SPR.gameObject.layer = 20;
            LeftAltar_SPR.transform.SetParent(Login_Create3DModel);
            LeftAltar_SPR.transform.localPosition = new Vector3(100.7f, -2.83f, 143.33f);
            LeftAltar_SPR.transform.localEulerAngles = new Vector3(18.542f, 0, 0);
            LeftAltar_SPR.transform.localScale = new Vector3(23.49946f, 24.0966f, 23.49946f);

            // The right copy is cloned from the left one, so it inherits layer, draw mode,
            // rotation and scale; only its position is changed.
            SpriteRenderer RightAltar_SPR = Object.Instantiate(LeftAltar_SPR.gameObject).GetComponent<SpriteRenderer>();
            RightAltar_SPR.transform.SetParent(Login_Create3DModel);
            RightAltar_SPR.transform.localPosition = new Vector3(-34.6f, -2.83f, 143.33f);

            Image RightAltar_Image = m_RightCreate_Trans.GetComponent<Image>();
            Image LeftAltar_Image = m_LeftCreate_Trans.GetComponent<Image>();
            // The UI images become fully transparent but keep their sprites, which are copied to
            // the renderers below.
            RightAltar_Image.color = Color.clear;
            LeftAltar_Image.color = Color.clear;

            LeftAltar_SPR.sprite = LeftAltar_Image.sprite;
            RightAltar_SPR.sprite = RightAltar_Image.sprite;

            Camera camera = Login_Create3DModel.Find("modelCamera").GetComponent<Camera>();
            camera.backgroundColor = Color.clear.S_SetColor("6F6F6F00");
            // The texture is created once at 1920x1080. Later calls reuse it, so each caller's
            // RawImage shows the same camera output.
            if (createRoleRT == null)
            {
                createRoleRT = new RenderTexture(1920, 1080, 200);
            }
            RenderTexture tempRT = createRoleRT;
            camera.targetTexture = tempRT;
            camera.clearFlags = CameraClearFlags.SolidColor;
            m_image_RawImage.texture = camera.targetTexture;
            // White leaves the camera image untinted.
            m_image_RawImage.color = Color.white;
        }
        catch (Exception e)
        {
            // Any failure, e.g. a missing "modelCamera" child, is logged with its stack trace.
            // Steps already done are not undone.
            Debug.LogErrorFormat("错误.相机渲染图层出错.无法显示角色模型...{0}__{1}", e.Message, e.StackTrace);
        }
    }

    public static Dictionary<int, EmojiText> emojiText(string table)
    {

        // The text has its CRLF pairs removed and is split on ';'. The first two entries and the
        // last one are skipped, and each other entry must hold the comma-separated fields key,
        // frames, x, y and size. Example: "h;h;1,4,0.5,0.25,32;" yields one entry with key 1. A
        // duplicate key makes Add throw, and so does a malformed number in Parse; either leaves
        // the new dictionary partly filled.
        emojitextDic = new Dictionary<int, EmojiText>();

        string[] myStr1 = null;
        string[] myStr2 = null;
        table = table.Replace("\r\n", "");
        myStr2 = table.Split(';');

        for (int i = 2; i < myStr2.Length - 1; i++)
        {
            myStr1 = myStr2[i].Split(',');
            EmojiText e = default(EmojiText);
            e.key = int.Parse(myStr1[0]);
            e.frames = int.Parse(myStr1[1]);
            e.x = float.Parse(myStr1[2]);
            e.y = float.Parse(myStr1[3]);
            e.size = float.Parse(myStr1[4]);

            emojitextDic.Add(int.Parse(myStr1[0]), e);
        }

        return emojitextDic;
    }

    public static Dictionary<int, EmojiText> getEmojiText()
    {
        if (emojitextDic == null)
        { return null; }
        else
        {
            return emojitextDic;
        }
    }

    public static SpriteAtlas getAtlas(string atlasName)
    {
        // Loads with cachePrefab false.
        return getAtlas(atlasName, false);
    }
    public static SpriteAtlas getAtlas(string atlasName, bool cachePrefab)
    {
        // Returns null when the loaded asset is not a SpriteAtlas.
        return ResourceManager.Load(atlasName, typeof(SpriteAtlas), cachePrefab) as SpriteAtlas;
    }

    public static Sprite getSprite(string atlasName, string spriteName)
    {
        return ResourceManager.getSprite(atlasName, spriteName);
    }

    #region 特效贴图

    /// <summary>
    /// Outer key is the atlas name, inner key the sprite name without the clone suffix. It is
    /// filled lazily, and no method here clears it.
    /// </summary>
    private static Dictionary<string, Dictionary<string, Texture2D>> _spriteAtlas2TextureDic = new Dictionary<string, Dictionary<string, Texture2D>>();
    public static bool S_init_spriteAtlas2Texture(string atlasName)
    {
        SpriteAtlas atlas = ResourceManager.Load(atlasName, true) as SpriteAtlas;
        if (atlas)
        {
            // GetSprites fills the array with copies of the atlas sprites, whose names end in
            // "(Clone)", seven characters. Substring removes that suffix so lookups use the plain
            // name. Re-initialising an atlas replaces its inner dictionary.
            Sprite[] sps = new Sprite[atlas.spriteCount];
            atlas.GetSprites(sps);
            _spriteAtlas2TextureDic[atlasName] = new Dictionary<string, Texture2D>();
            for (int a = 0; a < sps.Length; a++)
            {
                string spriteName = sps[a].name;
                spriteName = spriteName.Substring(0, spriteName.Length - 7);
                _spriteAtlas2TextureDic[atlasName][spriteName] = C_Texture2D.S_SpriteToTexture2D(sps[a]);
            }
            return true;
        }
        return false;
    }

    public static Texture2D S_GetSpriteAtlasToTexture2D(string atlasName, string spriteName)
    {
        // A cached atlas answers directly, with null for an unknown sprite. An atlas not seen yet
        // is converted first, and the lookup is retried once through the recursion. An atlas that
        // fails to load is not remembered, so each later call tries to load it again.
        if (_spriteAtlas2TextureDic.ContainsKey(atlasName))
        {
            if (_spriteAtlas2TextureDic[atlasName].ContainsKey(spriteName))
                return _spriteAtlas2TextureDic[atlasName][spriteName];
            else
                return null;
        }
        else
        {
            if (S_init_spriteAtlas2Texture(atlasName))
            {
                return S_GetSpriteAtlasToTexture2D(atlasName, spriteName);
            }
            else
                return null;
        }
    }

    #endregion
    public static void ChangeCloth(Transform myCloth, Transform target)
    {
        // Each side uses the renderer on the transform itself or, failing that, the first one
        // among its children. A missing renderer is logged and nothing changes.
        if (myCloth == null || target == null)
        {
            return;
        }

        //换装
        SkinnedMeshRenderer myClothRender = null;
        myClothRender = myCloth.GetComponent<SkinnedMeshRenderer>();
        if (myClothRender == null)
        {
            myClothRender = myCloth.GetComponentInChildren<SkinnedMeshRenderer>();
            if (myClothRender == null)
            {
                Debug.LogErrorFormat("myCloth超级错误.模型组件不存在...{0}...{1}....SkinnedMeshRenderer=null", myCloth.name, myCloth.name);
                return;
            }
        }

        SkinnedMeshRenderer targetRender = null;
        targetRender = target.GetComponent<SkinnedMeshRenderer>();
        if (targetRender == null)
        {
            targetRender = target.GetComponentInChildren<SkinnedMeshRenderer>();
            if (targetRender == null)
            {
                Debug.LogErrorFormat("target超级错误.模型组件不存在...{0}...SkinnedMeshRenderer=null", target.name);
                return;
            }
        }

        // Bone source: a CSLuaComponent tagged "Cloth" on myCloth supplies a name-to-transform
        // dictionary. Without one, the descendants of myCloth are searched by name.
        CSLuaComponent[] a = myCloth.GetComponents<CSLuaComponent>();
        CSLuaComponent abone = null;
        for (int i = 0; i < a.Length; i++)
        {
            if (a[i].luaTag == "Cloth")
            {
                abone = a[i];
                break;
            }
        }

        // posList follows the order of target's bones, because the mesh's bone weights refer to
        // bones by index. A single unmatched name clears it and returns, leaving myCloth
        // unchanged.
        List<Transform> posList = new List<Transform>();
        Transform[] bones = targetRender.bones;
        if (abone != null)
        {
            for (int i = 0; i < bones.Length; i++)
            {
                if (abone.dic.ContainsKey(bones[i].name))
                {
                    Transform t = abone.dic[bones[i].name] as Transform;
                    posList.Add(t);
                }
                else
                {
                    SLog.info("骨骼节点不匹配" + bones[i].name, Color.red);
                    posList.Clear();
                    return;
                }
            }
        }
        else
        {
            // FindObjectRecursively returns all descendants except children named "Wing" and their
            // subtrees. Every descendant that carries a bone's name is appended, so posList has
            // one entry per bone only when those names are unique under myCloth.
            List<Transform> wingList = LuaHelper.FindObjectRecursively(myCloth, "Wing");
            for (int i = 0; i < bones.Length; i++)
            {
                bool haveBone = false;
                for (int j = 0; j < wingList.Count; j++)
                {
                    if (bones[i] != null && wingList[j] != null)
                    {
                        if (bones[i].name == wingList[j].name)
                        {
                            posList.Add(wingList[j]);
                            haveBone = true;
                        }
                    }
                }

                if (!haveBone)
                {
                    SLog.info("骨骼节点不匹配" + bones[i].name, Color.red);
                    posList.Clear();
                    return;
                }
            }
        }


        if (posList.Count > 0)
        {
            // The renderer ends up with target's mesh and materials, skinned to transforms in
            // myCloth's hierarchy.
            myClothRender.bones = posList.ToArray();
            myClothRender.sharedMesh = targetRender.sharedMesh;
            myClothRender.sharedMaterials = targetRender.sharedMaterials;
        }
    }

    //遍历子物体,查找
    public static List<Transform> FindObjectRecursively(Transform go, params object[] paramArray)
    {
        // Works depth-first in child order. A child whose name equals the ToString of any argument
        // is skipped together with its subtree; every other descendant is listed before its own
        // descendants. A null paramArray excludes nothing, and a null root returns null, not an
        // empty list.
        List<Transform> trans = new List<Transform>();
        if (go == null)
        {
            return null;
        }

        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform b = go.transform.GetChild(i);

            if (paramArray != null)
            {
                bool isNeesExeption = false;
                for (int j = 0; j < paramArray.Length; j++)
                {

                    if (paramArray[j].ToString() == b.name)
                    {
                        isNeesExeption = true;
                        break;
                    }
                }

                if (isNeesExeption)
                {
                    continue;
                }
            }


            trans.Add(b);
            List<Transform> _trans = FindObjectRecursively(b, paramArray);
            if (_trans.Count > 0)
            {
                trans.AddRange(_trans);
            }
        }

        return trans;
    }
    /// <summary>
    /// 遍历子物体.
    /// </summary>
    public static List<Transform> FindObject(Transform go, params object[] paramArray)
    {
        // Lists every descendant whose name matches an argument and searches inside matched and
        // unmatched children alike. A child is added once per equal argument, so a repeated name
        // in paramArray gives duplicates. An empty paramArray yields an empty list, and a null
        // root yields null.
        List<Transform> trans = new List<Transform>();
        if (go == null)
        {
            return null;
        }

        for (int i = 0; i < go.transform.childCount; i++)
        {
            Transform b = go.transform.GetChild(i);

            if (paramArray != null)
            {
                for (int j = 0; j < paramArray.Length; j++)
                {

                    if (paramArray[j].ToString() == b.name)
                    {
                        trans.Add(b);
                    }
                }
            }

            List<Transform> _trans = FindObject(b, paramArray);
            if (_trans.Count > 0)
            {
                trans.AddRange(_trans);
            }
        }

        return trans;
    }

    public static int GetSystemMemorySize()
    {
        return SystemInfo.systemMemorySize;
    }

    public static string GetOperatingSystem()
    {
        return SystemInfo.operatingSystem;
    }

    /// <summary>
    /// Only setCurNetworkType writes it here. GetNetWorkType reads the live reachability instead.
    /// </summary>
    private static NetWorkType mCurNetworkType = NetWorkType.WiFi;
    public static void setCurNetworkType(NetWorkType type)
    {
        mCurNetworkType = type;
    }

    //1 移动 2 WIFI 3 无网络 0 其他
    public static int GetNetWorkType()
    {
        // Codes: 1 carrier data, 2 local area network, 3 no network, 0 otherwise. getNetType above
        // numbers the same states differently.
        if (Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork)
        {
            return 1;
        }
        else if (Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
        {
            return 2;
        }
        else if (Application.internetReachability == NetworkReachability.NotReachable)
        {
            return 3;
        }
        return 0;
    }

    /// <summary>
    /// 执行一个float变化动画
    /// </summary>
    public static void floatGradual(float startValue, float endValue, float duration, Action<float> changeEvent)
    {
        // Hosted by GameMain.instance; changeEvent receives each interpolated value.
        C_Extend_Delayed.S_floatGradual(GameMain.instance, startValue, endValue, duration, changeEvent);
    }
    /// <summary>
    /// Fades every SpriteRenderer under its object. S_Init must run before S_ChangeEvent, since the
    /// renderer array starts out null.
    /// </summary>
    public class SpriteRendererAlphaGradualMono : MonoBehaviour
    {
        SpriteRenderer[] spriteRenderers;
        public void S_Init()
        {
            // Includes the object's own renderers and those of active children. Renderers added
            // later are missed until S_Init runs again.
            spriteRenderers = gameObject.GetComponentsInChildren<SpriteRenderer>();
        }
        public void S_ChangeEvent(float changeValue)
        {
            for (int i = 0; i < spriteRenderers.Length; i++)
            {
                Color c = spriteRenderers[i].color;
                // Only alpha changes; the RGB channels keep their current values.
                c.a = changeValue;
                spriteRenderers[i].color = c;
            }
        }
    }

    /// <summary>
    /// 执行透明渐变动画
    /// </summary>
    public static void SpriteRendererAlphaGradual(GameObject spriteParentObj, float startValue, float endValue, float duration)
    {
        if (spriteParentObj == null)
        {
            SLog.error("SpriteRenderer透明度渐变动画.......spriteParentObj==null");
            return;
        }
        // Reuses an existing fader and refreshes its renderer list on every call. The gradual
        // change is hosted by the fader component itself.
        SpriteRendererAlphaGradualMono gm = spriteParentObj.GetComponent<SpriteRendererAlphaGradualMono>();
        if (gm == null)
        {
            gm = spriteParentObj.AddComponent<SpriteRendererAlphaGradualMono>();
        }
        gm.S_Init();
        C_Extend_Delayed.S_floatGradual(gm, startValue, endValue, duration, gm.S_ChangeEvent);
    }

    public static void doLocalPingPongX(Transform t, float from, float to, float duration)
    {
        // Tweens from the current local position to `to`. Each completion then starts the reverse
        // leg with from and to swapped, so the motion repeats until the tween is killed; `from` is
        // used only as the next leg's target. Example: from 0 to 5 moves to 5, then to 0, then to
        // 5 again.
        t.DOLocalMoveX(to, duration).onComplete = delegate ()
        {
            doLocalPingPongX(t, to, from, duration);
        };
    }
    public static void doLocalPingPongY(Transform t, float from, float to, float duration)
    {
        // Same endless local ping-pong as doLocalPingPongX, on the y axis.
        t.DOLocalMoveY(to, duration).onComplete = delegate ()
        {
            doLocalPingPongY(t, to, from, duration);
        };
    }
    public static void doLocalPingPongZ(Transform t, float from, float to, float duration)
    {
        // Same endless local ping-pong as doLocalPingPongX, on the z axis.
        t.DOLocalMoveZ(to, duration).onComplete = delegate ()
        {
            doLocalPingPongZ(t, to, from, duration);
        };
    }

    public static void doPingPongX(Transform t, float from, float to, float duration)
    {
        // World-space version of doLocalPingPongX: DOMoveX moves along the world x axis.
        t.DOMoveX(to, duration).onComplete = delegate ()
        {
            doPingPongX(t, to, from, duration);
        };
    }
    public static void doPingPongY(Transform t, float from, float to, float duration)
    {
        // World-space ping-pong on the y axis.
        t.DOMoveY(to, duration).onComplete = delegate ()
        {
            doPingPongY(t, to, from, duration);
        };
    }
    public static void doPingPongZ(Transform t, float from, float to, float duration)
    {
        // World-space ping-pong on the z axis.
        t.DOMoveZ(to, duration).onComplete = delegate ()
        {
            doPingPongZ(t, to, from, duration);
        };
    }

    /// <summary>
    /// 根据二进制图片流和 宽度 高度 生成Sprite精灵
    /// </summary>
    /// <param name="data">图片数据</param>
    /// <param name="widht">宽度</param>
    /// <param name="height">高度</param>
    /// <returns>生成的sprite精灵</returns>
    public static Sprite GetSpriteFromBytes(byte[] data, int widht, int height)
    {
        // Null or empty data returns null before any texture is created.
        if (data == null || data.Length == 0)
            return null;
        //生成一个Texture2d对象
        Texture2D texture = new Texture2D(widht, height);
        //加载图片数据
        texture.LoadImage(data, true);
        //生成sprite对象
        Rect rect = new Rect(new Vector2(0, 0), new Vector2(widht, height));
        // LoadImage resizes the texture to the decoded image and, with true, makes it
        // non-readable. The rect still uses the given width and height, so they must fit within
        // the decoded image. The pivot is centred.
        return Sprite.Create(texture, rect, new Vector2(0.5f, 0.5f));
    }

    public static void StartUpdateGame(string url)
    {
        Debug.Log("强制更新......下载新的版本......"+url);
        // Logs the url, then forwards it to the SDK manager.
        SDKMgr.Instance.StartUpdateGame(url);
    }

    //保存一个日志
    public static void sendClientLog(string log)
    {
        // Forwarded to SLog.sendClientLog with null as the second argument.
        SLog.sendClientLog(log, null);
    }

    /// <summary>
    /// 获取场景名称
    /// </summary>
    /// <returns></returns>
    public static string getWinName()
    {
        // Returns the fixed string "unkown" whatever the current scene is.
        return "unkown";
    }

    /// <summary>
    /// 获取场景名称的步骤索引
    /// </summary>
    public static int getWinNameCount()
    {
        // Returns 0 in every case.
        return 0;
    }

    public static void error(string log)
    {
        Debug.LogError(log);
    }

    public static void errorFormat(string log, params object[] pars)
    {
        Debug.LogErrorFormat(log, pars);
    }

    public static void S_SetPiaoZhi(GameObject go, string content, int type)
    {
        // Delegates to the nested PiaoZi class below.
        PiaoZi.S_SetPiaoZhi(go, content, type);
    }

    /// <summary>
    /// 获取字符串像素长度
    /// </summary>
    public static int S_GetTextStringLength(Text text, string message)
    {
        // Measures with the Text component's font, size and style; its own current text is
        // ignored.
        return S_GetTextStringLength(text.font, text.fontSize, text.fontStyle, message);
    }
    /// <summary>
    /// 获取字符串像素长度
    /// </summary>
    public static int S_GetTextStringLength(Font myFont, int fontSize, FontStyle fontStyle, string message)
    {
        int vLen = 0;
        // Requesting the characters first makes the dynamic font generate them, so
        // GetCharacterInfo returns their metrics. Each glyph's advance is summed, with no kerning.
        myFont.RequestCharactersInTexture(message, fontSize, fontStyle);
        CharacterInfo ch = new CharacterInfo();
        foreach (var c in message.ToCharArray())
        {
            myFont.GetCharacterInfo(c, out ch, fontSize);
            vLen += ch.advance;
        }
        return vLen;
    }
    /// <summary>
    /// 对text的字符串根据linefeedLength进行换行 如果存在layoutElement 并且其高度小于实际高度 会自动修改
    /// </summary>
    public static string S_TextStringLinefeed(TextMesh textMesh, string message, float linefeedLength)
    {
        int lineCount;
        // Converts linefeedLength into font units. With localScale.x 0.1, scale is 100, so a
        // length of 2 becomes 200.
        float scale = 10 / textMesh.transform.localScale.x; //最终大小要*10 所以距离也要*10
        linefeedLength *= scale;

        string m = S_TextStringLinefeed(textMesh.font, textMesh.fontSize, textMesh.fontStyle, message, linefeedLength, out lineCount);
        LayoutElement layoutElement = textMesh.GetComponent<LayoutElement>();
        if (layoutElement != null)
        {
            // Example: fontSize 40, 3 lines and scale 100 give (120 + 10) / 100 = 1.3, including a
            // quarter line of padding.
            layoutElement.preferredHeight = (textMesh.fontSize * lineCount + textMesh.fontSize * 0.25f) / scale;
        }
        return m;
    }
    /// <summary>
    /// 对text的字符串根据linefeedLength进行换行
    /// </summary>
    public static string S_TextStringLinefeed(Font myFont, int fontSize, FontStyle fontStyle, string message, float linefeedLength, out int lineCount)
    {
        // Existing line breaks and tabs are removed first, so the only breaks in the result are
        // the inserted ones.
        message = message.Replace("\r", "").Replace("\n", "").Replace("\t", "");
        List<string> nMessageList = new List<string>();
        List<int> lastIndexList = new List<int>();
        int integ = 0;
        // Splits the text into visible runs between '<' and '>' tags. Each run's lastIndexList
        // entry is the value its character counter starts from, so adding one per character gives
        // positions in the cleaned message. The run before the first tag starts at -1, a run after
        // a tag starts at that tag's '>', and a text without tags is one run starting at 0.
        int _integ = message.IndexOf('<', integ);
        if (_integ < 0)
        {
            nMessageList.Add(message);
            lastIndexList.Add(0);
        }
        else if (_integ > 0)
        {
            nMessageList.Add(message.Substring(0, _integ));
            lastIndexList.Add(-1);
        }
        // Stops once no further '>' or '<' is found.
        while (_integ >= 0)
        {
            integ = message.IndexOf('>', _integ);
            if (integ < 0)
            {
                break;
            }
            _integ = message.IndexOf('<', integ);
            if (_integ < 0 && integ + 1 < message.Length)
            {
                nMessageList.Add(message.Substring(integ + 1));
                lastIndexList.Add(integ);
            }
            if (integ + 1 < _integ)
            {
                nMessageList.Add(message.Substring(integ + 1, _integ - integ - 1));
                lastIndexList.Add(integ);
            }
        }

        List<int> splitIndexList = new List<int>();
        myFont.RequestCharactersInTexture(message, fontSize, fontStyle);
        CharacterInfo ch = new CharacterInfo();
        // llen is carried across runs, so a line's width includes text on both sides of a tag,
        // while tag characters are never measured.
        int llen = 0;
        for (int a = 0; a < nMessageList.Count; a++)
        {
            int index = lastIndexList[a];
            char[] chars = nMessageList[a].ToCharArray();
            for (int i = 0; i < chars.Length; ++i)
            {
                myFont.GetCharacterInfo(chars[i], out ch, fontSize);
                llen += ch.advance;
                index++;
                // When the running width reaches linefeedLength, a split position is recorded and
                // the width restarts from zero. Example without tags: "abcdef" with an advance of
                // 10 per character and a limit of 25 records positions 3 and 6.
                if (linefeedLength <= llen)
                {
                    splitIndexList.Add(index);
                    llen = 0;
                }
            }
        }

        // lineCount is the number of splits plus one, e.g. 3 for the example above.
        lineCount = splitIndexList.Count + 1;
        // Inserting from the highest position down stops each insertion from shifting positions
        // still to come; the example becomes "abc\r\ndef\r\n".
        int[] sortSplitIndexList = (from n in splitIndexList orderby n descending select n).ToArray();
        for (int i = 0; i < sortSplitIndexList.Length; ++i)
        {
            message = message.Insert(sortSplitIndexList[i], "\r\n");
        }
        return message;
    }

    /// <summary>
    /// 在指定目录及子目录中查找文件
    /// </summary>
    /// <param name="dir">查找的文件夹（目录）</param>
    /// <returns>满条件的文件名，以换行分隔</returns>
    public static string S_getFilePaths(string dir, string search)
    {
        // A missing directory gives "". search is a file-name pattern such as "*.txt", applied
        // through all subdirectories.
        if (!Directory.Exists(dir))
        {
            return "";
        }
        try
        {
            DirectoryInfo folder = new DirectoryInfo(dir);//指定文件夹路径
            FileInfo[] files = folder.GetFiles(search, SearchOption.AllDirectories);//搜索指定文件(ImageType为搜索文件类型"*.txt"只搜索txt文件 )  
            StringBuilder stringBuilder = new StringBuilder();
            for (int i = 0; i < files.Length; i++)
            {
                // Full paths are joined with "\n" with no trailing separator. Any exception during
                // the search also yields "".
                if (i == 0)
                {
                    stringBuilder.Append(files[i].FullName);
                }
                else
                {
                    stringBuilder.Append("\n" + files[i].FullName);
                }
            }
            return stringBuilder.ToString();
        }
        catch
        {
            return "";
        }
    }

    /// <summary>
    /// 清除某个UI的导航
    /// </summary>
    public static int clearUINavgation(GameObject go)
    {
        if (go)
        {
            // Covers Selectables on the object and its active children. Returns how many were set
            // to no navigation, or 0 for a null object or none found.
            Selectable[] lockButtons = go.GetComponentsInChildren<Selectable>();
            if (lockButtons.Length > 0)
            {
                Navigation nav = new Navigation();
                nav.mode = Navigation.Mode.None;
                for (int i = 0; i < lockButtons.Length; i++)
                {
                    lockButtons[i].navigation = nav;
                }
                return lockButtons.Length;
            }
        }
        return 0;
    }

    /// <summary>
    /// 设置是否发送导航事件
    /// </summary>
    public static void setSendNavigationEvents(bool sendNavigationEvents)
    {
        // Applies to whichever EventSystem is current; with none, the access throws.
        EventSystem.current.sendNavigationEvents = sendNavigationEvents;
    }

    /// <summary>
    /// 飘字
    /// </summary>
    internal static class PiaoZi
    {
        /// <summary>
        /// Taken from the first material's _Texture00 on the first call, then used to blank unused
        /// texture slots.
        /// </summary>
        private static Texture2D nullTex;
        /// <summary>
        /// Maps type 1 to 4 to a sprite-name prefix. Any other type makes the lookup in
        /// S_SetPiaoZhi throw KeyNotFoundException.
        /// </summary>
        private static Dictionary<int, string> stringTypeDic = new Dictionary<int, string>()
        {
            { 1, "ziji" },
            { 2, "huifu" },
            { 3, "lan" },
            { 4, "diren" },
        };
        /// <summary>
        /// Size in pixels of the area the glyphs are laid across. Sprite sizes are turned into
        /// fractions of it for tiling and offset.
        /// </summary>
        private const float e_width = 576f;
        private const float e_high = 162f;

        public static void S_SetPiaoZhi(GameObject go, string content, int type)
        {
            // Reading .material gives this renderer its own material instance, so the slot changes
            // below do not affect other renderers.
            Material material = go.GetComponent<Renderer>().material;
            if (nullTex == null)
            {
                nullTex = material.GetTexture("_Texture00") as Texture2D;
            }
            float totalWidth = 0f;
            string prefix = stringTypeDic[type];
            // Each character becomes a sprite name in the "piaotext" atlas: '-' and '+' map to the
            // prefix's jianhao and jiahao sprites, '#' maps to "baoji" with no prefix, and any
            // other character maps to prefix_character, e.g. type 1 and '7' give "ziji_7".
            Texture2D[] textures = new Texture2D[content.Length];
            for (int i = 0; i < textures.Length; i++)
            {
                string spriteName = null;
                if (content[i] == '-')
                {
                    spriteName = prefix + "_jianhao";
                }
                else if (content[i] == '+')
                {
                    spriteName = prefix + "_jiahao";
                }
                else if (content[i] == '#')
                {
                    spriteName = "baoji";
                }
                else
                {
                    spriteName = string.Format("{0}_{1}", prefix, content[i]);
                }
                textures[i] = LuaHelper.S_GetSpriteAtlasToTexture2D("piaotext", spriteName);
                totalWidth += textures[i].width;
            }

            // Centres the row: three glyphs of 60 px total 180, so offsetX = (576 - 180) / 2 =
            // 198.
            float offsetX = (e_width - totalWidth) / 2f;
            // The material has slots _Texture00 to _Texture15, so only the first 16 glyphs are
            // drawn. Later ones are still loaded and counted in totalWidth.
            for (int i = 0; i < 16; i++)
            {
                string textureName = "_Texture" + i.ToString("00");
                if (i < textures.Length)
                {
                    Texture2D tex = textures[i];
                    // Tiling by e_width / tex.width makes the sprite span its own width within the
                    // strip. Example: a 60x81 glyph at offsetX 198 gives scale (9.6, 2) and posi
                    // (0.34375, 0.25), so it is centred vertically in the 162 px height.
                    Vector2 scale = new Vector2(e_width / tex.width, e_high / tex.height);
                    Vector2 posi = new Vector2(offsetX / e_width, (e_high - tex.height) / 324f);
                    S_fillAmount7(material, textureName, scale, posi, 1f, tex);
                    offsetX += tex.width;
                }
                else
                {
                    material.SetTexture(textureName, nullTex);
                }
            }
        }

        private static void S_fillAmount7(Material material, string textureIndexName, Vector2 scale, Vector2 posi, float bloodBarScale, Texture2D tex)
        {
            // Only 1 is passed here, so newScale equals scale. A smaller value widens the
            // horizontal tiling, down to a floor of 0.01.
            bloodBarScale = Mathf.Clamp(bloodBarScale, 0.01f, 1f);
            Vector2 newScale = scale;
            newScale.x = scale.x / bloodBarScale;
            // With tiling s and offset -s*p, the sprite occupies u from p to p + 1/s. For the
            // example, that is from 0.34375 to 0.4479, exactly 60 of 576 px.
            Vector2 offset = new Vector2(-newScale.x * posi.x, -scale.y * posi.y);
            // A null tex leaves the slot's previous texture in place, but its scale and offset are
            // still rewritten.
            if (tex)
            {
                material.SetTexture(textureIndexName, tex);
            }
            material.SetTextureScale(textureIndexName, newScale);
            material.SetTextureOffset(textureIndexName, offset);
        }
    }

}
