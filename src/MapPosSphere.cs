/*
 * Handles one polygon vertex in the editor: it holds the vertex's MapSphereData, colours itself by
 * the data's collision type, and lets the user drag it inside the map bounds. SetCurrentData
 * registers the vertex in the static sphereDic, and OnDestroy removes it again, so the dictionary
 * maps data to live vertex objects. SetParentSP links the owning MapPolySphere, which dragging
 * needs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
public class MapPosSphere : MonoBehaviour
{
    public MapSphereData currData;
    public Material material;
    /// <summary>
    /// Static, so it is shared by every vertex of every group.
    /// </summary>
    public static Dictionary<MapSphereData, MapPosSphere> sphereDic = new Dictionary<MapSphereData, MapPosSphere>();
    public bool isPosChange = false;
    public MapPolySphere mapPolySphere;
    public int OrderIndex = 0;

    public void SetCurrentData(MapSphereData data)
    {
        currData = data;
        OrderIndex = currData.orderIndex;
        transform.Find("GroupText").GetComponent<TextMesh>().text = currData.orderIndex.ToString();
        sphereDic[data] = this;
        MeshRenderer meshRenderer = this.GetComponent<MeshRenderer>();
        // Types other than collision and half-transparent keep the material's colour.
        if (currData.collisionType == (int)MapPolyType.CollisionArea)
        {
            meshRenderer.material.color = Color.red;
        }
        else if (currData.collisionType == (int)MapPolyType.HalfTransparentArea)
        {
            meshRenderer.material.color = Color.yellow;
        }
    }

    public void SetParentSP(MapPolySphere data)
    {
        mapPolySphere = data;
    }

    void Start()
    {
        material = gameObject.GetComponent<MeshRenderer>().material;
    }

    private IEnumerator OnMouseDown()
    {
        // Dragging is refused when no group is linked or when the group itself is being dragged.
        if (!mapPolySphere || mapPolySphere.isDrag == true)
        {
            yield break;
        }
        Vector3 screenSpace = MapEditorMgr.Instance.mapCamera.WorldToScreenPoint(this.transform.position);
        Vector3 offect = this.transform.position - MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        while (Input.GetMouseButton(0))
        {
            Vector3 mousePosi = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 currentVector = MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(mousePosi) + offect;

            // Clamping works as in the group drag: the branch follows the position from the
            // previous step, and a pinned axis also sets z to 0.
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
            // Each step redraws through the group, whose GetSpheresPos also rewrites the rounded
            // stored position of every vertex in a group of three or more.
            mapPolySphere.CaluLine(mapPolySphere.GetSpheresPos());
            string x = this.transform.position.x.ToString("0.00");
            string y = this.transform.position.y.ToString("0.00");
            Vector2 v2 = new Vector2(float.Parse(x), float.Parse(y));

            // In map editor mode this vertex's own stored position is also set here, rounded to
            // two decimals, so 7.126 becomes 7.13.
            if (MapEditorMgr.Instance.isMapEditorMode)
            {
                currData.pointPos = v2;
            }
            yield return new WaitForFixedUpdate();
        }
    }

    /// <summary>
    /// Snaps this vertex onto nn, copying both its world position and its stored point, and
    /// activates nn.
    /// </summary>
    void merge(MapPosSphere nn)
    {
        nn.gameObject.SetActive(true);
        this.transform.position = nn.transform.position;
        currData.pointPos = nn.currData.pointPos;
    }

    void OnDestroy()
    {
        if (currData != null)
            sphereDic.Remove(currData);
    }
}
