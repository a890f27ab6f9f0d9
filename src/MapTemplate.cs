/*
 * Holds one map template and fills it from an already decoded JSON object: nested
 * Dictionary<string, object> values, with arrays as object[]. ParseJson reads the scalar fields
 * with defaults. It then builds collisionDatas and halfTransparentDatas by the same steps, turning
 * each area's point entries into MapSphereData. These two lists are what MapEditorSearch walks
 * when searching points across templates.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapTemplate
{
    public string resName;
    public string desc;
    public int rowCount, colCount;
    public List<MapAreaData> collisionDatas;
    public List<MapAreaData> halfTransparentDatas;

    /// <summary>
    /// Does nothing when the input is not a non-empty dictionary. Missing resName and desc become
    /// empty strings, and missing rowCount and colCount become 0.
    /// </summary>
    public void ParseJson(object jsonDic)
    {
        Dictionary<string, object> dic = jsonDic as Dictionary<string, object>;
        if (dic != null && dic.Count > 0)
        {
            this.resName = JsonParseUtil.TryGetString(dic, "resName", "");
            this.desc = JsonParseUtil.TryGetString(dic, "desc", "");
            this.rowCount = JsonParseUtil.TryGetInt(dic, "rowCount", 0);
            this.colCount = JsonParseUtil.TryGetInt(dic, "colCount", 0);
            // A list is created only when its key is present; otherwise the field keeps its
            // earlier value, which is null on a new object. Entries that are not dictionaries,
            // lack areaData, or have an empty areaData are skipped without adding an area.
            if (dic.ContainsKey("collisionDatas"))
            {
                this.collisionDatas = new List<MapAreaData>();
                object[] colDatas = dic["collisionDatas"] as object[];
                if (colDatas != null && colDatas.Length > 0)
                {
                    for (int i = 0; i < colDatas.Length; i++)
                    {
                        var areaItemData = colDatas[i] as Dictionary<string, object>;
                        if (areaItemData != null && areaItemData.Count > 0)
                        {
                            if (areaItemData.ContainsKey("areaData"))
                            {
                                object[] item = areaItemData["areaData"] as object[];
                                if (item != null && item.Length > 0)
                                {
                                    MapAreaData areaData = new MapAreaData();
                                    areaData.areaData = new List<MapSphereData>();
                                    // Every point needs pointPos with x and y, plus pointGroup,
                                    // orderIndex and collisionType. Each value is turned into a
                                    // string and parsed, so a missing key or a non-numeric value
                                    // throws and stops the rest of the parse.
                                    for (int j = 0; j < item.Length; j++)
                                    {
                                        var items = item[j] as Dictionary<string, object>;
                                        var pointPosInfo = items["pointPos"] as Dictionary<string, object>;
                                        float x = float.Parse(pointPosInfo["x"].ToString());
                                        float y = float.Parse(pointPosInfo["y"].ToString());
                                        Vector2 pointV2 = new Vector2(x, y);
                                        // For example, {pointPos:{x:1.5,y:2}, pointGroup:0,
                                        // orderIndex:3, collisionType:1} gives MapSphereData(0,
                                        // (1.5,2), 3, 1). This is the same argument order
                                        // CreatePosSphere uses.
                                        MapSphereData sd = new MapSphereData
                                        (
                                            int.Parse(items["pointGroup"].ToString()),
                                            pointV2,
                                            int.Parse(items["orderIndex"].ToString()),
                                            int.Parse(items["collisionType"].ToString())
                                        );
                                        areaData.areaData.Add(sd);
                                    }
                                    // Areas keep their order from the JSON array, and points keep
                                    // their order within each area.
                                    collisionDatas.Add(areaData);
                                }
                            }
                        }
                    }
                }
            }
            // Parsed exactly like collisionDatas, but into its own list. It runs second, so a
            // failure among the collision points leaves it unparsed.
            if (dic.ContainsKey("halfTransparentDatas"))
            {
                this.halfTransparentDatas = new List<MapAreaData>();

                object[] colDatas = dic["halfTransparentDatas"] as object[];
                if (colDatas != null && colDatas.Length > 0)
                {
                    for (int i = 0; i < colDatas.Length; i++)
                    {
                        var areaItemData = colDatas[i] as Dictionary<string, object>;
                        if (areaItemData != null && areaItemData.Count > 0)
                        {
                            if (areaItemData.ContainsKey("areaData"))
                            {
                                object[] item = areaItemData["areaData"] as object[];
                                if (item != null && item.Length > 0)
                                {
                                    MapAreaData areaData = new MapAreaData();
                                    areaData.areaData = new List<MapSphereData>();
                                    for (int j = 0; j < item.Length; j++)
                                    {
                                        var items = item[j] as Dictionary<string, object>;
                                        var pointPosInfo = items["pointPos"] as Dictionary<string, object>;
                                        float x = float.Parse(pointPosInfo["x"].ToString());
                                        float y = float.Parse(pointPosInfo["y"].ToString());
                                        Vector2 pointV2 = new Vector2(x, y);
                                        MapSphereData sd = new MapSphereData
                                        (
                                            int.Parse(items["pointGroup"].ToString()),
                                            pointV2,
                                            int.Parse(items["orderIndex"].ToString()),
                                            int.Parse(items["collisionType"].ToString())
                                        );
                                        areaData.areaData.Add(sd);
                                    }
                                    halfTransparentDatas.Add(areaData);
                                }
                            }
                        }
                    }
                }
            }
        }
    }
}
