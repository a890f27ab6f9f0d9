// Stand-in for UnityEngine.Sprite, SpriteDrawMode and UnityEngine.U2D.SpriteAtlas(Manager) (engine
// stand-in; see README): a sprite is a rectangle of a texture with a pivot; an atlas holds
// sprites by name and hands out clones, as Unity's does.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum SpriteDrawMode
    {
        Simple,
        Sliced,
        Tiled,
    }

    public sealed class Sprite : Object
    {
        public Texture2D texture { get; private set; }

        public Rect rect { get; private set; }

        public Rect textureRect
        {
            get { return rect; }
        }

        public Vector2 pivot { get; private set; }

        public float pixelsPerUnit { get; private set; }

        public Vector4 border { get; private set; }

        public Bounds bounds
        {
            get
            {
                Vector2 size = rect.size / pixelsPerUnit;
                Vector2 center = size * 0.5f - pivot / pixelsPerUnit;
                return new Bounds(new Vector3(center.x, center.y, 0f), new Vector3(size.x, size.y, 0f));
            }
        }

        Sprite()
        {
        }

        /// <summary>
        /// extrude and meshType are not used; Unity uses them to build the sprite's mesh, and this
        /// stub keeps no mesh.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f, uint extrude = 0, SpriteMeshType meshType = SpriteMeshType.Tight, Vector4 border = default)
        {
            return new Sprite
            {
                texture = texture,
                rect = rect,
                pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height),
                pixelsPerUnit = pixelsPerUnit,
                border = border,
            };
        }

        internal Sprite Clone()
        {
            return new Sprite { name = name + "(Clone)", texture = texture, rect = rect, pivot = pivot, pixelsPerUnit = pixelsPerUnit, border = border };
        }
    }

    public enum SpriteMeshType
    {
        FullRect,
        Tight,
    }
}

namespace UnityEngine.U2D
{
    // Unity raises atlasRequested for sprites packed in a late-binding atlas; no asset here is
    // one, so nothing raises it.
    public static class SpriteAtlasManager
    {
        public static event System.Action<string, System.Action<SpriteAtlas>> atlasRequested;
    }

    public class SpriteAtlas : Object
    {
        readonly List<Sprite> sprites = new List<Sprite>();

        public SpriteAtlas()
        {
        }

        internal SpriteAtlas(string tag, Sprite[] sprites)
        {
            name = tag;
            this.tag = tag;
            this.sprites.AddRange(sprites);
        }

        public bool isVariant
        {
            // Always false here, while Unity reports true for an atlas set up as a variant of
            // another atlas.
            get { return false; }
        }

        public string tag { get; private set; } = "";

        public int spriteCount
        {
            get { return sprites.Count; }
        }

        public bool CanBindTo(Sprite sprite)
        {
            return sprite != null && sprites.Exists(s => s.name == sprite.name.Replace("(Clone)", ""));
        }

        public Sprite GetSprite(string name)
        {
            Sprite s = sprites.Find(x => x.name == name);
            return s != null ? s.Clone() : null;
        }

        public int GetSprites(Sprite[] sprites)
        {
            int n = Mathf.Min(sprites.Length, this.sprites.Count);
            for (int i = 0; i < n; i++)
            {
                sprites[i] = this.sprites[i].Clone();
            }
            return n;
        }

        public int GetSprites(Sprite[] sprites, string name)
        {
            int n = 0;
            foreach (Sprite s in this.sprites)
            {
                if (s.name == name && n < sprites.Length)
                {
                    sprites[n++] = s.Clone();
                }
            }
            return n;
        }
    }
}
