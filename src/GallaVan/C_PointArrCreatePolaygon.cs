/*
 * Builds a filled Unity mesh from a ring of points given in order. S_CreatePolygon drops
 * near-duplicate points, decides the turning direction from the summed vertex angles,
 * triangulates, and writes the result into the caller's Mesh. Three or four points use fixed index
 * patterns. With more points, it gathers candidate diagonals that start between a vertex's two
 * edges and cross no polygon edge, keeps the shortest greedily, drops any that cross a kept one,
 * and forms every triangle whose three sides are kept diagonals or polygon edges.
 */
using System.Linq;
using System.Collections.Generic;

using UnityEngine;
namespace GallaVan
{
    /// <summary>
    /// 通过连续点直接创建面.....需要知道点的顺序
    /// </summary>
    public class C_PointArrCreatePolaygon
    {
        /// <summary>
        /// => 返回对象是否顺时针
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="mesh"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public static bool S_CreatePolygon(Vector3[] polygon, Mesh mesh,string tag)
        {
            polygon = S_ClearRepeatVector3(polygon);
            // With fewer than three distinct points it returns false and leaves the mesh
            // untouched.
            if (polygon.Length < 3) return false;
            //顺时针还是逆时针创建...反转生成
            bool _是否顺时针 = S_多边形否顺时针旋转(polygon, tag);
            //创建三角形集合
            var triangles = S_CreateTriangle(polygon, _是否顺时针);

            //生成Mesh
            S_CreateMesh(polygon, triangles.ToArray(),mesh,_是否顺时针);
            return _是否顺时针;
        }

        /// <summary>
        /// 根据多边形,获取多边形填充的三角形列表
        /// <para>辣鸡算法,时间复杂度指数级上升....</para>
        /// <para>方法只是比较好用,复杂形状依旧是动态规划更稳定,目前只是用于3d建模凹凸多边形的创建</para>
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static List<C_Triangle> S_CreateTriangle(Vector3[] polygon,bool _是否顺时针)
        {
            if (polygon.Length < 3) return null;
            List<C_Triangle> triangles = new List<C_Triangle>();
            if (polygon.Length == 3)
            {
                // Both orientations get the same index order here and in the four-point case,
                // because S_CreateMesh swaps the first two indices for clockwise rings, which
                // reverses the winding.
                if (!_是否顺时针)
                {
                    S_CheckAddTriangle(null, 1, 0, 2, triangles);
                }
                else
                {
                    S_CheckAddTriangle(null, 1, 0, 2, triangles);
                }
            }
            else if (polygon.Length == 4)
            {
                if (_是否顺时针)
                {
                    // Splits the quad along diagonal 0–2 into triangles 1-0-2 and 2-0-3.
                    S_CheckAddTriangle(null, 1, 0, 2, triangles);
                    S_CheckAddTriangle(null, 2, 0, 3, triangles);
                }
                else
                {
                    S_CheckAddTriangle(null, 1, 0, 2, triangles);
                    S_CheckAddTriangle(null, 2, 0, 3, triangles);
                }
            }
            else
            {

                // Holds only the confirmed, mutually non-crossing diagonals, each stored with
                // o_index1 < o_index2.
                List<C_LineNode> _new_ms = S_获取多边形的三角形填充线(polygon, _是否顺时针);

                //填充进去的线段,相邻的生成三角形
                //原有的边也要考虑进去
                for (int i = 0; i < polygon.Length; i++)
                {
                    // Each polygon edge (i-1, i) is appended unless already present, with wrap so
                    // vertex 0 pairs with the last. These edges stay unconfirmed, so they count as
                    // triangle sides but never seed triangles.
                    C_LineNode _new_m = new C_LineNode();
                    _new_m.o_index1 = (i - 1 + polygon.Length) % polygon.Length;
                    _new_m.o_index2 = i;
                    if (!_new_ms.Contains(_new_m))
                    {
                        _new_ms.Add(_new_m);
                    }
                }
                //生成三角形
                for (int j = 0; j < _new_ms.Count; j++)
                {
                    // Each confirmed diagonal is paired with every other vertex k, and
                    // S_CheckAddTriangle keeps only the candidates whose other two sides are also
                    // in the list.
                    if (_new_ms[j].o_isComfirm)
                    {
                        for (int k = 0; k < polygon.Length; k++)
                        {
                            // The three branches only arrange the indices, and a k equal to an
                            // endpoint matches none of them and is skipped. For diagonal 1–3, k =
                            // 0 tries (1, 0, 3), k = 2 tries (2, 1, 3) and k = 4 tries (3, 1, 4).
                            if (k < _new_ms[j].o_index1)
                            {

                                S_CheckAddTriangle(_new_ms, _new_ms[j].o_index1, k, _new_ms[j].o_index2, triangles);
                            }
                            else if (k > _new_ms[j].o_index2)
                            {
                                S_CheckAddTriangle(_new_ms, _new_ms[j].o_index2, _new_ms[j].o_index1, k, triangles);
                            }
                            else if (k > _new_ms[j].o_index1 && k < _new_ms[j].o_index2)
                            {
                                S_CheckAddTriangle(_new_ms, k, _new_ms[j].o_index1, _new_ms[j].o_index2, triangles);
                            }

                        }
                    }
                }
            }
            return triangles;
        }

