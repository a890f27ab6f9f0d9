/*
 * Tests whether two line segments cross and finds the crossing point, either in 2D or on the x–z
 * ground plane, and turns a crossing with a wall into a rebound target that keeps a safety
 * distance. The 2D tests first reject pairs whose bounding boxes cannot overlap, then check that
 * each segment's endpoints lie strictly on opposite sides of the other segment, using
 * cross-product signs from dblcmp. The 3D path runs from S_WallRebound through
 * S_GetIntersectionInfo to S_GetIntersection, and each step passes the same status code (1, 0 or
 * -1) back up. No state is shared between calls.
 */
using UnityEngine;

public class PUtils
{
	/// <summary>
	/// Returns the sign as -1, 0 or 1. Mathf.Epsilon is the smallest positive float, so only an
	/// exact zero maps to 0. The crossing tests depend on these three exact values.
	/// </summary>
	private static int dblcmp (float d)
	{
		if (Mathf.Abs(d) < Mathf.Epsilon) {
			return 0;
		}
		return (d > 0) ? 1 : -1;
	}

	/// <summary>
	/// This is the 2x2 determinant, which equals the z component of the cross product of (x1,y1)
	/// and (x2,y2).
	/// </summary>
	private static float det (float x1, float y1, float x2, float y2)
	{
		return x1 * y2 - x2 * y1;
	}

	/// <summary>
	/// Gives twice the signed area of triangle a, b, c. It is positive when c is counter-clockwise
	/// from a→b. For example, a=(0,0), b=(2,2), c=(0,2) gives 4.
	/// </summary>
	private static float cross (Vector2 a, Vector2 b, Vector2 c)
	{ 
		return det (b.x - a.x, b.y - a.y, c.x - a.x, c.y - a.y);
	}

	private static float cross (float ax, float ay, float bx, float by, float cx, float cy)
	{ 
		return det (bx - ax, by - ay, cx - ax, cy - ay);
	}

    //点积det
    private static float dotdet (float x1, float y1, float x2, float y2)
    {
        // Gives the dot product of the two offset vectors.
        return x1 * x2 + y1 * y2;
    }

    //点积det
    private static float dot (Vector2 a, Vector2 b, Vector2 c)
    {
        // Computes (b−a)·(c−a), which is positive when the angle at a between b and c is acute.
        return dotdet (b.x - a.x, b.y - a.y, c.x - a.x, c.y - a.y);
    }


    //叉点积比较
    private static int betweenCmp (Vector2 a, Vector2 b, Vector2 c)
    {
        // The result is 0 when b−a and c−a are perpendicular, or when b or c coincides with a.
        return dblcmp (dot (a, b, c));
    }




