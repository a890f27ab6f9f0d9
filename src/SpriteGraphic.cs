/*
 * A MaskableGraphic that draws from its SpriteAsset's texture and falls back to the built-in white
 * texture, with empty enable and resize handlers in place of the base ones.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.Video;
using UnityEngine.EventSystems;

public class SpriteGraphic : MaskableGraphic
{
    public SpriteAsset m_spriteAsset;

    // if TexSource is null,OnPopulateMesh will be error
    public override Texture mainTexture
    {
        get
        {
            if (m_spriteAsset == null || m_spriteAsset.TexSource == null)
            {
                return s_WhiteTexture;
            }
            return m_spriteAsset.TexSource;
        }
    }

    protected override void OnEnable()
    {
    }

    protected override void OnRectTransformDimensionsChange()
    {
    }

    /// <summary>
    /// Exposes the protected base material update so other code can push a texture or material
    /// change.
    /// </summary>
    public void UpdateMaterial()
    {
        base.UpdateMaterial();
    }
}