        /// <summary>
        /// Rejects triangles with a repeated index. When links is null, as in the three- and
        /// four-point cases, the triangle is taken as given; otherwise all three sides must appear
        /// in links. A matching triangle is added once, whatever its index order.
        /// </summary>
        private static void S_CheckAddTriangle(List<C_LineNode> links, int i1, int i2, int i3, List<C_Triangle> triangles)
        {
            if (i1 == i3 || i2 == i3 || i1 == i2) return;
            int 三角形线段数量 = 0;
            if (links == null) 三角形线段数量 = 3;
            else
            {
                for (int i = 0; i < links.Count; i++)
                {
                    // The else-if chain lets each link count toward at most one side, and the list
                    // holds no repeated pairs, so a count of 3 means all three sides were found.
                    if (links[i].Equals(i2, i3)) 三角形线段数量++;
                    else if (links[i].Equals(i1, i3)) 三角形线段数量++;
                    else if (links[i].Equals(i1, i2)) 三角形线段数量++;
                    if (三角形线段数量 == 3)
                    {
                        break;
                    }
                }
            }
            if (三角形线段数量 == 3)
            {
                C_Triangle tri = new C_Triangle();
                tri.o_index1 = i1;
                tri.o_index2 = i2;
                tri.o_index3 = i3;
                if (!triangles.Contains(tri))
                {
                    triangles.Add(tri);
                }
            }
        }
        /// <summary>
        /// 判断多边形是否逆时针旋转 数学题
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static bool S_多边形否顺时针旋转(Vector3[] polygon,string tag)
        {
            /// 求多边形的内角的 和+（((N>10)时需要减去多边形的外角和)
            /// 边形的内角和为(n-2)●180度.
            /// 逆则相反
            if (polygon.Length < 3) return false;
            //边形的内角和为(n-2)●180度.
            float 多边形内角和 = 180 * (polygon.Length - 2);
            // The first factor of the test below is 180n + 360 - 180(n - 2) = 720 for every n, so
            // the result depends only on whether the summed complements exceed the summed angles.
            float 多边形内外角和 = 180 * polygon.Length + 360;
            float 内角和 = 0;
            float 外角和 = 0;
            for (int i = 0; i < polygon.Length; i++)
            {
                int pre = i - 1 == -1 ? polygon.Length - 1 : i - 1;
                int net = (i + 1) % polygon.Length;
                Vector3 resultC;
                Vector3 A = polygon[pre];
                Vector3 B = polygon[i];
                Vector3 C = polygon[net];
                Vector3 v1 = A - B;
                Vector3 v2 = C - B;
               
                // This is the angle at vertex i between the edges to its previous and next points;
                // its 360-complement goes into 外角和.
                float d = C_Vector3.S_GetAngle(v1, v2, false, out resultC);
                //依次计算多边形内角
                内角和 += d;
                外角和 += (360 - d);

            }

            // True exactly when the angle sum is below 180n. A square whose four angles come back
            // as 90 gives 360 against 1080 and is true; four angles of 270 give 1080 against 360
            // and are false.
            bool result = (多边形内外角和 - 多边形内角和) * (外角和 - 内角和) > 0?true:false;
            // Every call writes the tag, point count, expected sums, measured sums and result to
            // the error log.
            Debug.LogErrorFormat("{0}......{1}.....{2}.....{3}....{4}...{5}....{6}", tag, polygon.Length, 多边形内角和,多边形内外角和, 内角和,外角和, result);
            return result;

        }
        /// <summary>
        /// 删除重复向量,因为运算会通过重复值判断交点带来问题.还会导致线段夹角为0 或者360,并且长度为0,算法忽略这样的线段
        /// <para>初学编程例子....事与愿违</para>
        /// </summary>
        /// <param name="vector3s"></param>
        /// <returns></returns>
        private static Vector3[] S_ClearRepeatVector3(Vector3[] vector3s)
        {
            // Keeps a point only if no later point lies within 0.02 of it. All pairs are compared,
            // not just neighbours, so in each cluster the last occurrence survives: the closed
            // ring A, B, C, A becomes B, C, A, the same cycle without the repeat.
            List<Vector3> list = new List<Vector3>();
            for (int i = 0; i < vector3s.Length; i++)
            {
                bool 不重复 = true;
                for (int j = 0; j < vector3s.Length; j++)
                {
                    if (i < j)
                    {
                        Vector3 v1 = vector3s[i];
                        Vector3 v2 = vector3s[j];
                        //比较向量...差距大的向量话收到0.02*x*x
                        if (Vector3.Distance(v1, v2) < 0.02)
                        {
                            不重复 = false;
                            break;
                        }
                    }
                }
                if (不重复)
                {
                    list.Add(vector3s[i]);
                }

            }
            return list.ToArray();
        }

