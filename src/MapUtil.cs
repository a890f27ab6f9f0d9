/*
 * Clamps the player role's x to minx..max and z to minz..maxz and returns it with y set to zero,
 * or returns Vector3.zero when there is no role; a role at (15, 3, -2) with bounds 0..10 gives
 * (10, 0, 0).
 */
using UnityEngine;

public class MapUtil : Singleton<MapUtil>
{

    //如果是远景相机则限制相机的范围
    public Vector3 CameraPosLimit(float minx, float max, float minz, float maxz)
    {
        if (GameMain.roleTrans)
        {
            Vector3 roleP = GameMain.roleTrans.position;
            float roleX = roleP.x;
            float roleZ = roleP.z;
            if (roleX < minx)
            {
                roleX = minx;
            }
            else if (roleX > max)
            {
                roleX = max;
            }

            if (roleZ < minz)
            {
                roleZ = minz;
            }
            else if (roleZ > maxz)
            {
                roleZ = maxz;
            }
            return new Vector3(roleX, 0, roleZ);
        }
        return Vector3.zero;
    }


}
