/*
 * Static helpers for a map view: they compute a scroll offset that brings a grid item into view,
 * replace one whitespace-separated token in a text line, guess a text file's encoding from its
 * byte-order mark, and read a file's lines. The polygon group builds regular polygon vertices on a
 * circle, draws a closed outline with a LineRenderer, tests a point against a rectangle, measures
 * point-to-segment distance, and finds bounding-box and area centroids. The methods share no
 * state. CaluItemPos relies on GetRow, CaluCircleListPoint on CaluCirclePoint, and GetCenterPoint
 * on the four min/max scans.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;
using System.Text;
using System.IO;

public class MapCaluHelper
{
     /// <summary>
     /// Returns the content offset that shows item itemIndex. It returns 0 when the item sits on
     /// the first page, a fixed last-page offset when fewer than a page of items follow it, and
     /// otherwise the top of the item's row minus one row. Example: viewport 500 high, cellSpaceY
     /// 100, constraintCount 2 and listCount 25 give onePageCount 10. Item 5 returns 0, item 16
     /// returns ceil(15/2)*100 = 800, and item 12 returns (floor(13/2)-1)*100 = 500.
     /// </summary>
     public static float CaluItemPos(ScrollRect scrollRect, GridLayoutGroup group, int listCount, int itemIndex)
     {
         float contentHeight = 0;
         float cellSpaceY = group.cellSize.y + group.spacing.y;
         // Whole rows that fit in the scroll view's own height, times items per row.
         int onePageCount = (int) (Math.Floor(scrollRect.GetComponent<RectTransform>().rect.height / cellSpaceY)) *
                            group.constraintCount;

         int listRow = GetRow(listCount, group.constraintCount);
         int itemIndexRow = GetRow(itemIndex + 1, group.constraintCount);
         // Rows needed for the items beyond the first page; this becomes the offset for any item
         // near the end.
         int lastPageMinCount = (int) Math.Ceiling((double) (listCount - onePageCount) / (double) group.constraintCount);

         if (itemIndex < onePageCount) //向上偏移理专门项
         {
             return contentHeight;
         }

         if (itemIndex + onePageCount >= listCount) //超出总数，向下减
         {
             contentHeight = lastPageMinCount * cellSpaceY;
             return contentHeight;
         }

         contentHeight = (itemIndexRow - 1) * cellSpaceY;
         return contentHeight;
     }

     /// <summary>
     /// Integer division of a by b rounded down, e.g. GetRow(7, 3) = 2.
     /// </summary>
     public static int GetRow(int a, int b)
     {
         return (int) Math.Floor((double) a / (double) b);
     }

     /// <summary>
     /// Replaces the token at position targetIndex with fix. A token is counted at each whitespace
     /// followed by non-whitespace, so in a line that starts with a non-space the first word is
     /// position 0 (never counted) and the second is 1. source only supplies the length of the text
     /// cut out. Example: line "a bb c", targetIndex 1, source "bb" and fix "X" find position 2 and
     /// yield "a X c". If targetIndex is never reached, the cut starts at 0, and the cut must fit
     /// inside the line or Substring throws.
     /// </summary>
     public static string GetCurrLine(string line, int targetIndex, string source, string fix)
     {
         var chars = line.ToCharArray();
         int index = 0;
         int targetIndexRealPos = 0;
         for (var j = 0; j < chars.Length; j++)
         {
             string currInd = chars[j].ToString();
             if (string.IsNullOrEmpty(currInd) || string.IsNullOrWhiteSpace(currInd))
             {
                 if (j + 1 < chars.Length)
                 {
                     string nextInd = chars[j + 1].ToString();
                     if (!string.IsNullOrEmpty(nextInd) && !string.IsNullOrWhiteSpace(nextInd))
                     {
                         index++;
                         if (index == targetIndex)
                         {
                             targetIndexRealPos = j + 1;
                             break;
                         }
                     }
                 }
             }
         }


         string prefex = line.Substring(0, targetIndexRealPos);
         int nextIndex = targetIndexRealPos + source.Length;
         string posfex = line.Substring(nextIndex, line.Length - nextIndex);

         // Single spaces are put back around fix when the cut removed them; the trims below drop
         // any space this adds at the very start or end.
         if (!prefex.EndsWith(" "))
             prefex = prefex + " ";

         if (!posfex.StartsWith(" "))
             posfex = " " + posfex;

         line = string.Format("{0}{1}{2}", prefex, fix, posfex);
         line = line.TrimStart();
         line = line.TrimEnd();
         return line;
     }

     /// <summary>
     /// 数组格式: 
     /// </summary>
     /// <param name="vecArr"></param>
     /// <returns></returns>
     public static Vector3 ConvertArrayToVec(float[] vecArr)
     {
         // Anything other than a non-null array of exactly three values yields Vector3.zero.
         Vector3 localPos = Vector3.zero;

         if (vecArr != null && vecArr.Length == 3)
         {
             localPos = new Vector3(vecArr[0], vecArr[1], vecArr[2]);
         }

         return localPos;
     }

     /// <summary>
     /// 给定文件的路径，读取文件的二进制数据，判断文件的编码类型
     /// </summary>
     /// <param name="filename"></param>
     /// <returns></returns>
     public static Encoding GetEncoding(string filename)
     {
         // Bytes the file lacks stay zero, so a file shorter than a mark falls through to ASCII.
         byte[] buffer = new byte[4];
         using (FileStream stream = new FileStream(filename, FileMode.Open, FileAccess.Read))
         {
             stream.Read(buffer, 0, 4);
         }

         // Byte-order marks are tested in this order, and a file with no recognised mark is
         // reported as ASCII.
         if (buffer[0] == 0x2b && buffer[1] == 0x2f && buffer[2] == 0x76) return Encoding.UTF7;
         if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) return Encoding.UTF8;
         if (buffer[0] == 0xff && buffer[1] == 0xfe) return Encoding.Unicode; //UCS-2Little Endian
         if (buffer[0] == 0xfe && buffer[1] == 0xff) return Encoding.BigEndianUnicode; //UCS-2Big Endian
         if (buffer[0] == 0 && buffer[1] == 0 && buffer[2] == 0xfe && buffer[3] == 0xff) return new UTF32Encoding(true, true);
         else return Encoding.ASCII;
     }

     public static List<string> ReadFileStringList(string path)
     {
         List<string> newStrList = new List<string>();
         // An empty file yields an empty list; each line is copied without its line terminator.
         string[] allLine = File.ReadAllLines(path);

         if (allLine != null && allLine.Length > 0)
         {
             for (int i = 0; i < allLine.Length; i++)
             {
                 newStrList.Add(allLine[i]);
             }
         }

         return newStrList;
     }


     #region 多边形工具

     /// <summary>
     /// 已知圆心、半径、和角度，求圆上一点坐标
     /// </summary>
     public static Vector3 CaluCirclePoint(Vector3 circleCenterVec, float radius, float angle = -1)
     {
         // angle is in degrees, counter-clockwise from +x. Each coordinate is rounded to two
         // decimals by formatting and parsing, and z is always 0. Example: centre (0,0), radius 10
         // and angle 90 give (0, 10).
         float xPoint = float.Parse(
             (circleCenterVec.x + (float) (radius * Math.Cos(angle * Math.PI / 180))).ToString("0.00"));
         float yPoint = float.Parse(
             (circleCenterVec.y + (float) (radius * Math.Sin(angle * Math.PI / 180))).ToString("0.00"));

         return new Vector3(xPoint, yPoint, 0);
     }


     /// <summary>
     /// 已知圆心、半径、和角度，等腰三角形形求圆上3个点坐标
     /// </summary>
     public static List<Vector3> CaluCircleListPoint(Vector3 circleCenterVec, float radius = 10, int count = 3)
     {
         List<Vector3> list = new List<Vector3>();

         // Fewer than three points cannot outline a polygon, so count is raised to 3.
         count = count < 3 ? 3 : count;

         // The step is rounded to two decimals, so count 7 gives 51.43 and puts the last vertex at
         // 308.58 degrees; the first vertex is always at angle 0.
         float angle = float.Parse((360f / count).ToString("0.00"));

         for (int i = 0; i < count; i++)
         {
             Vector3 newVec = CaluCirclePoint(circleCenterVec, radius, angle * i);
             list.Add(newVec);
         }

         return list;
     }
     /// <summary>
     /// 判断物体是否在多边形区域内 共有4个点
     /// </summary>
     /// <returns><c>true</c>, if inside rect was ised, <c>false</c> otherwise.</returns>
     /// <param name="goPos">Go position.</param>
     /// <param name="rectStartPos">Rect start position.</param>
     /// <param name="rectEndPos">Rect end position.</param>
     public static bool IsInsideRect(Vector2 goPos, Vector2 rectStartPos, Vector2 rectEndPos)
     {
         //物体的位置
         Vector3 playerScreenPos = Camera.main.WorldToScreenPoint(goPos);
         //2D多边形的中心点
         Vector3 playerCtrl0ScreenPos = new Vector3((rectStartPos.x + rectEndPos.x) / 2, (rectStartPos.y + rectEndPos.y) / 2,
             0);

         float dis_Width = Mathf.Abs(rectStartPos.x - rectEndPos.x); //计算宽度距离
         float dis_Height = Mathf.Abs(rectStartPos.y - rectEndPos.y); //计算高度距离

         // The box is rebuilt around the midpoint of the two corners, so they may be given in
         // either order. upY is the lower edge and downY the upper edge, and every bound is
         // inclusive. goPos goes through Camera.main's screen conversion, while the corners are
         // compared as given.
         float leftX = playerCtrl0ScreenPos.x - dis_Width / 2;
         float rightX = playerCtrl0ScreenPos.x + dis_Width / 2;
         float upY = playerCtrl0ScreenPos.y - dis_Height / 2;
         float downY = playerCtrl0ScreenPos.y + dis_Height / 2;

         if ((playerScreenPos.x >= leftX && playerScreenPos.y <= downY) && (playerScreenPos.x <= rightX && playerScreenPos.y >= upY))
         {
             return true;
         }

         return false;
     }

     /// <summary>
     /// NGUI2D多边形工具
     /// </summary>
     /// <param name="lineParent"></param>
     /// <param name="polyGons"></param>
     /// <param name="color"></param>
     /// <param name="lineSize"></param>
     /// <returns></returns>
     public static LineRenderer CreateLineRenderer(Transform lineParent, List<Vector3> polyGons, Color color,
         float lineSize = 0.2f,
         string layer = "Untagged")
     {
         // The object is named and tagged "Line" and placed on the "mappoint" layer; the tag must
         // exist in the project's tag list.
         GameObject lineRander = new GameObject()
         {
             name = "Line",
             tag = "Line",
             layer = LayerMask.NameToLayer("mappoint")
         };
         lineRander.transform.SetParent(lineParent);
         LineRenderer line = lineRander.AddComponent<LineRenderer>();

         // Prefers the additive particle shader and falls back to Standard when that shader cannot
         // be found.
         if (Shader.Find("Particles/Additive") == null)
         {
             line.material = new Material(Shader.Find("Standard"));
         }
         else
         {
             line.material = new Material(Shader.Find("Particles/Additive"));
         }

         line.startColor = color;
         line.endColor = color;

         line.startWidth = lineSize;
         line.endWidth = lineSize;

         // The extra position repeats the first vertex to close the outline, so polyGons needs at
         // least one point or polyGons[0] throws.
         line.positionCount = polyGons.Count + 1;
         for (int i = 0; i < polyGons.Count; i++)
         {
             line.SetPosition(i, polyGons[i]);
         }

         line.SetPosition(polyGons.Count, polyGons[0]);
         return line;
     }


     /// <summary>
     /// (v1,v2)线段到 point 的距离
     /// </summary>
     /// <param name="v1"></param>
     /// <param name="v2"></param>
     /// <param name="point"></param>
     /// <returns>float</returns>
     public static float DisFromSegment(Vector3 v1, Vector3 v2, Vector3 point)
     {
         // cross starts as the dot product of (v2 - v1) and (point - v1). Divided by the squared
         // length, it becomes the projection parameter, clamped to [0, 1] so the closest point
         // stays on the segment. When v1 equals v2, both values are 0 and the distance to v1 is
         // returned. Example: v1 (0,0,0), v2 (10,0,0) and point (15,5,0) give 1.5, clamped to 1,
         // and a distance of sqrt(50) ≈ 7.07.
         float cross = (v2.x - v1.x) * (point.x - v1.x) + (v2.y - v1.y) * (point.y - v1.y) + (v2.z - v1.z) * (point.z - v1.z);
         float d2 = (v2.x - v1.x) * (v2.x - v1.x) + (v2.y - v1.y) * (v2.y - v1.y) + (v2.z - v1.z) * (v2.z - v1.z);
         if (d2 > 0)
         {
             cross = cross / d2;
         }

         if (cross < 0)
         {
             cross = 0;
         }
         else if (cross > 1)
         {
             cross = 1;
         }

         float dx = v1.x + cross * (v2.x - v1.x) - point.x;
         float dy = v1.y + cross * (v2.y - v1.y) - point.y;
         float dz = v1.z + cross * (v2.z - v1.z) - point.z;

         return Mathf.Sqrt(dx * dx + dy * dy + dz * dz);
     }

     #endregion

     /// <summary>
     /// 获取 当前时间戳，秒为单位
     /// </summary>
     /// <returns></returns>
     public static long GetTimeStamp(bool bflag = true)
     {
         // Measured from the Unix epoch in UTC. bflag true returns seconds and false returns
         // milliseconds, each rounded to the nearest whole number by Convert.ToInt64.
         TimeSpan ts = DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, 0);
         long ret;
         if (bflag)
             ret = Convert.ToInt64(ts.TotalSeconds);
         else
             ret = Convert.ToInt64(ts.TotalMilliseconds);
         return ret;
     }

     /// <summary>
     /// 多边形顶点坐标求中心点
     /// </summary>
     /// <param name="mPoints"></param>
     /// <returns></returns>
     public static Vector3 GetCenterPoint(List<Vector3> mPoints)
     {
         // This is the centre of the bounding box, not the area centroid; an empty list gives (0,
         // 0, 0).
         float x = (GetMinX(mPoints) + GetMaxX(mPoints)) / 2;
         float y = (GetMinY(mPoints) + GetMaxY(mPoints)) / 2;
         return new Vector3(x, y);
     }

     public static float GetMinX(List<Vector3> mPoints)
     {
         // An empty list returns 0; GetMaxX, GetMinY and GetMaxY behave the same way.
         float value = 0;

         if (mPoints.Count > 0)
         {
             value = mPoints[0].x;
             foreach (Vector3 p in mPoints)
             {
                 if (p.x < value)
                 {
                     value = p.x;
                 }
             }
         }

         return value;
     }

     public static float GetMaxX(List<Vector3> mPoints)
     {
         float value = 0;

         if (mPoints.Count > 0)
         {
             value = mPoints[0].x;
             foreach (Vector3 p in mPoints)
             {
                 if (p.x > value)
                 {
                     value = p.x;
                 }
             }
         }

         return value;
     }

     public static float GetMinY(List<Vector3> mPoints)
     {
         float value = 0;

         if (mPoints.Count > 0)
         {
             value = mPoints[0].y;
             foreach (Vector3 p in mPoints)
             {
                 if (p.y < value)
                 {
                     value = p.y;
                 }
             }
         }

         return value;
     }

     public static float GetMaxY(List<Vector3> mPoints)
     {
         float value = 0;

         if (mPoints.Count > 0)
         {
             value = mPoints[0].y;
             foreach (Vector3 p in mPoints)
             {
                 if (p.y > value)
                 {
                     value = p.y;
                 }
             }
         }

         return value;
     }

     /// <summary>
     /// 描点重心坐标
     /// </summary>
     /// <param name="mPoints"></param>
     /// <returns></returns>
     public static Vector3 GetCenterOfGravityPoint(List<Vector3> mPoints)
     {
         // Starting slightly above zero keeps the final division finite for empty or zero-area
         // input; an empty list returns (0, 0).
         float area = 0.00001f; //多边形面积 其实，3*0.0000001f也是可以的
         float Gx = 0; //重心的x
         float Gy = 0; //重心的y

         // Each edge from point i-1 to point i, wrapping to point 0, adds a signed triangle with
         // the origin. The sign follows the winding and cancels in the final division. Example:
         // square (0,0),(2,0),(2,2),(0,2) gives area ≈ -4 and Gx, Gy ≈ -4, so the centroid is
         // about (1, 1).
         for (int i = 1; i <= mPoints.Count; i++)
         {
             float x0 = mPoints[i % mPoints.Count].x;
             float y0 = mPoints[i % mPoints.Count].y;
             float x1 = mPoints[i - 1].x;
             float y1 = mPoints[i - 1].y;

             float tempArea = (x0 * y1 - y0 * x1) / 2;
             area += tempArea;

             Gx += tempArea * (x0 + x1) / 3;
             Gy += tempArea * (y0 + y1) / 3;
         }

         Gx = Gx / area;
         Gy = Gy / area;

         return new Vector3(Gx, Gy);
     }

}
