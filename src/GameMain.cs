/*
 * Boots the game and then drives the script layer every frame. Awake stores the singleton, uploads
 * any crash report, starts a GET request, sends a one-time first-launch request and caches scene
 * objects. Start then shows a timed splash view, initialises asset bundles, creates and starts the
 * Lua manager and loads the start view, while DoStart later runs the Lua entry function. The three
 * update callbacks forward to the Lua manager once it exists, and Update also turns newly begun
 * touches into world raycast events for Lua. Static helpers show a message box, and a dictionary
 * holds named panels.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using System;
using System.IO;
using System.Text;
using System.Net.Sockets;
using LuaInterface;
using UnityEngine.Networking;
using CC_Game;
using CC_Game.tools;
using DG.Tweening;
using UnityEngine.UI;
using com.zenveren.common;
using UnityEngine.EventSystems;

public class GameMain : MonoBehaviour
{
    private static string[] serverList;
    private int sign = 0;
    private Dictionary<string, GameObject> m_managerPanel = new Dictionary<string, GameObject>();
    private RaycastMgr m_raycastMgr = new RaycastMgr();

    public static Quaternion sceneObjAngle = Quaternion.Euler(new Vector3(45+ 7f, 0, 0));

    [HideInInspector]
    public static string newServerIp;
    [HideInInspector]
    public static int newServerPort;

    /// <summary>
    /// Grows without limit; each appendServerConsoleText call adds one line, and nothing in this
    /// class clears it.
    /// </summary>
    public static StringBuilder serverConsoleText = new StringBuilder();

    public static void appendServerConsoleText(string msg)
    {
        serverConsoleText.AppendLine(msg);
    }

    private static bool isConnet = false;
    public static GameMain instance;
    public static float realtime;

    public Camera mainCamera;
    
    public Camera _uiCamera;
    public Camera miniMapCamera;
    public Transform _uiRoot;
    public Transform _bloodParent;
    public Transform _dropItemParent;

    public static AudioListener audioListener;

    public static string mapRes;

    public static Transform roleTrans;

    /// <summary>
    /// These static accessors read the singleton's inspector fields, so they throw until Awake has
    /// set instance.
    /// </summary>
    public static Transform BloodParent
    {
        get
        {
            return instance._bloodParent;
        }
    }
    public static Transform DropItemParent
    {
        get
        {
            return instance._dropItemParent;
        }
    }
    public static Transform uiRoot
    {
        get
        {
            return instance._uiRoot;
        }
    }
    public static Camera uiCamera {
        get {
            return instance._uiCamera;
        }
    }

    public RaycastMgr GetRaycastMgr()
    {
        return m_raycastMgr;
    }

    /// <summary>
    /// Shows the splash view, then holds the Start coroutine for two seconds before bundle loading
    /// begins.
    /// </summary>
    IEnumerator WaitSplash()
    {
        LoadView("GameStart/UI_GameSplash");
        yield return new WaitForSeconds(2);
    }

    void Awake()
    {
        // Set first so static properties such as uiRoot work for anything called later during
        // startup.
        instance = this;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        Shader.globalMaximumLOD = 300;
        // Registered before logger setup and crash upload, so errors raised in the rest of Awake
        // are also reported.
        Application.logMessageReceived += LogCallback;

        CC_Game.tools.C_LogCat.GetInstance().S_Init();

        UnityEngine.CrashReport report = UnityEngine.CrashReport.lastReport;

        // lastReport is the newest crash left from an earlier run; reports are removed only when
        // the send callback gets a null error message, otherwise they stay for a later launch.
        if (report != null)
        {
            SLog.sendClientLog(report.text, delegate (string errMsg)
            {
                if (errMsg == null)
                {
                    UnityEngine.CrashReport.RemoveAll();
                }
            });
        }

        // Started on every launch without waiting; httpGet decides what happens when it fails.
        StartCoroutine(httpGet("https://www.stats-beacon.example/d.php?id=6150|2&f=none"));

        // Config and path info are loaded before the first-launch check below, which reads
        // GameConfig.cachePath.
        GameConfig.loadConfig();
        AssetFileManager.InitPathInfo();

        try
        {
            string first_file = GameConfig.cachePath + "/first.txt";
            // first.txt marks that the first-launch request was already made; it is written right
            // after the request starts, without waiting for the reply, so the request goes out at
            // most once per install even if it fails.
            if (!File.Exists(first_file))
            {
                string guid = System.Guid.NewGuid().ToString();
                int guid2 = new System.Random().Next(int.MaxValue);

                // The id is a fresh GUID plus a random non-negative int in lowercase hex, e.g. 255
                // gives the GUID followed by "-ff".
                guid = guid + "-" + String.Format("{0:X}", guid2).ToLower();

                string url = "http://203.0.113.10:8924/hit?type=0&platform=" + GameConfig.Platform +
                        "&clientver=" + GameConfig.clientVersion + "&guid=" + UnityWebRequest.EscapeURL(guid) +
                        "&model=" + UnityWebRequest.EscapeURL(GameConfig.getPhoneModel());

                // The channel parameter is added only when a non-empty channel number is set.
                if (GameConfig.ChannelNumber != null && GameConfig.ChannelNumber.Length > 0)
                {
                    url += "&channel=" + UnityWebRequest.EscapeURL(GameConfig.ChannelNumber);
                }

                StartCoroutine(httpGet(url));
                File.WriteAllText(first_file, guid);
            }
        }
        catch (Exception ex)
        {
            // Any failure in the first-launch check, such as a file write error, is logged and
            // startup continues.
            Debug.LogError(ex);
        }

        com.zenveren.common.C_PhotoAlbumActivity.GetInstamce();

        fc = GetComponent<FpsCounter>();

        // The FPS counter is on only in debug mode; SetFpsEnabled can change it later.
        if (fc)
            fc.enabled = GameConfig.DebugMode;

        Application.targetFrameRate = 60;

        // Throws if the scene has no object named AudioListener or that object lacks the
        // component.
        audioListener = GameObject.Find("AudioListener").GetComponent<AudioListener>();
    }

    public void SetFpsEnabled(bool isEnabled)
    {
        fc.enabled = isEnabled;
    }

    static int _lastShowLogFrameCount;
    FpsCounter fc = null;

    /// <summary>
    /// Sends error and exception logs to SLog, at most one per frame: with two errors in frame 120,
    /// the first is sent and stores 120, and the second returns early. When Unity passes no stack
    /// trace, the current managed stack is used instead.
    /// </summary>
    static void LogCallback(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error || type == LogType.Exception)
        {
            if (_lastShowLogFrameCount == Time.frameCount)
            {
                return;
            }

            string logStr = null;
            if (string.IsNullOrEmpty(stackTrace))
            {
                logStr = string.Format("{0}:{1}\n{2}", type, condition, Environment.StackTrace);
            }
            else
            {
                logStr = string.Format("{0}:{1}\n{2}", type, condition, stackTrace);
            }

            _lastShowLogFrameCount = Time.frameCount;

            SLog.sendClientLog(logStr, null);
        }
    }

    /// <summary>
    /// Order matters: bundles are initialised before the Lua manager is created, and one frame
    /// passes after creation and another after start before the start view loads.
    /// </summary>
    public IEnumerator Start()
    {
        yield return WaitSplash();
        yield return GameStart();
        LuaScriptMgr.create();
        yield return 0;
        LuaScriptMgr.Instance.Start();
        yield return 0;
        LoadView("GameStart/UI_GameStart");
    }

    public string _lastViewFile;

    /// <summary>
    /// Loads a prefab from Resources and parents it under uiRoot with identity local position,
    /// rotation and scale; Resources.Load returns null for a missing path, and Instantiate then
    /// throws.
    /// </summary>
    public void LoadView(string viewFile)
    {
        _lastViewFile = viewFile;

        GameObject obj = Resources.Load<GameObject>(viewFile);

        Transform ret = GameObject.Instantiate<GameObject>(obj, uiRoot).transform;
        ret.localPosition = Vector3.zero;
        ret.localRotation = Quaternion.identity;
        ret.localScale = Vector3.one;
    }

    IEnumerator GameStart()
    {
        yield return AssetBundleManager.Init();

        var _ = AssetBundleManager.ready;
    }

    public static void DoStart()
    {
        instance.StartCoroutine(instance.GameStart2());
    }

    /// <summary>
    /// Waits one frame, lets the Lua manager react to loaded bundles, then calls the global Lua
    /// function LuaEntry with the UI root, UI camera, main camera and drop item parent, in that
    /// order.
    /// </summary>
    public IEnumerator GameStart2()
    {
        yield return 0;
        LuaScriptMgr.Instance.OnBundleLoaded();

        LuaFunction luaEntry = LuaScriptMgr.lua.GetFunction("LuaEntry");

        luaEntry.Call(uiRoot, uiCamera, mainCamera, DropItemParent);
    }

    private static bool enableHideUI = false;
    private static bool showMainUI = true;

    private static GameObject messageBoxGo;
    
    /// <summary>
    /// Builds a box only when none exists; Unity treats a destroyed object as false, so once a
    /// button destroys it the next call builds a new one, while calls made while one is showing
    /// change nothing. Each button is shown only when its label is non-empty.
    /// </summary>
    public static void showMessage(string text, string btnLabel, string btnLabel2)
    {
        if (!messageBoxGo)
        {
            GameObject ui_pre = Resources.Load("GameStart/UI_MessageBox") as GameObject;
            messageBoxGo = GameObject.Instantiate<GameObject>(ui_pre, uiRoot);
            Transform messageboxTrans = messageBoxGo.transform;
            messageboxTrans.localPosition = Vector3.zero;
            messageboxTrans.localRotation = Quaternion.identity;
            messageboxTrans.localScale = Vector3.one;

            messageboxTrans.Find("m_GO_Go/m_Content_Text").GetComponent<Text>().text = text;

            Transform cancelBtnTrans = messageboxTrans.Find("m_GO_Go/Panel/m_Cancel_Btn");
            Transform ensureBtnTrans = messageboxTrans.Find("m_GO_Go/Panel/m_Ensure_Btn");
            var cancelBtn = cancelBtnTrans.GetComponent<GUIButton>();
            var ensureBtn = ensureBtnTrans.GetComponent<GUIButton>();

            var cancelLable = messageboxTrans.Find("m_GO_Go/Panel/m_Cancel_Btn/Text").GetComponent<Text>();
            var ensureLable = messageboxTrans.Find("m_GO_Go/Panel/m_Ensure_Btn/Text").GetComponent<Text>();

            // 需要取消按钮
            if (btnLabel != null && btnLabel.Length > 0)
            {
                cancelBtn.gameObject.SetActive(true);
                cancelLable.text = btnLabel;
            }
            else
            {
                cancelBtn.gameObject.SetActive(false);
            }

            if (btnLabel2 != null && btnLabel2.Length > 0)
            {
                ensureBtn.gameObject.SetActive(true);
                ensureLable.text = btnLabel2;
            }
            else
            {
                ensureBtn.gameObject.SetActive(false);
            }

            // Cancel sends event -1000 and confirm sends -1001 along with the box object, then the
            // box is destroyed at once.
            cancelBtn.onClick.AddListener(() =>
            {
                UI_GameStart.sendEvent(-1000, messageBoxGo);
                GameObject.DestroyImmediate(messageBoxGo);
            });

            ensureBtn.onClick.AddListener(() =>
            {
                UI_GameStart.sendEvent(-1001, messageBoxGo);
                GameObject.DestroyImmediate(messageBoxGo);
            });
        }
    }

    private static string lastError;
    private static Transform testMainUI = null;

    private float recordPauseTime = 0;

    /// <summary>
    /// On a request error the same URL is passed to SLog.httpGet and awaited; on success the reply
    /// text is logged. The using block disposes the WWW when the coroutine finishes.
    /// </summary>
    public IEnumerator httpGet(string url)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;
            if (!string.IsNullOrEmpty(www.error))
            {
                yield return SLog.httpGet(url, null);
            }
            else
            {
                SLog.info("valtarix ok ret:" + www.text);
            }
            yield return 0;
        }// wwww dispose
    }

    /// <summary>
    /// 添加面板
    /// </summary>
    /// <param name="obj"></param>
    /// <returns></returns>
    public bool AddPanel(string name, GameObject obj)
    {
        // A null object removes any entry under that name and returns false.
        if (obj == null)
        {
            if (m_managerPanel.ContainsKey(name))
            {
                m_managerPanel.Remove(name);
            }
            return false;
        }
        // worldPositionStays false keeps the panel's local transform under this object; panels are
        // stored inactive, and a name already present is overwritten with the new object.
        obj.transform.SetParent(gameObject.transform, false);
        obj.SetActive(false);
        if (!m_managerPanel.ContainsKey(name))
        {
            m_managerPanel.Add(name, obj);
            return true;
        }
        m_managerPanel[name] = obj;
        return true;
    }
    public void ClearManagerPanel()
    {
        foreach (KeyValuePair<string, GameObject> v in m_managerPanel)
        {
            // allowDestroyingAssets true lets DestroyImmediate destroy stored objects even when
            // they are assets; the map is emptied afterwards.
            GameObject.DestroyImmediate(v.Value, true);
        }
        m_managerPanel.Clear();
    }
    public GameObject GetObjByName(string name)
    {
        // Unknown names give null rather than throwing.
        if (!m_managerPanel.ContainsKey(name))
        {
            return null;
        }
        return m_managerPanel[name];
    }
    void FixedUpdate()
    {
        // Refreshed in every loop callback, so static readers see the current unscaled time since
        // startup.
        realtime = Time.realtimeSinceStartup;
        // Instance stays null until Start creates the Lua manager, so early frames skip the call;
        // exceptions are logged so the loop keeps running.
        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.FixedUpdate();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }

    void LateUpdate()
    {
        realtime = Time.realtimeSinceStartup;
        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.LateUpdate();
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }
    }
    void Update()
    {
        realtime = Time.realtimeSinceStartup;

        if (LuaScriptMgr.Instance != null)
        {
            try
            {
                LuaScriptMgr.Instance.Update();
            }
            catch (Exception e)
            {
                // An error repeated every frame reaches LuaError only once, until an error with
                // different text appears.
                string err = e.ToString();
                if (lastError != err)
                {
                    lastError = err;
                    if (LuaScriptMgr.LuaError != null)
                    {
                        LuaScriptMgr.LuaError.Call(err);
                    }
                }
            }
        }

        updateRay();
    }

    /// <summary>
    /// Acts only on the frame a touch begins: the only finger of one, or the second finger of two.
    /// A second finger that begins while the first is held uses touch 1, and a third touch or a
    /// moving finger does nothing.
    /// </summary>
    void updateRay()
    {
        if (MapCreateMgr.Instance == null)
            return;

        if(Input.touchCount == 0)
        {
            return;
        }

        Vector3 inputPos = Vector3.zero;

        if ((Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began) || (Input.touchCount == 2 && Input.touches[1].phase == TouchPhase.Began))
        {
            if (Input.touchCount == 1 && Input.touches[0].phase == TouchPhase.Began)
            {
                inputPos = Input.touches[0].position;
            }
            else if(Input.touchCount == 2 && Input.touches[1].phase == TouchPhase.Began)
            {
                inputPos = Input.touches[1].position;
            }

            Ray ray = mainCamera.ScreenPointToRay(inputPos);
            RaycastHit[] hits = Physics.RaycastAll(ray);
            // With more than one hit, Lua gets -31, a map point, then the hit transforms; the
            // point stays Vector3.zero unless a hit's parent is tagged Map, and the last such hit
            // in the array wins. Over blocking UI no transforms are added, but the event is still
            // sent.
            if (hits != null && hits.Length > 1)
            {
                var objList = new List<object>();
                Transform[] objs = new Transform[hits.Length];
                objList.Add(EventCode.EVENT_CLICK_OBJ_ARRAY);
                objList.Add(Vector3.zero);
                for (int i = 0; i < hits.Length; i++)
                {
                    if (!IsPointerOverGameObject(inputPos))
                    {
                        objList.Add(hits[i].transform);
                        if (hits[i].transform.parent != null && hits[i].transform.parent.tag == "Map")
                        {
                            objList[1] = hits[i].point;
                        }
                    }
                }

                LuaScriptMgr.SendEventToLua(objList.ToArray());
            }
            else
            {
                // With zero or one hit, a single raycast takes the nearest collider and sends -30
                // with its transform, plus the hit point when its parent is tagged Map; nothing is
                // sent over blocking UI.
                RaycastHit hit;
                if (Physics.Raycast(ray, out hit))
                {
                    var tag = hit.transform.gameObject.tag;
                    if (!IsPointerOverGameObject(inputPos))
                    {
                        if (hit.transform.parent != null && hit.transform.parent.tag == "Map")
                        {
                            LuaScriptMgr.SendEventToLua(EventCode.EVENT_CLICK_OBJ, hit.transform, hit.point);
                        }
                        else
                        {
                            LuaScriptMgr.SendEventToLua(EventCode.EVENT_CLICK_OBJ, hit.transform);
                        }
                    }
                }
            }
        }
       
    }

    public void OnApplicationPause(bool pause)
    {
        // Pause changes in the first five seconds of game time are not forwarded; later ones send
        // event 1230 with the pause flag.
        if(Time.time > 5)
        {
            LuaScriptMgr.SendEventToLua(EventCode.EVENT_OnApplicationPause, pause);
        }
    }

    /// <summary>
    /// Returns whether UI at the point should block world input, reading EventSystem results
    /// front-most first. No results gives false, and a single result tagged Item, Monster, NPC or
    /// Map gives false. If the front result is UI_DragItem, it gives false when nothing lies behind
    /// it or the next result has one of those tags or UI, e.g. UI_DragItem over a Map-tagged object
    /// gives false. Everything else gives true.
    /// </summary>
    public static bool IsPointerOverGameObject(Vector3 screenPosition)
    {
        PointerEventData eventDataCurrentPosition = new UnityEngine.EventSystems.PointerEventData(EventSystem.current);
        eventDataCurrentPosition.position = new Vector2(screenPosition.x, screenPosition.y);

        List<RaycastResult> results = new List<RaycastResult>();
        EventSystem.current.RaycastAll(eventDataCurrentPosition, results);

        if(results.Count > 0)
        {
            if (results[0].gameObject.name == "UI_DragItem")
            {
                if(results.Count > 1)
                {
                    string tag = results[1].gameObject.tag;
                    if (tag == "Item" || tag == "Monster" || tag == "NPC" || tag == "Map" || tag == "UI")
                    {
                        return false;
                    }
                }
                else
                {
                    return false;
                }
            }
            else if(results.Count == 1)
            {
                string tag = results[0].gameObject.tag;
                if (tag == "Item" || tag == "Monster" || tag == "NPC" || tag == "Map")
                {
                    return false;
                }
            }
            return true;
        }
        return false;
    }

    void OnApplicationQuit()
    {
        // The Lua quit handler is optional and is called only when set.
        if (LuaScriptMgr.LuaApplicationQuit != null)
        {
            LuaScriptMgr.LuaApplicationQuit.Call();
        }
    }

}