        /// <summary>
        /// 获取多边形的三角形填充线..假设不会出现自相交...复杂形状用动态规划...更稳定
        /// <para>dictionary可以记忆化,如果数量太多的时候还是需要``自下而上迭代...动态规划`迭代-决策-子问题</para>
        /// <para>计算任意点A如果向量是b向量沿着夹角的顺时针(为True)还是逆时针旋转到a向量的最大值和切线上靠近a向量中m线段和,可以直接确定三角形的一条线</para>
        /// <para>获取多边形的内向量夹角的链表,生成三角形是顶点</para>
        /// </summary>
        /// <param name="polygon"></param>
        /// <returns></returns>
        public static List<C_LineNode> S_获取多边形的三角形填充线(Vector3[] polygon, bool _a向量是否顺时针旋转到b向量)
        {
            // Fewer than three points return null; S_CreateTriangle only calls this with five or
            // more.
            if (polygon.Length < 3)
            {
                return null;
            }
            List<C_LineNode> new_ms = new List<C_LineNode>();
            for (int i = 0; i < polygon.Length; i++)
            {
                int pre = i - 1 == -1 ? polygon.Length - 1 : i - 1;
                int net = (i + 1) % polygon.Length;
                Vector3 A = polygon[pre];
                Vector3 B = polygon[i];
                Vector3 C = polygon[net];
                //获取向量AB,BC
                Vector3 v1 = A - B;
                Vector3 v2 = C - B;

                for (int j = 0; j < polygon.Length; j++)
                {
                    //忽略现有线段
                    if (j > i + 1 && j != pre)
                    {
                        // Only pairs with j ≥ i + 2, where j is not the previous vertex, reach
                        // here, so polygon edges are never candidates and each diagonal appears
                        // once, as (i, j) with i < j.
                        Vector3 d = polygon[j];

                        Vector3 v3 = d - B;
                        //获取夹角
                        /// 这里仅仅只做处理内部变为三角形,可以用面的法线进入筛选....逆时针是向上,顺时针是向下,
                        //逆时针转到a向量的最大值和切线上靠近a向量中m线段和  

                        bool _是否和审批两条线

                        = false;
                        //扇形
                        if (
                            C_Vector3.S_判断向量是否在夹角内(v2, v1, _a向量是否顺时针旋转到b向量, v3)
                            )
                        {
                            // The direction towards point j must fall between v2 and v1 in the
                            // ring's rotation direction before the candidate is tested against the
                            // edges.
                            for (int x = 0; x < polygon.Length; x++)
                            {
                                // Edges starting at i, pre, j or j-1 are skipped because they
                                // touch the candidate's endpoints.
                                if (x != i && x != pre && x != j && x != ((j - 1 == -1 ? (polygon.Length - 1) : (j - 1))))
                                {
                                    int x_n = (x + 1) % polygon.Length;
                                    if (C_Vector3.S_GetIntersection(
                                        polygon[i],
                                        polygon[j],
                                        polygon[x],
                                        polygon[x_n], out Vector3 resultP)
                                        == 1)
                                    {

                                        // The flag ends true only if no tested edge gets 1 from
                                        // S_GetIntersection; the first edge that does clears the
                                        // flag and stops the scan.
                                        _是否和审批两条线 = false;

                                        break;
                                    }
                                    else
                                    {
                                        _是否和审批两条线 = true;
                                    }
                                }
                            }
                        }
                        if (_是否和审批两条线)
                        {
                            C_LineNode _new_m = new C_LineNode();
                            _new_m.o_index1 = i;
                            _new_m.o_index2 = j;
                            new_ms.Add(_new_m);
                        }
                    }
                }
            }
            for (int m = 0; m < new_ms.Count; m++)
            {
                C_LineNode m1 = new_ms[m];
                // Lengths are stored for the shortest-first pick in the recursive pass.
                m1.o_distance = Vector3.Distance(polygon[m1.o_index1], polygon[m1.o_index2]);
            }
            new_ms = new_ms.OrderBy(n => n.o_distance).ToList();
            //把线段筛选出来
            S_递归给多边形添加最近的连线直到全部填充成三角形(polygon, new_ms);
            //只有起点和终点
            return new_ms;
        }
        /// <summary>
        /// 递归从最近的点直接找到端点,同时确定a,b两个点为填充线段,这里因为算法的问题,会有交点,需要去除.结束后...会生成最近两个线段,再来循环
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="lineList"></param>
        public static void S_递归给多边形添加最近的连线直到全部填充成三角形(Vector3[] polygon, List<C_LineNode> lineList)
        {
            // Each call confirms the shortest unconfirmed line, deletes every line for which
            // S_GetIntersection returns 1 against it, and recurses. It stops once every remaining
            // line is confirmed, so the recursion depth equals the number of lines confirmed.
            float minLength = float.MaxValue;
            int minIndex = -1;
            for (int i = 0; i < lineList.Count; i++)
            {
                if (!lineList[i].o_isComfirm)
                {
                    if (minLength > lineList[i].o_distance)
                    {
                        minLength = lineList[i].o_distance;
                        minIndex = i;
                    }
                }
            }
            // When no unconfirmed line is left, the list is final.
            if (minIndex < 0) return;

            lineList[minIndex].o_isComfirm = true;
            //存在一条线段,可以填充,先将这条最近距离线段和 后面的列表的所有线段作比较

            //将这条线段A和其他线段B比较.如果这条线段中的某点(假设没有两点重叠..则AB线段只有一个交点)位于(ab线段的线段Cd)的左或者右两侧...删除值,相交直接删除
            int index1 = lineList[minIndex].o_index1;
            int index2 = lineList[minIndex].o_index2;
            Vector3 a = polygon[index1];
            Vector3 b = polygon[index2];

            for (int j = 0; j < lineList.Count; j++)
            {
                int indexc = lineList[j].o_index1;
                int index4 = lineList[j].o_index2;
                // Lines that share an endpoint with the confirmed one are kept, since they meet it
                // only at that vertex.
                if (index1 != indexc && index1 != index4 && index2 != indexc && index2 != index4)
                {
                    //a 和cd比较
                    Vector3 c = polygon[indexc];
                    Vector3 d = polygon[index4];

                    if (C_Vector3.S_GetIntersection(a, b, c, d, out Vector3 resultP) == 1)
                    {
                        lineList.RemoveAt(j);
                        // The index steps back after RemoveAt so the line that slid into slot j is
                        // not skipped.
                        j--;
                    }
                }
            }


            S_递归给多边形添加最近的连线直到全部填充成三角形(polygon, lineList);
        }

