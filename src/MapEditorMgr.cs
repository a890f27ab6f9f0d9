/*
 * Runs a Unity map editor. Awake loads JSON map templates from Resources/mapdata into allTempMaps,
 * keyed by resName. The map list builds one button per template. Choosing a map lays out a row ×
 * col grid of textured tiles and rebuilds its collision and half-transparent areas as
 * MapPolySphere objects. These are held in two dictionaries keyed by group index. Right-click
 * raycasts in Update drive the edits: deleting points, deleting or copying areas, adding points to
 * the area under the cursor, or starting a new area; outside edit mode they place coordinate
 * markers instead. Saving turns the live areas back into a MapTemplate, replaces the dictionary
 * entry and writes map_<resName>.json under the project's Resources folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 编辑器
/// </summary>
public class MapEditorMgr : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so it refers to the most recently awoken editor.
    /// </summary>
    public static MapEditorMgr Instance;
    public GameObject player;

    #region UI
    public GameObject mapBtnListGo;
    public GameObject mapBtnParent;
    public GameObject mapBtnGo;
    public Transform mapParentPos;
    public GameObject mapPrefab;
    public Camera mapCamera;
    public Button closeMapListBtn;
    public InputField searchMapBtns;

    public GameObject helpTipsGo;
    public Button closeTipsBtn;
    public Button ResetCamera;
    public Button showHelpBtn;
    public Button showBtnListBtn;
    public Text mapInfo;
    public Button saveMapBtn;
    public Button saveAllDataBtn;
    public Button editObstacleBtn;
    public Button editTranslucentBtn;
    public Button editSignPointBtn;
    public Text editorTypeInfo;
    public Button showMapInfoBtn;

    public Button mapInfoSaveBtn;
    public Button mapInfoCancleBtn;
    public InputField inputResName;
    public InputField inputResDesc;
    public InputField inputRow;
    public InputField inputCol;

    public GameObject polyEditorGo;
    public InputField polyEditorCountInput;
    public InputField polyEditorRangeInput;
    public Button polyEditorSureBtn;
    public Button polyEditorCancleBtn;
    #endregion

    /// <summary>
    /// Current area selection: the area last created, clicked, or found to contain a click. It is
    /// the target for copy, delete and AddPoint, and supplies defaults to the area dialog.
    /// </summary>
    private MapPolySphere mapPolySphere;
    /// <summary>
    /// Collision areas keyed by groupIndex. Dictionary.Add throws on a repeated key, so new areas
    /// take PolyGroup, which is the largest key plus one.
    /// </summary>
    public Dictionary<int, MapPolySphere> mapPolySpheres = new Dictionary<int, MapPolySphere>();
    /// <summary>
    /// Half-transparent areas keyed by groupIndex; new keys come from TransGroup in the same way.
    /// </summary>
    public Dictionary<int, MapPolySphere> mapTransSpheres = new Dictionary<int, MapPolySphere>();
    public GameObject polySphereGo;
    /// <summary>
    /// Point count and radius for the next new area; the dialog inputs overwrite them.
    /// </summary>
    public int polyCount = 4;
    public float polyRange = 4.0f;
    public GameObject mapPosSphere;
    /// <summary>
    /// Null until a map is picked in the list. ShowMapInfo checks it, and both save paths read its
    /// resName and size fields.
    /// </summary>
    private MapTemplate currentMapNode; // 当前地图小格子 信息
    /// <summary>
    /// A Vector2, so the hit point's z is dropped when assigned; tiles are placed in the x-y plane,
    /// and new areas are created at z 0.
    /// </summary>
    private Vector2 currClickPos;              // 当前鼠标点击的点区域

    /// <summary>
    /// Grid extent in world units: mapBoxsize times the tile count on each axis, set when a map is
    /// opened.
    /// </summary>
    public float mapWidth;
    public float mapHeight;
    public float mapBoxsize = 6.6f;
    /// <summary>
    /// When true, right-clicks edit areas; when false, they place coordinate markers. Awake reads
    /// it once to show the info and save buttons, and OnMapBtnClick reads it to decide whether
    /// areas are rebuilt.
    /// </summary>
    public bool isMapEditorMode = true;             // 场景编辑模式
    #region 动态地图
    /// <summary>
    /// When two assets share a resName, the first one loaded is kept.
    /// </summary>
    public Dictionary<string, MapTemplate> allTempMaps = new Dictionary<string, MapTemplate>();
    #endregion


    #region 中键鼠标移动
    /// <summary>
    /// Mouse position where the middle button went down; the drag offset is measured from here
    /// every frame.
    /// </summary>
    private Vector3 startPos = Vector3.zero;
    private Vector3 dragPos = Vector3.zero;
    private Vector3 endPos = Vector3.zero;
    #endregion

    #region 地图信息
    public GameObject uiMapInfo;
    public GameObject PointInfoTips;
    public Text PosInfo;
    public Button posInfoCloseBtn;
    public Button posInfoDelBtn;
    public Button posInfoCopyBtn;
    /// <summary>
    /// Last right-click point in marker mode, reduced to x and y.
    /// </summary>
    private Vector2 clickPointVec = Vector2.zero;
    public GameObject mapSignSphere;
    #endregion

    public MapPolyType currEditType;
    /// <summary>
    /// Name before the edit in MapInfoSaveBtn, used to re-key allTempMaps and remove the old file.
    /// </summary>
    string oldResName;
    public GameObject sphereParent;

    /// <summary>
    /// Marker last clicked or created; DelSignPoint destroys only this one.
    /// </summary>
    private GameObject signPointGo;
    private bool isHasSphere;
    /// <summary>
    /// Point sphere waiting for the delete confirmation handled by DelPosSphere.
    /// </summary>
    private MapPosSphere clickSphere;
    /// <summary>
    /// Folder placed between Application.dataPath + "/Resources/" and the file name on writes;
    /// loading uses the Resources path "mapdata".
    /// </summary>
    public static string jsonPath = "/mapdata/";
    void Awake()
    {
        Instance = this;
        // Single root for every area, point and marker object, so opening a new map can clear them
        // all by destroying its children.
        sphereParent = new GameObject();
        sphereParent.name = "SphereParent";
        // Edit-only buttons follow the inspector value of isMapEditorMode at startup; later mode
        // switches do not change them.
        showMapInfoBtn.gameObject.SetActive(isMapEditorMode);
        saveMapBtn.gameObject.SetActive(isMapEditorMode);

        // Templates are loaded here so the list and search have data before any button is clicked.
        InitMapData();
    }


    void Start()
    {
        // Keeps the editor updating while the window is unfocused.
        Application.runInBackground = true;
        showMapInfoBtn.onClick.AddListener(ShowMapInfo);
        mapInfoSaveBtn.onClick.AddListener(MapInfoSaveBtn);
        mapInfoCancleBtn.onClick.AddListener(MapInfoCancleBtn);

        ResetCamera.onClick.AddListener(OnResetCameraClick);
        showHelpBtn.onClick.AddListener(OnShowHelpBtnClick);
        closeTipsBtn.onClick.AddListener(OnCloseTipsBtnClick);
        showBtnListBtn.onClick.AddListener(OnShowMapBtnClick);
        saveMapBtn.onClick.AddListener(SavaCurrSceneData);

        saveAllDataBtn.onClick.AddListener(SaveMapInfo);

        editObstacleBtn.onClick.AddListener(OnEditObstacleBtnClick);
        editTranslucentBtn.onClick.AddListener(OnEditTranslucentBtnClick);
        posInfoCloseBtn.onClick.AddListener(ClosePosInfo);
        posInfoDelBtn.onClick.AddListener(DelSignPoint);
        posInfoCopyBtn.onClick.AddListener(OnPosInfoCloseBtnClick);
        editSignPointBtn.onClick.AddListener(OnEditSignPointBtnClick);

        polyEditorCountInput.onValueChanged.AddListener(OnPolyEditorCountInputChange);
        polyEditorRangeInput.onValueChanged.AddListener(OnpolyEditorRangeInputChange);
        polyEditorSureBtn.onClick.AddListener(OnPolyEditorSureBtnClick);
        polyEditorCancleBtn.onClick.AddListener(OnPolyEditorCancleBtnClick);
        closeMapListBtn.onClick.AddListener(OnCloseMapBtnListClick);
        searchMapBtns.onValueChanged.AddListener(SerchMapResult);
        S_OperationMsgBox("提示", "请点击右侧 显示地图列表按钮，选择要编辑的地图");
    }

    /// <summary>   
    /// 搜索地图匹配
    /// </summary>
    private void SerchMapResult(string inputMap)
    {
        // Case-insensitive substring match against button names, which are the resNames. For
        // example, "EST" shows a button named "forest01". Empty input shows every button again.
        if (!string.IsNullOrEmpty(inputMap))
        {
            if (mapBtnParent.transform.childCount > 0)
            {
                // Hides all buttons first, so only matches become visible in the second pass.
                for (int i = 0; i < mapBtnParent.transform.childCount; i++)
                {
                    mapBtnParent.transform.GetChild(i).gameObject.SetActive(false);
                }
                for (int i = 0; i < mapBtnParent.transform.childCount; i++)
                {
                    if (mapBtnParent.transform.GetChild(i).name.ToLower().Contains(inputMap.ToLower()))
                    {
                        mapBtnParent.transform.GetChild(i).gameObject.SetActive(true);
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < mapBtnParent.transform.childCount; i++)
            {
                mapBtnParent.transform.GetChild(i).gameObject.SetActive(true);
            }
        }
    }

    /// <summary>   
    /// 编辑模式 编辑场景信息
    /// </summary>
    #region 编辑模式

    /// <summary>   
    /// 编辑踩点
    /// </summary>
    void OnEditSignPointBtnClick()
    {
        SetMapInfoByEditType(MapPolyType.None);
    }

    /// <summary>   
    /// 编辑半透
    /// </summary>
    void OnEditTranslucentBtnClick()
    {
        SetMapInfoByEditType(MapPolyType.HalfTransparentArea);
    }

    /// <summary>   
    /// 编辑障碍物
    /// </summary>
    void OnEditObstacleBtnClick()
    {
        SetMapInfoByEditType(MapPolyType.CollisionArea);
    }


    /// <summary>
    /// Sets the edit type. Switching to None turns off edit mode, so right-clicks place markers;
    /// the collision and half-transparent types turn it back on. TransferPoint and SafetyArea store
    /// the type but leave the mode and label unchanged, so a right-click in edit mode then gets the
    /// "pick a type" warning.
    /// </summary>
    private void SetMapInfoByEditType(MapPolyType editType)
    {
        currEditType = editType;

        switch (currEditType)
        {
            case MapPolyType.None:
                editorTypeInfo.text = "当前编辑类型：踩点";
                isMapEditorMode = false;
                break;
            case MapPolyType.CollisionArea:
                editorTypeInfo.text = "当前编辑类型：阻挡";
                isMapEditorMode = true;
                break;
            case MapPolyType.HalfTransparentArea:
                editorTypeInfo.text = "当前编辑类型：半透";
                isMapEditorMode = true;
                break;
            case MapPolyType.TransferPoint:
            case MapPolyType.SafetyArea:
                break;
        }
    }
    #endregion

    /// <summary>   
    /// 点触阻挡区域或者半透区域 添加节点的默认数据
    /// </summary>
    #region 编辑器初始化数据
    public void ShowPolyEditorInfo()
    {
        // Opens the new-area dialog with values from the current selection. A stored count or
        // range of 0 falls back to 4 and 4f.
        polyEditorGo.SetActive(true);

        if (mapPolySphere != null)
        {
            polyCount = mapPolySphere.polyCount == 0 ? 4 : mapPolySphere.polyCount;
            polyRange = mapPolySphere.polyRange == 0 ? 4f : mapPolySphere.polyRange;
        }
        else
        {
            polyCount = 4;
            polyRange = 4f;
        }
        // Setting InputField.text fires onValueChanged, so the handlers below re-parse these same
        // values into polyCount and polyRange.
        polyEditorCountInput.text = polyCount.ToString();
        polyEditorRangeInput.text = polyRange.ToString();
    }

    /// <summary>
    /// Empty input shows a warning and keeps the previous count; text that does not parse is
    /// ignored silently. Any parsed integer is accepted.
    /// </summary>
    void OnPolyEditorCountInputChange(string inputNum)
    {
        if (string.IsNullOrEmpty(inputNum))
        {
            S_OperationMsgBox("警告", "输入内容不能为空");
            return;
        }
        if (int.TryParse(inputNum, out int count))
        {
            polyCount = count;
        }
    }


    /// <summary>
    /// Same rules as the count input. float.TryParse uses the current culture's decimal separator.
    /// </summary>
    void OnpolyEditorRangeInputChange(string inputRange)
    {
        if (string.IsNullOrEmpty(inputRange))
        {
            S_OperationMsgBox("警告", "输入内容不能为空");
            return;
        }
        if (float.TryParse(inputRange, out float range))
        {
            polyRange = range;
        }
    }

    void OnPolyEditorCancleBtnClick()
    {
        polyEditorGo.SetActive(false);
    }
    /// <summary>
    /// Builds the area at the ground point that opened the dialog, using the edit type active when
    /// confirm is pressed.
    /// </summary>
    void OnPolyEditorSureBtnClick()
    {
        polyEditorGo.SetActive(false);

        CreateMapPolySphere(currEditType, currClickPos, polyCount, polyRange);
    }

    /// <summary>
    /// Instantiates an area under sphereParent at pos with half scale. It registers the area under
    /// the next free group of its type, then lets Refresh lay out its points (vecs is null for a
    /// fresh area, or a point list when copying). TransferPoint and SafetyArea areas are never
    /// registered, so they are not saved.
    /// </summary>
    public void CreateMapPolySphere(MapPolyType mapPolyType, Vector3 pos, int pCount, float pRange, List<Vector3> vecs = null)
    {
        var polySphere = Instantiate(polySphereGo);
        polySphere.transform.parent = sphereParent.transform;
        polySphere.transform.localPosition = pos;
        polySphere.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        polySphere.SetActive(true);
        var mapPolySphere = polySphere.GetComponent<MapPolySphere>();

        switch (mapPolyType)
        {
            case MapPolyType.CollisionArea:
                // The group is read before Add. For example, existing keys {0, 2} give 3.
                mapPolySphere.groupIndex = PolyGroup;
                mapPolySpheres.Add(PolyGroup, mapPolySphere);
                break;
            case MapPolyType.HalfTransparentArea:
                mapPolySphere.groupIndex = TransGroup;
                mapTransSpheres.Add(TransGroup, mapPolySphere);
                break;
            case MapPolyType.TransferPoint:
            case MapPolyType.SafetyArea:
                break;
        }

        mapPolySphere.Refresh(mapPolyType, pCount, pRange, vecs);
        // The new area becomes the selection, so a copy right after duplicates it.
        this.mapPolySphere = mapPolySphere;
    }
    /// <summary>
    /// Duplicates the selected area with the same type, position, count, range and current point
    /// positions, under a new group index.
    /// </summary>
    void CopyLastpolySphere()
    {
        if (mapPolySphere != null)
        {
            CreateMapPolySphere(mapPolySphere.mapPolyType, mapPolySphere.transform.localPosition, mapPolySphere.polyCount, mapPolySphere.polyRange, mapPolySphere.GetSpheresPos());
        }
    }
    #endregion

    #region 基础功能
    /// <summary>
    /// Wired to the copy button. It puts the coordinate text on the system clipboard through
    /// TextEditor's select-all and copy, then hides the panel.
    /// </summary>
    void OnPosInfoCloseBtnClick()
    {
        TextEditor t = new TextEditor
        {
            text = PosInfo.text
        };
        t.OnFocus();
        t.SelectAll();
        t.Copy();

        ClosePosInfo();
    }

    void ClosePosInfo()
    {
        PointInfoTips.SetActive(false);
    }

    /// <summary>
    /// Closes the panel and destroys the last selected or created marker.
    /// </summary>
    void DelSignPoint()
    {
        ClosePosInfo();
        if (signPointGo != null)
        {
            Destroy(signPointGo);
        }
    }

    #endregion

    #region 渲染地图信息

    void InitMapData()
    {
        // Loads every TextAsset under Resources/mapdata. Only names starting with "map_" are
        // parsed, and the JSON root is cast to a string-keyed dictionary for
        // MapTemplate.ParseJson.
        Object[] dataObjs = Resources.LoadAll<TextAsset>("mapdata");
        foreach (var o in dataObjs)
        {
            if (o.name.StartsWith("map_"))
            {
                var obj = (Dictionary<string, object>)Jsontext.ReadeData(((TextAsset)o).text);
                MapTemplate mapTemp = new MapTemplate();
                mapTemp.ParseJson(obj);

                // Duplicate resNames keep the first template and skip later ones.
                if (!allTempMaps.ContainsKey(mapTemp.resName))
                {
                    allTempMaps.Add(mapTemp.resName, mapTemp);
                }
            }
        }
    }

    /// <summary>
    /// Fills the info dialog from the open map; without an open map it only shows a prompt.
    /// </summary>
    void ShowMapInfo()
    {
        if (currentMapNode == null)
        {
            S_OperationMsgBox("提示", "请先选择一个地图显示", "确认");
            return;
        }
        inputResName.text = currentMapNode.resName;
        inputResDesc.text = currentMapNode.desc;
        inputRow.text = currentMapNode.rowCount.ToString();
        inputCol.text = currentMapNode.colCount.ToString();
        uiMapInfo.SetActive(true);
    }

    void MapInfoSaveBtn()
    {
        // Row and column must both parse as integers, or nothing changes.
        if (!int.TryParse(inputRow.text, out int row) || !int.TryParse(inputCol.text, out int col))
        {
            S_OperationMsgBox("警告", "行列必须为整数");
            return;
        }
        oldResName = currentMapNode.resName;
        currentMapNode.resName = inputResName.text;
        currentMapNode.desc = inputResDesc.text;
        currentMapNode.rowCount = row;
        currentMapNode.colCount = col;
        // After a rename, the stored template moves to the new key and takes the new name, so
        // later lookups by currentMapNode.resName find it.
        if (oldResName != currentMapNode.resName && allTempMaps.TryGetValue(oldResName, out MapTemplate oldTemp))
        {
            allTempMaps.Remove(oldResName);
            oldTemp.resName = currentMapNode.resName;
            allTempMaps[currentMapNode.resName] = oldTemp;
        }
        uiMapInfo.SetActive(false);
        // Writes map_<newName>.json, but only when the map has at least one area.
        SaveCurrSceneToFile2();
        var oldPath = Application.dataPath + "/Resources/" + jsonPath + string.Format("map_{0}.json", oldResName);
        var newPath = Application.dataPath + "/Resources/" + jsonPath + string.Format("map_{0}.json", currentMapNode.resName);
        // The old file is deleted only if the new file now exists. A rename of a map with no areas
        // writes nothing, so the old file stays.
        if (oldResName != currentMapNode.resName && File.Exists(newPath))
        {
            File.Delete(oldPath);
        }
    }

    void MapInfoCancleBtn()
    {
        uiMapInfo.SetActive(false);
    }

    void OnResetCameraClick()
    {
        // Resets both values, since the camera may use either perspective or orthographic
        // projection.
        mapCamera.fieldOfView = 90;
        mapCamera.orthographicSize = 7;
    }

    void OnShowHelpBtnClick()
    {
        helpTipsGo.SetActive(true);
    }

    void OnCloseTipsBtnClick()
    {
        helpTipsGo.SetActive(false);
    }

    private void OnCloseMapBtnListClick()
    {
        mapBtnListGo.SetActive(false);
    }

    void OnShowMapBtnClick()
    {
        // Buttons are built only once, on the first open; later opens reuse them as they are.
        if (mapBtnParent.transform.childCount == 0)
        {
            foreach (MapTemplate item in allTempMaps.Values)
            {
                var mapBtn = Instantiate(mapBtnGo);
                mapBtn.transform.parent = mapBtnParent.transform;
                mapBtn.transform.localPosition = Vector3.zero;
                mapBtn.transform.localScale = Vector3.one;
                mapBtn.transform.localEulerAngles = Vector3.zero;
                // The button name is the resName, which SerchMapResult matches against.
                mapBtn.name = item.resName;
                Text mapBtnName = mapBtn.transform.Find("Text").GetComponent<Text>();
                if (!string.IsNullOrEmpty(item.desc))
                {
                    // The label shows the resName with the description in parentheses, or a
                    // placeholder text when there is no description.
                    mapBtnName.text = string.Format("{0}\n({1})", item.resName, item.desc);
                }
                else
                {
                    mapBtnName.text = "暂无名称";
                }
                // The foreach variable is new on each pass, so each lambda opens its own template.
                mapBtn.GetComponent<Button>().onClick.AddListener(() => { OnMapBtnClick(item); });
                mapBtn.SetActive(true);
            }
        }
        mapBtnListGo.SetActive(true);
    }

    /// <summary>   
    /// 显示当前小地图
    /// </summary>
    void OnMapBtnClick(MapTemplate node)
    {
        mapBtnListGo.SetActive(false);
        if (node != null)
        {
            if (currentMapNode != null)
            {
                if (node.resName == currentMapNode.resName) { return; }
            }

            // Must run before ShowSphere, because the area dictionaries reject the group keys of
            // the previous map.
            ClearData();
            ObjectUtil.DestroyChildren(mapParentPos);
            ObjectUtil.DestroyChildren(sphereParent.transform);

            int row = node.rowCount;
            int col = node.colCount;
            var tIndex = 0;

            // row counts tiles along x and col counts tile lines along y. With mapBoxsize 6.6, row
            // 3 and col 2, the map is 19.8 by 13.2.
            mapWidth = mapBoxsize * row;
            mapHeight = mapBoxsize * col;
            // Camera and player are centred over the grid, one box length back on z. The player is
            // turned 180 degrees about y.
            var position = new Vector3(mapWidth / 2.0f, mapHeight / 2.0f, -(mapBoxsize));
            mapCamera.transform.position = position;
            player.transform.position = position;
            player.transform.eulerAngles = new Vector3(0, 180f, 0);
            var size = row * col;

            // Tiles are numbered from 1 so i matches the texture suffix.
            for (int i = 1; i <= size; i++)
            {
                var mapObj = Instantiate(mapPrefab);
                mapObj.transform.parent = mapParentPos;
                mapObj.transform.localScale = new Vector2(mapBoxsize, mapBoxsize);

                // tIndex is the 1-based position in the current line. With row 3, i = 1, 2, 3
                // gives 1, 2, 3 (3 % 3 is 0 and is mapped to 3), and i = 4 starts over at 1.
                tIndex = i % row;
                if (tIndex % row == 0)
                {
                    tIndex = row;
                }
                // x is the tile centre, box/2 + box*(tIndex-1). y is the centre of the current
                // line, box*col - box/2. For example, row 3, col 2, box 6.6: the first line sits
                // at y 9.9, the second at 3.3.
                mapObj.transform.localPosition = new Vector2(((mapBoxsize / 2) + mapBoxsize * (tIndex - 1)), mapBoxsize * col - mapBoxsize / 2);
                // After the last tile in a line, the local col drops by one, so the next line is
                // placed one box lower. node.colCount is not changed.
                if (tIndex % row == 0)
                {
                    col--;
                }

                try
                {
                    Texture texture = null;
                    // Looks for Map/<resName>/<resName>_<i> in Resources and falls back to
                    // Map/t2d_black when it is missing.
                    var resName = string.Format("Map/{0}/{0}_{1}", node.resName, i);
                    if (Resources.Load<Texture2D>(resName) != null)
                    {
                        texture = Resources.Load<Texture2D>(resName);
                    }
                    else
                    {
                        texture = Resources.Load<Texture2D>("Map/t2d_black");
                    }
                    mapObj.GetComponent<Renderer>().material.mainTexture = texture;
                    // The name records the tile number and its world x and z.
                    mapObj.name = string.Format("{0}-{1}", i, new Vector2(mapObj.transform.position.x, mapObj.transform.position.z));
                    // The collider gives ClickShowInfo's raycast something to hit on empty ground.
                    mapObj.AddComponent<BoxCollider>();
                    mapObj.SetActive(true);
                }
                catch (System.Exception e)
                {
                    // A failed tile is logged and skipped; the loop continues with the next one.
                    Debug.Log(e);
                }
            }
            mapInfo.text = string.Format("资源描述：{0}\n资源名：{1}", node.desc, node.resName);
            // Set only after the grid is built; areas are rebuilt only in edit mode.
            currentMapNode = node;
            if (isMapEditorMode)
            {
                ShowSphere(node.resName);

            }
        }
        else
        {
            S_OperationMsgBox("警告", "当前所选地图暂无资源，敬请期待后期加入");
            return;
        }
    }
    #endregion

    /// <summary>   
    /// 显示小球并且连接
    /// </summary>
    void ShowSphere(string resName)
    {
        // Rebuilds the stored collision areas, then the half-transparent areas, of the chosen map.
        if (allTempMaps.ContainsKey(resName))
        {
            CreatMapPolyAera(allTempMaps[resName].collisionDatas);
            CreatMapPolyAera(allTempMaps[resName].halfTransparentDatas);
            S_OperationMsgBox("提示", "请点击右侧 我要编辑阻挡区 或者 我要编辑半透区 按钮，选择对应的编辑类型");
        }
    }

    /// <summary>
    /// Next half-transparent group: the largest existing groupIndex plus one, or 0 when there are
    /// none. For example, {0, 1, 4} gives 5. Gaps are not reused.
    /// </summary>
    public int TransGroup
    {
        get
        {
            int group = 0;
            List<int> orderGroup = new List<int>();
            if (mapTransSpheres != null && mapTransSpheres.Count > 0)
            {
                foreach (MapPolySphere item in mapTransSpheres.Values)
                {
                    orderGroup.Add(item.groupIndex);
                    orderGroup.Sort();
                }
            }
            if (orderGroup.Count > 0)
            {
                group = orderGroup[orderGroup.Count - 1] + 1;
            }
            return group;
        }
    }

    /// <summary>
    /// Next collision group, worked out the same way as TransGroup from mapPolySpheres.
    /// </summary>
    public int PolyGroup
    {
        get
        {
            int group = 0;
            List<int> orderGroup = new List<int>();
            if (mapPolySpheres != null && mapPolySpheres.Count > 0)
            {
                foreach (MapPolySphere item in mapPolySpheres.Values)
                {
                    orderGroup.Add(item.groupIndex);
                    orderGroup.Sort();
                }
            }
            if (orderGroup.Count > 0)
            {
                group = orderGroup[orderGroup.Count - 1] + 1;
            }
            return group;
        }
    }

    /// <summary>   
    /// 构建多边形区域
    /// </summary>
    void CreatMapPolyAera(List<MapAreaData> mapAreas)
    {
        if (mapAreas != null && mapAreas.Count > 0)
        {
            var areaList = mapAreas;
            for (int i = 0; i < areaList.Count; i++)
            {
                var mapArea = areaList[i];
                List<Vector3> vecs = new List<Vector3>();
                for (int j = 0; j < mapArea.areaData.Count; j++)
                {
                    var mapPoints = mapArea.areaData[j];
                    vecs.Add(mapPoints.pointPos);
                }
                var polySphere = Instantiate(polySphereGo);
                polySphere.transform.parent = sphereParent.transform;
                polySphere.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                polySphere.SetActive(true);
                var mapPolySphere = polySphere.GetComponent<MapPolySphere>();
                mapPolySphere.groupIndex = mapArea.areaData[0].pointGroup;
                mapPolySphere.mapPolyType = (MapPolyType)mapArea.areaData[0].collisionType;
                mapPolySphere.SetText(mapPolySphere.mapPolyType);
                mapPolySphere.polyCount = vecs.Count;

                // Point count is set from the stored points before they are created, and no
                // Refresh is called, so the saved layout is kept as is.
                mapPolySphere.CreatePosSphere(vecs);
                if (mapPolySphere.mapPolyType == MapPolyType.CollisionArea)
                {
                    mapPolySpheres.Add(mapPolySphere.groupIndex, mapPolySphere);
                }
                else if (mapPolySphere.mapPolyType == MapPolyType.HalfTransparentArea)
                {
                    mapTransSpheres.Add(mapPolySphere.groupIndex, mapPolySphere);
                }
            }
        }
    }

    /// <summary>   
    /// 鼠标交互 操作临生成的节点
    /// </summary>
    void Update()
    {
        // Scrolling out widens the view and scrolling in narrows it: field of view by 4 and
        // orthographic size by 2 per frame with input. The limits are checked before each step, so
        // a value can end up one step past them.
        if (Input.GetAxis("Mouse ScrollWheel") < 0)
        {
            if (mapCamera.fieldOfView <= 200)
                mapCamera.fieldOfView += 4;

            if (mapCamera.orthographicSize <= 80)
                mapCamera.orthographicSize += 2;

        }
        else if (Input.GetAxis("Mouse ScrollWheel") > 0)
        {
            if (mapCamera.fieldOfView >= 2)
                mapCamera.fieldOfView -= 4;
            if (mapCamera.orthographicSize >= 2)
                mapCamera.orthographicSize -= 2;
        }

        // Editing and marker placement happen on right-button release.
        if (Input.GetMouseButtonUp(1))
        {
            ClickShowInfo(1);
        }


        #region 中键鼠标移动
        if (Input.GetMouseButtonDown(2))
        {
            startPos = Input.mousePosition;
        }

        // Each frame while held, the player moves by the offset from the press point times 0.005,
        // so speed grows with drag distance. For example, 100 px to the right moves 0.5 units per
        // frame.
        if (Input.GetMouseButton(2))
        {
            dragPos = Input.mousePosition;
            if (startPos != dragPos)
            {
                player.transform.position = player.transform.position + (dragPos - startPos) * 0.005f;
            }
        }

        if (Input.GetMouseButtonUp(2))
        {
            endPos = Input.mousePosition;
        }

        #endregion


    }

    /// <summary>
    /// Only pressType 1 acts. The ray comes from mapCamera through the cursor and needs a collider:
    /// a tile, a point sphere, an area sphere or a marker.
    /// </summary>
    void ClickShowInfo(int pressType)
    {
        if (pressType == 1 && Physics.Raycast(mapCamera.ScreenPointToRay(Input.mousePosition), out RaycastHit rch))
        {
            if (rch.collider != null && rch.collider.gameObject != null)
            {
                if (isMapEditorMode)
                {
                    #region 编辑数据
                    // In edit mode, a hit is checked in this order: a point sphere, then an area
                    // handle, then empty ground.
                    if (currEditType == MapPolyType.CollisionArea || currEditType == MapPolyType.HalfTransparentArea)
                    {
                        if (rch.collider.gameObject.GetComponent<MapPosSphere>() != null)
                        {
                            clickSphere = rch.collider.gameObject.GetComponent<MapPosSphere>();
                            // The delete runs only from the dialog's confirm callback; clickSphere
                            // keeps the target until then.
                            S_OperationMsgBox("警告", "确定要删除当前点吗？", "", "", DelPosSphere, null);
                        }
                        else if (rch.collider.gameObject.GetComponent<MapPolySphere>() != null)
                        {
                            mapPolySphere = rch.collider.gameObject.GetComponent<MapPolySphere>();
                            isHasSphere = true;
                            // Confirm deletes the selected area and cancel copies it; both work on
                            // mapPolySphere.
                            S_OperationMsgBox("提示", "请选择删除或者添加", "删除", "复制", DelAreaSphere, CopyLastpolySphere);
                        }
                        else
                        {
                            isHasSphere = false;
                            currClickPos = rch.point;
                            bool isHit = false;

                            // A ground click is tested only against areas of the current type,
                            // using their current point positions. The first area containing the
                            // point, in dictionary order, gets the new point.
                            if (currEditType == MapPolyType.HalfTransparentArea)
                            {
                                if (mapTransSpheres.Count > 0)
                                {
                                    foreach (MapPolySphere item in mapTransSpheres.Values)
                                    {
                                        if (Triangulation.IsPointInsidePolygon(currClickPos, item.GetSpheresPos()))
                                        {
                                            isHit = true;
                                            mapPolySphere = item;
                                            break;
                                        }
                                    }
                                }
                            }
                            else if (currEditType == MapPolyType.CollisionArea)
                            {
                                if (mapPolySpheres.Count > 0)
                                {
                                    foreach (MapPolySphere item in mapPolySpheres.Values)
                                    {
                                        if (Triangulation.IsPointInsidePolygon(currClickPos, item.GetSpheresPos()))
                                        {
                                            isHit = true;
                                            mapPolySphere = item;
                                            break;
                                        }
                                    }
                                }
                            }

                            if (isHit)
                            {
                                mapPolySphere.AddPoint(currClickPos);
                            }
                            else
                            {
                                // No area contains the click, so the dialog opens to start a new
                                // area at currClickPos.
                                ShowPolyEditorInfo();
                            }
                        }
                    }
                    else
                    {
                        // Edit mode is on, but the type is not collision or half-transparent.
                        S_OperationMsgBox("警告", "请先选择要编辑的区域类型");
                    }
                    #endregion
                }
                else
                {
                    #region 显示点信息

                    clickPointVec = rch.point;
                    PointInfoTips.gameObject.SetActive(true);
                    // Shows x and y to two decimals, for example [12.30,4.05].
                    PosInfo.text = string.Format("[{0},{1}]", clickPointVec.x.ToString("0.00"), clickPointVec.y.ToString("0.00"));

                    // Clicking an existing marker selects it for deletion instead of stacking a
                    // new one.
                    if (rch.collider.gameObject.GetComponent<MapSignSphere>() != null)
                    {
                        signPointGo = rch.collider.gameObject;
                    }
                    else
                    {
                        //创建新点
                        var signGo = Instantiate(mapSignSphere);
                        signGo.transform.parent = sphereParent.transform;
                        signGo.transform.localPosition = clickPointVec;
                        signGo.transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
                        // The marker's label repeats the coordinate text shown in the panel.
                        signGo.transform.Find("GroupText").GetComponent<TextMesh>().text = string.Format("[{0},{1}]", clickPointVec.x.ToString("0.00"), clickPointVec.y.ToString("0.00"));
                        signGo.SetActive(true);
                        signPointGo = signGo;
                    }


                    #endregion
                }

            }
        }
    }

    public void DelPosSphere()
    {
        // An area with three or fewer points is removed as a whole, from its dictionary and from
        // the scene, rather than dropping below three points. Larger areas lose only the clicked
        // point.
        if (clickSphere.mapPolySphere.mapPosSpheres.Count <= 3)
        {
            if (clickSphere.mapPolySphere.mapPolyType == MapPolyType.HalfTransparentArea)
            {
                mapTransSpheres.Remove(clickSphere.mapPolySphere.groupIndex);
            }
            else if (clickSphere.mapPolySphere.mapPolyType == MapPolyType.CollisionArea)
            {
                mapPolySpheres.Remove(clickSphere.mapPolySphere.groupIndex);
            }

            Destroy(clickSphere.mapPolySphere.gameObject);
            return;
        }
        clickSphere.mapPolySphere.DelPoint(clickSphere);
    }

    /// <summary>
    /// Removes the selected area from its type's dictionary by groupIndex and destroys its object.
    /// </summary>
    public void DelAreaSphere()
    {
        if (mapPolySphere.mapPolyType == MapPolyType.CollisionArea)
        {
            mapPolySpheres.Remove(mapPolySphere.groupIndex);
        }
        else if (mapPolySphere.mapPolyType == MapPolyType.HalfTransparentArea)
        {
            mapTransSpheres.Remove(mapPolySphere.groupIndex);
        }

        Destroy(mapPolySphere.gameObject);
    }

    /// <summary>   
    /// 删除场景生成的对象
    /// </summary>
    public void ClearData()
    {
        // Resets lookups and the edit type only. The area objects are destroyed separately by
        // OnMapBtnClick, and isMapEditorMode is left as it is.
        currClickPos = Vector2.zero;
        mapPolySpheres.Clear();
        mapTransSpheres.Clear();
        currEditType = MapPolyType.None;
        editorTypeInfo.text = "当前编辑类型：无";
    }

    /// <summary>   
    /// 保存当前场景
    /// </summary>
    public void SavaCurrSceneData()
    {
        // Asks for confirmation; the write happens in the confirm callback.
        S_OperationMsgBox("当前场景保存", "确定保存当前场景信息吗？", "", "", SaveCurrSceneToFile2);
    }

    /// <summary>
    /// Saves when either dictionary has an area; otherwise it writes nothing and leaves the stored
    /// template unchanged. Requires an open map, since it reads currentMapNode.
    /// </summary>
    void SaveCurrSceneToFile2()
    {
        if ((mapPolySpheres != null && mapPolySpheres.Count > 0) || (mapTransSpheres.Count > 0 && mapTransSpheres.Count > 0))
        {
            MapTemplate mapTemp = new MapTemplate();
            mapTemp.collisionDatas = new List<MapAreaData>();
            mapTemp.halfTransparentDatas = new List<MapAreaData>();

            if (mapPolySpheres != null && mapPolySpheres.Count > 0)
            {
                // Each area becomes one MapAreaData holding every point's currData in
                // mapPosSpheres order, which is the vertex order written to the file.
                foreach (MapPolySphere item in mapPolySpheres.Values)
                {
                    MapAreaData areaData = new MapAreaData();
                    var data = new List<MapSphereData>();
                    for (int i = 0; i < item.mapPosSpheres.Count; i++)
                    {
                        data.Add(item.mapPosSpheres[i].currData);
                    }
                    areaData.areaData = data;
                    mapTemp.collisionDatas.Add(areaData);
                }
            }

            if (mapTransSpheres != null && mapTransSpheres.Count > 0)
            {
                foreach (MapPolySphere item in mapTransSpheres.Values)
                {
                    MapAreaData areaData = new MapAreaData();
                    var data = new List<MapSphereData>();
                    for (int i = 0; i < item.mapPosSpheres.Count; i++)
                    {
                        data.Add(item.mapPosSpheres[i].currData);
                    }
                    areaData.areaData = data;
                    mapTemp.halfTransparentDatas.Add(areaData);
                }
            }

            mapTemp.resName = currentMapNode.resName;
            mapTemp.desc = currentMapNode.desc;
            mapTemp.rowCount = currentMapNode.rowCount;
            mapTemp.colCount = currentMapNode.colCount;

            // A fresh template replaces the stored one, so the next ShowSphere for this map reads
            // the edited areas.
            if (allTempMaps.ContainsKey(currentMapNode.resName))
            {
                allTempMaps[currentMapNode.resName] = mapTemp;
            }
            else
            {
                allTempMaps.Add(currentMapNode.resName, mapTemp);
            }

            StringBuilder jsonStr = Jsontext.WriteData(mapTemp);
            var path = Application.dataPath + "/Resources/" + jsonPath + string.Format("map_{0}.json", currentMapNode.resName);
            // FileMode.Create makes a new file or truncates an existing one; the JSON is written
            // as UTF-8 bytes.
            FileStream fileInfo = new FileStream(path, FileMode.Create);
            var bytes = Encoding.UTF8.GetBytes(jsonStr.ToString());
            fileInfo.Write(bytes, 0, bytes.Length);
            fileInfo.Flush();
            fileInfo.Close();
            fileInfo.Dispose();
            S_OperationMsgBox("保存路径", path);
        }
        else
        {
            S_OperationMsgBox("警告", "当前暂无可保存的信息");
        }
    }

    /// <summary>
    /// Writes every template in allTempMaps, including maps never opened, each to its own
    /// map_&lt;resName&gt;.json.
    /// </summary>
    void SaveAllMap()
    {
        foreach (var item in allTempMaps.Values)
        {
            StringBuilder jsonStr = Jsontext.WriteData(item);
            FileStream fileInfo = new FileStream(Application.dataPath + "/Resources/" + jsonPath + string.Format("map_{0}.json", item.resName), FileMode.Create);
            var bytes = Encoding.UTF8.GetBytes(jsonStr.ToString());
            fileInfo.Write(bytes, 0, bytes.Length);
            fileInfo.Flush();
            fileInfo.Close();
            fileInfo.Dispose();
        }
    }
    public void SaveMapInfo()
    {
        S_OperationMsgBox("所有场景保存", "确定保存所有场景信息吗？", "", "", SaveAllMap);
    }

    /// <summary>
    /// Static, so any class can show a dialog. It builds an OperationMessageBox with optional
    /// button texts and callbacks, centres its ui, caches the first Canvas found, and sets it to
    /// screen-space overlay.
    /// </summary>
    public static void S_OperationMsgBox(string title, string content, string confirmStr = "", string cancleStr = "",
        OnConfirmBtnClick ConfirmCallBack = null, OnCancleBtnClick CancleCallBack = null, bool isClose = true)
    {

        GameObject ui = new OperationMessageBox(title, content, confirmStr, cancleStr, ConfirmCallBack, CancleCallBack, isClose).ui;
        ui.transform.localPosition = Vector3.zero;
        if (canvas == null)
        {
            canvas = FindObjectOfType<Canvas>();
        }
        canvas.renderMode = RenderMode.ScreenSpaceOverlay;
    }

    private static Canvas canvas;

    /// <summary>
    /// Shows only the areas whose type matches currEditType; with any other type, every area is
    /// hidden.
    /// </summary>
    public void OnEditModeChange()
    {
        if (mapPolySpheres.Count > 0)
        {
            foreach (MapPolySphere item in mapPolySpheres.Values)
            {
                item.gameObject.SetActive(currEditType == MapPolyType.CollisionArea);
            }
        }
        if (mapTransSpheres.Count > 0)
        {
            foreach (MapPolySphere item in mapTransSpheres.Values)
            {
                item.gameObject.SetActive(currEditType == MapPolyType.HalfTransparentArea);
            }
        }
    }
}
