/*
 * Loads sprite-atlas patch bundles from patches/res/ and keeps their atlases in load order for
 * sprite lookups by name. Loading clears the previously loaded atlases and bundles first. The
 * patches set of names is read by AssetFileManager's bundle loaders.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PatchAtlas {

    private static List<UnityEngine.U2D.SpriteAtlas> atlasList = new List<UnityEngine.U2D.SpriteAtlas>();
    private static List<AssetBundle> abList = new List<AssetBundle>();

    [NoToLua]
    public static IEnumerator loadAtlas(List<string> list, Action<string> callback)
    {
        // Unloads the previous patch bundles, but the patches set itself is not cleared, so
        // earlier names stay registered.
        Clear();

        string path = "patches/res/";
        string errMsg = null;
        foreach (var item in list)
        {
            try
            {
                // The name is recorded before its bundle loads, so it stays registered even if
                // loading fails.
                patches.Add(item);
                string tmpPath = path + item;
                int tmpSize = 0;
                AssetBundle assetBundle = AssetFileManager.LoadSingleAssetBundleSync(tmpPath, ref tmpSize);
                if (assetBundle)
                {
                    abList.Add(assetBundle);
                    foreach (var atlasItem in assetBundle.LoadAllAssets<UnityEngine.U2D.SpriteAtlas>())
                    {
                        atlasList.Add(atlasItem);
                    }
                }
            }
            catch (System.Exception e)
            {
                errMsg = e.Message;
            }
            // Yields after each bundle so that a long list is spread over frames.
            yield return 0;
        }

        // Receives null when every item loaded; otherwise only the message from the last failure.
        callback(errMsg);
    }

    public static void AddAtlas(UnityEngine.U2D.SpriteAtlas atlas)
    {
        atlasList.Add(atlas);
    }

    public static void Clear()
    {
        atlasList.Clear();
        foreach (var item in abList)
        {
            // Unload(true) also destroys assets loaded from the bundle, including the atlases just
            // removed from atlasList.
            item.Unload(true);
        }
        abList.Clear();
    }

    /// <summary>
    /// Returns the first match in load order; atlases added later through AddAtlas are searched
    /// after the loaded ones.
    /// </summary>
    public static UnityEngine.Sprite GetSprite(string name)
    {
        for (int i = 0; i < atlasList.Count; i++)
        {
            Sprite[] sprites = new Sprite[atlasList[i].spriteCount];
            Sprite sp = atlasList[i].GetSprite(name);
            if (sp)
            {
                return sp;
            }
        }
        return null;
    }

    public static UnityEngine.Sprite[] GetSprites(string name)
    {
        List<Sprite> spList = new List<Sprite>();
        for (int i = 0; i < atlasList.Count; i++)
        {
            Sprite[] sprites = new Sprite[atlasList[i].spriteCount];
            // GetSprites fills the buffer and returns how many matched, so only that many entries
            // are copied.
            int count = atlasList[i].GetSprites(sprites, name);
            for (int j = 0; j < count; j++)
            {
                spList.Add(sprites[j]);
            }
        }
        return spList.ToArray();
    }
    
    [NoToLua]
    public static HashSet<string> patches = new HashSet<string>();
}