    /// <summary>
    /// 求两直线的交点
    /// </summary> 
    public static bool segcross (Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 intersectionPoint)
    { 
        // d1 and d2 give the sides of c and d relative to line ab, and d3 and d4 give the sides of
        // a and b relative to line cd. s1 and s2 are kept for the interpolation below.
        float s1, s2;
        int d1 = dblcmp (s1 = cross (a, b, c));
        int d2 = dblcmp (s2 = cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

		// In two's complement, 1 ^ -1 is -2, and every other pair of signs gives 0, 1 or -1. So
		// only a strict crossing passes: touching endpoints and collinear overlap both fail.
		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			// Because s1 and s2 have opposite signs, the point divides cd in the ratio |s1|:|s2|.
			// With a=(0,0), b=(2,2), c=(0,2), d=(2,0): s1=4 and s2=-4, so x=(0·-4−2·4)/(-8)=1 and
			// y=(2·-4−0·4)/(-8)=1, giving (1,1).
			float x = (c.x * s2 - d.x * s1) / (s2 - s1);
			float y = (c.y * s2 - d.y * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
			return true;
		}
		
        // On failure the point is zero, so callers must go by the bool, because (0,0) is also a
        // valid crossing.
        intersectionPoint = Vector2.zero;
        return false;
    }


    /// <summary>
    /// 判断线段(a,b)和线段(c,d)有无交点，有返回交点坐标，无返回零向量
    /// </summary>
    public static Vector2 segcross (Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        // This uses the same straddle test, but reports "no crossing" as Vector2.zero, so a real
        // crossing at the origin looks the same as a miss.
        float s1, s2;
        int d1 = dblcmp (s1 = cross (a, b, c));
        int d2 = dblcmp (s2 = cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

        var intersectionPoint = Vector2.zero;
		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			float x = (c.x * s2 - d.x * s1) / (s2 - s1);
			float y = (c.y * s2 - d.y * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
		}
			
        return intersectionPoint;
    }

    /// <summary>
    /// 判断线段(a,b)和线段(c,d)有无交点，有返回交点坐标，无返回零向量
    /// </summary>
    public static Vector2 segcross (float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy)
    {
        // This is a quick bounding-box rejection. It returns when both ends of ab lie strictly on
        // the same side of both c and d along one axis. Boxes that only touch go on to the
        // cross-product test.
        if (ax < cx && bx < cx && ax < dx && bx < dx)
        {
            return Vector2.zero;
        }
        if (ax > cx && bx > cx && ax > dx && bx > dx)
        {
            return Vector2.zero;
        }
        if (ay < cy && by < cy && ay < dy && by < dy)
        {
            return Vector2.zero;
        }
        if (ay > cy && by > cy && ay > dy && by > dy)
        {
            return Vector2.zero;
        }


        // Here the straddle test and interpolation are written with raw coordinates instead of
        // vectors.
        float s1, s2;
        int d1 = dblcmp (s1 = cross (ax, ay, bx, by, cx, cy));
        int d2 = dblcmp (s2 = cross (ax, ay, bx, by, dx, dy));
        int d3 = dblcmp (cross (cx, cy, dx, dy, ax, ay));
        int d4 = dblcmp (cross (cx, cy, dx, dy, bx, by));

        var intersectionPoint = Vector2.zero;
		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			float x = (cx * s2 - dx * s1) / (s2 - s1);
			float y = (cy * s2 - dy * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
		}		
		
        return intersectionPoint;
    }

    public static bool segcross (float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy, out Vector2 intersectionPoint)
    {
        // The out value is set first because every early return must leave it assigned.
        intersectionPoint = Vector2.zero;

        if (ax < cx && bx < cx && ax < dx && bx < dx)
        {
            return false;
        }
        if (ax > cx && bx > cx && ax > dx && bx > dx)
        {
            return false;
        }
        if (ay < cy && by < cy && ay < dy && by < dy)
        {
            return false;
        }
        if (ay > cy && by > cy && ay > dy && by > dy)
        {
            return false;
        }


        float s1, s2;
        int d1 = dblcmp (s1 = cross (ax, ay, bx, by, cx, cy));
        int d2 = dblcmp (s2 = cross (ax, ay, bx, by, dx, dy));
        int d3 = dblcmp (cross (cx, cy, dx, dy, ax, ay));
        int d4 = dblcmp (cross (cx, cy, dx, dy, bx, by));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			float x = (cx * s2 - dx * s1) / (s2 - s1);
			float y = (cy * s2 - dy * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
			return true;
		}			
		
        return false;
    }

    /// <summary>
    /// 判断线段与线段是否相交
    /// </summary> 
    public static bool hasFocus (float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy)
    {
        // This is the yes/no form: the same box rejection and straddle test, without computing the
        // point.
        if (ax < cx && bx < cx && ax < dx && bx < dx)
        {
            return false;
        }
        if (ax > cx && bx > cx && ax > dx && bx > dx)
        {
            return false;
        }
        if (ay < cy && by < cy && ay < dy && by < dy)
        {
            return false;
        }
        if (ay > cy && by > cy && ay > dy && by > dy)
        {
            return false;
        }

        // Only the signs are needed here, so s1 and s2 are not kept.
        int d1 = dblcmp (cross (ax, ay, bx, by, cx, cy));
        int d2 = dblcmp (cross (ax, ay, bx, by, dx, dy));
        int d3 = dblcmp (cross (cx, cy, dx, dy, ax, ay));
        int d4 = dblcmp (cross (cx, cy, dx, dy, bx, by));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			return true;
		}
		return false;
    }

    /// <summary>
    /// 判断线段与线段是否相交
    /// </summary> 
    public static bool hasFocus (Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        // Bounding-box rejection on the vector components. It gives the same result as the float
        // overload.
        if (a.x < c.x && b.x < c.x && a.x < d.x && b.x < d.x)
        {
            return false;
        }
        if (a.x > c.x && b.x > c.x && a.x > d.x && b.x > d.x)
        {
            return false;
        }
        if (a.y < c.y && b.y < c.y && a.y < d.y && b.y < d.y)
        {
            return false;
        }
        if (a.y > c.y && b.y > c.y && a.y > d.y && b.y > d.y)
        {
            return false;
        }

        int d1 = dblcmp (cross (a, b, c));
        int d2 = dblcmp (cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			return true;
		}
		return false;
	}

    /// <summary>
    /// 求目标点与墙壁之间的反弹向量
    /// </summary>
    /// <param name="start">起始点</param>
    /// <param name="end">结束点</param>
    /// <param name="woll01">墙头</param>
    /// <param name="woll02">墙尾</param>
    /// <param name="safetyDistance">安全距离</param>
    /// <param name="reboundLength">回弹长度</param>
    public static int S_WallRebound(Vector3 start, Vector3 end, Vector3 woll01, Vector3 woll02, float safetyDistance, float reboundLength, out Vector3 targetPoint)
    {
        // targetPoint stays at end unless the path hits the wall and start is closer to the wall
        // line than safetyDistance. The return value is S_GetIntersection's code.
        targetPoint = end;
        Vector3 hitPoint;
        Vector3 normal;
        Vector3 project;
        int result = S_GetIntersectionInfo(start, end, woll01, woll02, out hitPoint, out normal, out project);
        if(result == 1) 
        {
            // |normal| is start's perpendicular distance from the wall line, so a positive
            // difference means start is inside the safety band. Example: wall from (-5,0,0) to
            // (5,0,0), start (0,0,1), end (0,0,-1), safetyDistance 3: |normal| is 1 and distance
            // is 2.
            float distance = safetyDistance - normal.magnitude;
            if(distance > 0)
            {
                // This slides along the wall by reboundLength and pushes out to the safety
                // distance. In the example, project is zero, and Unity normalizes a zero vector to
                // zero, so the target is (0,0,3).
                targetPoint = start + project.normalized * reboundLength + distance * normal.normalized;
            }
        }
        return result;
    }

    /// <summary>
    /// 获取两个线段是否有交点, 如果有获取交点, 交点到线段b的向量和交点的线段b的向量
    /// </summary>
    /// <param name="a01">线段a的起点</param>
    /// <param name="a02">线段a的终点</param>
    /// <param name="b01">线段b的起点</param>
    /// <param name="b02">线段b的终点</param>
    /// <param name="hitPoint">交点坐标</param>
    /// <param name="normal">交点到线段b的向量</param>
    /// <param name="project">交点的线段b的向量</param>
    public static int S_GetIntersectionInfo(Vector3 a01, Vector3 a02, Vector3 b01, Vector3 b02, out Vector3 hitPoint, out Vector3 normal, out Vector3 project)
    {
        // Both extra outputs stay zero unless the segments intersect within both segments (code
        // 1).
        normal = Vector3.zero;
        project = Vector3.zero;
        var exist = S_GetIntersection(a01, a02, b01, b02, out hitPoint);
        if(exist == 1)
        {
            // The hit point takes a01's height, so v1, from a01 to the hit point, lies in the x–z
            // plane, and project is its component along the wall.
            // normal is the negated perpendicular part, pointing from the wall line back toward
            // a01, with length equal to a01's distance from that line.
            hitPoint.y = a01.y;
            var v1 = hitPoint - a01;
            var v2 = b02 - b01;
            project = Vector3.Project(v1, v2);
            normal = -(v1 - project);
        }
        return exist;
    }

    /// <summary>
    /// 获取线段是否有交点，有则获取交点坐标
    /// </summary>
    /// <param name="a">线段01点</param>
    /// <param name="b">线段02点</param>
    /// <param name="c">线段03点</param>
    /// <param name="d">线段04点</param>
    /// <param name="hitPoint">交点</param>
    public static int S_GetIntersection(Vector3 a, Vector3 b, Vector3 c, Vector3 d, out Vector3 hitPoint)
    {
        // Works only in the x–z plane; y is ignored and hitPoint.y is always 0. Returns 0 for a
        // zero-length segment or parallel lines, -1 when the lines cross outside the segments, and
        // 1 when the crossing lies on both segments. All zero checks are exact float comparisons.
        hitPoint = new Vector3(0, 0);
        // This branch handles both segments collapsing to points.
        if ((Mathf.Abs(b.z - a.z) + Mathf.Abs(b.x - a.x) + Mathf.Abs(d.z - c.z) + Mathf.Abs(d.x - c.x) == 0))
        {
            if ((c.x - a.x + c.z - a.z) == 0)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }

        // Segment ab has zero length in x–z.
        if ((Mathf.Abs(b.z - a.z) + Mathf.Abs(b.x - a.x)) == 0)
        {
            if (((a.x - d.x) * (c.z - d.z) - (a.z - d.z) * (c.x - d.x)) == 0)
            {
                return 0;
            }
            else
            {
                return 0;
            }
        }

        // Segment cd has zero length in x–z.
        if ((Mathf.Abs(d.z - c.z) + Mathf.Abs(d.x - c.x)) == 0)
        {
            if ((d.x - b.x) * (a.z - b.z) - (d.z - b.z) * (a.x - b.x) == 0)
            {
                return 0;
            }
            else
            {
               return 0;
            }
        }

        // 平行
        if ((b.z - a.z) * (c.x - d.x) - (b.x - a.x) * (c.z - d.z) == 0)
        {
            // A zero denominator also covers collinear segments, which likewise return 0 rather
            // than an overlap point.
            return 0;
        }

        // 线段ab的方程 (y - a.z) * (b.x - a.x) = (x - a.x) * (b.z - a.z) 
        // 线段cd的方程 (y - c.z) * (d.x - c.x) = (x - c.x) * (d.z - c.z) 
        // 二元一次方程求解
        hitPoint.x = ((b.x - a.x) * (c.x - d.x) * (c.z - a.z)
                    - c.x * (b.x - a.x) * (c.z - d.z)
                    + a.x * (b.z - a.z) * (c.x - d.x))
                    / ((b.z - a.z) * (c.x - d.x)
                    - (b.x - a.x) * (c.z - d.z));
        // Both coordinates are solved by Cramer's rule. Example: a=(0,0,0), b=(2,0,2), c=(0,0,2),
        // d=(2,0,0) gives x=-8/-8=1 and z=8/8=1. In the range test that follows, a product ≤ 0
        // means the value lies between two endpoints inclusive, so touching an endpoint returns 1;
        // up to 1e-6 is allowed for rounding, as a coordinate solved on an axis-parallel segment
        // may differ from the segment's constant one in its last bit.
        hitPoint.z = ((b.z - a.z) * (c.z - d.z) * (c.x - a.x)
                    - c.z * (b.z - a.z) * (c.x - d.x)
                    + a.z * (b.x - a.x) * (c.z - d.z))
                    / ((b.x - a.x) * (c.z - d.z)
                    - (b.z - a.z) * (c.x - d.x));

        // 判断交点是否在两条线段上
        if (
            // 交点在线段1上
            (hitPoint.x - a.x) * (hitPoint.x - b.x) <= 1e-6f && (hitPoint.x - c.x) * (hitPoint.x - d.x) <= 1e-6f
            // 且交点也在线段2上
            && (hitPoint.z - a.z) * (hitPoint.z - b.z) <= 1e-6f && (hitPoint.z - c.z) * (hitPoint.z - d.z) <= 1e-6f
        )
        {
            // 返回交点p
            return 1;
        }
        //否则不相交 
        return -1;
    }
}
