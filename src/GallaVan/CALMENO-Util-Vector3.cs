/*
 * Planar geometry helpers for Unity that work on the XZ ground plane, with angles in degrees from
 * +X toward +Z in [0, 360). The float-angle S_圆形_平面旋转 is the core: circle, fan, random-around and
 * target-radius points all pass an angle, often from S_向量的世界角度, through it to get a point. Other
 * helpers compute perpendicular feet and offsets, push-back points from Physics.Linecast hits,
 * reflections, the ground point under the mouse, and XZ segment intersections used for wall
 * sliding. Extension classes convert vectors to and from arrays, pin one coordinate, keep
 * distances away from zero and spawn marker cubes.
 */
using System.CodeDom;
using UnityEngine;
using static UnityEngine.Debug;

namespace GallaVan
{
    /// <summary>
    /// 这是关于Vector3的所有方法
    /// </summary>
    public class C_Vector3
    {
        /// <summary>
        /// 给定点为圆心的圆上分布的点    
        /// </summary>
        /// <param name="centrePoint">圆心</param>
        /// <param name="rediusX">圆半径X</param>
        /// <param name="radiusZ">圆半径Z</param>
        /// <param name="number">数量</param>
        /// <returns></returns>
        public static Vector3[] S_圆形_平面旋转(Vector3 centrePoint, float rediusX, float radiusZ, int number)
        {
            // Points are spaced 360 / number degrees apart, starting at angle 0 (+X): number = 4
            // gives 0, 90, 180 and 270.
            var vv = new Vector3[number];
            var angle = 360f / number;
            for (int i = 0; i < number; i++)
            {
                // i * angle is a float, so this call binds to the single-point overload and not to
                // this array overload.
                vv[i] = S_圆形_平面旋转(centrePoint, rediusX, radiusZ, i * angle);
            }

            return vv;
        }

        public static Vector3[] S_扇形技能组(Vector3 core, Vector3 skillTargetPoint, float z单个度数, int skillNumber)
        {
            var arr = new Vector3[skillNumber];
            var distance = Vector3.Distance(skillTargetPoint, core);
            // The fan is centred on the direction to the target, with start = target angle - (n -
            // 1) / 2 * step. Example: target angle 90, step 15 and n = 3 give 75, 90 and 105.
            // Every point lies at the target's distance, so with an odd n the middle point falls
            // on the target.
            var startAngle = S_向量的世界角度(skillTargetPoint - core) - (skillNumber - 1) / 2f * z单个度数;
            for (int i = 0; i < skillNumber; i++)
            {
                arr[i] = S_圆形_平面旋转(core, distance, distance, startAngle + z单个度数 * i);
            }

            return arr;
        }

        /// <summary>
        /// 以给定点为中心  平面旋转指定角度，得到新的点。默认Vector3.Up平面
        /// </summary>
        /// <param name="centrePoint"></param>
        /// <param name="radius"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public static Vector3 S_圆形_平面旋转(Vector3 centrePoint, float rediusX, float radiusZ, float angle)
        {
            // Cos drives X and sin drives Z, so angle 0 maps to +X and 90 to +Z. This matches
            // S_向量的世界角度, so feeding one's output into the other gives the same direction back.
            var radian = Mathf.PI / 180 * angle; //角度换用弧度制
            return centrePoint + new Vector3(Mathf.Cos(radian) * rediusX, 0, Mathf.Sin(radian) * radiusZ);
        }


        /// <summary>
        /// 顶点周围随机点   Assassins 用到了
        /// </summary>
        /// <param name="core">顶点</param>
        /// <param name="radius">半径</param>
        /// <returns></returns>
        public static Vector3 S_顶点的周围点(Vector3 core, float radius)
        {
            return S_圆形_平面旋转(core, radius, radius, Random.Range(0f, 360f));
        }


        #region 自带的问题可用这个两个方法+ Mathf.Clamp(angle, 0.0f, 360f);  ,如果能用  ,千万不用下面的

        /// <summary>
        /// 得到两点之间的世界角度
        /// </summary>
        /// <param name="core"></param>
        /// <param name="z边点"></param>
        /// <returns></returns>
        public static float S_向量的世界角度(Vector3 core, Vector3 z边点)
        {
            // The angle is that of the direction from core toward z边点.
            return S_向量的世界角度(z边点 - core);
        }

        /// <summary>
        /// 顶点为圆点  得到一个向量的世界角度
        /// 用的向量有  右(1,0,0) 前(0,0,1) 
        /// 掌握了所有的向量的角度操作，w记得乘180 除Mathf.PI 
        /// </summary>
        /// <param name="vector"></param>
        /// <returns></returns>
        public static float S_向量的世界角度(Vector3 vector)
        {
            float angle = 0;
            angle = Vector3.Angle(vector, Vector3.right); //得到角度(0~180)，max里面的horizontal-> 右,vertical->前
            // Vector3.Angle only reaches 180. For example, (0,0,-1) measures 90 and becomes 270,
            // while (0,0,1) stays 90.
            if (vector.z < 0) //左半圆，再减去计算出的角度，就为360度内角度
                angle = 360 - angle;

            return angle; //最后把它赋值给角色的父节点,这样子角色就可以朝向cc，并且在上下左右而移动
        }

