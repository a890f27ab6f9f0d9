/*
 * Keeps and draws the inline sprites of the InlineText objects under it. IndexSpriteInfo holds, per
 * sprite asset id, its sprite groups by tag (filled from the SpriteGraphic children's assets); each
 * text reports the sprite tags it shows with UpdateTextInfo and drops them with RemoveTextInfo.
 * Each change redraws the SpriteGraphic of that asset: one quad per tag, placed where the text
 * shows the tag, with the sprite's UVs, handed to the graphic's CanvasRenderer.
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
        DrawSprites(id);
    }

    public void RemoveTextInfo(int id, InlineText key)
    {
        if (textInfos.ContainsKey(id))
        {
            textInfos[id].Remove(key);
            DrawSprites(id);
        }
    }

    public void ClearAllSprites()
    {
        textInfos.Clear();
        foreach (int id in graphics.Keys)
        {
            DrawSprites(id);
        }
    }

    private void DrawSprites(int id)
    {
        SpriteGraphic graphic;
        if (!graphics.TryGetValue(id, out graphic) || graphic == null)
            return;
        List<Vector3> vertices = new List<Vector3>();
        List<Vector2> uv = new List<Vector2>();
        List<int> triangles = new List<int>();
        Dictionary<InlineText, List<SpriteTagInfo>> texts;
        if (textInfos.TryGetValue(id, out texts))
        {
            foreach (KeyValuePair<InlineText, List<SpriteTagInfo>> text in texts)
            {
                foreach (SpriteTagInfo tag in text.Value)
                {
                    // A tag the text could not show (cut off) has no place.
                    if (tag.Pos == null)
                        continue;
                    int start = vertices.Count;
                    for (int i = 0; i < 4; i++)
                    {
                        vertices.Add(graphic.transform.InverseTransformPoint(text.Key.transform.TransformPoint(tag.Pos[i])));
                        uv.Add(tag.Uv[i]);
                    }
                    triangles.AddRange(new int[] { start, start + 1, start + 2, start + 2, start + 3, start });
                }
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.uv = uv.ToArray();
        mesh.triangles = triangles.ToArray();
        graphic.canvasRenderer.SetMesh(mesh);
        graphic.UpdateMaterial();
    }
}
