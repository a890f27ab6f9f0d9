/*
 * Plain serializable data for inline sprites: SpriteAsset is a ScriptableObject holding one source
 * texture and groups of SpriteInfor entries keyed by a tag, while SpriteTagInfo is an unserialized
 * holder for positions, UVs and size.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class SpriteInfor
{
    public int Id;
    public string Name;
    public Vector2 Pivot;
    public Rect Rect;
    public Sprite Sprite;
    public string Tag;
    public Vector2[] Uv;
}

[System.Serializable]
public class SpriteInforGroup
{
    public string Tag = "";
    public List<SpriteInfor> ListSpriteInfor = new List<SpriteInfor>();
    /// <summary>
    /// New groups start with an empty tag, width 1 and size 24 unless the asset data sets other
    /// values.
    /// </summary>
    public float Width = 1f;
    public float Size = 24f;
}

public class SpriteTagInfo
{
    public int Id;
    public string Tag;

    public Vector2 Size;
    public Vector3[] Pos;
    public Vector2[] Uv;
}

public class SpriteAsset : ScriptableObject
{
    public int Id;

    public bool IsStatic;

    public Texture TexSource;

    public List<SpriteInforGroup> ListSpriteGroup;
}
