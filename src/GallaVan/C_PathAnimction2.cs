/*
 * Moves a Transform along a list of points, aiming each frame at a point blended between the
 * previous segment's direction and the current one, and snapping onto each point on arrival.
 * Coroutines run on the shared Tools_Mono host, and S_Init must set the root before any S_Play.
 * S_ModifySpeed lowers the speed for short segments and writes the result back into the speeds
 * array. The same path-id cancel scheme as C_PathAnimction stops old chains. When the last point
 * is reached, d_EndEvent receives this instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace GallaVan
{
    [System.Obsolete("曲线运动不可用")]
    public class C_PathAnimction2
    {
        private Transform root;
        /// <summary>
        /// Vector of the previous segment; at the start of a segment it fully sets the aim
        /// direction.
        /// </summary>
        private Vector3 frontStateVect;
        private Vector3 currentStateStartPosi;
        /// <summary>
        /// Vector from the current segment's start point to its target; its length is stored in
        /// currentStateDistance.
        /// </summary>
        private Vector3 currentStateVect;
        private float currentStateDistance;

        //完成事件
        public System.Action<C_PathAnimction2> d_EndEvent { get; set; }


        /// <summary>
        /// 初始化-节点
        /// </summary>
        /// <param name="root"></param>
        public void S_Init(Transform root)
        {
            this.root = root;
        }

        /// <summary>
        ///  移动--
        /// </summary>
        /// <param name="targets">目标物体</param>
        /// <param name="speed">速度</param>
        public void S_Play(Transform[] targets, float speed)
        {
            // Reads target positions once, so if those Transforms move later the path does not
            // change.
            Vector3[] targetPoints = new Vector3[targets.Length];
            for (int i = 0; i < targets.Length; i++)
            {
                targetPoints[i] = targets[i].position;
            }
            S_Play(targets, targetPoints, speed, 0.5f);
        }

        /// <summary>
        /// 移动--
        /// </summary>
        /// <param name="targets">目标物体</param>
        /// <param name="targetPoints">目标点</param>
        /// <param name="speed">速度</param>
        /// <param name="lerp">插值大小 越小过渡越平缓</param>
        public void S_Play(Transform[] targets, Vector3[] targetPoints, float speed, float lerp = 0.5f)
        {
            // Copies one speed and lerp into every slot to match the point count.
            float[] speeds = new float[targetPoints.Length];
            float[] lerps = new float[targetPoints.Length];
            for (int i = 0; i < targetPoints.Length; i++)
            {
                speeds[i] = speed;
                lerps[i] = lerp;
            }
            S_Play(targets, targetPoints, speeds, lerps);
        }
        /// <summary>
        /// 移动--
        /// </summary>
        /// <param name="targets">目标物体</param>
        /// <param name="targetPoints">目标点</param>
        /// <param name="speeds">速度</param>
        /// <param name="lerps">插值大小 越小过渡越平缓</param>
        public void S_Play(Transform[] targets, Vector3[] targetPoints, float[] speeds, float[] lerps)
        {
            if (targetPoints == null || speeds == null || lerps == null)
            {
                Debug.LogError("Error-数组不能为null-----");
                return;
            }
            if (targetPoints.Length != speeds.Length || speeds.Length != lerps.Length)
            {
                Debug.LogError("Error-长度不相等-----");
                return;
            }
            if (targetPoints.Length == 0)
            {
                Debug.LogError("Error-数组不能为空-----");
                return;
            }
            // For the first segment front and current are the same vector, so the blended aim
            // point is the target itself.
            currentStateStartPosi = root.position;
            currentStateVect = targetPoints[0] - root.position;
            frontStateVect = currentStateVect;
            currentStateDistance = currentStateVect.magnitude;
            // The first segment uses a fixed 0.04 s frame time. The changed speed overwrites the
            // caller's speeds array.
            speeds[0] = S_ModifySpeed(targetPoints[0], speeds[0], 0.04f);
            o_PathId++;
            if (o_PathId > 1000000)
            {
                o_PathId = 0;
            }
            // Tools_Mono.mono creates its host object the first time it is read.
            Tools_Mono.mono.StartCoroutine(I_PathAnimction(o_PathId, 0, targets, targetPoints, 0, speeds, lerps));
        }
        /// <summary>
        /// Cancel token shared by S_Play, S_Stop and every running step.
        /// </summary>
        private int o_PathId = 0;
        //--
        IEnumerator I_PathAnimction(int pathId, int frameNumber, Transform[] targets, Vector3[] targetPoints, int index, float[] speeds, float[] lerps)
        {
            if (pathId != o_PathId)
            {
                yield break;
            }
            yield return new WaitForSeconds(0.0f);
            if (pathId != o_PathId)
            {
                yield break;
            }
            float dis = Vector3.Distance(root.position, targetPoints[index]);
            float deltaTime = Mathf.Clamp(Time.deltaTime, 0.02f, 0.04f);
            // Arrival threshold with no scale factor: speed 5 and dt 0.04 give 0.3 units.
            if (dis > deltaTime * speeds[index] * 1.5f)
            {
                frameNumber++;
                dis = Vector3.Distance(root.position, currentStateStartPosi);
                float percent = dis / currentStateDistance;
                //插值向量
                Vector3 v = currentStateStartPosi + currentStateVect * percent + frontStateVect * (1 - percent);
                //获取旋转偏移度
                Quaternion oldRot = root.rotation;
                root.LookAt(v);
                //旋转偏移处理
                float angleV = Quaternion.Angle(oldRot, root.rotation);
                //修正速度，避免角度变化太大时,
                float reangle = (10 / (10 + angleV * angleV));
                Debug.LogFormat("--------{0}----{1}------{2}---------", root.eulerAngles, reangle, angleV);
                //未避免 角度变化太大，使减速度过大，
                //应该走路的位移向量在当前方向上的投影长。比如：正常速度 5秒行走10m;现在速度修正为 0秒5米，这个时候运动轨迹转向就会产生突兀感
                root.Translate(Vector3.forward * speeds[index] * deltaTime * reangle);
                Tools_Mono.mono.StartCoroutine(I_PathAnimction(pathId, frameNumber, targets, targetPoints, index, speeds, lerps));
            }
            else
            {
                Debug.LogErrorFormat("--------{0}-----{1}-----{2}---{3}", speeds[index], root.position, index, deltaTime);
                currentStateStartPosi = targetPoints[index];
                //补
                root.position = targetPoints[index];
                index++;
                if (targetPoints.Length > index)
                {
                    // Later segments use this frame's clamped dt, not the fixed 0.04 used for the
                    // first.
                    speeds[index] = S_ModifySpeed(targetPoints[index], speeds[index], deltaTime);
                    frontStateVect = currentStateVect;
                    currentStateVect = targetPoints[index] - currentStateStartPosi;
                    currentStateDistance = currentStateVect.magnitude;
                    frameNumber = 0;
                    Tools_Mono.mono.StartCoroutine(I_PathAnimction(pathId, frameNumber, targets, targetPoints, index, speeds, lerps));
                }
                else
                {
                    Debug.Log("到达目标点--distance==" + dis + "___" + deltaTime);
                    if (d_EndEvent != null)
                    {
                        d_EndEvent(this);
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
            float dis = Vector3.Distance(root.position, targetPoint);
            // With speed 10 and dt 0.04 the reference distance is 4; a target 2 away gives d 0.5
            // and speed 5, and a target farther than 4 keeps speed 10.
            float d = dis / (deltaTime * speed * 10);
            Debug.LogErrorFormat("----------------------------------{0}-----{1}-----{2}",dis,deltaTime*speed, d);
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
        /// 停止移动
        /// </summary>
        public void S_Stop()
        {
            // Any running chain quits at its next check; d_EndEvent does not fire.
            o_PathId++;
        }

    }
}
