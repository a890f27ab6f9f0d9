/*
 * A Text with inline sprites and links. ActiveText reads the text: each sprite tag
 * <quad name=N size=S width=W /> becomes a placeholder whose quad, with the sprite's UVs from the
 * InlineManager above it, is reported to that manager; each link <a href=N>T</a> shows T in
 * itColor, and a click on it raises OnHrefClick with N.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InlineText : Text, IPointerClickHandler
{
    [Serializable]
    public class HrefClickEvent : UnityEvent<string> { }

    private static readonly Regex s_SpriteRegex = new Regex(@"<quad name=(.+?) size=(\d*\.?\d+) width=(\d*\.?\d+) />", RegexOptions.Singleline);
    private static readonly Regex s_HrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)(</a>)", RegexOptions.Singleline);

    public HrefClickEvent OnHrefClick = new HrefClickEvent();
    public string itColor = "blue";
    public int spriteAssetId;

    private class HrefInfo
    {
        public int startIndex;
        public int endIndex;
        public string name;
    }

    private readonly List<HrefInfo> hrefs = new List<HrefInfo>();
    private readonly List<SpriteTagInfo> spriteTags = new List<SpriteTagInfo>();
    private InlineManager manager;

    public void ActiveText()
    {
        manager = GetComponentInParent<InlineManager>();
        SetVerticesDirty();
    }

    /// <summary>
    /// The text that is drawn: link tags become colour tags; sprite tags stay, and the text
    /// generator keeps a box of their size for each.
    /// </summary>
    private string GetOutputText()
    {
        hrefs.Clear();
        spriteTags.Clear();
        StringBuilder sb = new StringBuilder();
        string source = s_SpriteRegex.Replace(text, m =>
        {
            SpriteTagInfo tag = new SpriteTagInfo();
            tag.Tag = m.Groups[1].Value;
            float size = float.Parse(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture);
            tag.Size = new Vector2(size * float.Parse(m.Groups[3].Value, System.Globalization.CultureInfo.InvariantCulture), size);
            spriteTags.Add(tag);
            return m.Value;
        });
        int index = 0;
        foreach (Match match in s_HrefRegex.Matches(source))
        {
            sb.Append(source, index, match.Index - index);
            sb.Append("<color=" + itColor + ">");
            HrefInfo href = new HrefInfo();
            href.name = match.Groups[1].Value;
            href.startIndex = sb.Length;
            sb.Append(match.Groups[2].Value);
            href.endIndex = sb.Length;
            sb.Append("</color>");
            hrefs.Add(href);
            index = match.Index + match.Length;
        }
        sb.Append(source, index, source.Length - index);
        return sb.ToString();
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        string original = m_Text;
        m_Text = GetOutputText();
        base.OnPopulateMesh(toFill);
        m_Text = original;

        // Each placeholder's quad, in this text's local space, with the sprite's UVs.
        IList<UICharInfo> chars = cachedTextGenerator.characters;
        int spriteIndex = 0;
        foreach (Match match in s_SpriteRegex.Matches(GetOutputText()))
        {
            if (match.Index >= chars.Count)
                break;
            SpriteTagInfo tag = spriteTags[spriteIndex++];
            Vector3 pos = chars[match.Index].cursorPos / pixelsPerUnit;
            tag.Pos = new Vector3[] { pos + new Vector3(0, -tag.Size.y), pos, pos + new Vector3(tag.Size.x, 0), pos + new Vector3(tag.Size.x, -tag.Size.y) };
            tag.Uv = FindUv(tag.Tag);
        }
        if (manager != null)
        {
            manager.UpdateTextInfo(spriteAssetId, this, new List<SpriteTagInfo>(spriteTags));
        }
    }

    private Vector2[] FindUv(string tag)
    {
        Dictionary<string, SpriteInforGroup> groups;
        SpriteInforGroup group;
        if (manager != null && manager.IndexSpriteInfo.TryGetValue(spriteAssetId, out groups)
            && groups.TryGetValue(tag, out group) && group.ListSpriteInfor.Count > 0)
        {
            return group.ListSpriteInfor[0].Uv;
        }
        return new Vector2[] { Vector2.zero, Vector2.up, Vector2.one, Vector2.right };
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        int index = CharAt(this, eventData);
        foreach (HrefInfo href in hrefs)
        {
            if (index >= href.startIndex && index < href.endIndex)
            {
                OnHrefClick.Invoke(href.name);
                return;
            }
        }
    }

    /// <summary>
    /// The index of the character of the text's last layout under the pointer, or -1.
    /// </summary>
    internal static int CharAt(Text text, PointerEventData eventData)
    {
        Vector2 lp;
        RectTransformUtility.ScreenPointToLocalPointInRectangle(text.rectTransform, eventData.position, eventData.pressEventCamera, out lp);
        IList<UICharInfo> chars = text.cachedTextGenerator.characters;
        for (int i = 0; i < chars.Count; i++)
        {
            Vector2 pos = chars[i].cursorPos / text.pixelsPerUnit;
            if (new Rect(pos.x, pos.y - text.fontSize, chars[i].charWidth / text.pixelsPerUnit, text.fontSize).Contains(lp))
                return i;
        }
        return -1;
    }

    protected override void OnDestroy()
    {
        if (manager != null)
        {
            manager.RemoveTextInfo(spriteAssetId, this);
        }
        base.OnDestroy();
    }
}