        /// <summary>
        /// 创建Mesh
        /// <para>注意图片网格问题</para>
        /// </summary>
        /// <param name="polygon"></param>
        /// <param name="triangles"></param>
        /// <param name="mesh"></param>
        public static void S_CreateMesh(Vector3[] polygon, C_Triangle[] triangles, Mesh mesh,bool _是否顺时针)
        {
            if (polygon.Length < 3) return;
            // The mesh is cleared first so old triangle indices never refer past a new, shorter
            // vertex array while it is being set.
            mesh.Clear();
            //直接安排点的位置
            mesh.vertices = polygon;
            // Vertices keep the polygon's order, so triangle indices point straight at polygon
            // entries, three per triangle.
            int[] triangleNumber = new int[triangles.Length * 3];
            Vector3[] normals = new Vector3[triangles.Length];
            for (int i = 0; i < triangles.Length; i++)
            {
                // For clockwise rings the first two indices are swapped, which reverses the
                // winding and so the side Unity treats as front. For example, triangle (1, 0, 2)
                // is written as 0, 1, 2 instead of 1, 0, 2.
                if (_是否顺时针)
                {
                    triangleNumber[i * 3 + 1] = triangles[i].o_index1;
                    triangleNumber[i * 3] = triangles[i].o_index2;
                    triangleNumber[i * 3 + 2] = triangles[i].o_index3;
                }
                else
                {
                    triangleNumber[i * 3] = triangles[i].o_index1;
                    triangleNumber[i * 3 + 1] = triangles[i].o_index2;
                    triangleNumber[i * 3 + 2] = triangles[i].o_index3;
                }

                normals[i] = Vector3.up;
            }

            mesh.triangles = triangleNumber;
        }

