// Stand-in for DaVikingCode AssetPacker, in the project's changed form (plug-in stand-in; see README).
// Loads image files, packs them row by row into atlasSize x atlasSize atlas textures (more atlases
// when one is full) and makes one Sprite per id. A relative file path is read from the patch folder
// (AssetFileManager.downloadPath + "patches/"), where PatchResUpdator2 saves the files it names.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace DaVikingCode.AssetPacker
{
    public class AssetPacker : MonoBehaviour
    {
        public static int atlasSize = 2048;
        public Action OnProcessCompleted;
        public float pixelsPerUnit = 100f;
        /// <summary>
        /// cacheVersion and deletePreviousCacheVersion are read nowhere in this stub, so no packed
        /// atlas is ever saved to or removed from a disk cache, unlike the AssetPacker plug-in,
        /// which writes its atlases to a versioned cache when caching is on and can delete older
        /// versions.
        /// </summary>
        public int cacheVersion = 1;
        public bool deletePreviousCacheVersion = true;

        private readonly List<KeyValuePair<string, string>> toPack = new List<KeyValuePair<string, string>>();
        private readonly Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();
        private readonly List<Texture2D> atlases = new List<Texture2D>();

        public void AddTextureToPack(string file, string customID = null)
        {
            toPack.Add(new KeyValuePair<string, string>(file, customID ?? Path.GetFileNameWithoutExtension(file)));
        }

        public void AddTexturesToPack(string[] files, string[] customIDs = null)
        {
            for (int i = 0; i < files.Length; i++)
            {
                AddTextureToPack(files[i], customIDs != null && i < customIDs.Length ? customIDs[i] : null);
            }
        }

        public Coroutine Process()
        {
            return StartCoroutine(Pack());
        }

        private IEnumerator Pack()
        {
            var loaded = new List<KeyValuePair<string, Texture2D>>();
            foreach (var item in toPack)
            {
                string path = Path.IsPathRooted(item.Key) ? item.Key : AssetFileManager.downloadPath + "patches/" + item.Key;
                if (!File.Exists(path))
                {
                    Debug.LogError("AssetPacker: file not found " + path);
                    continue;
                }
                var tex = new Texture2D(2, 2);
                if (tex.LoadImage(File.ReadAllBytes(path)))
                {
                    loaded.Add(new KeyValuePair<string, Texture2D>(item.Value, tex));
                }
                else
                {
                    Debug.LogError("AssetPacker: not an image " + path);
                }
                yield return null;
            }
            toPack.Clear();
            loaded.Sort((a, b) => b.Value.height.CompareTo(a.Value.height));

            Texture2D atlas = null;
            int x = 0, y = 0, rowHeight = 0;
            foreach (var item in loaded)
            {
                Texture2D tex = item.Value;
                if (tex.width > atlasSize || tex.height > atlasSize)
                {
                    Debug.LogError("AssetPacker: texture larger than the atlas " + item.Key);
                    continue;
                }
                if (atlas != null && x + tex.width > atlasSize)
                {
                    x = 0;
                    y += rowHeight;
                    rowHeight = 0;
                }
                if (atlas == null || y + tex.height > atlasSize)
                {
                    atlas = new Texture2D(atlasSize, atlasSize, TextureFormat.RGBA32, false);
                    atlas.name = "AssetPacker_" + atlases.Count;
                    atlases.Add(atlas);
                    x = y = rowHeight = 0;
                }
                atlas.SetPixels(x, y, tex.width, tex.height, tex.GetPixels());
                var sprite = Sprite.Create(atlas, new Rect(x, y, tex.width, tex.height), new Vector2(0.5f, 0.5f), pixelsPerUnit);
                sprite.name = item.Key;
                sprites[item.Key] = sprite;
                x += tex.width;
                rowHeight = Mathf.Max(rowHeight, tex.height);
                Destroy(tex);
            }
            foreach (var a in atlases)
            {
                a.Apply();
            }
            if (OnProcessCompleted != null)
            {
                OnProcessCompleted();
            }
        }

        public Sprite GetSprite(string id)
        {
            sprites.TryGetValue(id, out var sprite);
            return sprite;
        }

        // The sprites whose id starts with prefix, in id order.
        public Sprite[] GetSprites(string prefix)
        {
            var keys = new List<string>();
            foreach (var key in sprites.Keys)
            {
                if (key.StartsWith(prefix, StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            keys.Sort(StringComparer.Ordinal);
            return keys.ConvertAll(k => sprites[k]).ToArray();
        }

        public void Dispose()
        {
            foreach (var s in sprites.Values)
            {
                Destroy(s);
            }
            foreach (var a in atlases)
            {
                Destroy(a);
            }
            sprites.Clear();
            atlases.Clear();
        }

        private void OnDestroy()
        {
            Dispose();
        }
    }
}
