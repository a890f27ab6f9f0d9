/*
 * Wraps a loaded SpriteAtlas for ResourceManager. SpriteAtlas.GetSprite makes a new sprite on
 * every call, so each sprite is fetched once and kept by name; destory frees the kept sprites.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.U2D;

public class AtlasTJ
{
    private SpriteAtlas atlas;
    private Dictionary<string, Sprite> sprites = new Dictionary<string, Sprite>();

    public AtlasTJ(SpriteAtlas atlas)
    {
        this.atlas = atlas;
    }

    public Sprite getSprite(string name)
    {
        Sprite sp;
        if (!sprites.TryGetValue(name, out sp))
        {
            sp = atlas ? atlas.GetSprite(name) : null;
            if (sp)
            {
                sprites[name] = sp;
            }
        }
        return sp;
    }

    public void destory()
    {
        foreach (Sprite sp in sprites.Values)
        {
            if (sp)
            {
                Object.Destroy(sp);
            }
        }
        sprites.Clear();
        atlas = null;
    }
}
