/*
 * Small shared helpers: MD5 of bytes or of a file as lower-case hex (the form versions.xml and the
 * patch lists hold), and the point where a screen ray of the main camera meets the plane y = height.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class Util
{
    public static string md5(byte[] data)
    {
        using (MD5 md5Hash = MD5.Create())
        {
            return toHex(md5Hash.ComputeHash(data));
        }
    }

    public static string md5file(string file)
    {
        using (MD5 md5Hash = MD5.Create())
        using (FileStream fs = File.OpenRead(file))
        {
            return toHex(md5Hash.ComputeHash(fs));
        }
    }

    static string toHex(byte[] hash)
    {
        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            sb.Append(hash[i].ToString("x2"));
        }
        return sb.ToString();
    }

    /// <summary>
    /// 屏幕点射线与高度为height的水平面的交点
    /// </summary>
    public static Vector3 GetScreenPointWithRayAndPlane(Vector3 screenPoint, float height)
    {
        Ray ray = Camera.main.ScreenPointToRay(screenPoint);
        Plane plane = new Plane(Vector3.up, new Vector3(0, height, 0));
        float enter;
        plane.Raycast(ray, out enter);
        return ray.GetPoint(enter);
    }
}
