/*
 * Gives the base pool a scene GameObject named after the value type plus ".ObjectPool.Father",
 * created on first access to ObjectPoolFather. Clear destroys it immediately after base.Clear.
 */
using UnityEngine;
using CS_Util;

namespace GallaVan
{



    /// <summary>
    /// 一对一关系的对象池
    /// </summary>
    public class C_WeObjectPool<TCategory, TValue> : C_WeObjectPool0<TCategory, TValue> where TValue : class, I_WeObjectPool<TCategory>, new()
    {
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
                // Recreated after Clear or a scene unload, since Unity reports destroyed objects
                // as null.
                if (objectPoolFather == null)
                {
                    string tt = typeof(TValue).Name;
                    objectPoolFather = new GameObject(tt + ".ObjectPool.Father").transform;
                }
                return objectPoolFather;
            }
        }
    }
}
