/*
 * Moves one role along a computed path by straight-line interpolation from corner to corner at a
 * set speed. S_GetNewObj pairs each adapter with an agent from the static prototype and routes the
 * agent's result into S_StartRun. S_SetRoleRoot must be called before seeking. S_Update advances
 * the current segment by elapsed time and turns the role toward the segment's end. When a segment
 * finishes, it moves to the next one through S_LoopJudge. C_Parameter holds the speed, stop
 * distance and movement permission, and raises the reached, segment and per-frame events.
 */
using System;
using UnityEngine;

namespace Module.SeekPath {

     [Serializable]
    public class Path_RoleSeekPathAdapter {

        /// <summary>
        /// Private, so adapters are created only through S_GetNewObj, which also links the agent.
        /// </summary>
        private Path_RoleSeekPathAdapter() { parameter = new C_Parameter(this); }

        public static I_RoleSeekPathAgent seekPathAgent;
        public  I_RoleSeekPathAgent o_agent;

        public static Path_RoleSeekPathAdapter S_GetNewObj() 
        {
            Path_RoleSeekPathAdapter path = new Path_RoleSeekPathAdapter();
            // seekPathAgent must already be installed, for example by Path_NavMeshAgent.S_UseInit.
            I_RoleSeekPathAgent agent = seekPathAgent.S_GetNewObj();
            agent.S_GetPathCallback(path.S_GetPathCallback);
            path.o_agent = agent;
            return path;
        }

        Transform roleRoot; 
        public void S_SetRoleRoot(Transform roleRoot) 
        {
            this.roleRoot = roleRoot;
            this.o_agent.S_SetRoleRoot(roleRoot);
        }

        public void S_Romove() 
        {
            this.o_agent.S_Romove();
        }

        public Vector3 S_GetWallReboundOffect(Vector3 startPoint, Vector3 targetPoint, float safetyDistance, float roleSpeed) {
            return this.o_agent.S_GetWallReboundOffect(startPoint, targetPoint, safetyDistance, roleSpeed);
        }

        [SerializeField]
        public C_Parameter parameter;

        bool isCanRun;
        
        bool _pathPending;
        public void S_StartSeekPath(Vector3 targetPoint,bool isCanRun= true)
        {
            // A request is ignored while movement is disabled or while another request is pending.
            // _pathPending clears only when a path arrives or S_StartRun runs.
            if (!parameter.isCanMove || this._pathPending) {
                return;
            }
           
            // With isCanRun false, the arriving path only clears the pending flag and is then
            // dropped.
            this.isCanRun = isCanRun;
            _pathPending = true;
            o_agent.S_StartSeekPath(roleRoot.position, targetPoint);
        } 
        void S_GetPathCallback(Vector3[] pathsList) 
        {
            _pathPending = false;
            if (isCanRun) {
                this.S_StartRun(pathsList);
            }
           
        }
        public bool pathPending 
        {
            get 
            { 
                return _pathPending; 
            }
        }


        
        public float remainingDistance {
            get 
            { 

                // This is the straight-line distance to the final corner, not the distance along
                // the path. It returns 0 when there is no path. vectorPath keeps the last path
                // after a run ends.
                if (this.vectorPath != null && this.vectorPath.Length>1) {
                    return Vector3.Distance( roleRoot.position, this.vectorPath[this.vectorPath.Length - 1]);
                }
                return 0;
            }
        }


        bool o_isRuning;
        public bool IsRuning 
        {
            get 
            { 

                return o_isRuning;
            }
        }

        public Vector3 TargetPoint 
        {
            get 
            { 
                if (this.vectorPath!=null && this.vectorPath.Length > 1) 
                {
                    return this.vectorPath[this.vectorPath.Length - 1];
                }
                return roleRoot.position;
            }
        }

        Vector3 [] vectorPath;
        public void S_StartRun( Vector3 [] vectorPath) 
        {
            this._pathPending = false;
            // With fewer than two corners there is nothing to walk, so the target counts as
            // reached at once.
            if (vectorPath == null || vectorPath.Length < 2) 
            {
                this.parameter.S_ReachedTarget();
                return;
            }
            this.vectorPath = vectorPath;

            // Segment index 0 runs from corners[0] to corners[1].
            this.stageIndex = 0;
            S_LoopJudge();

            this.o_isRuning = true;
            this.parameter.S_PathCalculationComplate(this.vectorPath, this.stageIndex);
        }

        public void S_StopRun() 
        {
            this.o_isRuning = false;
        }


        int stageIndex;
        float stageStartTime;
        float stageTotalTime;
        Quaternion targetRotation;


        public void S_Update() 
        {     
            if (!this.o_isRuning) {
                return;
            }
            // While movement is blocked, the segment start moves forward by the frame time, so
            // interpolation resumes where it paused instead of jumping ahead.
            if (!parameter.isCanMove) {
                this.stageStartTime += Time.deltaTime;
                return;
            }

            this.S_UpdateEvent();  
        }

