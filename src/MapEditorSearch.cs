/*
 * Finds map points across every template in MapEditorMgr.Instance.allTempMaps. A point can be
 * matched either inside an axis-aligned rectangle or within a radius of a given point. Both public
 * searches pass each template's collision and half-transparent area lists to a private helper. The
 * helper appends matches into one shared result collection, so a single call gathers points from
 * all maps and both area kinds.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MapEditorSearch
{
    //点范围查找区域内包含的所有点
    public static List<MapSphereData> S_SearchAeraPoint(Vector2 minPosi, Vector2 maxPosi)
    {
        List<MapSphereData> pointList = new List<MapSphereData>();
        foreach (MapTemplate map in MapEditorMgr.Instance.allTempMaps.Values)
        {
            SearchAeraPoint0(map.collisionDatas, pointList, minPosi, maxPosi);
            SearchAeraPoint0(map.halfTransparentDatas, pointList, minPosi, maxPosi);
        }
        return pointList;
    }

    static void SearchAeraPoint0(List<MapAreaData> dataList, List<MapSphereData> list, Vector2 minPosi, Vector2 maxPosi)
    {
        for (int j = 0; j < dataList.Count; j++)
        {
            List<MapSphereData> abc = dataList[j].areaData;
            for (int i = 0; i < abc.Count; i++)
            {
                Vector2 p = abc[i].pointPos;
                // The bounds are strict, so a point lying exactly on an edge is excluded. With min
                // (0,0) and max (10,10), (0,5) is skipped and (0.1,5) is kept.
                if (p.x > minPosi.x && p.y > minPosi.y && p.x < maxPosi.x && p.y < maxPosi.y)
                {
                    list.Add(abc[i]);
                }
            }
        }
    }
    //半径搜索
    public static Dictionary<MapSphereData, float>  S_SearchRediusPoint(MapSphereData corePoint, float radius)
    {
        //返回的所有点
        Dictionary<MapSphereData, float> dic = new Dictionary<MapSphereData, float>();
        foreach (MapTemplate map in MapEditorMgr.Instance.allTempMaps.Values)
        {
            SearchRediusPoint0(map.collisionDatas, dic, corePoint, radius);
            SearchRediusPoint0(map.halfTransparentDatas, dic, corePoint, radius);
        }
        //由近到远排序
        dic = dic.OrderBy(n => n.Value).ToDictionary(n => n.Key, n => n.Value);
        return dic;
    }

    /// <summary>
    /// Records each point whose 2D distance to corePoint is below radius. It writes by key, so a
    /// point met again overwrites its entry instead of adding a second one. A null or empty list is
    /// skipped.
    /// </summary>
    static void SearchRediusPoint0(List<MapAreaData> dataList, Dictionary<MapSphereData, float> dic, MapSphereData corePoint, float radius)
    {
        if (dataList == null || dataList.Count <= 0)
        {
            return;
        }

        for (int j = 0; j < dataList.Count; j++)
        {
            List<MapSphereData> point = dataList[j].areaData;
            for (int i = 0; i < point.Count; i++)
            {
                // This comparison leaves out the core point itself, which would otherwise match at
                // distance zero.
                if (corePoint != point[i])
                {
                    float dis = Vector2.Distance(point[i].pointPos, corePoint.pointPos);
                    if (dis < radius)
                    {
                        dic[point[i]] = dis;
                    }
                }
            }
        }
    }
}
