// The map editor's start: plays the host's part that Unity plays for the MapEditorMgr scene. It
// builds what the scene holds (the map camera, the map parent, the player with PlayerMoveMgr2, the
// UI canvas with the editor's buttons, inputs, texts and panels, Joystick2D, an EventSystem, and
// the inactive templates the editor copies: tile, polygon, vertex, sign point and map button), then
// runs the player loop. Maps come from Assets/Resources/mapdata. Settings: see README.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MapEditorStart
{
    /// <summary>
    /// Reads the frame budget from UNITY_FRAMES, 600 when unset, builds the scene, then hands that
    /// budget to Host.RunUntilQuit before quitting; a value that is not an integer makes int.Parse
    /// throw before anything is built.
    /// </summary>
    static int Main(string[] args)
    {
        int frames = int.Parse(Environment.GetEnvironmentVariable("UNITY_FRAMES") ?? "600");
        BuildScene();
        Host.RunUntilQuit(frames);
        Application.Quit();
        return 0;
    }

    /// <summary>
    /// Creates every object the editor needs and wires it into one MapEditorMgr, which stays
    /// inactive until all its fields are set; returns that manager.
    /// </summary>
    public static MapEditorMgr BuildScene()
    {
        Camera mapCamera = new GameObject("MapCamera", typeof(Camera)).GetComponent<Camera>();
        // The MainCamera tag is what Camera.main looks up.
        mapCamera.tag = "MainCamera";
        new GameObject("EventSystem", typeof(EventSystem));
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;

        GameObject go = new GameObject("MapEditorMgr");
        // Kept inactive so MapEditorMgr's Awake and OnEnable are deferred until the end of
        // BuildScene, after every field below is assigned.
        go.SetActive(false);
        MapEditorMgr m = go.AddComponent<MapEditorMgr>();
        m.mapCamera = mapCamera;
        m.mapParentPos = new GameObject("MapParent").transform;

        // Templates.
        m.mapPrefab = Template(new GameObject("MapTile", typeof(MeshFilter), typeof(MeshRenderer)));
        // Copies made from the template carry this Unlit/Texture material.
        m.mapPrefab.GetComponent<MeshRenderer>().material = new Material(Shader.Find("Unlit/Texture"));
        m.polySphereGo = Sphere("PolySphere", typeof(MapPolySphere));
        m.mapPosSphere = Sphere("PosSphere", typeof(MapPosSphere));
        m.mapSignSphere = Sphere("SignSphere", typeof(MapSignSphere));
        // A null parent leaves this template button at the scene root rather than on the canvas.
        m.mapBtnGo = Template(Btn("MapBtn", null, Vector2.zero, "").gameObject);

        // The map list.
        m.mapBtnListGo = Panel("MapBtnList", canvas, new Vector2(0, 0), new Vector2(400, 600));
        // Content sits inside the list panel, 20 units below its centre, so it hides and shows
        // with it.
        m.mapBtnParent = Ui<RectTransform>("Content", m.mapBtnListGo.transform, new Vector2(0, -20), new Vector2(360, 500)).gameObject;
        m.searchMapBtns = Field("SearchInput", m.mapBtnListGo.transform, new Vector2(-40, 270));
        m.closeMapListBtn = Btn("CloseBtn", m.mapBtnListGo.transform, new Vector2(170, 270), "X");

        // The side bar.
        string[] names = { "ShowBtnList", "ShowMapInfo", "EditObstacle", "EditTranslucent", "EditSignPoint", "SaveMap", "SaveAllData", "ResetCamera", "ShowHelp" };
        Button[] bar = new Button[names.Length];
        for (int i = 0; i < names.Length; i++)
        {
            // Stacked top to bottom 60 units apart: index 0 at y 300, index 8 at y -180.
            bar[i] = Btn(names[i] + "Btn", canvas, new Vector2(540, 300 - 60 * i), names[i]);
        }
        // These assignments follow the order of names; reordering that array means reordering them
        // too.
        m.showBtnListBtn = bar[0];
        m.showMapInfoBtn = bar[1];
        m.editObstacleBtn = bar[2];
        m.editTranslucentBtn = bar[3];
        m.editSignPointBtn = bar[4];
        m.saveMapBtn = bar[5];
        m.saveAllDataBtn = bar[6];
        m.ResetCamera = bar[7];
        m.showHelpBtn = bar[8];
        m.mapInfo = Label("MapInfo", canvas, new Vector2(-440, 320));
        m.editorTypeInfo = Label("EditorTypeInfo", canvas, new Vector2(-440, 270));

        m.helpTipsGo = Panel("HelpTips", canvas, Vector2.zero, new Vector2(500, 400));
        Label("Text", m.helpTipsGo.transform, Vector2.zero).text = "右键: 编辑; 左键拖动: 移动点; 中键拖动: 移动视野; 滚轮: 缩放";
        m.closeTipsBtn = Btn("CloseBtn", m.helpTipsGo.transform, new Vector2(220, 170), "X");

        // Map info: name, description, rows, columns.
        m.uiMapInfo = Panel("UIMapInfo", canvas, Vector2.zero, new Vector2(400, 400));
        m.inputResName = Field("ResName", m.uiMapInfo.transform, new Vector2(0, 120));
        m.inputResDesc = Field("ResDesc", m.uiMapInfo.transform, new Vector2(0, 60));
        m.inputRow = Field("Row", m.uiMapInfo.transform, new Vector2(0, 0));
        m.inputCol = Field("Col", m.uiMapInfo.transform, new Vector2(0, -60));
        m.mapInfoSaveBtn = Btn("SaveBtn", m.uiMapInfo.transform, new Vector2(-90, -150), "保存");
        m.mapInfoCancleBtn = Btn("CancleBtn", m.uiMapInfo.transform, new Vector2(90, -150), "取消");

        // A new polygon: corner count and radius.
        m.polyEditorGo = Panel("PolyEditor", canvas, Vector2.zero, new Vector2(400, 300));
        m.polyEditorCountInput = Field("CountInput", m.polyEditorGo.transform, new Vector2(0, 60));
        m.polyEditorRangeInput = Field("RangeInput", m.polyEditorGo.transform, new Vector2(0, 0));
        m.polyEditorSureBtn = Btn("SureBtn", m.polyEditorGo.transform, new Vector2(-90, -100), "确定");
        m.polyEditorCancleBtn = Btn("CancleBtn", m.polyEditorGo.transform, new Vector2(90, -100), "取消");

        // A sign point's position.
        m.PointInfoTips = Panel("PointInfoTips", canvas, new Vector2(0, 200), new Vector2(400, 200));
        m.PosInfo = Label("PosInfo", m.PointInfoTips.transform, new Vector2(0, 40));
        m.posInfoCloseBtn = Btn("CloseBtn", m.PointInfoTips.transform, new Vector2(-130, -50), "关闭");
        m.posInfoDelBtn = Btn("DelBtn", m.PointInfoTips.transform, new Vector2(0, -50), "删除");
        m.posInfoCopyBtn = Btn("CopyBtn", m.PointInfoTips.transform, new Vector2(130, -50), "复制");

        // The player, moved by the joystick (bottom left) or the arrow keys.
        Joystick2D joystick = Ui<Image>("Joystick", canvas, new Vector2(-440, -160), new Vector2(400, 400)).gameObject.AddComponent<Joystick2D>();
        Image pad = Ui<Image>("Pad", joystick.transform, Vector2.zero, new Vector2(160, 160));
        joystick.mTrans = Ui<Image>("Knob", pad.transform, Vector2.zero, new Vector2(60, 60)).transform;
        // The pad, and with it the knob, starts hidden.
        pad.gameObject.SetActive(false);
        m.player = new GameObject("Player", typeof(Animator));
        // The player is deactivated while PlayerMoveMgr2 is added, so its Awake waits until
        // _mjoystack is set and the player is activated again.
        m.player.SetActive(false);
        m.player.AddComponent<PlayerMoveMgr2>()._mjoystack = joystick;
        m.player.SetActive(true);

        // Activating last runs MapEditorMgr's Awake with every reference already filled in.
        go.SetActive(true);
        return m;
    }

    /// <summary>
    /// Deactivates a template so it neither shows nor runs its components; the editor works from
    /// copies of it.
    /// </summary>
    static GameObject Template(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    // A sphere with its collider and a "GroupText" label, as the editor's markers are.
    static GameObject Sphere(string name, Type marker)
    {
        // The primitive comes with a mesh and a SphereCollider.
        GameObject go = GameObject.CreatePrimitive(PrimitiveType.Sphere);
        go.name = name;
        // Deactivated before the marker is added, so the marker's Awake waits until a copy is
        // activated.
        go.SetActive(false);
        go.AddComponent(marker);
        // Passing false keeps the label's local position at zero relative to the sphere.
        new GameObject("GroupText", typeof(TextMesh)).transform.SetParent(go.transform, false);
        return go;
    }

    /// <summary>
    /// Makes a RectTransform object under parent, places it by anchoredPosition and sizeDelta, and
    /// returns its component T, reusing one already there (RectTransform itself) and adding it
    /// otherwise.
    /// </summary>
    static T Ui<T>(string name, Transform parent, Vector2 position, Vector2 size) where T : Component
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        RectTransform rt = (RectTransform)go.transform;
        // false keeps the local layout values set next instead of converting them from world
        // space.
        rt.SetParent(parent, false);
        rt.anchoredPosition = position;
        rt.sizeDelta = size;
        return go.GetComponent<T>() ?? go.AddComponent<T>();
    }

    static GameObject Panel(string name, Transform parent, Vector2 position, Vector2 size)
    {
        GameObject go = Ui<Image>(name, parent, position, size).gameObject;
        // Panels start hidden.
        go.SetActive(false);
        return go;
    }

    static Text Label(string name, Transform parent, Vector2 position)
    {
        // Every label is 300 by 40, whether on a button, a field or the canvas.
        Text text = Ui<Text>(name, parent, position, new Vector2(300, 40));
        // Labels ignore raycasts so a click on a button's text still reaches the button beneath.
        text.raycastTarget = false;
        return text;
    }

    static Button Btn(string name, Transform parent, Vector2 position, string label)
    {
        // Each button is a 160 by 50 Image with a Button and a child label.
        Button button = Ui<Image>(name, parent, position, new Vector2(160, 50)).gameObject.AddComponent<Button>();
        Label("Text", button.transform, Vector2.zero).text = label;
        return button;
    }

    static InputField Field(string name, Transform parent, Vector2 position)
    {
        InputField field = Ui<Image>(name, parent, position, new Vector2(300, 40)).gameObject.AddComponent<InputField>();
        // The field shows and edits its text through this child label.
        field.textComponent = Label("Text", field.transform, Vector2.zero);
        return field;
    }
}
