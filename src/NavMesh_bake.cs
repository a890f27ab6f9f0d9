/*
 * Builds a scene object from map JSON. Each collision area's point list becomes a wall object with
 * a polygon mesh, a MeshCollider and a red outline component. The points of large polygons are
 * written to text files, and a floor plane is sized to the grid. Points are stored relative to the
 * first point of their area, which becomes the wall's position. Start does this for map 3 loaded
 * from Resources.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.IO;
using System.Text;
using GallaVan;
using UnityEngine;
public class NavMesh_bake : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        // A missing asset loads as null, and reading .text then throws.
        string s = Resources.Load<TextAsset>(string.Format("mapdata/map_{0}", "3")).text;
        S_CreatePathMesh(s, "map_3");
    }
    public static Transform S_CreatePathMesh(string jsonData, string name)
    {
        Transform parent = new GameObject().transform;
        parent.name = name + "模型";
        parent.position = Vector3.zero;
        // The cast requires the parsed top level to be a string-keyed dictionary; otherwise it
        // throws.
        Dictionary<string, object> mp = (Dictionary<string, object>)Jsontext.ReadeData(jsonData);
        MapTemplate template = new MapTemplate();
        template.ParseJson(mp);
        for (int i = 0; i < template.collisionDatas.Count; i++)
        {
            List<MapSphereData> areaData = template.collisionDatas[i].areaData;
            Vector3[] result = new Vector3[areaData.Count];
            Vector3 posi = Vector3.zero;
            for (int j = 0; j < areaData.Count; j++)
            {
                // Points (2,3), (5,3), (5,7) give posi (2,0,3) and offsets (0,0,0), (3,0,0),
                // (3,0,4).
                if (j == 0)
                {
                    posi = S_GetVector3(areaData[j].pointPos);
                    result[j] = Vector3.zero;
                }
                else
                {
                    result[j] = S_GetVector3(areaData[j].pointPos) - posi;
                }
            }
            // The index i goes both into the object name and, as a string, into the name passed to
            // the mesh helper.
            S_CreatePolygon(i, result, posi, parent, i + "");
            S_SaveData(name, i, result);
        }
        //地板
        GameObject fl = GameObject.CreatePrimitive(PrimitiveType.Plane);
        fl.transform.SetParent(parent);

        // Rows span x and columns span z. A Plane primitive is 10 units wide at scale 1, hence the
        // /10. Centring at half size puts its corner at the parent origin: width 40 gives scale 4
        // and x 20.
        float width = template.rowCount * MapCreateMgr.mapBoxsize;
        float height = template.colCount * MapCreateMgr.mapBoxsize; ;
        fl.transform.localScale = new Vector3(width / 10, 1, height / 10);
        fl.transform.localPosition = new Vector3(width / 2, 0, height / 2);
        return parent;
    }
    public static void S_CreatePolygon(int index, Vector3[] vectors, Vector3 posi, Transform parent, string name)
    {
        GameObject go = new GameObject();
        // The "000_" format pads to three digits, so 5 points at index 7 give "墙_5_007_", followed
        // by the helper's returned text.
        go.name = "墙_" + vectors.Length + '_' + index.ToString("000_");
        go.transform.SetParent(parent);
        go.transform.position = posi.S_FixHigh(1f);
        Renderer mr = go.AddComponent<MeshRenderer>();
        mr.material = new Material(Shader.Find("Legacy Shaders/Transparent/Cutout/Soft Edge Unlit"));
        mr.material.color = Color.yellow;
        MeshCollider coll = go.AddComponent<MeshCollider>();
        MeshFilter mf = go.AddComponent<MeshFilter>();
        go.name += GallaVan.C_PointArrCreatePolaygon.S_CreatePolygon(vectors, mf.mesh, name);
        // The collider shares the same per-object mesh that the helper filled.
        coll.sharedMesh = mf.mesh;
        C_DrawLine dl = go.AddComponent<C_DrawLine>();
        dl.posi = posi;
        dl.vectors = vectors;
    }
    public static Vector3 S_GetVector3(Vector2 vv)
    {
        return new Vector3(vv.x, 0, vv.y);
    }
    static void S_SaveData(string name, int index, Vector3[] vectors)
    {
        // Only polygons with more than 15 points are saved, one "x_z" line per point. Each map
        // name and index pair writes its own file, and a rewrite replaces it.
        if (vectors.Length > 15)
        {
            StringBuilder sb = new StringBuilder();
            for (int j = 0; j < vectors.Length; j++)
            {
                sb.AppendFormat("{0}_{1}\r\n", vectors[j].x, vectors[j].z);
            }
            string s = string.Format("{0}/NavMesh_bake", Application.persistentDataPath);
            if (!Directory.Exists(s))
            {
                Directory.CreateDirectory(s);
            }
            File.WriteAllText(string.Format("{0}/NavMesh_Points_{1}_{2}.txt", s, name, index), sb.ToString());
        }
    }
    public class C_DrawLine : MonoBehaviour
    {
        public Vector3 posi;
        public Vector3[] vectors;
        public void OnDrawGizmos()
        {
            // Refreshing posi from the transform makes the outline follow the object; at i==0 the
            // last point joins the first, closing the polygon.
            posi = transform.position;
            for (int i = 0; i < vectors.Length; i++)
            {
                if (i == 0)
                {
                    Debug.DrawLine(posi + vectors[vectors.Length - 1], posi + vectors[i], Color.red);
                }
                else
                {
                    Debug.DrawLine(posi + vectors[i - 1], posi + vectors[i], Color.red);
                }
            }
        }
    }
}
