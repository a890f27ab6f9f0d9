/*
 * Static facade over navigation setup: S_Init runs the path module's init, S_LoadMap wraps baked
 * NavMeshData in a new NavMeshSurface object placed under PolyNavAgent.m_navMeshMapRoot, and
 * S_SetFistRole binds a role transform to a fresh seek-path adapter that S_StartSeekPath then
 * drives. The map object and the adapter live in static fields, so one map and one active role are
 * held at a time.
 */
using CC_NavMesh;
using Module.SeekPath;
using UnityEngine;
using UnityEngine.AI;

public class C_NavMeshAgent
{
    /// <summary>
    /// 地图网格物体
    /// </summary>
    public static GameObject m_navMeshMap;

    static NavMeshSurface _navMeshMap;


    static Path_RoleSeekPathAdapter seekPathAdapter;

    #region public
    /// <summary>
    /// 初始化
    /// </summary>
    public static void S_Init()
    {
        Path_NavMeshAgent.S_UseInit();
    }

    /// <summary>
    /// 加载地图
    /// </summary>
    /// <param name="navMeshMap"></param>
    public static void S_LoadMap(NavMeshData navMeshMap)
    {
        // Any previous map object is destroyed first, so passing null simply clears the current
        // map.
        if (m_navMeshMap != null)
        {
            GameObject.DestroyImmediate(m_navMeshMap);
        }
        if (navMeshMap != null)
        {
            try
            {
                _navMeshMap = new GameObject().AddComponent<NavMeshSurface>();
                m_navMeshMap = _navMeshMap.gameObject;
                //地图寻路网格精度
                _navMeshMap.overrideVoxelSize = true;
                _navMeshMap.voxelSize = 0.01f;
                _navMeshMap.useGeometry = NavMeshCollectGeometry.PhysicsColliders;
                _navMeshMap.navMeshData = navMeshMap;
                _navMeshMap.name = "map网格";
                _navMeshMap.transform.position = Vector3.up * -300;
                _navMeshMap.transform.SetParent(PolyNavAgent.m_navMeshMapRoot);
            }
            catch
            {
                _navMeshMap = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// 设置角色物体
    /// </summary>
    /// <param name="role"></param>
    public static void S_SetFistRole(Transform role)
    {
        if (role == null)
        {
            return;
        }
        seekPathAdapter = Path_RoleSeekPathAdapter.S_GetNewObj();
        seekPathAdapter.S_SetRoleRoot(role);
    }
    /// <summary>
    /// 开始寻路
    /// </summary>
    /// <param name="targetPoint"></param>
    public static void S_StartSeekPath(Vector3 targetPoint)
    {
        // Uses the adapter created by S_SetFistRole, so that must have run with a non-null role
        // first.
        seekPathAdapter.S_StartSeekPath(targetPoint, true);
    }

}
