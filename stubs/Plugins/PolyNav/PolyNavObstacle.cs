// Stand-in for PolyNav's PolyNavObstacle, in the project's changed form (plug-in stand-in; see README).
// Its PolygonCollider2D is cut out of the walkable area of every PolyNav2D map while it is enabled.
using System.Collections.Generic;
using UnityEngine;

public class PolyNavObstacle : MonoBehaviour
{
    public static List<PolyNavObstacle> o_list = new List<PolyNavObstacle>();

    public static void S_Clear()
    {
        o_list.Clear();
    }

    private void Awake()
    {
        o_list.Add(this);
    }

    public void OnEnable()
    {
        PolyNav2D.maps.RemoveAll(m => m == null);
        foreach (var map in PolyNav2D.maps)
        {
            map.AddObstacle(this);
        }
    }

    private void OnDisable()
    {
        foreach (var map in PolyNav2D.maps)
        {
            if (map != null)
            {
                map.RemoveObstacle(this);
            }
        }
    }

    private void OnDestroy()
    {
        o_list.Remove(this);
    }
}
