/*
 * Tests a point against a polygon by the even-odd ray rule, reading only each vertex's x and y.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 多边形计算(地图平面为xy)
/// </summary>
public static class Triangulation
{
    /// <summary>
    /// 点是否在多边形内(射线法)
    /// </summary>
    public static bool IsPointInsidePolygon(Vector2 point, List<Vector3> polygon)
    {
        bool inside = false;
        for (int i = 0, j = polygon.Count - 1; i < polygon.Count; j = i++)
        {
            Vector3 a = polygon[i];
            Vector3 b = polygon[j];
            // Only edges that straddle the point's y count, so flat edges, whose y difference is
            // zero, never reach the division.
            if ((a.y > point.y) != (b.y > point.y) &&
                point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }
}
