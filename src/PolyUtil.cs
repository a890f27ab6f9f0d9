/*
 * Provides 2D segment-crossing tests that report either a yes/no answer or the crossing point.
 * Each test can first reject pairs whose bounding boxes are apart on an axis. It then uses the
 * signs of cross products (from dblcmp) to require that each segment's endpoints lie strictly on
 * opposite sides of the other segment. The point itself is interpolated from the two signed areas
 * of c and d against ab. No state is shared between calls.
 */
using UnityEngine;

public class PolyUtil
{
	/// <summary>
	/// Maps a value to -1, 0 or 1; only an exact zero gives 0, since Mathf.Epsilon is the smallest
	/// positive float.
	/// </summary>
	private static int dblcmp (float d)
	{
		if (Mathf.Abs(d) < Mathf.Epsilon) {
			return 0;
		}
		return (d > 0) ? 1 : -1;
	}

	private static float det (float x1, float y1, float x2, float y2)
	{
		return x1 * y2 - x2 * y1;
	}

	/// <summary>
	/// Positive when c is counter-clockwise from a→b. For example, a=(0,0), b=(2,0), c=(1,1) gives
	/// 2.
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
        return x1 * x2 + y1 * y2;
    }

    //点积det
    private static float dot (Vector2 a, Vector2 b, Vector2 c)
    {
        // Gives (b−a)·(c−a): positive for an acute angle at a, and 0 for a right angle.
        return dotdet (b.x - a.x, b.y - a.y, c.x - a.x, c.y - a.y);
    }


    //叉点积比较
    private static int betweenCmp (Vector2 a, Vector2 b, Vector2 c)
    {
        // Gives the sign of that dot product, or 0 when b or c coincides with a.
        return dblcmp (dot (a, b, c));
    }




    /// <summary>
    /// 求两直线的交点
    /// </summary>
    /// <param name="a">Vector2线段一起点</param>
    /// <param name="b">Vector2线段一终点</param>
    /// <param name="c">Vector2线段二起点</param>
    /// <param name="d">Vector2线段二终点</param>
    public static bool segcross (Vector2 a, Vector2 b, Vector2 c, Vector2 d, out Vector2 intersectionPoint)
    {
        // Passes only when c and d lie strictly on opposite sides of ab and a and b lie strictly
        // on opposite sides of cd. For the signs 1 and -1, the XOR is -2.
        float s1, s2;
        int d1 = dblcmp (s1 = cross (a, b, c));
        int d2 = dblcmp (s2 = cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			// The point splits cd in the ratio |s1|:|s2|. With a=(0,0), b=(2,2), c=(0,2), d=(2,0),
			// this gives s1=4, s2=-4 and the point (1,1).
			float x = (c.x * s2 - d.x * s1) / (s2 - s1);
			float y = (c.y * s2 - d.y * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
			return true;
		}

		intersectionPoint = Vector2.zero;
		return false;
    }


    /// <summary>
    /// 判断线段(Va,Vb)和线段(Vc,Vd)有无交点，有返回交点坐标，无返回零向量
    /// </summary>
    /// <param name="a">线段一起点坐标</param>
    /// <param name="b">线段一终点坐标</param>
    /// <param name="c">线段二起点坐标</param>
    /// <param name="d">线段二终点坐标</param>
    public static Vector2 segcross (Vector2 a, Vector2 b, Vector2 c, Vector2 d)
    {
        // Vector2.zero means no crossing, so a true crossing at the origin cannot be told apart
        // from a miss.
        var intersectionPoint = Vector2.zero;

        float s1, s2;
        int d1 = dblcmp (s1 = cross (a, b, c));
        int d2 = dblcmp (s2 = cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			float x = (c.x * s2 - d.x * s1) / (s2 - s1);
			float y = (c.y * s2 - d.y * s1) / (s2 - s1);
			intersectionPoint = new Vector2 (x, y);
		}
		
        return intersectionPoint;
    }

    /// <summary>
    /// 判断线段(Va,Vb)和线段(Vc,Vd)有无交点，有返回交点坐标，无返回零向量
    /// </summary>
    /// <param name="ax">线段一起点x轴坐标</param>
    /// <param name="ay">线段一起点y轴坐标</param>
    /// <param name="bx">线段一终点x轴坐标</param>
    /// <param name="by">线段一终点y轴坐标</param>
    /// <param name="cx">线段二起点x轴坐标</param>
    /// <param name="cy">线段二起点y轴坐标</param>
    /// <param name="dx">线段二终点x轴坐标</param>
    /// <param name="dy">线段二终点y轴坐标</param>
    public static Vector2 segcross (float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy)
    {
        // Returns early when both ends of ab are strictly beyond both c and d on the same side of
        // one axis.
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


        // Touching endpoints or collinear overlap give a zero sign and return the zero vector.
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
        // The out value is assigned before any early return.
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
    /// 方法：快速排斥实验
    /// </summary>
    public static bool hasFocus (float ax, float ay, float bx, float by, float cx, float cy, float dx, float dy)
    {
        // The box test only rejects on strict inequalities, so boxes that touch still reach the
        // sign test.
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

        // Only the signs matter here, so no interpolation values are kept.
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
        // These are the same four axis rejections, written with vector components.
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

        // The result is true only for a strict crossing; shared endpoints give false.
        int d1 = dblcmp (cross (a, b, c));
        int d2 = dblcmp (cross (a, b, d));
        int d3 = dblcmp (cross (c, d, a));
        int d4 = dblcmp (cross (c, d, b));

		if ((d1 ^ d2) == -2 && (d3 ^ d4) == -2) {
			return true;
		}
		return false;
	}
}
