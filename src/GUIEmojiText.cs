/*
 * A Text with emoji faces and links. A face is written [#key]; it is laid out as a blank of the
 * text's size, and Faces lists where each one stands, with its entry of LuaHelper.getEmojiText.
 * The blank's quad carries that entry for the emoji shader: uv1 holds its corners in the emoji
 * sheet (from x, y and size), uv2 its size and frames. A link <a href=N>T</a> shows T, and a click
 * on it raises onClick with N; Attach is free data that the owner keeps with the text.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class GUIEmojiText : Text, IPointerClickHandler
{
    [Serializable]
    public class GUIEmojiTextClickedEvent : UnityEvent<string> { }

    public static readonly Regex s_FaceId = new Regex(@"\[#(\d+)\]", RegexOptions.Singleline);
    public static readonly Regex s_HrefRegex = new Regex(@"<a href=([^>\n\s]+)>(.*?)(</a>)", RegexOptions.Singleline);

    public GUIEmojiTextClickedEvent onClick = new GUIEmojiTextClickedEvent();
    public string Attach;

    public struct Face
    {
        public int index;
        public EmojiText emoji;
    }

    public readonly List<Face> Faces = new List<Face>();
    private readonly List<KeyValuePair<string, Vector2Int>> hrefs = new List<KeyValuePair<string, Vector2Int>>();

    private string GetOutputText()
    {
        Faces.Clear();
        hrefs.Clear();
        Dictionary<int, EmojiText> emojis = LuaHelper.getEmojiText();
        StringBuilder sb = new StringBuilder();
        string source = s_HrefRegex.Replace(text, m => "\u0001" + m.Groups[1].Value + "\u0002" + m.Groups[2].Value + "\u0003");
        for (int i = 0; i < source.Length; i++)
        {
            Match face = s_FaceId.Match(source, i);
            if (face.Success && face.Index == i)
            {
                EmojiText emoji;
                if (emojis != null && emojis.TryGetValue(int.Parse(face.Groups[1].Value), out emoji))
                {
                    Faces.Add(new Face { index = sb.Length, emoji = emoji });
                    sb.Append('\u3000');
                    i += face.Length - 1;
                    continue;
                }
            }
            if (source[i] == '\u0001')
            {
                int nameEnd = source.IndexOf('\u0002', i);
                int end = source.IndexOf('\u0003', nameEnd);
                string name = source.Substring(i + 1, nameEnd - i - 1);
                hrefs.Add(new KeyValuePair<string, Vector2Int>(name, new Vector2Int(sb.Length, sb.Length + end - nameEnd - 1)));
                sb.Append(source, nameEnd + 1, end - nameEnd - 1);
                i = end;
                continue;
            }
            sb.Append(source[i]);
        }
        return sb.ToString();
    }

    protected override void OnPopulateMesh(VertexHelper toFill)
    {
        string original = m_Text;
        m_Text = GetOutputText();
        base.OnPopulateMesh(toFill);
        m_Text = original;

        UIVertex vertex = new UIVertex();
        foreach (Face face in Faces)
        {
            for (int k = 0; k < 4 && face.index * 4 + 3 < toFill.currentVertCount; k++)
            {
                toFill.PopulateUIVertex(ref vertex, face.index * 4 + k);
                vertex.uv1 = new Vector2(face.emoji.x + (k == 1 || k == 2 ? face.emoji.size : 0), face.emoji.y + (k < 2 ? face.emoji.size : 0));
                vertex.uv2 = new Vector2(face.emoji.size, face.emoji.frames);
                toFill.SetUIVertex(vertex, face.index * 4 + k);
            }
        }
    }

    public virtual void OnPointerClick(PointerEventData eventData)
    {
        int index = InlineText.CharAt(this, eventData);
        foreach (KeyValuePair<string, Vector2Int> href in hrefs)
        {
            if (index >= href.Value.x && index < href.Value.y)
            {
                onClick.Invoke(href.Key);
                return;
            }
        }
    }
}