        /// <summary>
        /// 得到一个向量的屏幕方向    +) 按着顺时针为正  ,1/4+ ,1/2- ,3/4- 1   0  假设vector是鼠标中心向量 
        /// </summary>
        /// <param name="z向量"></param>
        /// <returns></returns>
        public static float S_UI方向(Vector3 z向量)
        {
            float angle = 0;
            angle = Vector3.Angle(z向量, Vector3.right); //得到角度(0~180)，max里面的horizontal-> 右,vertical->前
            // Same as S_向量的世界角度, but the sign test uses Y, so it suits screen-space vectors with
            // +Y up; (0,-1,0) gives 270.
            if (z向量.y < 0) //左半圆，再减去计算出的角度，就为360度内角度
                angle = 360 - angle;

            return angle; //最后把它赋值给角色的父节点,这样子角色就可以朝向cc，并且在上下左右而移动
        }

        #endregion

        /// <summary>
        /// 找直线上的垂点
        /// </summary>
        /// <param name="z线上A点">直线上一点</param>
        /// <param name="z线上B点">直线上一点</param>
        /// <param name="z顶点M">要求垂点的点</param>
        /// <returns> 返回z线上B点是直线AB的点</returns>
        public static Vector3 S_Get直线上的垂点(Vector3 z线上A点, Vector3 z线上B点, Vector3 z顶点M)
        {
            // Projecting M - B onto the line direction and adding B back gives the foot of the
            // perpendicular from M on the infinite line AB, which may lie outside the segment.
            var AB = z线上A点 - z线上B点;
            var projectPointCC = Vector3.Project(z顶点M - z线上B点, AB);
            return projectPointCC + z线上B点;
        }

        /// <summary>
        /// 找到一点与另一点的垂线的一个点
        /// </summary>
        /// <param name="z线上A点">线起点</param>
        /// <param name="z线上顶点">线终点</param>
        /// <param name="z偏向左右侧产考点">用来确定方向,不可以在线上</param>
        /// <param name="z距离">垂直的距离</param>
        /// <returns></returns>
        public static Vector3 S_Get垂直点(Vector3 z线上A点, Vector3 z线上顶点, Vector3 z偏向左右侧产考点, float z距离)
        {
            Vector3 v1 = z线上顶点 - z线上A点;
            Vector3 v2 = z偏向左右侧产考点 - z线上A点;
            Vector3 cross =
                Vector3.Cross(v1, v2); //根据这个方法可以判断点与线的方向，大于零在右边，小于零在左边，为零在中间或是三点一线
            int lfet = 1;
            // With v1 = (0,0,1), a reference at (1,0,0) gives cross.y = 1 and lfet stays 1, while
            // a reference at (-1,0,0) gives -1. A reference on the line gives 0 and counts as the
            // positive side.
            if (cross.y < 0) //"你可以填Vector3.up"
                lfet = -1;

            //算出直线后 再算上我的顶点计算得到垂直点
            var see = new Vector3(v1.z, 0, -v1.x) * lfet; //旋转
            Vector3 v3;
            v3 = see;


            // Lerping by z距离 / |v3| puts the point exactly z距离 from A along v3; v1 needs a nonzero
            // XZ length for a finite result.
            return Vector3.LerpUnclamped(z线上A点, v3 + z线上A点, z距离 / v3.magnitude);
        }

        #region 角色方法

        /// <summary>
        /// 给定方向的给定距离的者点  
        /// </summary>
        /// <param name="z自身点">自身 CALMENO</param>
        /// <param name="z参考目标点">目标方向确定</param>
        /// <param name="z距离">随意</param>
        /// <returns></returns>
        public static Vector3 S_角色_距离点(Vector3 z自身点, Vector3 z参考目标点, float z距离)
        {
            var distance = Vector3.Distance(z参考目标点, z自身点); //得到角度
            // t = z距离 / distance scales the self-to-target vector to length z距离, and because the
            // lerp is unclamped, a z距离 beyond the target overshoots it. Example: self at the
            // origin and target at (0,0,10) give (0,0,3) for z距离 3 and (0,0,15) for z距离 15. The
            // two points must differ.
            return Vector3.LerpUnclamped(z自身点, z参考目标点, z距离 / distance);
        }

        /// <summary>
        /// 半径随机角度范围点  z目标点得到固定范围角度
        /// </summary>
        /// <param name="z参考目标点"></param>
        /// <param name="z距离"></param>
        /// <param name="z角度范围"> 随机 - + z角度范围 </param>
        /// <returns></returns>
        public static Vector3 S_角色_目标半径点(Vector3 z起点, Vector3 z目标点, int z角度范围, float z距离)
        {
            // Integer Random.Range excludes its upper bound, so the offset falls in [-z角度范围, z角度范围
            // - 1].
            var vv2 = Random.Range(-z角度范围, z角度范围);
            // The base angle is that of the direction from the target back toward z起点. The result
            // therefore sits z距离 from the target on the side facing the start, shifted by the
            // random offset.
            var angle = S_向量的世界角度(z目标点, z起点) + vv2;
            return S_圆形_平面旋转(z目标点, z距离, z距离, angle);
        }

