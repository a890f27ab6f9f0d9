/*
 * Loads a map's asset bundle, parses its layout JSON, and keeps a 6×4 window of map tile textures
 * around the camera; missing tiles are fetched from the cache path or downloaded at runtime.
 * MapCreateMgr is a singleton: reloadMapDepends must fill the map-to-package table before ShowMap
 * runs. ShowMap then parses the map template, lays out the tile grid and its size, builds a
 * spatial hash of half-transparent polygons, and sets the camera clamp limits. After the first
 * ShowMap, LateUpdate clamps the cameras each frame and re-selects the tile window from the
 * clamped camera position. Download coroutines write into the same texture dictionary and refresh
 * the window.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using LuxRenderNS;
using System.IO;
using System.Linq;
using System;
using UnityEngine.AI;
 
/// <summary>
/// Each time the component is enabled it adds 0.01 to the local z of its RectTransform, so repeated
/// enables add up.
/// </summary>
public class JoyStackccFuzhu : MonoBehaviour
{
    public void OnEnable()
    {
        RectTransform rt = this.transform.GetComponent<RectTransform>();
        rt.localPosition += new Vector3(0, 0, 0.01f);
    }
}
/// <summary>
/// One polygon area, given as an ordered list of points; CreatMapPolyArea reads only each point's
/// pointPos.
/// </summary>
public class MapAreaData
{
    public List<MapSphereData> areaData;
}
/// <summary>
/// One vertex of a map area polygon, with its group, type and collision codes.
/// </summary>
public class MapSphereData
{
    public Vector2 pointPos;
    public int pointGroup;
    public int orderIndex;//类型(0:新版默认可走,1:新版阻挡类型,6:不可行走区域)
    public int collisionType;//客户端new编辑器可走路点:默认1，不可走:3

    public MapSphereData(int group, Vector2 pos, int order,int collisionId)
    {
        pointGroup = group;
        pointPos = pos;
        orderIndex = order;
        collisionType = collisionId;
    }
}
public class MapServerInfoData
{
    public string mapId;//表的ID
    public string mapName;//场景名
    public int rowCount;//横着格子数
    public int colCount;//竖着格子数
    public List<MapServerAreaData> collisionDatas;//阻挡及移动区域数据
}
public class MapServerAreaData
{
    public List<Vector2> areaServerData;
}
/// <summary>
/// The map view manager: it owns the loaded map bundle, the tile texture cache, the
/// half-transparent polygon grid and the camera clamp limits.
/// </summary>
public class MapCreateMgr : MonoBehaviour
{
    public static string resURL = "http://203.0.113.97:8081/clientres/android/map/";
    public static float mapBoxsize =6.6f;//多贴图方块直径
    public Transform mapParentPos;
    public Transform mapPolyParent;
    /// <summary>
    /// Map size in world units: mapBoxsize times rowCount for the width and times colCount for the
    /// height, set in GetMapBoxPosList.
    /// </summary>
    public float mapWidth;
    public float mapHeight;
    public string resName;
    private float cameraDis = 5f;
    private float cameraWith;
    private float cameraHeight;
    /// <summary>
    /// Cell size of the half-transparent spatial hash, in polygon coordinate units.
    /// </summary>
    private int gridSize = 10;
    /// <summary>
    /// Maps a packed cell key (y &lt;&lt; 16 | x) to the polygons whose padded bounds touch that
    /// cell; Awake also hands this instance to PolyNav2D.Parameter.
    /// </summary>
    public Dictionary<int, List<PolyNav2D.Polygon>> halfTransGrids = new Dictionary<int, List<PolyNav2D.Polygon>>();
    public CameraGreyImageEffect mainGreyEffect  ;//打开黑白
    private PolygonCollider2D polyCollider;
    public Vector3[][] obstaclesArea;//用于碰撞的
    /// <summary>
    /// World position used to pick the tile window: the role position at ShowMap, then the clamped
    /// camera parent position every LateUpdate.
    /// </summary>
    private Vector3 csTrans;
    private MapTemplate node;
    [HideInInspector]
    public PolyNav2D polyNav;

    public PolyNav2D polyNavOther;
    public GameObject cameraParent;
    public Camera MainCamera;
    public Camera miniMapCamera;
    public GameObject miniMapParent; 
    /// <summary>
    /// 屏幕在地图边缘时，用于地图位置限制
    /// </summary>
    private float minX;
    private float maxX;
    private float minZ;
    private float maxZ;

    /// <summary>
    /// Clamp limits for the minimap camera parent, computed in ShowMap from the minimap camera's
    /// orthographic size.
    /// </summary>
    private float miniminX;
    private float minimaxX;
    private float miniminZ;
    private float minimaxZ;

    /// <summary>
    /// 贴图
    /// </summary>
    private List<Vector3> mapBoxPosList = new List<Vector3>();
    /// <summary>
    /// Tile centre positions keyed by 1-based tile number, in the same top-row-first order as
    /// mapBoxPosList.
    /// </summary>
    private Dictionary<int, Vector3> needShowMapBoxDic = new Dictionary<int, Vector3>();
    private List<GameObject> boxGoList = new List<GameObject>();
    private float orthographicSize = 6.5f;
    private float miniMaporthographicSize = 13f;
    private Dictionary<string, string> mapDepends = new Dictionary<string, string>();
    /// <summary>
    /// Parsed map templates keyed by GameMain.mapRes, so each map's JSON is parsed only once per
    /// manager instance.
    /// </summary>
    private Dictionary<string, MapTemplate> o_mapDataCacheDic = new Dictionary<string, MapTemplate>();

    /// <summary>
    /// Sets the singleton and shares the half-transparent grid dictionary with PolyNav2D, so later
    /// Clear calls on halfTransGrids are seen there too.
    /// </summary>
    private void Awake()
    {
        mInstance = this;
        PolyNav2D.Parameter.halfTransGrids = halfTransGrids;
    }

    /// <summary>
    /// Rebuilds the table from map file name to package name; ShowMap uses it to find which package
    /// holds a map's bundle.
    /// </summary>
    public void reloadMapDepends()
    {
        mapDepends.Clear();
        string path = AssetFileManager.FindFile("maps/map_depends.unz");
        if (GameConfig.LocalMode)
        {
            path = AssetFileManager.FindFile("map_depends.unz");
        }

        // Each line must be "key=value": a line without '=' throws on sp[1], and a repeated key
        // makes Dictionary.Add throw.
        string[] lines = File.ReadAllLines(path);
        foreach (string line in lines)
        {
            string[] sp = line.Split(split);
            mapDepends.Add(sp[0], sp[1]);
        }
    }
    
    /// <summary>
    /// Switches the main camera to this manager's orthographic size and attaches a grey effect to
    /// it, starting disabled.
    /// </summary>
    void Start()
    {
        MainCamera = GameMain.instance.mainCamera;
        MainCamera.orthographicSize = orthographicSize;
        mainGreyEffect = ObjectUtil.AddMissingComponent<CameraGreyImageEffect>(MainCamera.gameObject);
        if (mainGreyEffect != null)
        {
            mainGreyEffect.enabled = false;
        }
    }
    /// <summary>
    /// Unload(true) also destroys the assets loaded from the current map bundle.
    /// </summary>
    void OnDestroy()
    {
        if (currentAB)
        {
            currentAB.Unload(true);
        }
    }
    /// <summary>
    /// Runs ShowMap and turns any exception into a logged error and a false result.
    /// </summary>
    public bool ShowMap2()
    {
        try
        {
            ShowMap();
            return true;
        }
        catch (System.Exception ex)
        {
            Debug.LogError(ex);
            return false;
        }
    }

    private static MapCreateMgr mInstance = null;

    public static MapCreateMgr Instance
    {
        get { return mInstance; }
    }

    /// <summary>
    /// Filled by StartCaluBox with 25 tile indices.
    /// </summary>
    List<int> createInt = new List<int>();
    int row = -1;
    int col = -1;
    private bool isInit = true;
    /// <summary>
    /// 开始计算
    /// </summary>
    /// <param name="index"></param>
    public void StartCaluBox(int index)
    {
        createInt.Clear();
        // Fills createInt with a 5×5 block of indices centred on index, using row as the row
        // stride. Example: row=10, index=55 gives t1=33 and the rows 33–37, 43–47, 53–57, 63–67,
        // 73–77. row is -1 until GetMapBoxPosList sets it.
        int t1 = index - row * 2 - 2;
        int t2 = -1;
        t2 = t1;
        for (int i1 = 0; i1 < 5; i1++)
        {
            t2 = t1 + row * i1;
            createInt.Add(t2);
            for (int i2 = 0; i2 < 4; i2++)
            {
                t2 = t2 + 1;
                createInt.Add(t2);
            }
        }
    }
    /// <summary>
    /// Builds the current map: it loads the bundle when needed, parses the template, rebuilds the
    /// tile layout and the polygon grid, sets the camera limits and loads the nav mesh. Throws on
    /// failure; ShowMap2 catches.
    /// </summary>
    public void ShowMap()
    {
        Debug.Log("ShowMap t1=" + Time.realtimeSinceStartup);
        if (GameMain.roleTrans != null)
        {
            csTrans = GameMain.roleTrans.position;
        }
        else
        {
            csTrans = Vector3.zero;
        }
        cameraParent.transform.position = csTrans;
        // Keeps the previous bundle so it is unloaded only after the new one has loaded.
        AssetBundle t1 = currentAB;
        string data = null;
        var navData = (UnityEngine.AI.NavMeshData)null;
        if (!isSuperMap)
        {
            string mapFileName = "map_" + GameMain.mapRes.ToLower();
            // A bundle is loaded only when none is loaded or the loaded one is named for a
            // different map. Otherwise data and navData stay null, and the template comes from
            // o_mapDataCacheDic.
            if (currentAB == null || (currentAB && currentAB.name.ToLower() != mapFileName + ".unz"))
            {
                string mapPackName_1 = null;
                // When the map has no entry, mapPackName_1 stays null and the path becomes
                // "maps/.unz".
                if (mapDepends.ContainsKey(mapFileName))
                {
                    mapPackName_1 = mapDepends[mapFileName];
                }

                string packPath = AssetFileManager.FindFile("maps/" + mapPackName_1 + ".unz");
                if (GameConfig.LocalMode)
                {
                    packPath = AssetFileManager.FindFile(mapPackName_1 + ".unz");
                }

                PackageFile pf = new PackageFile();
                pf.Load(packPath);

                byte[] mapBytes = pf.FindFile(mapFileName);

                // LoadAllAssets runs before the named loads below. The bundle must contain nav_,
                // map_ and black_ assets named after mapRes; a missing text asset throws a
                // NullReferenceException.
                currentAB = AssetBundle.LoadFromMemory(mapBytes);
                currentAB.LoadAllAssets();
                string navAssetName = string.Format("nav_{0}", GameMain.mapRes);
                navData = currentAB.LoadAsset<NavMeshData>(navAssetName);
                data = currentAB.LoadAsset<TextAsset>(string.Format("map_{0}", GameMain.mapRes)).text;
                // A comma-separated list of 1-based tile numbers that are always drawn black.
                // Empty entries are skipped, so "3,,7," gives {3, 7}.
                string[] blackData = currentAB.LoadAsset<TextAsset>(string.Format("black_{0}", GameMain.mapRes)).text.Split(',');
                blackBlocks = new HashSet<int>();
                for (int i = 0; i < blackData.Length; i++)
                {
                    if (blackData[i].Length > 0)
                        blackBlocks.Add(int.Parse(blackData[i]));
                }
                string mrlow = GameMain.mapRes.ToLower();
                byte[] bytes = ResourceManager.ReadFileFromCachePath(mrlow + "/mini_" + mrlow );
                // Uses the minimap from the cache path when present; otherwise, or if the cached
                // bundle has no texture, starts a download after one second.
                if (bytes == null)
                {
                    GameMain.instance.StartCoroutine(downloadMiniMapTexture(mrlow, 1f));
                }
                else
                {

                    AssetBundle ab = AssetBundle.LoadFromMemory(bytes);
                    Texture2D t = null;
                    if (ab)
                    {

                        t = ab.LoadAsset<Texture2D>("mini_" + mrlow);
                        ab.Unload(false);
                    }
                    if (t)
                    {
                        miniMap = t;
                    }
                    else
                    {
                        GameMain.instance.StartCoroutine(downloadMiniMapTexture(mrlow, 1f));
                    }

                }


                if (t1 != null)
                {//销毁上一次的地图
                    t1.Unload(true);
                }
            }
        }
      
        // The template is parsed only the first time a map is shown. isSuperMap then overwrites
        // the cached template's grid size in place.
        if (!o_mapDataCacheDic.ContainsKey(GameMain.mapRes))
        {
            Dictionary<string, object> dic1 = (Dictionary<string, object>)Jsontext.ReadeData(data);
            node = new MapTemplate();
            node.ParseJson(dic1);
            o_mapDataCacheDic[GameMain.mapRes] = node;
        }
        node = o_mapDataCacheDic[GameMain.mapRes];
        if (isSuperMap)
        {
            node.rowCount = 200;
            node.colCount = 200;
        }
        // Clears the tile lists and the polygon grid, and destroys the tile objects under
        // mapParentPos, before the new map is laid out.
        halfTransGrids.Clear();
        mapBoxPosList.Clear();
        needShowMapBoxDic.Clear();
        boxGoList.Clear();
        ObjectUtil.DestroyChildren(mapParentPos);

        // Places the map root 500 units below the origin, with a 1000×1000 collider tagged
        // "mappoint" on layer 12.
        mapParentPos.position = new Vector3(0f, -500f, 0f);

        var bgObj = new GameObject("Box") {
            tag = "mappoint",
            layer = 12
        };
        bgObj.transform.SetParent(mapParentPos, true);
        bgObj.transform.localRotation = Quaternion.identity;

        // The local offset (500,500,0.5) together with the size makes the collider span 0..1000 on
        // local x and y.
        var boxCollider = bgObj.AddComponent<BoxCollider>();
        boxCollider.size = new Vector3(1000, 1000, 1);
        boxCollider.transform.localPosition = new Vector3(500f, 500f, 0.5f);

        GetMapBoxPosList(node);
        ObjectFactory.Instance.SetScene(node.resName);
        // Only the call with isHalfTransparent set fills halfTransGrids; the collision call builds
        // point arrays but registers nothing.
        CreatMapPolyArea(mapPolyParent.transform, node.collisionDatas, "collision", true);
        CreatMapPolyArea(mapPolyParent.transform, node.halfTransparentDatas, "halfTransparent", true, true);
        Debug.Log("ShowMap t2=" + Time.realtimeSinceStartup);


        // Half the visible width is aspect × orthographic size. Example: 16:9 and size 6.5 give
        // about 11.56, so the camera x is clamped to [11.56, mapWidth − 11.56], and z to [6.5,
        // mapHeight − 6.5].
        float temp = (float)Screen.width / Screen.height;

        float dis = MainCamera.orthographicSize;
        float widthLimit = temp * dis;//width / 2
        minX = widthLimit;
        maxX = mapWidth - widthLimit;

        minZ = dis;
        maxZ = mapHeight - dis;

        // The minimap camera uses its orthographic size as the half extent on both axes; its z
        // range is widened by 4 at each end.
        float minidis =miniMapCamera.orthographicSize;

        float miniWidthLimit = minidis;
        miniminX = miniWidthLimit;
        minimaxX = mapWidth - miniWidthLimit;

        miniminZ = minidis-4;
        minimaxZ = mapHeight - minidis+4;
         


        // Only set when a new bundle was loaded during this call.
        if (navData != null)
        {
            C_NavMeshAgent.S_LoadMap(navData);
        }
    }


    /// <summary>
    /// Lays out row × col tile centres with row 0 at the top (highest z), resets the multi-texture
    /// grid, frees cached tile textures and selects the first window.
    /// </summary>
    private void GetMapBoxPosList(MapTemplate node)
    {
        mapBoxPosList.Clear();
        needShowMapBoxDic.Clear();

        row = node.rowCount;
        col = node.colCount;
        // javaIndex is the 1-based column: i % row, with 0 mapped to row.
        int javaIndex = 0;
        mapWidth = mapBoxsize * row;
        mapHeight = mapBoxsize * col;
        resName = node.resName;
        int allCount = row * col;
        for (int i = 1; i <= allCount; i++)
        {
            javaIndex = i % row;
            if (javaIndex % row == 0)
            {
                javaIndex = row;
            }
            // Example: row=3, col=2 gives z=9.9 for tiles 1–3, at x = 3.3, 9.9 and 16.5, then
            // z=3.3 for tiles 4–6.
            Vector3 pos = new Vector3(mapBoxsize / 2 + mapBoxsize * (javaIndex - 1), 0, mapBoxsize * (col) - mapBoxsize / 2);
            mapBoxPosList.Add(pos);
            needShowMapBoxDic.Add(i, pos);
            // After the last column the col field itself is decremented, so it ends at 0 while row
            // keeps rowCount.
            if (javaIndex % row == 0)
                col--;
        }
        // An index no window can have, so the next SetMapBox2 call is not skipped.
        lastMapCoreIndex = -10;

        map_MultiTexAB.S_Init(node.rowCount, node.colCount, mapBoxsize);
        // Destroys cached tiles wider than 20 pixels; this skips the 1×1 blackTex, and all entries
        // are then dropped from the dictionary.
        if (textureDic.Count > 0)
        {
            var temp = textureDic.Values.ToArray();

            for (int i = 0; i < temp.Length; i++)
            {
                if (temp[i] != null && temp[i].width > 20)
                {
                    try
                    {
                        GameObject.DestroyImmediate(temp[i], true);
                    }
                    catch (System.Exception ex)
                    {
                        Debug.LogError("删除地图出错....." + ex.Message);
                    }
                    
                }
            }
            textureDic.Clear();
        }
        CalculateNeedShowMapBox2();
    }



    private static Texture2D _defaultTex;
    /// <summary>
    /// Placeholder for tiles that are still downloading. customDefaultTex wins when set; otherwise
    /// the "Map/t2d_black" resource is copied once into a new texture without mipmaps and shared by
    /// all instances.
    /// </summary>
    private static Texture2D defaultTex
    {
        get
        {
            if (MapCreateMgr.customDefaultTex == null)
            {
                if (_defaultTex == null)
                {
                    Texture2D temp = Resources.Load<Texture2D>("Map/t2d_black");
                    // The copy has the same size and format as the source, so the raw bytes load
                    // into it directly.
                    _defaultTex = new Texture2D(temp.width, temp.height, temp.format, false);
                    var texByteArray = temp.GetRawTextureData();
                    _defaultTex.LoadRawTextureData(texByteArray);
                    _defaultTex.Apply();
                }
            }
            else
            {
                return MapCreateMgr.customDefaultTex;
            }
            return _defaultTex;
        }
    }
    public static Texture2D customDefaultTex = null;



    private Texture2D _blackTex;
    private Texture2D blackTex
    {
        get
        {
            if (_blackTex == null)
            {

                // A 1×1 black texture, built once per instance, used for black blocks and for
                // entries that are empty or destroyed.
                _blackTex = new Texture2D(1, 1);
                _blackTex.SetPixel(0, 0, Color.black);
                _blackTex.Apply();
            }
            return _blackTex;
        }
    }

    private Map_multiTexAB3 _map_MultiTexAB;
    private Map_multiTexAB3 map_MultiTexAB
    {
        get
        {
            // The Unity null check also catches a destroyed GameObject, so a new renderer is
            // created under this transform.
            if (_map_MultiTexAB == null || _map_MultiTexAB.gameObject == null)
            {
                _map_MultiTexAB = Map_multiTexAB3.S_Caratade(this.transform);
            }

            return _map_MultiTexAB;
        }
    }

    /// <summary>
    /// One slot for each tile of the 6-column × 4-row window, in the order GetMapTexArray returns.
    /// </summary>
    Texture2D[] texture2Ds = new Texture2D[24];
    /// <summary>
    /// Tile textures keyed by 1-based tile number, matching the "&lt;res&gt;_&lt;n&gt;" file names.
    /// </summary>
    Dictionary<int, Texture2D> textureDic = new Dictionary<int, Texture2D>();
    /// <summary>
    /// 计算需要显示的图片
    /// </summary>
    private void CalculateNeedShowMapBox2()
    {
        // Recomputes the window from csTrans; clearing isInit lets LateUpdate repeat this every
        // frame.
        int whichbox = GetMapTexCoreIndex(csTrans);
        SetMapBox2(whichbox);
        isInit = false;
    }

    /// <summary>
    /// 设置贴图
    /// </summary>
    /// <param name="coreIndex0"></param>
    private void SetMapBox2(int coreIndex0)
    {
        // Skipped on super maps, and when the window centre has not changed since the last call.
        if (isSuperMap || lastMapCoreIndex == coreIndex0)
        {
            return;
        }

        int coreX;
        int coreY;
        int[] needArr = GetMapTexArray(coreIndex0, out coreX, out coreY);

        int downloadIndex = 0;
        for (int i = 0; i < needArr.Length; i++)
        {
            // GetMapTexArray returns 0-based indices; the cache and the file names use 1-based
            // numbers.
            var texIndex = needArr[i] + 1;
            if (!textureDic.ContainsKey(texIndex))
            {
                // Each tile is resolved at most once per layout; later calls reuse the cached
                // entry, even if it is a placeholder.
                textureDic[texIndex] = blackTex;


                if (blackBlocks.Contains(texIndex))
                {
                    textureDic[texIndex] = blackTex;
                    continue;
                }

                string mrlow = resName.ToLower();
                string file = mrlow + "_" + texIndex;

                // Cached files are stored under "<res>/<res>_<n>". A miss shows defaultTex and
                // schedules a download, staggered by 0.1 s per missing tile (0, 0.1, 0.2…).
                byte[] bytes = ResourceManager.ReadFileFromCachePath( mrlow + "/"+ file);
                if (bytes == null)
                {//取贴图时发生错误下载
                    textureDic[texIndex] = defaultTex;
                    GameMain.instance.StartCoroutine(downloadMapTexture(mrlow, file, texIndex,  downloadIndex * 0.1f));
                    downloadIndex++;

                }
                else
                {
                    // Unload(false) frees the bundle but keeps the loaded texture.
                    AssetBundle ab = AssetBundle.LoadFromMemory(bytes);
                    textureDic[texIndex] = ab.LoadAsset<Texture2D>(file);
                    ab.Unload(false);
                }
            }
            texture2Ds[i] = textureDic[texIndex];
        }
        // Passes the clamped window corner and the 24 textures to the multi-texture renderer.
        map_MultiTexAB.S_SetTexture(coreX, coreY, texture2Ds);

    }

    /// <summary>
    /// Downloads one tile bundle, stores its texture and redraws the window, then writes the bytes
    /// to the cache path. A bad payload gets one retry with tryCount 1; a network error gets none.
    /// </summary>
    IEnumerator downloadMapTexture(string mapid, string textureName, int texIndex, float time, int tryCount = 0)
    {

        yield return new WaitForSeconds(time);
        string file = mapid + "/" + textureName;
        string url = resURL + file;
        using (UnityEngine.Networking.UnityWebRequest req = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            yield return req.SendWebRequest();
            // Drops the result when the map changed while the request was running.
            if (mapid != resName.ToLower())
            {
                Debug.LogFormat("跳转地图后不能再加载地图.....{0}", file);
                yield break;
            }
            if (req.isDone && req.downloadHandler.isDone && !req.isNetworkError && req.error == null)
            {
                byte[] result1 = req.downloadHandler.data;
                // Payloads of 1024 bytes or less count as failed.
                if (result1.Length > 1024)
                {
                    bool isok = false;
                    try
                    {
                        AssetBundle ab = AssetBundle.LoadFromMemory(result1);
                        Texture2D t1 = ab.LoadAsset<Texture2D>(textureName);
                        // isok is set as soon as the texture loads, so an exception in SetMapBox3
                        // or in the cache write causes no retry. It also means the bytes are not
                        // cached.
                        isok = true;
                        textureDic[texIndex] = t1;
                        ab.Unload(false);
                        int whichbox = GetMapTexCoreIndex(csTrans);

                        // SetMapBox3 redraws even if the window centre is unchanged, so the new
                        // texture appears at once.
                        this.SetMapBox3(whichbox);
                        ResourceManager.SaveFileToCachePath(file, result1);
                    }
                    catch
                    {
                        if (tryCount>0)
                        {
                            Debug.LogErrorFormat("map Texture下载出错..........{0}", textureName);
                        }
                    }
                    if (!isok && tryCount == 0)
                    {
                        yield return downloadMapTexture(mapid, textureName, texIndex, time,1);
                    }
                }
                else if (tryCount == 0)
                {
                    // The retry runs inline as a nested coroutine with the same delay.
                    yield return downloadMapTexture(mapid, textureName, texIndex, time,1);
                    
                }
            }
        }
    }
    /// <summary>
    /// Downloads the minimap bundle for mapid, sets miniMap and caches the bytes. It follows the
    /// same map-change check, size threshold and single retry as downloadMapTexture.
    /// </summary>
    public System.Collections.IEnumerator downloadMiniMapTexture(string mapid,  float time, int tryCount = 0)
    {

        yield return new WaitForSeconds(time);
        string file = mapid + "/mini_" + mapid;
        string url = resURL + file;
        using (UnityEngine.Networking.UnityWebRequest req = UnityEngine.Networking.UnityWebRequest.Get(url))
        {
            yield return req.SendWebRequest();
            if (mapid != resName.ToLower())
            {
                Debug.LogFormat("跳转地图后不能再加载地图.....{0}", file);
                yield break;
            }
            if (req.isDone && req.downloadHandler.isDone && !req.isNetworkError && req.error == null)
            {
                byte[] result1 = req.downloadHandler.data;
                if (result1.Length > 1024)
                {
                    bool isok = false;
                    try
                    {
                        AssetBundle ab = AssetBundle.LoadFromMemory(result1);
                        Texture2D t1 = null ;
                        if (ab)
                        {

                            t1 = ab.LoadAsset<Texture2D>("mini_"+mapid);
                            ab.Unload(false);
                        }
                        // Only a loaded texture counts as success; a missing asset in the bundle
                        // leads to one retry.
                        if (t1)
                        {
                            miniMap = t1;
                            isok = true;
                            ResourceManager.SaveFileToCachePath(file, result1);
                        }
                        else if (tryCount > 0)
                        {
                            Debug.LogErrorFormat("minimap下载出错..........{0}", file);
                        }
                    }
                    catch
                    {
                        if (tryCount > 0)
                        {
                            Debug.LogErrorFormat("minimap2下载出错..........{0}", file);
                        }
                    }
                    if (!isok && tryCount == 0)
                    {
                        yield return downloadMiniMapTexture(mapid,  time, 1);
                    }
                }
                else if (tryCount == 0)
                {
                    yield return downloadMiniMapTexture(mapid,  time, 1);

                }
            }
        }
    }
    public GameObject m_navMeshMap;


    /// <summary>
    /// 生产层级区域ID
    /// </summary>
    private void CreateMapPoly()
    {
        // Rebuilds the obstacle polygons and the PolyNav2D map over a rectangle covering
        // 0..mapWidth × 0..mapHeight. halfTransGrids is not cleared here, so polygons are appended
        // to its current contents.
        PolyNavObstacle.S_Clear();
        if (mapPolyParent == null)
        {
            // Falls back to a scene object named "MapPolyParent" when the field is unassigned.
            mapPolyParent = GameObject.Find("MapPolyParent").transform;
        }
        // Destroys the children immediately, so the obstacles created next are not mixed with the
        // old ones.
        ObjectUtil.DestroyChildrenNow(mapPolyParent);
        CreatMapPolyArea(mapPolyParent.transform, node.collisionDatas, "collision", true);
        CreatMapPolyArea(mapPolyParent.transform, node.halfTransparentDatas, "halfTransparent", true, true);
        polyCollider = ObjectUtil.AddMissingComponent<PolygonCollider2D>(mapParentPos.gameObject);
        Vector2[] bgPoint = new Vector2[4];
        bgPoint[0] = new Vector2(mapWidth , mapHeight);
        bgPoint[1] = new Vector2(0, mapHeight);
        bgPoint[2] = new Vector2(0, 0);
        bgPoint[3] = new Vector2(mapWidth , 0);
        polyCollider.points = bgPoint;
        polyNav = ObjectUtil.AddMissingComponent<PolyNav2D>(mapParentPos.gameObject);
        // Only the "player" layer is used as the obstacle mask.
        polyNav.obstaclesMask = 1 << LayerMask.NameToLayer("player");
        int lent = PolyNavObstacle.o_list.Count;
        for (int i = 0; i < lent; i++)
        {
            PolyNavObstacle.o_list[i].OnEnable();
        }
        if (!this.isSuperMap)
        {
            polyNav.GenerateMap(true);
        }

        // Rotating 90° about x turns the local XY polygons into the world XZ ground plane.
        mapPolyParent.transform.eulerAngles = new Vector3(90, 0f, 0f);

    }

    /// <summary>
    /// 生成区域
    /// </summary>
    private void CreatMapPolyArea(Transform areaParent, List<MapAreaData> mapAreas, string areaName, bool isCollision, bool isHalfTransparent = false)
    {
        // Turns each area's points into a polygon. Only when isHalfTransparent is set does it add
        // the polygon to each grid cell its padded bounds cover; null or empty lists do nothing.
        if (mapAreas != null && mapAreas.Count > 0)
        {
            foreach (MapAreaData item in mapAreas)//阻挡 与 移动区域
            {


                Vector2[] points = new Vector2[item.areaData.Count];
                for (int j = 0; j < item.areaData.Count; j++)//获取阻挡区域的路点集合
                {
                    MapSphereData pointDate = item.areaData[j];
                    points[j] = pointDate.pointPos;
                }
                if (isHalfTransparent)
                {
                    var poly = new PolyNav2D.Polygon(points);
                    var bounds = poly.bounds;
                    // Cells come from integer division by gridSize, with the max edge padded by 1.
                    // Example: x 12..35 and y 3..8 give x cells 1..3 and y cell 0, so the keys are
                    // 1, 2 and 3.
                    int min11 = (int)(bounds.xMin / gridSize);
                    int max11 = (int)((bounds.xMax + 1) / gridSize);
                    int min22 = (int)(bounds.yMin / gridSize);
                    int max22 = (int)((bounds.yMax + 1) / gridSize);
                    for (int x = min11; x <= max11; ++x)
                    {
                        for (int y = min22; y <= max22; ++y)
                        {
                            // The key puts y in the high bits and x in the low 16 bits, so keys
                            // stay distinct only while cell indices are within 0..65535.
                            int key = y << 16 | x;
                            List<PolyNav2D.Polygon> item1 = null;
                            if (!halfTransGrids.TryGetValue(key, out item1))
                            {
                                item1 = new List<PolyNav2D.Polygon>();
                                halfTransGrids[key] = item1;
                            }
                            item1.Add(poly);
                        }
                    }
                }
            }

        }
    }
    /// <summary>
    /// 半透明
    /// </summary>
    public bool checkHalfTrans(Rect rect)
    {
        // Checks the grid cells the rect covers (padded by 1). It returns true for the first
        // polygon whose bottom edge lies below rect.yMin and that intersects the rect or contains
        // its centre. A polygon stored in several cells may be tested more than once.
        int min11 = (int)(rect.xMin / gridSize);
        int max11 = (int)((rect.xMax + 1) / gridSize);
        int min22 = (int)(rect.yMin / gridSize);
        int max22 = (int)((rect.yMax + 1) / gridSize);
        for (int x = min11; x <= max11; ++x)
        {
            for (int y = min22; y <= max22; ++y)
            {
                int key = y << 16 | x;
                List<PolyNav2D.Polygon> item1;
                halfTransGrids.TryGetValue(key, out item1);
                if (item1 != null)
                {
                    for (int i = 0; i < item1.Count; ++i)
                    {
                        var value = item1[i];
                        if (value.bounds.yMin < rect.yMin && (value.intersects(rect) || value.isIn(rect.center)))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }
    /// <summary>
    /// 半透明
    /// </summary>
    public bool checkHalfTrans2(Vector2 pos,float rw,float rh)
    {
        // pos is the rect's min corner and rw, rh its size; the cell range is padded by 0.5
        // instead of 1.
        var rect = new Rect(pos.x, pos.y, rw, rh);
        int min11 = (int)(rect.xMin / gridSize);
        int max11 = (int)((rect.xMax + 0.5f) / gridSize);
        int min22 = (int)(rect.yMin / gridSize);
        int max22 = (int)((rect.yMax + 0.5f) / gridSize);
        for (int x = min11; x <= max11; ++x)
        {
            for (int y = min22; y <= max22; ++y)
            {
                int key = y << 16 | x;
                List<PolyNav2D.Polygon> item1;
                halfTransGrids.TryGetValue(key, out item1);
                if (item1 != null)
                {
                    for (int i = 0; i < item1.Count; ++i)
                    {
                        var value = item1[i];
                        if (value.bounds.yMin < rect.yMin && (value.intersects(rect) || value.isIn(rect.center)))
                        {
                            return true;
                        }
                    }
                }
            }
        }
        return false;
    }



    /// <summary>
    /// Clamps both camera parents to the limits set by ShowMap, then updates the tile window from
    /// the clamped position. SetMapBox2 skips frames where the window centre is unchanged.
    /// </summary>
    void LateUpdate()
    {
        if (cameraParent != null)
        {
            cameraParent.transform.position = MapUtil.Instance.CameraPosLimit(minX, maxX, minZ, maxZ);
          
            // The tile window follows the clamped camera position, not the role position.
            csTrans = cameraParent.transform.position;
        }
        if (miniMapParent != null)
        {
            miniMapParent.transform.position = MapUtil.Instance.CameraPosLimit(miniminX, minimaxX, miniminZ, minimaxZ);
        }
        if (!isInit)
        {
            CalculateNeedShowMapBox2();
        }

        // The Lua callback is only looked up until it is found; it is first called on the next
        // frame.
        if (lateUpdateCallLua)
        {
            if (luaLateOverUpdataFun == null)
            {
                if (LuaScriptMgr.Instance != null && LuaScriptMgr.Instance.LuaLateOverUpdate != null)
                {
                    luaLateOverUpdataFun = LuaScriptMgr.Instance.LuaLateOverUpdate;
                }
            }
            else
            {
                luaLateOverUpdataFun.Call();
            }
        }
    }
    public bool isSuperMap;
    private LuaInterface.LuaFunction luaLateOverUpdataFun;
    public bool lateUpdateCallLua = false;

    /// <summary>
    /// 1-based tile numbers from the map bundle's black_ asset.
    /// </summary>
    private HashSet<int> blackBlocks;

    /// <summary>
    /// The window centre last computed in GetMapTexArray, before clamping; SetMapBox2 compares
    /// against it.
    /// </summary>
    private int lastMapCoreIndex = -1;
    /// <summary>
    /// 设置贴图
    /// </summary>
    /// <param name="coreIndex0"></param>
    private void SetMapBox3(int coreIndex0)
    {
     

        int coreX;
        int coreY;
        int[] needArr = GetMapTexArray(coreIndex0, out coreX, out coreY);

        for (int i = 0; i < needArr.Length; i++)
        {
            // Assumes SetMapBox2 already created every entry of the window; an empty or destroyed
            // texture is replaced with blackTex.
            var index1 = needArr[i] + 1;
            if (textureDic[index1] == null)
            {
                textureDic[index1] = blackTex;
            }
            texture2Ds[i] = textureDic[index1];
        }
        map_MultiTexAB.S_SetTexture(coreX, coreY, texture2Ds);

    }

    /// <summary>
    /// Converts a world position to a 0-based tile index, with row 0 at the top. Example: x=20,
    /// z=10, rowCount=10, colCount=8 gives x1=2, y1=1, which flips to 6, so the index is 62.
    /// </summary>
    private int GetMapTexCoreIndex(Vector3 csTrans)
    {
        // Subtracting half a tile before dividing selects the tile whose centre is at or below the
        // position on each axis; truncation also maps values within half a tile below the first
        // centre to 0.
        int x1 = (int)((csTrans.x - mapBoxsize * 0.5f) / mapBoxsize);
        int y1 = (int)((csTrans.z - mapBoxsize * 0.5f) / mapBoxsize);

        y1 = node.colCount - y1 - 1;
        return y1 * node.rowCount + x1;
    }

    /// <summary>
    /// Returns the 24 indices of a 6-column × 4-row window in row-major order. Columns run from
    /// coreX−2 to coreX+3 and rows from coreY−2 to coreY+1. Example: row=10, col=8, index 62 gives
    /// 40–45, 50–55, 60–65, 70–75.
    /// </summary>
    private int[] GetMapTexArray(int coreIndex0, out int coreX, out int coreY)
    {
        lastMapCoreIndex = coreIndex0;
        int row = node.rowCount;
        int col = node.colCount;
        coreX = (coreIndex0 % row);
        coreY = (coreIndex0 / row);
        // Clamping coreX to [2, row−4] and coreY to [2, col−2] keeps the window inside the grid
        // only when rowCount ≥ 6 and colCount ≥ 4.
        if (coreX < 2)
        {
            coreX = 2;
        }
        else if (coreX > row - 4)
        {
            coreX = row - 4;
        }
        if (coreY < 2)
        {
            coreY = 2;
        }
        else if (coreY > col - 2)
        {
            coreY = col - 2;
        }
        coreIndex0 = coreX + coreY * row;
        int index1 = 0;
        int[] temp = new int[24];
        for (int i1 = -2; i1 < 2; i1++)
        {
            for (int i2 = -2; i2 < 4; i2++)
            {
                temp[index1] = i2 + i1 * row + coreIndex0;
                index1++;
            }
        }

        return temp;
    }
    private void OnDrawGizmos()
    {

    }
    /// <summary>
    /// Separator between key and value in map_depends lines.
    /// </summary>
    static char[] split = new char[] { '=' };
    /// <summary>
    /// The bundle of the map currently shown; its name is compared with "map_&lt;res&gt;.unz" to
    /// decide whether to reload.
    /// </summary>
    public AssetBundle currentAB;
    /// <summary>
    /// Minimap texture, set from the cache path in ShowMap or later by downloadMiniMapTexture.
    /// </summary>
    public Texture2D miniMap;
}
