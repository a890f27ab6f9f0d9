/*
 * Keeps the inline sprites of the InlineText objects under it. IndexSpriteInfo holds, per sprite
 * asset id, its sprite groups by tag (filled from the SpriteGraphic children's assets); each text
 * reports the sprite tags it shows with UpdateTextInfo and drops them with RemoveTextInfo.
 */
using System.Collections.Generic;
using UnityEngine;

public class InlineManager : MonoBehaviour
{
    public Dictionary<int, Dictionary<string, SpriteInforGroup>> IndexSpriteInfo = new Dictionary<int, Dictionary<string, SpriteInforGroup>>();

    private Dictionary<int, SpriteGraphic> graphics = new Dictionary<int, SpriteGraphic>();
    private Dictionary<int, Dictionary<InlineText, List<SpriteTagInfo>>> textInfos = new Dictionary<int, Dictionary<InlineText, List<SpriteTagInfo>>>();

    void Awake()
    {
        foreach (SpriteGraphic graphic in GetComponentsInChildren<SpriteGraphic>(true))
        {
            SpriteAsset asset = graphic.m_spriteAsset;
            if (asset == null || graphics.ContainsKey(asset.Id))
                continue;
            graphics[asset.Id] = graphic;
            Dictionary<string, SpriteInforGroup> groups = new Dictionary<string, SpriteInforGroup>();
            foreach (SpriteInforGroup group in asset.ListSpriteGroup)
            {
                groups[group.Tag] = group;
            }
            IndexSpriteInfo[asset.Id] = groups;
        }
    }

    public void UpdateTextInfo(int id, InlineText key, List<SpriteTagInfo> value)
    {
        if (!textInfos.ContainsKey(id))
            textInfos[id] = new Dictionary<InlineText, List<SpriteTagInfo>>();
        if (value == null || value.Count == 0)
            textInfos[id].Remove(key);
        else
            textInfos[id][key] = value;
    }

    public void RemoveTextInfo(int id, InlineText key)
    {
        if (textInfos.ContainsKey(id))
            textInfos[id].Remove(key);
    }

    public void ClearAllSprites()
    {
        textInfos.Clear();
    }
}