        /// <summary>
        /// 一个射线检测是否碰撞物体,并发射一个反弹射线
        /// </summary>
        /// <param name="z角色"></param>
        /// <param name="z碰撞层"></param>
        /// <returns></returns>
        public static Vector3 S_碰撞反弹点(Transform z角色, int z碰撞层)
        {
            // Default result: 2 units ahead along the character's local forward, returned
            // unchanged when nothing on z碰撞层 lies on that segment.
            Vector3 effectLocation = z角色.position + z角色.TransformDirection(Vector3.forward * 2);
            RaycastHit hit;
            if (Physics.Linecast(z角色.position, effectLocation, out hit, z碰撞层))
            {
                // Projecting (character - hit) onto the hit normal keeps only the part across the
                // surface. Normalised and scaled, it marks a point 1.5 units off the surface on
                // the character's side.
                Vector3 vv2 = Vector3.Project(z角色.position - hit.point, hit.normal).normalized * 1.5f;
                var distance = Vector3.Distance(z角色.position, vv2 + hit.point);

                // t = 2 / distance places the result exactly 2 units from the character toward
                // that off-surface point, the same reach as the default.
                effectLocation = Vector3.LerpUnclamped(z角色.position, vv2 + hit.point, 2 / distance);
            }

            return effectLocation;
        }

        //将水平向改为垂直面
        /// <summary>
        /// 三条射线检测是否碰撞物体,并发射一个反弹射线
        /// </summary>
        /// <param name="z角色"></param>
        /// <param name="z碰撞层"></param>
        /// <returns></returns>
        public static Vector3 S_碰撞反弹点_三线(Transform z角色, int z碰撞层)
        {
            Vector3 effectLocation = z角色.position + z角色.TransformDirection(Vector3.forward * 2);
            RaycastHit hit;
            Vector3 z3条射线极近碰撞点 = Vector3.up;
            Vector3 z3条射线极近碰撞面上垂面 = Vector3.up;
            float z3条射线极近碰撞距离 = 3f; //设置大于可能的数值


            // Three probes are cast: forward-right and forward-left along local (±1, 0, 1), each
            // about 1.41 long, then straight ahead 2.3 long. All are shorter than the starting
            // value 3, so the first hit always counts, and a later hit replaces it only when
            // strictly closer.
            Vector3 endPoint = z角色.position + z角色.TransformDirection(1, 0, 1);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            endPoint = z角色.position + z角色.TransformDirection(-1, 0, 1);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            endPoint = z角色.position + z角色.TransformDirection(Vector3.forward * 2.3f);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            // A distance under 3 means at least one probe hit. The nearest hit then gets the same
            // treatment as S_碰撞反弹点: 1.5 units off the surface and 2 units from the character.
            if (z3条射线极近碰撞距离 < 3)
            {
                Vector3 vv2 = Vector3.Project(z角色.position - z3条射线极近碰撞点, z3条射线极近碰撞面上垂面).normalized *
                              1.5f;
                var distance = Vector3.Distance(z角色.position, vv2 + z3条射线极近碰撞点);

                effectLocation = Vector3.LerpUnclamped(z角色.position, vv2 + z3条射线极近碰撞点,
                    2 / distance);
            }

            return effectLocation;
        }

        //将垂直面改为水平向量相加  
        public static Vector3 S_碰撞反弹点_三线2(Transform z角色, int z碰撞层)
        {
            Vector3 effectLocation = z角色.position + z角色.TransformDirection(Vector3.forward * 2);
            RaycastHit hit;
            Vector3 z3条射线极近碰撞点 = Vector3.up;
            Vector3 z3条射线极近碰撞面上垂面 = Vector3.up;
            float z3条射线极近碰撞距离 = 3f; //设置大于可能的数值


            // Same three probes and nearest-hit choice as S_碰撞反弹点_三线; only the final placement
            // differs.
            Vector3 endPoint = z角色.position + z角色.TransformDirection(1, 0, 1);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            endPoint = z角色.position + z角色.TransformDirection(-1, 0, 1);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            endPoint = z角色.position + z角色.TransformDirection(Vector3.forward * 2.3f);
            if (Physics.Linecast(z角色.position, endPoint, out hit, z碰撞层) && z3条射线极近碰撞距离 > hit.distance)
            {
                z3条射线极近碰撞点 = hit.point;
                z3条射线极近碰撞面上垂面 = hit.normal;
                z3条射线极近碰撞距离 = hit.distance;
            }

            if (z3条射线极近碰撞距离 < 3)
            {
                Vector3 角色到障碍物 = z角色.position - z3条射线极近碰撞点;
                // The projection is the across-surface part of the character's offset from the
                // hit. Subtracting the full offset from it leaves the along-surface part, which
                // points from the character's side past the hit.
                Vector3 z混合技能_角色到障碍物的垂线 = Vector3.Project(角色到障碍物, z3条射线极近碰撞面上垂面);
                // Result = hit + 3 units along the surface + 1.5 units off it. Example: normal
                // (0,0,-1), hit (0,0,0) and character (-1,0,-1) give offset (-1,0,-1), across part
                // (0,0,-1), along part (1,0,0), and result (3,0,-1.5). Facing the wall square on
                // makes the along part zero, which Unity normalises to zero, so only the 1.5
                // offset remains.
                effectLocation = (z混合技能_角色到障碍物的垂线 - 角色到障碍物).normalized *
                                 3f + z混合技能_角色到障碍物的垂线.normalized *
                                 1.5f + z3条射线极近碰撞点; //相加
            }

            return effectLocation;
        }

