/*
 * Records the vertex range that one text line occupies in a UI vertex stream, at six vertices per
 * character.
 */
using UnityEngine;

public class Line
{
    private int _startVertexIndex;
    private int _endVertexIndex;
    private int _vertexCount;

    public int StartVertexIndex
    {
        get { return _startVertexIndex; }
    }

    public int EndVertexIndex
    {
        get { return _endVertexIndex; }
    }

    public int VertexCount
    {
        get { return _vertexCount; }
    }

    /// <summary>
    /// Length 3 starting at vertex 12 spans vertices 12 to 29, which is 18 vertices.
    /// </summary>
    public Line(int startVertexIndex, int length)
    {
        _startVertexIndex = startVertexIndex;
        _endVertexIndex = length*6 - 1 + startVertexIndex;
        _vertexCount = length*6;
    }
}
