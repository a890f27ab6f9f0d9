/*
 * Lets the user drag a marker across the map with the left mouse button, keeping it inside the map
 * rectangle and showing its coordinates in its label. Unity starts OnMouseDown as a coroutine on
 * click, and the loop advances once per fixed update until the button is released.
 */
using System.Collections;
using UnityEngine;

public class MapSignSphere : MonoBehaviour
{
    private IEnumerator OnMouseDown()
    {
        // The offset between the object and the cursor's world point at the click keeps the grab
        // point under the cursor while dragging.
        Vector3 screenSpace = MapEditorMgr.Instance.mapCamera.WorldToScreenPoint(this.transform.position);
        Vector3 offect = this.transform.position - MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z));
        while (Input.GetMouseButton(0))
        {
            // The point info tip is hidden on each drag step while it is shown.
            if (MapEditorMgr.Instance.PointInfoTips.activeSelf)
            {
                MapEditorMgr.Instance.PointInfoTips.gameObject.SetActive(false);
            }
            Vector3 mousePosi = new Vector3(Input.mousePosition.x, Input.mousePosition.y, screenSpace.z);
            Vector3 currentVector = MapEditorMgr.Instance.mapCamera.ScreenToWorldPoint(mousePosi) + offect;
            this.transform.parent = MapEditorMgr.Instance.sphereParent.transform;
            this.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
            // Each step's clamp branch is picked from the position reached on the previous step,
            // with z set to 0 when an axis is pinned.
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
            // The label shows both coordinates with two decimals, so a position of (3.456, 7)
            // reads [3.46,7.00].
            this.transform.Find("GroupText").GetComponent<TextMesh>().text = string.Format("[{0},{1}]", x, y);
            yield return new WaitForFixedUpdate();
        }
    }
}