        /// <summary>
        /// 射线检测  碰撞
        /// </summary>
        /// <param name="z初始点"></param>
        /// <param name="z目标点"></param>
        /// <returns></returns>
        public static bool S_射线检测是否碰撞(Vector3 z初始点, Vector3 z目标点)
        {
            RaycastHit hit;
            // No layer mask is passed, so Linecast tests the default raycast layers. The hit
            // details are discarded; only whether anything lies between the points matters.
            if (Physics.Linecast(z初始点, z目标点, out hit))
                return true;
            return false;
        }

        #region 反弹

        /// <summary> 
        /// 反弹法线 1
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        public static Vector3 S_Rebound(Vector3 velocity, Vector3 normal)
        {
            // FromToRotation turns the reversed velocity onto the normal, and applying that same
            // turn to the normal mirrors the reversed velocity about it at the incoming speed.
            // Example: velocity (1,-1,0) on a floor with normal (0,1,0) gives (1,1,0).
            return Quaternion.FromToRotation(-velocity, normal) * (normal.normalized * velocity.magnitude);
        }

        /// <summary>
        /// 反弹法线 2
        /// </summary>
        /// <param name="velocity"></param>
        /// <param name="normal"></param>
        /// <returns></returns>
        public static Vector3 S_Rebound2(Vector3 velocity, Vector3 normal)
        {
            var vv = -velocity;
            var vv2 = normal.normalized;
            // 2(d·n)n - d reflects d = -velocity about the unit normal n, matching S_Rebound. For
            // velocity (1,-1,0) and n = (0,1,0): d = (-1,1,0) and d·n = 1, so the result is
            // (0,2,0) - (-1,1,0) = (1,1,0).
            return Vector3.Dot(vv, vv2) * vv2 * 2 - vv;
        }

        #endregion

        #region unity中世界坐标的映射-------当前相机视角到地面坐标

        //转向地面碰撞点
        public static Vector3 S_CameraGroundCollsionPoint(Camera camera, bool isAddCameraXzOffect = true)
        {
            //公式 
            float fov = camera.fieldOfView; //垂直的视角
            // The next lines treat the screen as an image plane YPixelsToZ pixels from the eye,
            // found as half the screen height over tan of half the vertical FOV. Example: height
            // 1080 and FOV 60 give 540 / tan 30° ≈ 935. Screen.height / 2 is integer division.
            float YangleByAngle = fov / 2 * Mathf.PI / 180; //相机一半视角 垂直  弧度
            //垂直像素点 --- 三角函数求出像素点到垂直的距离 
            float YPixelsToZ = Screen.height / 2 / (Mathf.Tan(YangleByAngle)); //与相机构成的直角边 也是高  1280  

            //new Vector3(0, 0,1280);位置vector3_left变为0 Screen.height
            Vector3 ZYedge = new Vector3(0, 0, YPixelsToZ); //替换 左边向量 
            //new Vector3(641 - 1280 / 2,1280);   Input.mousePosition.y位置变为0 Screen.height
            Vector3 YVedge =
                new Vector3(0, Input.mousePosition.y - Screen.height / 2,
                    YPixelsToZ); //   当前鼠标的上下视线向量,,, 鼠标Y - (8:1080)43  c z yPX = 1080      v 解出我当前视线向量 x=0      z =Pixel     y =  Mouse - (s/2)   
            //竖直方向上的差值角度
            Vector3 Xvedge = new Vector3(Input.mousePosition.x - Screen.width / 2, 0, YPixelsToZ); //  zx = H     v.x = Mouse x  -   (1920/2)       v.z = Pixel     v.y = 0
            // Vector3.Angle is unsigned, so the following checks sign each angle by which side of
            // the screen centre the mouse is on.
            float deepAngle_y = Vector3.Angle(ZYedge, YVedge);
            float deepAngle_x = Vector3.Angle(ZYedge, Xvedge);
            if (Input.mousePosition.y - Screen.height / 2 < 0) //计算出来必定是正的  鼠标下就给-
                deepAngle_y = -deepAngle_y;
            // Adding 90 minus the camera pitch turns the vertical angle into one measured from
            // straight down. With the mouse centred, a camera pitched 45° gives 45 and one pitched
            // 90° gives 0.
            deepAngle_y = deepAngle_y + 90 -
                          camera.transform.localEulerAngles.x; //相机的竖直角度 一个向量与XZ平面的夹角角度 算出。
            //竖直方向上的差值角度                              视角方向

            if (Input.mousePosition.x - Screen.width / 2 < 0) //计算出来必定是正的  鼠标下就给-
                deepAngle_x = -deepAngle_x;
            float anglebyangle_y = deepAngle_y * Mathf.PI / 180; //垂直鼠标视线角度
            float anglebyangle_x = deepAngle_x * Mathf.PI / 180; //水平 

            // From 85° on, the ray is close to horizontal, so a point straight up at height
            // Screen.height * 2 is returned instead of a ground point.
            if (deepAngle_y < 85)
            {
                // Camera height over cos gives the slant length to the ground, and height times
                // tan gives the forward ground distance; the horizontal angle then spreads the
                // slant length sideways. Example: height 10, angle 45 and the mouse centred give z
                // = 10 and x = 0.
                float allDistance = camera.transform.position.y / (Mathf.Cos(anglebyangle_y)); //z=haviseZ①xN②
                float x = Mathf.Tan(anglebyangle_x) * allDistance;
                float z = camera.transform.position.y * (Mathf.Tan(anglebyangle_y)); //鼠标由上望下 视角增大，投影距离变大
                Vector3 pos = new Vector3(x, 0, z);
                if (isAddCameraXzOffect)
                {
                    // The offset is built in the camera's yaw frame, so it is rotated by the
                    // camera's Y euler angle. With the flag set, the camera's XZ position is added
                    // (S_FixHigh(0) zeroes its height) to give a world point; otherwise the result
                    // stays relative to the camera.
                    pos = Quaternion.Euler(0, camera.transform.eulerAngles.y, 0) *
                          pos; //矫正Y 向量方向旋转，获得∠COA和LO的标准值 。但方向预期感觉不对
                    pos = pos + camera.transform.position.S_FixHigh(0);
                }
                else
                {
                    pos = Quaternion.Euler(0, camera.transform.eulerAngles.y, 0) * pos; //矫正Y 向量方向旋转
                }

                return pos;
            }

            return Vector3.up * Screen.height * 2;
        }

