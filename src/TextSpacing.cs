/*
 * Adds letter spacing to a UI Text while its mesh is built. The text is split on newlines, each
 * line is mapped to its span of six-vertex character quads, and every character moves right by
 * _textSpacing times its index within the line.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[AddComponentMenu("UI/Effects/TextSpacing")]
public class TextSpacing : BaseMeshEffect
{
	public float _textSpacing = 1.0f;


    public override void ModifyMesh(VertexHelper vh)
    {
        if (!IsActive() || vh.currentVertCount == 0)
        {
            return;
        }

        Text text = GetComponent<Text>();
        if (text == null)
        {
            Debug.LogError("Missing Text component");
            return;
        }


        List<UIVertex> streamVertices = new List<UIVertex>();
        vh.GetUIVertexStream(streamVertices);
        
        int vertexNum = vh.currentIndexCount;

        // Every line except the last also owns the quad of its newline character, hence length +
        // 1.
        string[] lines = text.text.Split(new char[] {'\n'});
        Line[] tls = new Line[lines.Length];
        for (int i = 0; i < tls.Length; i++)
        {
            if (i == 0)
            {
                tls[i] = new Line(0, lines[i].Length + 1);
            }
            else if ( i > 0 && i < tls.Length - 1)
            {
                tls[i] = new Line(tls[i - 1].EndVertexIndex + 1, lines[i].Length + 1);
            }
            else
            {
                tls[i] = new Line(tls[i - 1].EndVertexIndex + 1, lines[i].Length);
            }
        }

        for(int i = 0; i < tls.Length; i ++)
        {
            // Starting six vertices in leaves each line's first character in place. With spacing
            // 2, vertex start + 13 lies in the third character and moves 2 * 2 = 4.
            for (int j = tls[ i].StartVertexIndex + 6; j <= tls[ i].EndVertexIndex; j++)
            {
                if (j >= 0 && j < streamVertices.Count)
                {
                    var temp = streamVertices[j];
                    temp.position += new Vector3(_textSpacing*((j- tls[i].StartVertexIndex)/6), 0, 0);
                    streamVertices[j] = temp;
                    // Stream slots 0, 1, 2 and 4 of each six hold the quad's four distinct
                    // corners, written to quad * 4 + 0..3. Slots 3 and 5 repeat corners.
                    if ((j % 6) <= 2)
                    {
                        vh.SetUIVertex(temp, (j / 6) * 4 + j % 6);
                    }
                    if ((j % 6) == 4)
                    {
                        vh.SetUIVertex(temp, (j/6)*4 + j%6-1);
                    }
                }
            }
        }
    }
}
