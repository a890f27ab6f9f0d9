/*
 * Manages screen-style UI objects, keeping one instance per concrete subclass in a static registry
 * keyed by full type name. Open, Close and Get fetch that instance, and Get creates it when it is
 * missing. The first S_Open loads the prefab from Resources under the subclass's parent or the
 * shared canvas, then calls S_Init and registers a per-frame callback with C_MonoMonitor. S_Close
 * hides or animates the view out, and S_Destroy removes both the view and the callback. A lazily
 * built overlay canvas, six ordered layer roots and an input helper are shared statically.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace UI00
{
    /// <summary>
    /// UI的封装 适用于.窗口类型ui .属性框类型ui
    /// UI类库基础(Canvas) 加载和内存释放
    /// 1.是一个界面的控制程序（不要把UI存储起来用override 重写对应方法） 带着控制js的privfab 引用资源
    /// 2.不要直接造UI类的实例 用ui_register和静态方法open获取 （不是用UI类来实例化而也不能同一个静态方法形参传实例对象）
    /// a.防止1个静态方法因为参数不同导致多次加载 show
    /// b.防止加载前反复创建     UI类
    /// ...没有控制权比如可以查找了 就都能动了 c# 用delegate避免 让ui创建方法一致
    /// 3.可以当ui游戏界面的模型 操作按钮是控制器
    /// </summary>
    public abstract class UI_Base
    {
        private static MonoBehaviour _mono;

        /* 自己的功能UI */
        private RectTransform _rectTransform;
        private static Canvas _canvas;

        protected Transform openButton;
        protected bool isUIAnimction;

        public Action d_OpenEvent, d_CloseEvent;


        /* 可选择的父物体层级  为了随时改变移动模态框/自己随时显示/拥有自己的分享UIroot */
        private static RectTransform[] _uiLayer;

        #region 抽象方法

        protected abstract string S_GetPrefabPath();

        /// <summary>
        /// 获取生成子物体的parent
        /// </summary>
        /// <returns></returns>
        protected abstract Transform S_GetParent();
        #endregion

        /// <summary>
        /// Overwrites any instance already registered under the same type name, without destroying
        /// its view.
        /// </summary>
        public static void S_Register(UI_Base uiObj)
        {
            UI_Base.ui_regster[uiObj.GetType().FullName] = uiObj;
        }

        public UI_Base()
        {
            // GetType returns the runtime subclass, so each concrete UI registers under its own
            // full name.
            string name = base.GetType().FullName;

            // A second instance of the same type immediately destroys the earlier instance's view
            // and takes over the registry entry, so only the newest instance stays reachable.
            if (UI_Base.ui_regster.ContainsKey(name))
            {
                Debug.LogErrorFormat("错误..重复创建UI.......{0}", name);
                UI_Base uiB = UI_Base.ui_regster[name];
                if (uiB.rectTransform != null)
                {
                    UnityEngine.Object.DestroyImmediate(uiB.rectTransform.gameObject);
                }
            }
            else
            {
                Debug.LogFormat("创建UI.......{0}", name);
            }
            UI_Base.ui_regster[name] = this;
            typeDic[base.GetType()] = this;
        }

        /// <summary>
        /// 会导致在没加载的时候出现多个
        /// </summary>
        /// <returns></returns>
        public static MonoBehaviour mono
        {
            // Gives static code a MonoBehaviour to work with; it is created on first access and
            // kept across scene loads.
            get
            {
                if (_mono == null)
                {
                    GameObject go = new GameObject("UI_BaseMono");
                    GameObject.DontDestroyOnLoad(go);
                    _mono = go.AddComponent<UI_BaseMono>();
                }
                return _mono;
            }
        }


        public RectTransform rectTransform
        {
            get { return _rectTransform; }
        }

        /// <summary>
        /// 没有我的时候创建我
        /// </summary>
        public static Canvas o_canvas
        {
            get
            {
                // Reuses a GameObject named "Canvas" if one exists, otherwise builds one. Either
                // way its render mode and scaler are overwritten.
                if (_canvas == null)
                {
                    var go = GameObject.Find("Canvas");
                    if (go == null)
                    {
                        go = new GameObject("Canvas", new Type[]
                        {
                        typeof(Canvas),
                        typeof(CanvasScaler),
                        typeof(GraphicRaycaster)
                        });
                    }
                    _canvas = go.GetComponent("Canvas") as Canvas;
                    _canvas.renderMode = RenderMode.ScreenSpaceOverlay;
                    var cs = go.GetComponent("CanvasScaler") as CanvasScaler;
                    cs.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
                    // The reference resolution is chosen once, from the orientation at first
                    // access. A 1280x720 screen gets 1920x1080; a 720x1280 screen gets 1080x1920.
                    if (Screen.width > Screen.height)
                    {
                        cs.referenceResolution = new Vector2(1920, 1080);
                    }
                    else
                    {
                        cs.referenceResolution = new Vector2(1080, 1920);
                    }
                    GameObject.DontDestroyOnLoad(go.gameObject);

                    // Creates an EventSystem only when none is found by name, since UI input needs
                    // one.
                    if (GameObject.Find("EventSystem") == null)
                    {
                        GameObject onj = new GameObject("EventSystem", new Type[]
                        {
                        typeof(UnityEngine.EventSystems.EventSystem),
                        typeof(UnityEngine.EventSystems.StandaloneInputModule)
                        });
                    }
                    GameObject.DontDestroyOnLoad(UnityEngine.EventSystems.EventSystem.current.gameObject);


                }
                return _canvas;
            }
        }

        #region 基础方法

        protected virtual void S_Init()
        {
        }

        public virtual void S_Open(Transform openButton, bool isUIAnimction = false)
        {
            // Loading happens only on the first open, or after the view is gone; later opens just
            // show the existing view.
            if (_rectTransform == null)
            {
                if (!uI_BasesList.Contains(this))
                {
                    uI_BasesList.Add(this);
                }

                string prefabPath = S_GetPrefabPath();
                Debug.LogFormat("加载UI__{0}____{1}__", base.GetType().FullName, prefabPath);

                // 动态创建子物体到层级上
                Transform parent = S_GetParent();
                // A null parent from the subclass places the view directly under the shared
                // canvas.
                if (parent != null)
                {
                    _rectTransform = S_LoadUI(prefabPath, parent);
                }
                else
                {
                    _rectTransform = S_LoadUI(prefabPath, o_canvas.transform);
                }
                // Zeroing sizeDelta makes the view the same size as its parent when the prefab's
                // anchors are stretched.
                _rectTransform.localPosition = Vector3.zero;
                _rectTransform.sizeDelta = Vector2.zero;


                // 初始化界面上的操作
                S_Init();
                // The callback is removed again in S_Destroy. Without that removal, a destroyed UI
                // would keep receiving the per-frame callback.
                GallaVan.C_MonoMonitor.GetInstance().S_UpdateEventAdd(0, S_UpdateIfActive);
            }
            Debug.LogFormat("打开UI__{0}_____", base.GetType().FullName);

            // Stored on every open because S_Close reuses the same button and animation flag for
            // the closing animation.
            this.openButton = openButton;
            this.isUIAnimction = isUIAnimction;
            if (isUIAnimction)
            {
                GallaVan.UI_Main_Extend.S_AnimtionOpenView(rectTransform, openButton, 0.4f);
            }
            else
            {
                rectTransform.gameObject.SetActive(true);
            }

            // Runs on every open, including reopening an already loaded view.
            d_OpenEvent?.Invoke();
        }

        public virtual void S_Close()
        {
            // Requires the view to be loaded, since rectTransform is used directly.
            if (isUIAnimction)
            {
                GallaVan.UI_Main_Extend.S_AnimtionCloseView(rectTransform, openButton, 0.4f);
            }
            else
            {
                rectTransform.gameObject.SetActive(false);
            }
            Debug.LogFormat("关闭UI__{0}_____", base.GetType().FullName);
        }

        protected virtual void S_Update()
        {
        }

        private void S_UpdateIfActive()
        {
            // Hidden views skip S_Update, so subclasses only update while their view is visible in
            // the hierarchy.
            if (rectTransform != null && rectTransform.gameObject.activeInHierarchy)
            {
                S_Update();
            }
        }

        public virtual void S_Destroy()
        {
            if (uI_BasesList.Contains(this))
            {
                uI_BasesList.Remove(this);
            }
            // Destroys the view but keeps the registry entry, so a later Get returns this same
            // instance.
            GameObject.Destroy(rectTransform.gameObject);
            GallaVan.C_MonoMonitor.GetInstance().S_UpdateEventRemove(S_UpdateIfActive);
        }

        #endregion
        #region 常用的方法

        /// <summary>
        /// 只要 渲染层级canvas或sort排序 还没隐藏就是true
        /// </summary>
        /// <returns></returns>
        public bool m_isOpen()
        {
            // A view that was never loaded counts as closed. activeInHierarchy also reports closed
            // when a parent is hidden.
            if (rectTransform == null)
            {
                return false;
            }
            return rectTransform.gameObject.activeInHierarchy;
        }

        /// <summary>
        /// Android三个界面 我退出的时候
        /// 先关闭某些界面 再退出游戏
        /// </summary>
        public static void S_DestroyAll()
        {
            // Iterates backwards because S_Destroy removes each entry from the list being walked.
            for (int i = uI_BasesList.Count - 1; i >= 0; i--)
            {
                if (uI_BasesList[i] != null)
                {
                    uI_BasesList[i].S_Destroy();
                }
            }
            uI_BasesList.Clear();
        }

        public static RectTransform[] o_UiLayer
        {
            get
            {
                // Six stretch-filled roots under the canvas. Any slot whose object was destroyed
                // is recreated on the next access.
                if (_uiLayer == null)
                {
                    _uiLayer = new RectTransform[6];
                }

                for (int i = 0; i < _uiLayer.Length; i++)
                {
                    if (_uiLayer[i] == null)
                    {
                        _uiLayer[i] = new GameObject("", new Type[]
                        {
                            typeof(RectTransform)
                        }).GetComponent<RectTransform>();

                        _uiLayer[i].SetParent(o_canvas.transform);
                        _uiLayer[i].localScale = Vector3.one;

                        _uiLayer[i].anchorMin = Vector2.zero;
                        _uiLayer[i].anchorMax = Vector2.one;
                        _uiLayer[i].localPosition = Vector3.zero;
                        _uiLayer[i].sizeDelta = Vector2.zero;

                        // The sibling index sets draw order: later siblings render on top, so
                        // layer 5 draws above layer 0.
                        _uiLayer[i].SetSiblingIndex(i);
                    }
                }
                // Names are reassigned on every access, so a renamed layer is restored.
                _uiLayer[0].name = "uiLayer_0back";
                _uiLayer[1].name = "uiLayer_1back";
                _uiLayer[2].name = "uiLayer_2uiMain";
                _uiLayer[3].name = "uiLayer_3ui";
                _uiLayer[4].name = "uiLayer_4front";
                _uiLayer[5].name = "uiLayer_5effect";
                return _uiLayer;
            }
        }

        public static RectTransform o_uiLayer_0back { get { return o_UiLayer[0]; } }
        public static RectTransform o_uiLayer_1back { get { return o_UiLayer[1]; } }
        public static RectTransform o_uiLayer_2uiMain { get { return o_UiLayer[2]; } }
        public static RectTransform o_uiLayer_3ui { get { return o_UiLayer[3]; } }
        public static RectTransform o_uiLayer_4front { get { return o_UiLayer[4]; } }
        public static RectTransform o_uiLayer_5effect { get { return o_UiLayer[5]; } }
        #endregion


        #region 静态控制操作API （外部调用方便）


        /// <summary>
        /// 创建并显示一个界面
        /// 方便按钮栏群组来开关
        /// 类型来开关
        /// 打开后再获得打开的UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Open<T>(Transform openButton = null, bool isUIAnimction = false) where T : UI_Base, new()
        {
            // Reuses the registered instance or creates one; calling Open on a view that is
            // already visible does nothing else.
            T ui = Get<T>();
            // 没有打开 才进行打开
            if (ui.rectTransform == null || ui.rectTransform.gameObject.activeInHierarchy == false)
            {
                ui.S_Open(openButton, isUIAnimction);
            }
            return ui;
        }

        /// <summary>
        /// 查找并尝试关闭这个UI
        /// 关闭后获得关闭的UI
        /// </summary>
        /// <typeparam name="T"></typeparam>
        public static T Close<T>() where T : UI_Base, new()
        {
            // Get may create a new, unloaded instance here; m_isOpen then returns false and
            // nothing is closed.
            T ui = Get<T>();
            if (ui.m_isOpen() == true)
            {
                ui.S_Close();
            }
            return ui;
        }

        /// <summary>
        /// 从ui管辖仓库获取或者把没拿到的添加到仓库 Activator 反射利器 返回一个仓库对象的实例
        /// 没打开也会获得
        /// 比直接读属性多了判空处理
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T Get<T>() where T : UI_Base, new()
        {
            // 名字
            string name = typeof(T).FullName;
            T t = default(T);

            if (UI_Base.ui_regster.ContainsKey(name))
            {
                t = UI_Base.ui_regster[name] as T;
            }

            // The as cast also yields null when the registered object is a different type, which
            // leads to a new instance.
            if (t == null)
            {
                // The constructor registers the new object, so the next Get finds it instead of
                // creating another.
                t = new T();// 这里不会递归新建了 --- 构造函数保存了
            }

            return t;
        }

        protected M GetControl<M>(string name = "", Component parent = null) where M : Component
        {

            // Without a parent, the search starts at this UI's view, which therefore must already
            // be loaded.
            if (parent == null)
            {
                parent = rectTransform;
            }

            Type type = typeof(M);

            // An empty name returns the component on the parent itself. Otherwise the name is a
            // path relative to the parent, for example "Top/CloseBtn".
            if (string.IsNullOrEmpty(name))
            {
                return parent.GetComponent(type) as M;
            }

            Transform trans = parent.transform.Find(name);
            if (trans == null)
            {
                Debug.LogErrorFormat("获取UI组件错误____组件==null___{0}____{1}", name, type.Name);
                // A missing child is logged and gives null; a child that exists but lacks the
                // component also gives null, without a log.
                return default(M);
            }

            return trans.GetComponent(type) as M;
        }


        #endregion

        /// <summary>
        /// 加载ui原通用方法
        /// </summary>
        /// <param name="prefabName"></param>
        /// <param name="father"></param>
        /// <returns></returns>
        protected RectTransform S_LoadUI(string prefabName, Transform father)
        {
            // 去除前缀
            prefabName = prefabName.Split(new string[] { "Resources/", "." }, StringSplitOptions.RemoveEmptyEntries)[1];
            // 加载物体 实例化出自己
            GameObject item = Resources.Load<GameObject>(prefabName);
            if (item == null)
            {
                Debug.LogErrorFormat("错误.____{0}.__加载失败", prefabName);
                // The caller receives null when the prefab is missing.
                return null;
            }
            GameObject go = UnityEngine.Object.Instantiate(item);
            // 设置位置
            go.transform.SetParent(father);
            // SetParent keeps the world transform, so the scale is reset to match the new parent.
            go.transform.localScale = Vector3.one;
            return go.GetComponent<RectTransform>();
        }

        /// <summary>
        /// One instance per full type name. It is filled by the constructor and by S_Register, and
        /// read by Get.
        /// </summary>
        protected static Dictionary<string, UI_Base> ui_regster = new Dictionary<string, UI_Base>();

        /// <summary>
        /// Written by the constructor, keyed by runtime type.
        /// </summary>
        private static Dictionary<Type, UI_Base> typeDic = new Dictionary<Type, UI_Base>();

        /// <summary>
        /// Holds only instances whose view has been loaded by S_Open; S_DestroyAll works from this
        /// list.
        /// </summary>
        private static List<UI_Base> uI_BasesList = new List<UI_Base>();

        #region 输入逻辑

        /// <summary>
        /// 获取靠近的触摸点
        /// </summary>
        /// <param name="corePosi"></param>
        /// <returns></returns>
        public static Vector3 S_GetNearbyTouch(Vector3 corePosi)
        {
            // In the Windows editor the mouse stands in for touch, and corePosi is ignored.
            if (Application.platform == RuntimePlatform.WindowsEditor)
            {
                return Input.mousePosition;
            }
            else
            {
                if (Input.touchCount > 0)
                {
                    // Returns the touch closest to corePosi. With touches at (0,0) and (100,0) and
                    // corePosi at (90,0), the result is (100,0).
                    return System.Linq.Enumerable.ToList(from n in Input.touches
                                                         orderby Vector3.Distance(n.position, corePosi) ascending
                                                         select n)[0].position;
                }
                // Vector3.zero means no touch is present.
                return Vector3.zero;
            }
        }

        /// <summary>
        /// An empty component whose only job is to give the static mono property an object to
        /// return.
        /// </summary>
        private class UI_BaseMono : MonoBehaviour
        {

        }
        #endregion


        #region 判断是否为刘海屏


        public static bool o_isIphoneX
        {
            get
            {
                // The device model check runs once. Afterwards, -1 means unchecked, 1 means a
                // match and 0 means no match.
                if (_isIphoneX == -1)
                {
                    // Matches when the device model contains either of the two model identifiers.
                    if (SystemInfo.deviceModel.Contains("iPhone10,3") || SystemInfo.deviceModel.Contains("iPhone10,6"))
                    {
                        _isIphoneX = 1;
                    }
                    else
                    {
                        _isIphoneX = 0;
                    }
                }
                if (_isIphoneX == 1)
                {
                    return true;
                }
                return false;
            }
        }
        private static int _isIphoneX=-1;
        #endregion


    }
}