        //调试参数
        public static bool o_isDrawLine = true;
    }

    /// <summary>
    ///  线段+三角形的类
    /// </summary>
    public class C_LineNode
    {
        public int o_index1;
        public int o_index2;
        public float o_distance;//长度
        /// <summary>
        /// Set once the recursive pass keeps this line; only confirmed lines seed triangles in
        /// S_CreateTriangle.
        /// </summary>
        public bool o_isComfirm;
        public override int GetHashCode()
        {
            return base.GetHashCode();//重写哈希方法.否则会报错
        }
        /// <summary>
        /// Two lines are equal when they join the same two indices in either direction, which
        /// List.Contains relies on to skip repeated edges.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            C_LineNode line = obj as C_LineNode;

            if (line == null) return false;
            if (o_index1 == line.o_index1 && o_index2 == line.o_index2) return true;
            if (o_index1 == line.o_index2 && o_index2 == line.o_index1) return true;

            return false;
        }
        public bool Equals(int _index1, int _index2)
        {
            if (o_index1 == _index1 && o_index2 == _index2) return true;
            if (o_index1 == _index2 && o_index2 == _index1) return true;

            return false;
        }
    }

    /// <summary>
    /// 三角形
    /// </summary>
    public class C_Triangle : C_LineNode
    {
        public int o_index3;
        public override int GetHashCode()
        {
            return base.GetHashCode();//重写哈希方法.否则会报错
        }

        /// <summary>
        /// The six checks cover every ordering of the three indices, so triangles 1-0-2 and 2-1-0
        /// count as the same and are added once.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;

            C_Triangle line = obj as C_Triangle;
            if (line == null) return false;

            if (o_index1 == line.o_index1 && o_index2 == line.o_index2 && o_index3 == line.o_index3) return true;
            if (o_index1 == line.o_index1 && o_index2 == line.o_index3 && o_index3 == line.o_index2) return true;

            if (o_index1 == line.o_index3 && o_index2 == line.o_index1 && o_index3 == line.o_index2) return true;
            if (o_index1 == line.o_index3 && o_index2 == line.o_index2 && o_index3 == line.o_index1) return true;

            if (o_index1 == line.o_index2 && o_index2 == line.o_index3 && o_index3 == line.o_index1) return true;
            if (o_index1 == line.o_index2 && o_index2 == line.o_index1 && o_index3 == line.o_index3) return true;

            return false;
        }
    }




}