        #endregion

        #region 撞墙自己的反弹效果

        public static Vector3 S_GetWallReboundOffect(Vector3 rolePosi, Vector3 hitPoint, Vector3 normal,
            float safetyDistance, float roleSpeed)
        {
            // A zero normal means there is no wall, so no offset is applied.
            if (normal == Vector3.zero)
                return Vector3.zero;

            //修正
            hitPoint = hitPoint.S_FixHigh(0);
            Vector3 AB = rolePosi - hitPoint; //角色向量
            // The length of the character-to-hit vector projected on the normal is the character's
            // distance from the wall plane.
            float roleAbsNormal =
                Vector3.Project(AB, normal).magnitude; //角色到切面距离
            if (roleAbsNormal >= safetyDistance)
            {
                return Vector3.zero;
            }

            // normalDistance is how deep inside the safety band the character is.
            float normalDistance = safetyDistance - roleAbsNormal; //角色到安全点距离
            // When that depth exceeds one step of roleSpeed, the whole offset goes straight out
            // along the normal.
            if (normalDistance > roleSpeed)
                return normal * normalDistance; //左右向量8倍速度

            //角色到安全点 的值 在角色位移向量范围内
            Vector3 vv1 = Vector3.Cross(normal, AB).y > 0
                ? new Vector3(-normal.z, 0, normal.x)
                : new Vector3(normal.z, 0, -normal.x); //以垂直平面方向偏左右的向量方向

            //根据 安全点 距离  到  左右向量的长度    反弹速度
            //反弹速度    =  roleSpeed * sin(a) 
            //a = acos(normalDistance/roleSpeed);       | C / H
            float reboundSpeed = Mathf.Sin(Mathf.Acos(normalDistance / roleSpeed)) * roleSpeed;


            // Otherwise, for a unit normal, the step keeps length roleSpeed. It goes
            // normalDistance out from the wall and sqrt(roleSpeed² - normalDistance²) along it, on
            // the side given by the sign of cross(normal, AB).y. Example: roleSpeed 5 and
            // normalDistance 3 give sin(acos(0.6)) * 5 = 4, a 3-4-5 split.
            return normal * normalDistance + vv1 * reboundSpeed;
        }

        #endregion

        #region 直线,线段相交方法

