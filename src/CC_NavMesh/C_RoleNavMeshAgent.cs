/*
 * Computes navigation-mesh paths for one role through a hidden NavMeshAgent that lives on its own
 * GameObject. S_GetNewObj needs a surface already built by Path_NavMeshAgent, and S_SetRoleRoot
 * must run before any seek because it adds the agent. S_StartSeekPath warps the agent to the
 * start, computes a path and hands its corners to the delegate stored by S_GetPathCallback. When
 * no path is found, it searches for a reachable mesh edge near the target and recurses.
 * S_GetWallReboundOffect raycasts along the move to find a wall and passes the hit to the offset
 * helper.
 */
using System;
using UnityEngine;
using UnityEngine.AI;

namespace CC_NavMesh {
    class C_RoleNavMeshAgent : Module.SeekPath.I_RoleSeekPathAgent {


        NavMeshAgent navMeshAgent;
        GameObject gg;
        public Module.SeekPath.I_RoleSeekPathAgent S_GetNewObj()
        {
            C_RoleNavMeshAgent agent = new C_RoleNavMeshAgent();

            agent.gg = new GameObject();
            // navMeshSurface stays null until Path_NavMeshAgent.S_SetBounde has run, so this
            // parenting fails if it is called earlier.
            agent.gg.transform.SetParent(Path_NavMeshAgent.current.navMeshSurface.transform );

            return agent;
        }

        Transform roleRoot;

        public void S_SetRoleRoot(Transform roleRoot) 
        {
            this.roleRoot = roleRoot;
            gg.transform.position = roleRoot.position;
            navMeshAgent = gg.gameObject.AddComponent<NavMeshAgent>();
            navMeshAgent.radius = 0.05f;
            gg.name = "navMesh.." + roleRoot.name;
        }

        public void S_Romove() 
        {
            this.path = null;
            if (gg != null) GameObject.Destroy(gg);
        }

        Action<Vector3[]> d_GetPathsCallback;
        public void S_GetPathCallback(Action<Vector3[]> d_GetPathsEvent) 
        {
            this.d_GetPathsCallback = d_GetPathsEvent;
        }

        public void S_StartSeekPath(Vector3 startPoint, Vector3 targetPoint) {
            this.navMesh_SetDestination(startPoint, targetPoint);
        }

        NavMeshPath path = new NavMeshPath();
        void navMesh_SetDestination(Vector3 startPoint, Vector3 targetPoint) {
            navMeshAgent.Warp(startPoint);     // 设置位置
            navMeshAgent.CalculatePath(targetPoint, this.path);       // 计算路线

            // At least two corners (start and end) make a movable path. If every fallback below
            // fails, the callback is never invoked for this request.
            if (this.path.corners.Length >= 2) {
                this.d_GetPathsCallback(this.path.corners);
                return;
            }

            /*没有路径直接返回到，起始地的细分路径............之后得到路径，重新从起点计算————————————————上面有递归*/
            if (!NavMesh.FindClosestEdge(targetPoint, out this.hit, 1)) {
                //  计算出目标点到最近几何体的距离，然和线性进行计算，而不是议案计算
                //  小细节：起点直接按照作为参数给路线细分就行
                Debug.LogErrorFormat("navMesh.英雄卡住了.___.目标在墙里____使用线性搜索获取合法点___.{0}___.{1}__.{2}", 555, startPoint, targetPoint);
                // Linear search takes one sample per whole unit of distance, walking from the
                // target back toward the start. For example, a distance of 5.5 gives 5 samples at
                // fractions 0.7/5.5 through 4.7/5.5. The first sample with a mesh edge within 1
                // unit becomes the new target. A distance under 1 gives no samples.
                var dis0 = Vector3.Distance(startPoint,  targetPoint);
                var dd0 = (int)dis0;
                for (int i = 0; i < dd0; i++) {
                    if (NavMesh.FindClosestEdge(Vector3.Lerp(targetPoint, startPoint, (i + 0.7f) / dis0), out this.hit, 1)) {
                        this.navMesh_SetDestination(startPoint, hit.position);
                        return;
                    }
                }
                Debug.LogErrorFormat("navMesh.英雄卡住了.___...目标在墙里,英雄已经贴墙了.......使用圆环搜索获取附近的合法点.__.{0}___.{1}__.{2}", 222, startPoint, targetPoint);

                var isFind = false;
                // Ring search reuses the same fractions, passing each one to the circle helper
                // around the target with 10 as its last argument. The first returned point near a
                // mesh edge restarts the search.
                for (int i = 0; i < dd0; i++) {
                    float disT = (i + 0.7f) / dis0;
                    foreach (var item in GallaVan.C_Vector3.S_圆形_平面旋转(targetPoint, disT, disT, 10)) {
                        if (NavMesh.FindClosestEdge(item, out this.hit, 1)) {
                            this.navMesh_SetDestination(startPoint, hit.position);
                            isFind = true;
                            break;
                        }
                    }
                    if (isFind) {
                        return;
                    }
                }
                Debug.LogErrorFormat("navMesh.英雄卡住了.___....目标在墙里,英雄已经贴墙了......大量计算也不好使...___.{0}___.{1}__.{2}", 5588, startPoint, targetPoint);
            } else if (this.hit.position != targetPoint) {
                // An edge lies within 1 unit of the target but not at it, so the search is retried
                // toward that edge. When the edge point equals the target, nothing is sent.
                this.navMesh_SetDestination(startPoint, this.hit.position);
            }
        }

        public Vector3 S_GetWallReboundOffect(Vector3 startPoint, Vector3 targetPoint, float safetyDistance, float roleSpeed) {
            startPoint = GallaVan.C_Vector3_Fix.S_FixHigh(startPoint, this.roleRoot.position.y);
            targetPoint = GallaVan.C_Vector3_Fix.S_FixHigh(targetPoint, this.roleRoot.position.y);

            // Places the agent at the start, faces it toward the target and steps it back by
            // roleSpeed * 0.32 before the raycast. A speed of 5 gives 1.6 units.
            navMeshAgent.gameObject.SetActive(false);
            navMeshAgent.transform.position = startPoint;
            this.navMeshAgent.transform.LookAt(targetPoint);
            this.navMeshAgent.transform.Translate(Vector3.forward * -roleSpeed * 0.32f);

            navMeshAgent.gameObject.SetActive(true);

            // NavMeshAgent.Raycast traces along the mesh toward the target. hit receives the
            // blocking edge position and normal, or the end point when nothing blocks.
            this.navMeshAgent.Raycast(targetPoint, out hit);

            return GallaVan.C_Vector3.S_GetWallReboundOffect(startPoint, hit.position, hit.normal, safetyDistance, roleSpeed);

        }
        /// <summary>
        /// Shared by the edge searches and the raycast, so each call overwrites the previous
        /// result.
        /// </summary>
        NavMeshHit hit;
    }
}