       void S_UpdateEvent() {

            float currentStageTime = Time.time - this.stageStartTime;

            // On the last segment within stopDistance of the final corner, the elapsed time is
            // forced past the total so the run ends this frame.
            if (this.stageIndex == this.vectorPath.Length-2 &&  Vector3.Distance(this.roleRoot.position, this.vectorPath[this.stageIndex + 1]) < this.parameter.stopDistance) {
                currentStageTime = float.MaxValue;
            }
            

            if (currentStageTime < this.stageTotalTime) {
                // The fraction is elapsed time over segment time. For example, an 8-unit segment
                // at moveSpeed 4 takes 2 s, so 0.5 s in puts the role at 25%.
                roleRoot.position = Vector3.Lerp(this.vectorPath[this.stageIndex], this.vectorPath[this.stageIndex + 1], currentStageTime / this.stageTotalTime);

                if (targetRotation != roleRoot.rotation) {

                    // Rotation eases toward the target while more than 5 degrees away, then snaps
                    // to it.
                    if (Quaternion.Angle(targetRotation, roleRoot.rotation)>5) {
                        roleRoot.rotation = Quaternion.Lerp(roleRoot.rotation, targetRotation, Time.deltaTime * parameter.rotationSpeed);
                    } else {
                        roleRoot.rotation = targetRotation;
                    }
                }

                o_isRuning = true;

                // A subscriber exception is logged so that movement continues.
                try {
                   this.parameter.S_RuningUpdateEvent();
                }
                catch (Exception ex) {
                    Debug.LogErrorFormat("路线。错误_{0}__{1}",ex.Message,ex.StackTrace);
                }
            }
            else 
            {
                this.stageIndex++;
                this.S_LoopJudge();
                // Also fires after the final segment, with an index equal to the last corner's
                // index.
                this.parameter.S_PathCalculationComplate(this.vectorPath, this.stageIndex);
            }  
        }

        void S_LoopJudge() 
        {
            if (this.stageIndex + 1 < vectorPath.Length )
             {
                this.stageStartTime = Time.time;
                // Segment time is the segment length divided by the current moveSpeed.
                this.stageTotalTime = (vectorPath[stageIndex + 1] - vectorPath[stageIndex]).magnitude / parameter.moveSpeed;

                // LookAt is used only to compute the facing toward the next corner. The old
                // rotation is then restored, so the turn happens gradually in S_UpdateEvent.
                var rotation = this.roleRoot.rotation;
                roleRoot.LookAt(this.vectorPath[this.stageIndex + 1]);
                targetRotation = this.roleRoot.rotation;
                this.roleRoot.rotation = rotation;
            }
            else {
                this.o_isRuning = false;
                this.parameter.S_ReachedTarget();
            }
        }


        internal void S_SetSpeedRatio(float speedRatio) 
        {
            // Keeps the same fraction of the segment under a new speed. For example, going from
            // speed 4 to 8 gives a ratio of 0.5. At 1 s into a 2 s segment, the start becomes now
            // - 0.5 s and the total becomes 1 s, which is still 50%.
            var currentStageTime = Time.time - this.stageStartTime;
            this.stageStartTime = Time.time - currentStageTime * speedRatio;
            this.stageTotalTime *= speedRatio;
        }



        [Serializable]
        public class C_Parameter 
        {
            /// <summary>
            /// The adapter that owns these settings; the moveSpeed setter rescales its segment
            /// timing.
            /// </summary>
            Path_RoleSeekPathAdapter employer;

            internal C_Parameter(Path_RoleSeekPathAdapter employer) 
            {
                this.employer = employer;
            }

            public float rotationSpeed = 10;
            public  bool isCanMove = true;
            public float stopDistance = 0.2f;
            float _moveSpeed = 4;

            /// <summary>
            /// 移动速率.........
            /// </summary>
            public float moveSpeed 
            {
                get 
                { 
                    return _moveSpeed;
                }
                set 
                {
                    // Called before the field is updated, so the ratio is old speed over new
                    // speed.
                    this.employer.S_SetSpeedRatio(_moveSpeed / value);
                    _moveSpeed = value;
                }
            }


            //-------------------------------------------------------事件...........

            public event Action d_ReachedTarget;
            /// <summary>
            /// Each raiser checks for subscribers before invoking, so unsubscribed events are
            /// skipped.
            /// </summary>
            internal void S_ReachedTarget() 
            {
                if (this.d_ReachedTarget != null) {
                    this.d_ReachedTarget();
                }
            }

            public event Action<Vector3[], int> d_PathCalculationComplate;
            internal void S_PathCalculationComplate(Vector3[] paths, int currentRunIndex) 
            {
                if (this.d_PathCalculationComplate != null) {
                    this.d_PathCalculationComplate(paths, currentRunIndex);
                }
            }

            public event Action d_RuningUpdateEvent;
            internal void S_RuningUpdateEvent() 
            {
                if (this.d_RuningUpdateEvent != null) {
                    this.d_RuningUpdateEvent();
                }
            }
        }
    }

}