        public static int S_WallRebound(Vector3 a01, Vector3 a02, Vector3 b01, Vector3 b02, float safetyDistance,
            float roleFrameSpeed, out Vector3 targetPoint)
        {
            /*
             *  线段上任意点都可以为a01 
             *  目标点为 a02  
             *  可能相交点为 b01 b02  
             */
            targetPoint = a02;
            // targetPoint stays a02 unless the path a01→a02 crosses segment b01–b02 while a01 is
            // closer than safetyDistance to that wall's line.
            var result = S_GetIntersectionInfo(a01, a02, b01, b02, out Vector3 hitPoint, out Vector3 normal,
                out Vector3 project);
            if (result == 1)
            {
                // normal's length is a01's perpendicular distance to the wall line, so
                // normalDistance is how much closer than safetyDistance a01 is.
                float normalDistance = safetyDistance - normal.magnitude;
                if (normalDistance > 0)
                {
                    // The new target slides roleFrameSpeed along the wall and moves normalDistance
                    // away from it. Example: a01 (0,0,0), a02 (0,0,2), wall (-5,0,1)–(5,0,1) and
                    // safety 1.5 give hit (0,0,1), project zero and normal (0,0,-1), so
                    // targetPoint = (0,0,-0.5).
                    targetPoint = a01 + (project.normalized * roleFrameSpeed + normalDistance * normal.normalized);
                }
            }

            // Passes on S_GetIntersection's code: 1 for a crossing, -1 for none, 0 for degenerate
            // or parallel input.
            return result;
        }


        /// <summary>
        /// 得到相交切面和投影面
        /// </summary>
        public static int S_GetIntersectionInfo(Vector3 a01, Vector3 a02, Vector3 b01, Vector3 b02,
            out Vector3 hitPoint, out Vector3 normal, out Vector3 project)
        {
            normal = Vector3.zero;
            project = Vector3.zero;
            var result = S_GetIntersection(a01, a02, b01, b02, out hitPoint);
            if (result == 1)
            {
                // Setting the hit height to a01's keeps AB in the horizontal plane of the start
                // point.
                hitPoint.y = a01.y;
                Vector3 AB = hitPoint - a01; //A1角色向量
                Vector3 vv1 = b02 - b01; //B01=01线段
                project = Vector3.Project(AB, vv1); //得到投影
                // project is AB's part along the wall, so AB - project is the part across it.
                // Negating that makes normal point from the wall back to a01, with a length equal
                // to a01's distance from the wall line.
                normal = -(AB - project); //前向量-投影向量  得到反弹法线
            }

            return result;
        }

        /// <summary> 
        /// ab cd两线段是否相交 相交返回1（交点hitPoint ） 不相交返回-1  错误返回0    
        /// </summary>
        public static int S_GetIntersection(Vector3 a, Vector3 b, Vector3 c, Vector3 d, out Vector3 hitPoint)
        {
            // hitPoint stays at the origin for every 0 return. Only X and Z enter the tests; Y
            // plays no part.
            hitPoint = new Vector3(0, 0);
            //线段AB为a_b,线段CD为c_d

            if (Mathf.Abs(b.z - a.z) + Mathf.Abs(b.x - a.x) + Mathf.Abs(d.z - c.z) + Mathf.Abs(d.x - c.x) == 0)
            {
                if ((c.x - a.x) + (c.z - a.z) == 0)
                    Debug.Log("ABCD是同一个点！");
                else
                    Debug.Log("AB是一个点，CD是一个点，且AC不同！");
                return 0;
            }

            //现在保证两线段都有端点处于自身之外。线段不会完全重合

            if (Mathf.Abs(b.z - a.z) + Mathf.Abs(b.x - a.x) == 0) //A、B是一个点，CD是一条线段  退化的线段，在对应的线段上
            {
                // The 2D cross product of (A - D) and (C - D) is zero when A lies on the line
                // through C and D. It only picks the log message; the result is 0 either way.
                if (((a.x - d.x) * (c.z - d.z) - (a.z - d.z) * (c.x - d.x)) == 0)
                    Debug.Log("A、B是一个点，且在CD线段上！");
                else
                    Debug.Log("A、B是一个点，且不在CD线段上！");
                return 0;
            }

            if (Mathf.Abs(d.z - c.z) + Mathf.Abs(d.x - c.x) == 0) //  C、D是一个点，AB是一条线段
            {
                if (((d.x - b.x) * (a.z - b.z) - (d.z - b.z) * (a.x - b.x)) == 0)
                    Debug.Log("C、D是一个点，且在AB线段上！");
                else
                    Debug.Log("C、D是一个点，且不在AB线段上！");
                return 0;
            }

            //AB和CD都是线段

            if (((b.z - a.z) * (c.x - d.x) - (b.x - a.x) * (c.z - d.z)) == 0)  //   平行点的变化范围
            {
                // A zero determinant means parallel or collinear lines, which give 0 here with no
                // single crossing point.
                Debug.LogFormat("线段平行，无交点！____{0}___{1}___{2}___{3}", a, b, c, d);
                return 0;
            }

            //线段所在直线的交点坐标（x，z）
            hitPoint.x = ((b.x - a.x) * (c.x - d.x) * (c.z - a.z) - c.x * (b.x - a.x) * (c.z - d.z) +
                          a.x * (b.z - a.z) * (c.x - d.x)) / ((b.z - a.z) * (c.x - d.x) - (b.x - a.x) * (c.z - d.z));
            // Both denominators are the determinant from the parallel test (the Z one negated), so
            // neither is zero here. Traced with A (0,0,0), B (0,0,2), C (-5,0,1) and D (5,0,1): X
            // = 0 / -20 = 0 and Z = 20 / 20 = 1.
            hitPoint.z = ((b.z - a.z) * (c.z - d.z) * (c.x - a.x) - c.z * (b.z - a.z) * (c.x - d.x) +
                          a.z * (b.x - a.x) * (c.z - d.z)) / ((b.x - a.x) * (c.z - d.z) - (b.z - a.z) * (c.x - d.x));

            // For each axis, (h - p)(h - q) ≤ 1e-6 holds when h lies between the two endpoints,
            // within a small tolerance. A crossing that touches an endpoint therefore returns 1.
            if ((hitPoint.x - a.x) * (hitPoint.x - b.x) <= 1e-6f && (hitPoint.x - c.x) * (hitPoint.x - d.x) <= 1e-6f
                                                             && (hitPoint.z - a.z) * (hitPoint.z - b.z) <= 1e-6f &&
                                                             (hitPoint.z - c.z) * (hitPoint.z - d.z) <= 1e-6f)
                return 1; //为1时，交点坐标为(ansX,ansZ)
            return -1;
        }

