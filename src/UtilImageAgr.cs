/*
 * Rotates this object about its local z axis by a given angle, taking the angle's sign from a
 * direction.
 */
using UnityEngine;

public class UtilImageAgr : MonoBehaviour
{
    public void SetJoyMsg(float agr,Vector3 dir)
    {
        transform.localEulerAngles = GetImageAgr(dir, agr);
    }

    private Vector3 GetImageAgr(Vector3 dir , float agr)
    {
        Vector3 vector3 = Vector3.zero;
        // Any negative x gives -agr whatever z is, so dir (-1,0,1) with agr 30 gives z = -30.
        if (dir.x < 0 && dir.z< 0)
        {
            vector3.x = 0;
            vector3.y = 0;
            vector3.z = -agr;
            return vector3;
        }

        if (dir.x < 0 && dir.z >= 0)
        {
            vector3.x = 0;
            vector3.y = 0;
            vector3.z = -agr;
            return vector3;
        }
        vector3.x = 0;
        vector3.y = 0;
        vector3.z = agr;
        return vector3;
    }
}
