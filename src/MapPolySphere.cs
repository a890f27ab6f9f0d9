/*
 * Represents one blocking or half-transparent polygon in the editor as a parent object with one
 * child point object per vertex. CreatePosSphere builds the vertex children and gives each a
 * MapSphereData numbered by its place in the list. AddPoint and DelPoint rebuild the whole set
 * through GetSpheresPos, ClearData and CreatePosSphere, which renumbers the vertices from 0.
 * Dragging the group sets isDrag, which stops MapPosSphere from dragging single vertices
 * meanwhile.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MapPolySphere : MonoBehaviour
{
    //阻挡类型
    public MapPolyType mapPolyType;
    //阻挡群序号
    public TextMesh textMesh;
    /// <summary>
    /// Shown in the group label and copied into every vertex's MapSphereData, so it must be set
    /// before Refresh or CreatePosSphere to take effect.
    /// </summary>
    public int groupIndex;

    public int polyCount = 4;
    public float polyRange = 4f;
    LineRenderer lineRenderer;
    public List<MapPosSphere> mapPosSpheres = new List<MapPosSphere>();
    //是否在拖拽,在拖拽区域时不允许拖拽阻挡块
    public bool isDrag = false;
    //刷新整个组（区域）
    public void Refresh(MapPolyType polyType, int sphereCount = 4, float range = 4f, List<Vector3> vector3s = null)
    {
        transform.localPosition = this.transform.position + new Vector3(0, 0, -0.5f);
        mapPolyType = polyType;
        polyCount = sphereCount;
        polyRange = range;
        SetText(polyType);
        // Without given vertices, sphereCount points are spaced evenly on a circle of radius range
        // around the object, with z 0. For 4 points and range 4 around (10,10) they are (14,10),
        // (10,14), (6,10) and (10,6).
        if (vector3s == null)
        {
            vector3s = new List<Vector3>();
            for (int i = 0; i < sphereCount; i++)
            {
                float a = 2 * Mathf.PI * i / sphereCount;
                vector3s.Add(new Vector3(transform.position.x + Mathf.Cos(a) * range, transform.position.y + Mathf.Sin(a) * range, 0));
            }
        }
        CreatePosSphere(vector3s);
    }
    //初始化阻挡群名字
    public void SetText(MapPolyType mapPoly)
    {
        textMesh = transform.Find("GroupText").GetComponent<TextMesh>();
        switch (mapPoly)
        {
            case MapPolyType.CollisionArea:
                textMesh.text = "阻挡:" + groupIndex;
                break;
            case MapPolyType.HalfTransparentArea:
                textMesh.text = "半透:" + groupIndex;
                break;
        }
    }
    /// <summary>
    /// Appends to mapPosSpheres without clearing it, so a rebuild must call ClearData first, as
    /// AddPoint and DelPoint do.
    /// </summary>
    public void CreatePosSphere(List<Vector3> vecs)
    {
        for (int i = 0; i < vecs.Count; i++)
        {
            GameObject spherePos = GameObject.Instantiate(MapEditorMgr.Instance.mapPosSphere);
            spherePos.transform.SetParent(transform);
            spherePos.transform.position = vecs[i];
            spherePos.transform.localScale = Vector3.one;
            spherePos.transform.rotation = Quaternion.Euler(Vector3.one);
            spherePos.name = i.ToString();
            
            spherePos.transform.GetChild(0).GetComponent<TextMesh>().text = i.ToString();
            MapPosSphere mapPosSphere = spherePos.GetComponent<MapPosSphere>();
            // Index i becomes the object name, the label and the orderIndex. This list order is
            // the one AddPoint treats as the polygon's edges.
            MapSphereData msd = new MapSphereData(groupIndex, vecs[i], i,(int)mapPolyType);
            mapPosSphere.SetCurrentData(msd);
            mapPosSphere.SetParentSP(this);
            spherePos.SetActive(true);
            mapPosSpheres.Add(mapPosSphere);
        }
        CaluLine(vecs);
    }

    public Color GetColor()
    {
        if (mapPolyType == MapPolyType.CollisionArea)
        {
            return Color.red;
        }
        else if (mapPolyType == MapPolyType.HalfTransparentArea)
        {
            return Color.yellow;
        }
        else
        {
            return Color.black;
        }
    }

    public void CaluLine(List<Vector3> vector3s)
    {
        if (lineRenderer != null)
        {
            DestroyImmediate(lineRenderer.gameObject);
        }
    }

    /// <summary>
    /// 计算返回所有球的位置
    /// </summary>
    public List<Vector3> GetSpheresPos()
    {
        // Returns an empty list when the group has fewer than three vertices. Otherwise it writes
        // each vertex's x and y, rounded to two decimals (3.14159 becomes 3.14), into
        // currData.pointPos. The returned list keeps the unrounded world positions, including z.
        List<Vector3> vecs = new List<Vector3>();
        if (mapPosSpheres != null && mapPosSpheres.Count >= 3)
        {
            for (int i = 0; i < mapPosSpheres.Count; i++)
            {
                Vector3 p = mapPosSpheres[i].transform.position;
                string px = p.x.ToString("0.00");
                string py = p.y.ToString("0.00");
                Vector2 v2 = new Vector2(float.Parse(px), float.Parse(py));
                mapPosSpheres[i].currData.pointPos = v2;
                vecs.Add(mapPosSpheres[i].transform.position);
            }
        }
        return vecs;
    }
    /// <summary>
    /// 鼠标拖动
    /// </summary>
    /// <returns></returns>
    private IEnumerator OnMouseDown()
    {
        // Unity runs this as a coroutine on click. The offset keeps the grab point under the
        // cursor, and the loop repeats every fixed update while the left button is held. Child
        // vertices follow because they are parented to the group.
        Vector3 screenSpace = MapEditorMgr.Instance.mapCamera.WorldToScreenPoint(this.transform.position);
        Vector3 offect = this.transform.position - MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        while (Input.GetMouseButton(0))
        {
            isDrag = true;
            Vector3 mousePosi = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 currentVector = MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(mousePosi) + offect;
            this.transform.parent = MapEditorMgr.Instance.sphereParent.transform;
            this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // The clamp branch is chosen from the position reached on the previous step. A pinned
            // axis goes to 0 or the map edge, the other axis comes from the cursor, and z becomes
            // 0.
            if (this.transform.position.x < 0 && this.transform.position.y < 0)
            {
                this.transform.position = Vector3.zero;
            }
            else if (this.transform.position.x > MapEditorMgr.Instance.mapWidth && this.transform.position.y > MapEditorMgr.Instance.mapHeight)
            {
                this.transform.position = new Vector3(MapEditorMgr.Instance.mapWidth, MapEditorMgr.Instance.mapHeight, 0);
            }
            else if (this.transform.position.x < 0)
            {
                this.transform.position = new Vector3(0, currentVector.y, 0);
            }
            else if (this.transform.position.y < 0)
            {
                this.transform.position = new Vector3(currentVector.x, 0, 0);
            }
            else if (this.transform.position.x > MapEditorMgr.Instance.mapWidth)
            {
                this.transform.position = new Vector3(MapEditorMgr.Instance.mapWidth, currentVector.y, 0);
            }
            else if (this.transform.position.y > MapEditorMgr.Instance.mapHeight)
            {
                this.transform.position = new Vector3(currentVector.x, MapEditorMgr.Instance.mapHeight, 0);
            }
            else
            {
                this.transform.position = currentVector;
            }
            string x = this.transform.position.x.ToString("0.00");
            string y = this.transform.position.y.ToString("0.00");
            Vector2 v2 = new Vector2(float.Parse(x), float.Parse(y));

            yield return new WaitForFixedUpdate();
        }
    }

    private IEnumerator OnMouseUp()
    {
        // Clearing isDrag lets single vertices be dragged again, and GetSpheresPos stores the
        // group's new rounded vertex positions in their data.
        isDrag = false;
        CaluLine(GetSpheresPos());
        yield return new WaitForFixedUpdate();
    }
    private void OnDestroy()
    {
        ClearData();
    }

    /// <summary>
    /// Destroy is deferred to the end of the frame, so the vertex objects still exist until then
    /// although the list is emptied at once.
    /// </summary>
    public void ClearData()
    {
        if (mapPosSpheres != null && mapPosSpheres.Count > 0)
        {
            for (int i = 0; i < mapPosSpheres.Count; i++)
            {
                if (mapPosSpheres[i] != null && mapPosSpheres[i].gameObject != null)
                {
                    Destroy(mapPosSpheres[i].gameObject);
                }
            }
        }
        if (lineRenderer != null && lineRenderer.gameObject != null)
        {
            Destroy(lineRenderer.gameObject);
        }
        lineRenderer = null;
        mapPosSpheres.Clear();
    }
    /// <summary>
    /// Inserts the new point into the edge it lengthens least. For edge i, from vertex i to the
    /// next (the last wraps to vertex 0), the cost is d(a,p)+d(p,b)-d(a,b). For the square
    /// (0,0),(4,0),(4,4),(0,4) and p (2,-1), edge 0 costs about 0.47 and edge 1 about 3.62, so p
    /// goes in at index 1.
    /// </summary>
    public void AddPoint(Vector3 vector)
    {
        List<float> mag = new List<float>();
        List<Vector3> vector3s = GetSpheresPos();
        for (int i = 0; i < vector3s.Count; i++)
        {
            Vector3 v = vector3s[0];
            if ((i + 1) != vector3s.Count )//最后一位 后面一个点取第一个
            {           
                v = vector3s[i + 1];//后面
     
            }
            Vector3 v2 = vector3s[i];//自己
            mag.Add(Vector3.Distance(v2, vector) + Vector3.Distance(vector, v) - Vector3.Distance(v2, v));
        }
        List<float> mag2 = new List<float>();
        for (int i = 0; i < mag.Count; i++)
        {
            mag2.Add(mag[i]);
        }
        mag2.Sort();
        // A sorted copy gives the minimum cost, and IndexOf returns the first edge on a tie.
        int index = mag.IndexOf(mag2[0]);
        vector3s.Insert(index + 1, vector);
        ClearData();
        CreatePosSphere(vector3s);
    }

    /// <summary>
    /// Rebuilds even when mapPos is not in the group, and the remaining vertices are renumbered
    /// from 0. If fewer than three remain, GetSpheresPos returns none and the group is rebuilt
    /// empty.
    /// </summary>
    public void DelPoint(MapPosSphere mapPos)
    {
        if (mapPosSpheres.Contains(mapPos))
        {
            Destroy(mapPos.gameObject);
            mapPosSpheres.Remove(mapPos);
        }
        List<Vector3> vector3s = GetSpheresPos();
        ClearData();
        CreatePosSphere(vector3s);
    }
}