        #endregion

        //判断来夹角的方式
        #region 方向类

        public static bool S_判断向量是否在夹角内(Vector3 a, Vector3 b, bool _a向量是否顺时针旋转到b向量, Vector3 vv)
        {
            // angle360 is the sweep from a to b in the chosen turning direction, from 0 to 360. vv
            // is inside when its own sweep from a, in that direction, is smaller.
            var angle360 = S_GetAngle(a, b, _a向量是否顺时针旋转到b向量, out Vector3 a垂直);
            float angle_1 = Vector3.Angle(a, vv);
            var angle_2 = Vector3.Angle(a垂直, vv);
            // When vv lies on the far side of a's perpendicular, its sweep is past 180, so the
            // unsigned angle becomes 360 minus it. Example: a (0,0,1), b (-1,0,0), clockwise gives
            // angle360 = 270; vv (1,0,0) sweeps 90 and is inside, while vv (-1,0,1) sweeps 315 and
            // is outside.
            if (angle_2 > 90)
                angle_1 = 360 - angle_1;
            return angle360 > angle_1;
        }

        public static float S_GetAngle(Vector3 a, Vector3 b, bool _a向量是否顺时针旋转到b向量, out Vector3 a垂直)
        {
            var angle = Vector3.Angle(a, b);
            if (_a向量是否顺时针旋转到b向量)
            {
                // (a.z, a.y, -a.x) turns a by 90° about Y, so (0,0,1) becomes (1,0,0); the other
                // branch turns it the opposite way.
                a垂直 = new Vector3(a.z, a.y, -a.x);
            }
            else
            {
                a垂直 = new Vector3(-a.z, a.y, a.x);
            }

            // When b lies on the far side of that perpendicular, the turn from a to b passes 180.
            if (Vector3.Angle(a垂直, b) > 90)
            {
                //当大于90的时候，360-L(AOB)

                angle = 360 - angle;
            }

            return angle;
        }

        #endregion

        #endregion
    }


    /// <summary>
    /// vector    int,short,byte  自定义类型的之间转换
    /// </summary>

    public static class C_Vector3_Extend //扩展自定类型支持json
    {
        public static Vector2 S_ToVector2D(this Vector3 vv)
        {
            // Drops Y, so X and Z become the 2D X and Y.
            return new Vector2(vv.x, vv.z);
        }

        public static Vector3 S_ToVector3D(this Vector2 vv)
        {
            // Inverse of S_ToVector2D: the 2D Y goes back to Z and the height is 0.
            return new Vector3(vv.x, 0, vv.y);
        }

        public static Vector3 S_ToVector3D(this Vector3 vv, float z = 0)
        {
            return new Vector3(vv.x, 0, vv.y);
        }

        //----------------------------------...float
        public static Vector3 S_ToVector3(this float[] array)
        {
            // Null or fewer than three entries give zero, and entries past the third are ignored.
            if (array == null || array.Length < 3)
                return Vector3.zero;
            return new Vector3(array[0], array[1], array[2]);
        }

        public static float[] S_ToArray(this Vector3 fff)
        {
            for (var ii = 0; ii < 3; ii++) //.12
            {
                // Each component is rounded to two decimals through decimal, which rounds halves
                // to even: 1.236 becomes 1.24 and 0.125 becomes 0.12.
                var vv1 = System.Math.Round(new decimal(fff[ii]), 2);
                fff[ii] = decimal.ToSingle(vv1);
            }

            return new[] { fff[0], fff[1], fff[2] };
        }

        //------------------------------------------------int
        public static Vector3Int S_ToVector3(this int[] array)
        {
            if (array == null || array.Length < 3)
                return Vector3Int.zero;
            return new Vector3Int(array[0], array[1], array[2]);
        }

        public static int[] S_ToArray(this Vector3Int fff)
        {
            return new[] { fff[0], fff[1], fff[2] };
        }

