/*
 * UI loading helpers. They fetch a sprite from an atlas reloaded from Resources on each call,
 * destroy that atlas, and instantiate a ResourceManager prefab under a parent with local position
 * zero and scale one.
 */
using System;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

namespace WW
{
    public class UtilPic
    {
        private static SpriteAtlas uiSpri;

        public static Sprite GetGUISpriteByAtlas(string loadName)
        {
            uiSpri = Resources.Load<SpriteAtlas>("Atlas/prop Sprite Atlas");
            return uiSpri.GetSprite(loadName);
        }

        public static void UnloadSprite()
        {
            // Destroys only the atlas from the most recent GetGUISpriteByAtlas call.
            GameObject.DestroyImmediate(uiSpri,true);
        }

        public static GameObject addPerfabByAllPathName(string name ,GameObject itRoot)
        {
            var copyObj = UnityEngine.Object.Instantiate(ResourceManager.Load(name, true)) as GameObject;
            if (itRoot!=null)
            {
                // Setting parent keeps the world transform, which is why the local values are
                // reset afterwards.
                copyObj.transform.parent = itRoot.transform;
            }
            copyObj.transform.localScale = new Vector3(1,1,1);
            copyObj.transform.localPosition = new Vector3(0, 0, 0);
            return copyObj;
        }
      
    }
}
