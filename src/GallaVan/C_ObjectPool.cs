/*
 * Adds two things to the generic base pool: a scene GameObject whose transform can parent pooled
 * objects, and per-scene object counts kept in o_optimumObjNumber. The GameObject is created on
 * first access and destroyed by Clear after base.Clear. When the scene name changes, SetScene
 * copies the counts in the inherited useMaxNumberDic into the current scene's records, orders
 * them, saves them and then switches scenes.
 */
using UnityEngine;
using CS_Util;
using System.Linq;
using GallaVan.ObjectPool;

namespace GallaVan
{
    public class C_ObjectPool<TCategory, TObj> : C_ObjectPool0<TCategory, TObj> where TObj : class
    {

        public string o_name;

        internal C_OptimumObjNumberData o_optimumObjNumber = new C_OptimumObjNumberData("OptimumObjNumberDat");

        private Transform objectPoolFather;
        public override void Clear()
        {
            base.Clear();
            if (objectPoolFather != null)
            {
                Object.DestroyImmediate(objectPoolFather.gameObject);
            }
        }
        public Transform ObjectPoolFather
        {
            get
            {
                // Unity reports a destroyed object as null, so the father is rebuilt after Clear
                // or a scene unload. An empty o_name becomes, for example,
                // "Enemy.ObjectPool.Father" for a TObj named Enemy, and that name is kept.
                if (objectPoolFather == null)
                {
                    if (string.IsNullOrEmpty(o_name))
                    {
                        string tt = typeof(TObj).Name;
                        o_name = tt + ".ObjectPool.Father";
                    }

                    objectPoolFather = new GameObject(o_name).transform;
                }
                return objectPoolFather;
            }
        }

        //切换场景时保存上一个场景的最大使用数量
        public void SetScene(string sceneName)
        {
            // This is skipped on the first call, when there is no current scene yet, and when the
            // same scene is set again; S_SetCurrentScene still runs in both cases.
            if (o_optimumObjNumber.o_currentScene != null && o_optimumObjNumber.o_currentScene.o_name != sceneName)
            {
                foreach (var name in useMaxNumberDic)
                {
                    string key = name.Key.ToString();
                    if (!o_optimumObjNumber.o_currentScene.o_dataDic.ContainsKey(key))
                    {
                        C_OptimumObjNumberData.C_Data _new_data = new C_OptimumObjNumberData.C_Data();
                        _new_data.o_name = key;
                        o_optimumObjNumber.o_currentScene.o_dataDic[key] = _new_data;
                    }
                    // An existing entry's o_initNumber is overwritten, not added to.
                    o_optimumObjNumber.o_currentScene.o_dataDic[key].o_initNumber = name.Value;
                }
                useMaxNumberDic.Clear();
                // The dictionary is rebuilt from entries taken in descending o_initNumber order
                // before saving, so {A:2, B:9} becomes B then A.
                o_optimumObjNumber.o_currentScene.o_dataDic 
                    = o_optimumObjNumber.o_currentScene.o_dataDic.OrderByDescending(n => n.Value.o_initNumber).ToDictionary(n => n.Key, n => n.Value);
                o_optimumObjNumber.o_currentScene.S_Save();
            }

            o_optimumObjNumber.S_SetCurrentScene(sceneName);
        }
    }
}