        //----------------------------------short
        public static Vector3 S_ToVector3(this short[] array, short ratio)
        {
            if (array == null || array.Length < 3)
                return Vector3.zero;
            // Inverse of the short S_ToArray: dividing by the same ratio restores the scale.
            return new Vector3(array[0], array[1], array[2]) / ratio;
        }

        public static short[] S_ToArray(this Vector3 originPosi, short ratio)
        {
            originPosi *= ratio;
            // Scaled components are cast to short, which drops the fraction toward zero. With
            // ratio 100, 1.234 becomes 123 and reads back as 1.23. Scaled values must stay within
            // the short range.
            return new[] { (short)originPosi.x, (short)originPosi.y, (short)originPosi.z };
        }

        //-----------------------------------byte
        public static Vector3 S_ToVector3(this byte[] array, byte ratio)
        {
            if (array == null || array.Length < 3)
                return Vector3.zero;
            return new Vector3(array[0], array[1], array[2]) / ratio;
        }

        public static byte[] S_ToArray(this Vector3 originPosi, byte ratio)
        {
            originPosi *= ratio;
            // Same scheme with byte: scaled components must lie in 0–255, so only values from 0 to
            // 255 / ratio round-trip. Ratio 10 keeps one decimal.
            return new[] { (byte)originPosi.x, (byte)originPosi.y, (byte)originPosi.z };
        }

        //------------------------------ toList
        public static void S_SetVector3(this System.Collections.Generic.List<float> list, Vector3 array)
        {
            // Clearing first means the list ends with exactly the three components.
            list.Clear();
            list.Add(array.x);
            list.Add(array.y);
            list.Add(array.z);
        }
    }


    public static class C_Vector3_Fix
    {
        public static Vector3 S_FixHigh(this Vector3 vv, float ff)
        {
            // Replaces the height with ff, while S_AddHigh below adds ff to it instead.
            return new Vector3(vv.x, ff, vv.z);
        }

        public static Vector3 S_AddHigh(this Vector3 vv, float ff)
        {
            return new Vector3(vv.x, vv.y + ff, vv.z);
        }

        public static Vector3Int S_FixHigh(this Vector3Int vv, int ii)
        {
            return new Vector3Int(vv.x, ii, vv.z);
        }

        public static Vector3 S_FixZ(this Vector3 vv, float ff)
        {
            return new Vector3(vv.x, vv.y, ff);
        }


        public static Vector3 S_AroundPoint(this Vector3 vv, float radius)
        {
            // Returns a random point on a horizontal circle of the given radius around vv.
            return C_Vector3.S_圆形_平面旋转(vv, radius, radius, Random.Range(0f, 360f));
        }

        #region 防止计算距离时 为0

        [System.Obsolete("use  S_SmallDistanceFix()")]
        public static float S_小距离修正(this float distance, Transform fixObj)
        {
            // Distances under 0.001 are raised to 0.001, and the object is nudged 0.001 in a
            // random horizontal direction, so the two points no longer coincide for later
            // direction or division steps.
            if (distance < 0.001f)
            {
                distance = 0.001f;
                fixObj.transform.position = fixObj.transform.position.S_AroundPoint(0.001f);
            }

            return distance;
        }

        [System.Obsolete("use  S_SmallDistanceFix()")]
        public static float S_小距离修正(this float distance, ref Vector3 fixObj)
        {
            if (distance < 0.001f)
            {
                distance = 0.001f;
                fixObj = fixObj.S_AroundPoint(0.001f);
            }

            return distance;
        }

        public static float S_SmallDistanceFix(this float distance, ref Transform fixObj)
        {
            if (distance < 0.001f)
            {
                distance = 0.001f;
                // Same clamp and nudge as the overloads above, moving the Transform's position in
                // place.
                fixObj.transform.position = fixObj.transform.position.S_AroundPoint(0.001f);
            }

            return distance;
        }

        public static float S_SmallDistanceFix(this float distance, ref Vector3 fixObj)
        {
            if (distance < 0.001f)
            {
                distance = 0.001f;
                // The caller's vector is replaced through ref with the nudged point.
                fixObj = fixObj.S_AroundPoint(0.001f);
            }

            return distance;
        }

        #endregion
    }


    public static class C_Vector3_Test
    {
        public static void S_ModelArray(Color color, params Vector3[] ponitArray)
        {
            // Forwards to the named overload with a fixed name prefix.
            S_ModelArray(color, "dddd", ponitArray);
        }


        public static void S_ModelArray(Color color, string name, params Vector3[] ponitArray)
        {
            for (var index = 0; index < ponitArray.Length; index++)
            {
                var xxz = GameObject.CreatePrimitive(PrimitiveType.Cube);
                // Disabling the collider keeps the marker out of physics queries such as the
                // Linecasts above.
                xxz.GetComponent<Collider>().enabled = false;
                xxz.transform.localScale = new Vector3(0.5f, 2, 0.6f);
                xxz.transform.position = ponitArray[index];
                xxz.GetComponent<MeshRenderer>().material.color = color;
                // Names follow prefix_index, so the markers from one call are numbered in point
                // order.
                xxz.name = name + "_" + index;
            }
        }
    }
}
