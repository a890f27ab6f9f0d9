/*
 * Moves a Transform through a list of world points, one segment at a time, by chaining coroutines
 * on a host MonoBehaviour. Each coroutine moves the object for one frame and then starts the next
 * step. S_Play checks the arrays, turns toward the first point, computes a speed scale for the
 * segment and starts the chain. Each step turns the object a little toward the current point and
 * slows it while it turns. On arrival the chain moves on to the next index, and after the last
 * point it fires d_AnimEndEvent. A shared path id works as a cancel token: S_Play and S_Stop both
 * change it, and a running chain quits at its next check.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GallaVan
{
    /// <summary>
    /// Not a component itself: every coroutine runs on the MonoBehaviour given to the constructor,
    /// so motion stops if that host is disabled or destroyed.
    /// </summary>
    public class C_PathAnimction
    {
        private Transform root;
        private MonoBehaviour mono;
        /// <summary>
        /// Optional; when set, how far it has moved since S_Play is added to every target point.
        /// </summary>
        private Transform offsetObj;
        /// <summary>
        /// Position of offsetObj when S_Play was called; the base for measuring how far it has
        /// moved.
        /// </summary>
        private Vector3 offsetObjOriginPosi;

        /// <summary>
        /// 动画节点
        /// </summary>
        public Transform Root => root;
        /// <summary>
        /// 动画结束
        /// </summary>
        public System.Action d_AnimEndEvent { get; set; }
        /// <summary>
        /// 当前状态距离
        /// </summary>
        private float currentStateDistance;
        /// <summary>
        /// 当前状态开始位置
        /// </summary>
        private Vector3 currentStateStartPosi;
        /// <summary>
        /// 当前执行路径id
        /// </summary>
        private int o_PathId = 0;


        /// <summary>
        /// Passing null for offsetObj turns off the target-shift correction.
        /// </summary>
        public C_PathAnimction(Transform root, MonoBehaviour mono, Transform offsetObj)
        {
            this.root = root;
            this.mono = mono;
            this.offsetObj = offsetObj;
        }


        /// <summary>
        ///  移动--
        /// </summary>
        /// <param name="targetPointArr">目标点</param>
        /// <param name="speed">速度</param>
        /// <param name="lerp">插值大小 越小过渡越平缓</param>
        public void S_Play(Vector3[] targetPointArr, float speed, float lerp = 0.2f)
        {
            // Copies the single speed and lerp into every slot; an empty point array still reaches
            // the overload below, which rejects it.
            float[] speedArr = new float[targetPointArr.Length];
            float[] lerpArr = new float[targetPointArr.Length];
            for (int i = 0; i < targetPointArr.Length; i++)
            {
                speedArr[i] = speed;
                lerpArr[i] = lerp;
            }
            S_Play(targetPointArr, speedArr, lerpArr);
        }
        /// <summary>
        ///  移动--
        /// </summary>
        /// <param name="targetPointArr">目标点</param>
        /// <param name="speedArr">速度</param>
        /// <param name="lerpArr">插值大小 越小过渡越平缓</param>
        public void S_Play(Vector3[] targetPointArr, float[] speedArr, float[] lerpArr)
        {
            //偏移对象的位置
            if (offsetObj != null)
                offsetObjOriginPosi = offsetObj.position;
            // The offset origin is recorded before these checks, so a rejected call still resets
            // it.
            if (targetPointArr == null || speedArr == null || lerpArr == null)
            {
                Debug.LogError("Error-数组不能为null-----");
                return;
            }
            if (targetPointArr.Length != speedArr.Length || speedArr.Length != lerpArr.Length)
            {
                Debug.LogError("Error-长度不相等-----");
                return;
            }
            if (targetPointArr.Length == 0)
            {
                Debug.LogError("Error-数组不能为空-----");
                return;
            }
            // Faces the first point at once, so the first step's rotation blend starts already
            // lined up with the first segment.
            root.LookAt(targetPointArr[0]);
            currentStateStartPosi = root.position;
            currentStateDistance = Vector3.Distance(root.position, targetPointArr[0]);
            //速度差值--减速度
            float newSpeed = S_ModifySpeedScale(currentStateDistance, speedArr[0]);
            // A new id makes any chain from an earlier S_Play stop at its next check, so the new
            // path replaces the old one. Past 1000000 the id goes back to 0.
            o_PathId++;
            if (o_PathId > 1000000)
            {
                o_PathId = 0;
            }
            mono.StartCoroutine(I_PathAnimction(o_PathId, 0, targetPointArr, 0, speedArr, lerpArr, newSpeed));
        }

        //路径动画
        IEnumerator I_PathAnimction(int pathId, int frameNumber, Vector3[] targetPointArr, int index, float[] speeds, float[] lerps, float speedScale)
        {
            // Checked both before and after the wait, so S_Stop or a new S_Play called during the
            // wait still ends this chain.
            if (pathId != o_PathId)
            {
                yield break;
            }
            // A zero-second wait still pauses until a later frame, so each coroutine in the chain
            // moves the object once.
            yield return new WaitForSeconds(0.0f);
            if (pathId != o_PathId)
            {
                yield break;
            }
            Vector3 point = targetPointArr[index];
            //预防点击碰撞体导致偏移(只在目标物体是自身时候有效)
            if (offsetObj != null)
                point = point + (offsetObj.position - offsetObjOriginPosi);
            float dis = Vector3.Distance(root.position, point);
            Quaternion oldRot = root.rotation;
            // Frame times are clamped to [0.02, 0.04]; at frame times below 0.02 s, each step
            // still moves as if 0.02 s had passed.
            float deltaTime = Mathf.Clamp(Time.deltaTime, 0.02f, 0.04f);
            // Counts as arrived when the remaining distance is within 1.5 frame steps; with speed
            // 5, dt 0.02 and scale 1 that is 0.15 units. The object is not snapped onto the point.
            if (dis > deltaTime * speeds[index] * 1.5f * speedScale)
            {
                frameNumber++;
                root.LookAt(point);
                //旋转偏移处理
                //减速的范围[0.1f,1.0f],如果不加0.1f ,需要等1米距离
                float currentMoveDistance = Vector3.Distance(currentStateStartPosi, root.position);
                // Share of the segment already covered, plus 0.1, used as the blend factor;
                // Quaternion.Lerp clamps it at 1. At the segment start the object turns 10% of the
                // way each frame, and it faces the point fully once 90% is covered.
                float percent = currentMoveDistance / currentStateDistance + 0.1f;
                root.rotation = Quaternion.Lerp(oldRot, root.rotation, percent);
                //减速-处理
                float angleV = Quaternion.Angle(oldRot, root.rotation);
                // Slows in proportion to this frame's turn, and less on long segments: D=2 with a
                // 7 degree turn gives 7/14 = 0.5, while D=10 gives 103/110 ≈ 0.94.
                speedScale =(currentStateDistance* currentStateDistance +3)/ (currentStateDistance * currentStateDistance + angleV + 3);
                speedScale = Mathf.Clamp(speedScale, 0.01f, 1.0f);
                //位移
                root.Translate(Vector3.forward * speeds[index] * deltaTime * speedScale);
                // The scale passed on is used only in the next frame's arrival check, because this
                // branch overwrites it before moving.
                mono.StartCoroutine(I_PathAnimction(pathId, frameNumber, targetPointArr, index, speeds, lerps, speedScale));
            }
            else
            {
                //到达位置
                currentStateStartPosi = point;
                // Writes the offset-shifted point back into the caller's array, so the next
                // segment is measured from where this one really ended.
                targetPointArr[index] = point;//补正
                index++;
                if (targetPointArr.Length > index)
                {
                    //当前状态距离
                    currentStateDistance = Vector3.Distance(targetPointArr[index - 1], targetPointArr[index]);
                    speedScale = S_ModifySpeedScale(currentStateDistance, speeds[index]);
                    frameNumber = 0;
                    mono.StartCoroutine(I_PathAnimction(pathId, frameNumber, targetPointArr, index, speeds, lerps, speedScale));
                }
                else
                {
                    // Fires only when the last point is reached, never after S_Stop or after being
                    // replaced by a new S_Play.
                    if (d_AnimEndEvent != null)
                    {
                        d_AnimEndEvent();
                    }
                }
            }

        }
         

        /// <summary>
        /// 速度修正，防止粘连
        /// 如果距离目标小于1/5秒，则修正为距离的1/5秒
        /// </summary>
        /// <param name="targetPoint"></param>
        /// <param name="speed"></param>
        /// <param name="deltaTime"></param>
        /// <returns></returns>
        private float S_ModifySpeed(Vector3 targetPoint, float speed, float deltaTime)
        {
            // Scales speed down when the target is closer than five steps: dis 1, dt 0.02 and
            // speed 20 give d = 0.5, which returns 10.
            float dis = Vector3.Distance(root.position, targetPoint);
            float d = dis / (deltaTime * speed * 5);
            Debug.LogErrorFormat("----------------------------------{0}-----{1}-----{2}",dis, deltaTime * speed,d);
            if (d < 1)
            {
                return speed * d;
            }
            else
            {
                return speed;
            }
        }
        /// <summary>
        /// 减速-- 按照准备念头来计算。--那么速度不应该大于 0.03*速度*5
        /// 减速  [0.1f,1.0f]
        /// 速度超出范围时
        /// 返回修正后减速度
        /// </summary>
        /// <param name="currentStateDistance"></param>
        /// <param name="currentSpeed"></param>
        /// <returns></returns>
        private float S_ModifySpeedScale(float currentStateDistance, float currentSpeed)
        {
            // s is the distance covered in five 0.03 s frames; with speed 10, s is 1.5, so a
            // segment of 0.6 gives 0.4, and any segment of 1.5 or more keeps 1.
            float s = 0.03f * currentSpeed * 5;
            float v = 1.0f;
            if (currentStateDistance < s)
            {
                v = currentStateDistance / s;
            }
            return v;
        }


        /// <summary>
        /// 停止移动
        /// </summary>
        public void S_Stop()
        {
            // The running chain quits at its next check; the object stays where it is and
            // d_AnimEndEvent does not fire.
            o_PathId++;
        }
    }
}
