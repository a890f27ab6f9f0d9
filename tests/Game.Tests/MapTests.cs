// Jobs J3, J21, J22 and J23: the runtime map shown from Lua, touches on it, the map editor (the
// second start, examples/MapEditor) and path finding; then the rules they rest on.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LuxRenderNS;
using Module.SeekPath;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class MapTests
{
    const string EventsLua = @"
events = {}
lateCalls = 0
function LuaSendEvent(...) events[#events + 1] = {...} end
function LuaLateOverUpdate() lateCalls = lateCalls + 1 end
";

    // 8 x 6 tiles of 6.6: the map is 52.8 wide and 39.6 deep.
    const int Rows = 8, Cols = 6;

    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    // A bundle: a zip of its assets by name (stored, so a tile bundle is over the 1 KB the
    // download requires).
    static byte[] Bundle(string name, params (string entry, byte[] data)[] assets)
    {
        MemoryStream ms = new MemoryStream();
        using (ZipArchive zip = new ZipArchive(ms, ZipArchiveMode.Create, true))
        {
            zip.Comment = name;
            foreach (var a in assets)
            {
                using (Stream s = zip.CreateEntry(a.entry, CompressionLevel.NoCompression).Open())
                    s.Write(a.data, 0, a.data.Length);
            }
        }
        return ms.ToArray();
    }

    static byte[] Png(int size)
    {
        Texture2D t = new Texture2D(size, size);
        System.Random r = new System.Random(size);
        t.SetPixels(Enumerable.Range(0, size * size).Select(i => new Color((float)r.NextDouble(), (float)r.NextDouble(), (float)r.NextDouble())).ToArray());
        return t.EncodeToPNG();
    }

    // The map scene as the game's Lua finds it: MapCreateMgr with the map parent (tagged Map, its
    // plane turned onto the ground), the polygon parent and the camera rig (the main camera looking
    // down from under the camera parent), and the minimap camera. The start's views are closed.
    static MapCreateMgr BuildMap(GameMain main)
    {
        main._uiRoot.DestroyChildren();
        Transform rig = new GameObject("CameraParent").transform;
        Camera cam = main.mainCamera;
        cam.orthographic = true;
        cam.transform.SetParent(rig, false);
        cam.transform.localPosition = new Vector3(0, 20, 0);
        cam.transform.localRotation = Quaternion.Euler(90, 0, 0);
        GameObject go = new GameObject("MapCreateMgr");
        go.SetActive(false);
        MapCreateMgr map = go.AddComponent<MapCreateMgr>();
        map.mapParentPos = new GameObject("MapParent") { tag = "Map" }.transform;
        map.mapParentPos.rotation = Quaternion.Euler(90, 0, 0);
        map.mapPolyParent = new GameObject("MapPolyParent").transform;
        map.cameraParent = rig.gameObject;
        map.miniMapCamera = main.miniMapCamera;
        map.miniMapParent = new GameObject("MiniMapParent");
        go.SetActive(true);
        Host.RunFrames(1);
        return map;
    }

    // The texture on the tile window's quad that lies on tile (x, y) (y counted from the top).
    static Texture TileAt(MapCreateMgr map, int x, int y)
    {
        Vector3 at = new Vector3(3.3f + 6.6f * x, 0, 6.6f * Cols - 3.3f - 6.6f * y);
        MeshRenderer quad = map.GetComponentsInChildren<MeshRenderer>().FirstOrDefault(r => (r.transform.localPosition - at).magnitude < 0.01f);
        return quad == null ? null : quad.material.mainTexture;
    }

    // Tiles of map Test1 on a server at 127.0.0.1: test1/test1_<n> and test1/mini_test1 bundles,
    // tile 20 missing.
    static TileServer ServeTiles()
    {
        TileServer server = new TileServer();
        for (int n = 1; n <= Rows * Cols; n++)
        {
            if (n != 20)
                server.Files["test1/test1_" + n] = Bundle("", ("test1_" + n + ".png", Png(20)));
        }
        server.Files["test1/mini_test1"] = Bundle("", ("mini_test1.png", Png(24)));
        return server;
    }

    [Fact]
    public void Lua_shows_a_map_from_its_pack_with_tiles_from_the_server_then_from_the_cache()
    {
        using TileServer server = ServeTiles();
        byte[] mini = server.Files["test1/mini_test1"];
        server.Files["test1/mini_test1"] = Bundle("", ("other.png", Png(24)));
        MapCreateMgr map = ShowTestMap(server, Vector3.zero, lua: "GameConfig.LocalMode = false");
        Assert.Equal(true, Lua("shown"));
        Assert.Equal(52.8f, map.mapWidth, 3);
        Assert.Equal(39.6f, map.mapHeight, 3);

        // A first minimap bundle without the minimap is asked for once more.
        TestGame.RunUntil(() => server.Asked().Contains("test1/mini_test1"), 5);
        lock (server.Files)
            server.Files["test1/mini_test1"] = mini;

        // The window around the role at the origin: columns 0-5 of rows 2-5. Tiles 17 and 18 are
        // black; tile 20 is missing on the server and keeps the placeholder art.
        TestGame.RunUntil(() => TileAt(map, 5, 5).name == "test1_46" && map.miniMap != null, 10);
        Host.RunFrames(5);
        Assert.Equal("test1_41", TileAt(map, 0, 5).name);
        Assert.Equal(Color.black, ((Texture2D)TileAt(map, 0, 2)).GetPixel(0, 0));
        Assert.Equal(1, TileAt(map, 1, 2).width);
        Assert.Equal(4, TileAt(map, 3, 2).width);
        Assert.Equal("mini_test1", map.miniMap.name);
        Assert.True(File.Exists(Path.Combine(GameConfig.cachePath, "test1/test1_41")));
        Assert.DoesNotContain("test1/test1_17", server.Asked());
        Assert.True((double)Lua("lateCalls") > 0);

        // The map's NavMesh data went to a NavMeshSurface under the NavMesh map root.
        NavMeshSurface surface = C_NavMeshAgent.m_navMeshMap.GetComponent<NavMeshSurface>();
        Assert.Equal(new Vector3(52.8f, 1, 39.6f), surface.navMeshData.sourceBounds.size);
        Assert.Same(PolyNavAgent.m_navMeshMapRoot, surface.transform.parent);

        // Shown again, the bundle stays and the tiles come from the cache; only the missing one is
        // asked for again.
        int before = server.Asked().Length;
        LuaScriptMgr.lua.DoString("MapCreateMgr.Instance:ShowMap()", "=test");
        TestGame.RunUntil(() => server.Asked().Length > before, 5);
        Host.RunFrames(5);
        Assert.Equal(new[] { "test1/test1_20" }, server.Asked().Skip(before));
        Assert.Equal("test1_41", TileAt(map, 0, 5).name);
    }

    // Boots, builds the map scene with the role at the given place and shows map Test1 from Lua with
    // its tiles on the server. The pack is in the download folder (maps/, and beside it for
    // LocalMode): map_depends.unz names pack1.unz for map_test1, whose bundle holds nav_Test1,
    // map_Test1 (8 x 6 tiles, a half-transparent square 10-20 in map x, y) and black_Test1 (17, 18).
    static MapCreateMgr ShowTestMap(TileServer server, Vector3 role, bool tilesInCache = false, string lua = "")
    {
        GameMain main = TestGame.Boot(EventsLua);
        MapCreateMgr map = BuildMap(main);
        GameMain.roleTrans = new GameObject("Role").transform;
        GameMain.roleTrans.position = role;
        string square = string.Join(",", new[] { 10, 20, 20, 10 }.Select((x, i) => "{\"pointPos\":{\"x\":" + x + ",\"y\":" + (i < 2 ? 10 : 20) +
            "},\"pointGroup\":0,\"orderIndex\":" + i + ",\"collisionType\":4}"));
        string json = "{\"resName\":\"Test1\",\"rowCount\":8,\"colCount\":6,\"halfTransparentDatas\":[{\"areaData\":[" + square + "]}]}";
        PackageFile pack = new PackageFile();
        pack.AddFile("map_test1", Bundle("map_test1.unz",
            ("nav_Test1.asset", Encoding.UTF8.GetBytes("NavMeshData{boundsCenter=26.4,0,19.8;boundsSize=52.8,1,39.6}")),
            ("map_Test1.json", Encoding.UTF8.GetBytes(json)),
            ("black_Test1.txt", Encoding.UTF8.GetBytes("17,18,"))));
        foreach (string dir in new[] { GameConfig.cachePath, Path.Combine(GameConfig.cachePath, "maps") })
        {
            Directory.CreateDirectory(dir);
            File.WriteAllText(Path.Combine(dir, "map_depends.unz"), "map_test1=pack1\n");
            pack.Save(Path.Combine(dir, "pack1.unz"));
        }
        string tiles = Path.Combine(GameConfig.cachePath, "test1");
        if (Directory.Exists(tiles))
            Directory.Delete(tiles, true);
        for (int n = 1; tilesInCache && n <= Rows * Cols; n++)
            ResourceManager.SaveFileToCachePath("test1/test1_" + n, Bundle("", ("test1_" + n + ".png", Png(8))));
        LuaScriptMgr.lua.DoString(lua + @"
MapCreateMgr.resURL = '" + server.Url + @"'
GameMain.mapRes = 'Test1'
local map = MapCreateMgr.Instance
map:reloadMapDepends()
shown = map:ShowMap2()
map.lateUpdateCallLua = true
", "=test");
        return map;
    }

    static void Touch(float x, float y)
    {
        Input.SetTouches(new UnityEngine.Touch { fingerId = 0, position = new Vector2(x, y), phase = TouchPhase.Began });
        Host.RunFrames(1);
    }

    [Fact]
    public void A_touch_on_the_shown_map_reaches_Lua_as_event_30_or_31_unless_UI_is_under_it()
    {
        using TileServer server = new TileServer();
        MapCreateMgr map = ShowTestMap(server, new Vector3(20, 0, 15));
        Host.RunFrames(2);
        Vector3 centre = map.cameraParent.transform.position;

        // One hit: the map's ground box, whose parent is tagged Map, with the point on it.
        Touch(640, 360);
        Assert.Equal(1.0, Lua("#events"));
        Assert.Equal(-30.0, Lua("events[1][1]"));
        Assert.Equal("Box", ((Transform)Lua("events[1][2]")).name);
        Assert.Equal(centre.x, (float)(double)Lua("events[1][3].x"), 3);
        Assert.Equal(centre.z, (float)(double)Lua("events[1][3].z"), 3);
        Assert.Equal(-500.0, (double)Lua("events[1][3].y"), 3);

        // A held finger sends nothing more.
        Host.RunFrames(1);
        Assert.Equal(1.0, Lua("#events"));

        // Two hits: -31, the point on the map, then the hit transforms, nearest first.
        BoxCollider role = GameMain.roleTrans.gameObject.AddComponent<BoxCollider>();
        Touch(640, 360);
        Assert.Equal(-31.0, Lua("events[2][1]"));
        Assert.Equal(-500.0, (double)Lua("events[2][2].y"), 3);
        Assert.Same(role.transform, Lua("events[2][3]"));
        Assert.Equal("Box", ((Transform)Lua("events[2][4]")).name);

        // UI under the touch: -31 still goes to Lua but without the transforms; -30 does not.
        GameObject panel = new GameObject("Panel", typeof(RectTransform), typeof(UnityEngine.UI.Image));
        panel.transform.SetParent(GameMain.uiRoot, false);
        ((RectTransform)panel.transform).sizeDelta = new Vector2(200, 200);
        Touch(640, 360);
        Assert.Equal(2.0, Lua("#events[3]"));
        UnityEngine.Object.DestroyImmediate(role);
        Touch(640, 360);
        Assert.Equal(3.0, Lua("#events"));
    }

    [Fact]
    public void Cameras_are_clamped_to_the_map_and_the_tile_window_stays_on_it_at_the_edges()
    {
        using TileServer server = new TileServer();
        MapCreateMgr map = ShowTestMap(server, new Vector3(100, 0, 100), true);
        Host.RunFrames(2);

        // The role beyond the far corner: the camera stops half a view inside the map (6.5 high,
        // 16:9), the minimap camera (size 5) 5 from the sides and 1 from the top.
        Assert.Equal(new Vector3(52.8f - 6.5f * 16 / 9, 0, 39.6f - 6.5f), map.cameraParent.transform.position);
        Assert.Equal(new Vector3(52.8f - 5, 0, 39.6f - 1), map.miniMapParent.transform.position);
        // The window stays on the map: rows 0-3, columns 2-7, none past the row's end.
        Assert.Equal("test1_8", TileAt(map, 7, 0).name);
        Assert.Equal("test1_28", TileAt(map, 3, 3).name);
        Assert.Equal("test1_3", TileAt(map, 2, 0).name);
        Assert.Null(TileAt(map, 1, 0));
        Assert.Null(TileAt(map, 8, 0));
        Assert.Null(TileAt(map, 4, 4));

        // The role at the near corner: rows 2-5, columns 0-5; black tiles stay black.
        GameMain.roleTrans.position = new Vector3(-5, 0, -5);
        Host.RunFrames(2);
        Assert.Equal(new Vector3(6.5f * 16 / 9, 0, 6.5f), map.cameraParent.transform.position);
        Assert.Equal(new Vector3(5, 0, 1), map.miniMapParent.transform.position);
        Assert.Equal("test1_41", TileAt(map, 0, 5).name);
        Assert.Equal("test1_22", TileAt(map, 5, 2).name);
        Assert.Equal(1, TileAt(map, 0, 2).width);
        Assert.Null(TileAt(map, 6, 5));
        Assert.DoesNotContain(server.Asked(), r => r.StartsWith("test1/test1_"));
    }

    [Fact]
    public void Half_transparent_polygons_cover_what_overlaps_them_from_behind_their_front_edge()
    {
        using TileServer server = new TileServer();
        MapCreateMgr map = ShowTestMap(server, Vector3.zero);
        // The square 10-20 (map x, y): y grows away from the viewer.
        Assert.True(map.checkHalfTrans(new Rect(12, 12, 2, 2)));
        Assert.True(map.checkHalfTrans(new Rect(8, 15, 4, 1)));
        Assert.True(map.checkHalfTrans(new Rect(5, 11, 30, 30)));
        Assert.False(map.checkHalfTrans(new Rect(12, 9, 2, 4)));
        Assert.False(map.checkHalfTrans(new Rect(21, 12, 2, 2)));
        Assert.False(map.checkHalfTrans(new Rect(40, 30, 2, 2)));
        Assert.Equal(true, LuaScriptMgr.lua.DoString("return MapCreateMgr.Instance:checkHalfTrans2({x = 19, y = 19}, 0.5, 0.5)", "=test")[0]);
        Assert.Equal(false, LuaScriptMgr.lua.DoString("return MapCreateMgr.Instance:checkHalfTrans2({x = 19, y = 9.9}, 0.5, 0.5)", "=test")[0]);
    }

    // Whether the way from start through the points passes through the rectangle.
    static bool Crosses(Vector2 start, IEnumerable<Vector2> points, Rect wall)
    {
        foreach (Vector2 p in points)
        {
            for (int i = 0; i <= 100; i++)
            {
                if (wall.Contains(start + (p - start) * (i / 100f)))
                    return true;
            }
            start = p;
        }
        return false;
    }

    static GameObject Polygon(string name, params Vector2[] points)
    {
        GameObject go = new GameObject(name);
        go.AddComponent<PolygonCollider2D>().points = points;
        return go;
    }

    [Fact]
    public void A_role_finds_its_way_around_an_obstacle_on_the_NavMesh_and_on_the_PolyNav_map()
    {
        using TileServer server = new TileServer();
        ShowTestMap(server, Vector3.zero);
        Rect wall = new Rect(9, 4, 2, 12);

        // NavMesh backend on the map that ShowMap loaded (its mesh 300 down), beside the walkable
        // area that the bounds build at the ground; the wall a carving obstacle.
        C_NavMeshAgent.S_Init();
        Path_SeekPathMapAdapter.S_SetBounde(new Bounds(new Vector3(10, 0, 10), new Vector3(20, 1, 20)));
        Host.RunFrames(1);
        GameObject block = new GameObject("Wall");
        block.transform.position = new Vector3(10, -300, 10);
        Path_SeekPathObstacle.S_GetNewObj(block, E_ObcType.Rectangle, new float[] { 0, 0 }, new float[] { 2, 12 });
        Transform hero = new GameObject("Hero").transform;
        hero.position = new Vector3(4, -300, 10);
        C_NavMeshAgent.S_SetFistRole(hero);
        C_NavMeshAgent.S_StartSeekPath(new Vector3(16, -300, 10));
        Assert.Equal(hero.position, GameObject.Find("navMesh..Hero").transform.position);

        // The role mover walks the found way frame by frame.
        Path_RoleSeekPathAdapter mover = Path_RoleSeekPathAdapter.S_GetNewObj();
        mover.S_SetRoleRoot(hero);
        mover.parameter.moveSpeed = 40;
        Vector3[] way = null;
        bool reached = false;
        mover.parameter.d_PathCalculationComplate += (paths, index) => way = way ?? paths;
        mover.parameter.d_ReachedTarget += () => reached = true;
        mover.S_StartSeekPath(new Vector3(16, -300, 10));
        Assert.True(mover.IsRuning);
        Assert.Equal(new Vector3(16, -300, 10), mover.TargetPoint);
        Assert.False(Crosses(new Vector2(4, 10), way.Select(p => new Vector2(p.x, p.z)), wall));
        TestGame.RunUntil(() => { mover.S_Update(); return reached; }, 5);
        // The last stage ends on time, within a frame's step of the target.
        Assert.True(Vector3.Distance(hero.position, new Vector3(16, -300, 10)) < 2f);
        // Held still for longer than a stage takes, it goes on with that stage when let go.
        reached = false;
        mover.S_StartSeekPath(new Vector3(16, -300, 16));
        mover.parameter.isCanMove = false;
        DateTime resume = DateTime.Now.AddSeconds(0.3);
        TestGame.RunUntil(() => { mover.S_Update(); return DateTime.Now > resume; }, 1);
        mover.parameter.isCanMove = true;
        mover.S_Update();
        Assert.True(mover.IsRuning && !reached);

        // PolyNav: the map's polygon minus the wall; Lua moves the agent over frames.
        Polygon("PolyNav", new Vector2(0, 0), new Vector2(20, 0), new Vector2(20, 20), new Vector2(0, 20)).AddComponent<PolyNav2D>();
        Polygon("PolyWall", new Vector2(9, 4), new Vector2(11, 4), new Vector2(11, 16), new Vector2(9, 16)).AddComponent<PolyNavObstacle>();
        PolyNavAgent agent = new GameObject("Agent", typeof(PolyNavAgent)).GetComponent<PolyNavAgent>();
        agent.transform.position = new Vector3(4, 10, 0);
        LuaScriptMgr.lua.DoString(@"
local agent = PolyNavAgent.instance
agent.maxSpeed = 40
agent.accelerationRate = 400
agent:AddOnNavigationStarted(LuaHelper.PolyNavAgentAction(function() started = true end))
agent:AddOnDestinationInvalid(LuaHelper.PolyNavAgentAction(function() invalid = true end))
inWall = agent:PointIsValid({x = 10, y = 10})
ok = agent:SetDestination({x = 16, y = 10}, LuaHelper.ActionBool({}, function(self, r) reached = r end), 0)
", "=test");
        Assert.Equal(false, Lua("inWall"));
        Assert.Equal(true, Lua("ok"));
        Assert.Equal(true, Lua("started"));
        Assert.False(Crosses(new Vector2(4, 10), agent.GetActivePath(), wall));
        Host.RunFrames(1);
        Assert.True(agent.currentSpeed > 0);
        TestGame.RunUntil(() => Lua("reached") != null, 5);
        Assert.Equal(true, Lua("reached"));
        Assert.True(Vector2.Distance(agent.position, new Vector2(16, 10)) <= agent.stoppingDistance + 0.01f);

        // A goal in the wall without the closer point is refused.
        LuaScriptMgr.lua.DoString("ok = PolyNavAgent.instance:SetDestination({x = 10, y = 10}, nil, 0, false)", "=test");
        Assert.Equal(false, Lua("ok"));
        Assert.Equal(true, Lua("invalid"));

        // A map point (x, y) or a world point (x, z) goes to the NavMesh copy of the map.
        Assert.Equal(2.0, Lua("PolyNavAgent.GetVector3_300({x = 1, y = 2}).z"));
        Assert.Equal(3.0, Lua("PolyNavAgent.GetVector3_300({x = 1, y = 2, z = 3}).z"));
    }

    [Fact]
    public void NavMesh_bake_builds_wall_meshes_and_a_floor_from_a_map_and_writes_the_points_of_large_walls()
    {
        TestGame.Reset();
        string points = Path.Combine(Application.persistentDataPath, "NavMesh_bake");
        if (Directory.Exists(points))
            Directory.Delete(points, true);
        new GameObject("Baker", typeof(NavMesh_bake));
        Host.RunFrames(1);

        // Resources/mapdata/map_3: a 16-corner wall round (8, 10), a box wall at 15-18 x 4-8.
        Transform model = GameObject.Find("map_3模型").transform;
        Transform round = model.GetChild(0), box = model.GetChild(1);
        Assert.StartsWith("墙_16_000_", round.name);
        Assert.Equal(14 * 3, round.GetComponent<MeshFilter>().sharedMesh.triangles.Length);
        Assert.Same(round.GetComponent<MeshFilter>().sharedMesh, round.GetComponent<MeshCollider>().sharedMesh);
        Assert.Equal(new Vector3(15, 1, 4), box.position);
        Assert.Equal(new Vector3(3, 0, 4), box.GetComponent<MeshFilter>().sharedMesh.bounds.size);
        Assert.True(Physics.Raycast(new Ray(new Vector3(16, 5, 6), Vector3.down), out RaycastHit hit) && hit.transform == box);
        Transform floor = model.GetChild(2);
        Near(new Vector3(13.2f, 0, 9.9f), floor.localPosition);
        Near(new Vector3(2.64f, 1, 1.98f), floor.localScale);

        // Only the wall of more than 15 corners has a point file: one x_z line per corner, from the first.
        string[] lines = File.ReadAllLines(Path.Combine(points, "NavMesh_Points_map_3_0.txt"));
        Assert.Equal(16, lines.Length);
        Assert.Equal("0_0", lines[0]);
        Assert.False(File.Exists(Path.Combine(points, "NavMesh_Points_map_3_1.txt")));
    }

    static void Click(Button button)
    {
        button.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, expected + " is not " + actual);
    }

    static void RightClick(Vector3 world)
    {
        Input.SetMouse(MapEditorMgr.Instance.mapCamera.WorldToScreenPoint(world), false);
        Input.SetMouseButton(1, true);
        Host.RunFrames(1);
        Input.SetMouseButton(1, false);
        Host.RunFrames(1);
    }

    // The editor's open message box: "title: text"; then clicks its button (ConfirmBtn,
    // CancleBtn or ClostBtn) and runs a frame.
    static string Answer(string button)
    {
        Transform box = GameObject.Find("ItemOperationTips(Clone)").transform;
        string said = box.Find("Bg/TitleText").GetComponent<Text>().text + ": " + box.Find("Bg/Des").GetComponent<Text>().text;
        Click(box.Find(button == "ClostBtn" ? "Bg/ClostBtn" : "Bg/BtnContent/" + button).GetComponent<Button>());
        Host.RunFrames(1);
        return said;
    }

    [Fact]
    public void The_map_editor_lists_the_maps_lays_out_tiles_adds_a_polygon_and_a_corner_and_saves()
    {
        string file = Path.Combine(TestGame.DataPath, "Resources/mapdata/map_101.json");
        string renamed = Path.Combine(TestGame.DataPath, "Resources/mapdata/map_101b.json");
        string original = File.ReadAllText(file);
        try
        {
            TestGame.Reset();
            MapEditorMgr editor = MapEditorStart.BuildScene();
            Host.RunFrames(1);
            Assert.StartsWith("提示: 请点击右侧 显示地图列表按钮", Answer("ClostBtn"));

            // The list: a button per Resources/mapdata/map_*.json, filtered by the search text.
            Click(editor.showBtnListBtn);
            Assert.True(editor.mapBtnListGo.activeSelf);
            Transform list = editor.mapBtnParent.transform;
            Assert.Equal(new[] { "101", "3" }, Enumerable.Range(0, list.childCount).Select(i => list.GetChild(i).name).OrderBy(n => n));
            Assert.Equal("101\n(Small yard)", list.Find("101/Text").GetComponent<Text>().text);
            editor.searchMapBtns.text = "10";
            Assert.False(list.Find("3").gameObject.activeSelf);
            editor.searchMapBtns.text = "";
            Assert.True(list.Find("3").gameObject.activeSelf);

            // Map 101 (2 x 2): its tiles from Resources/Map/101, the view on its middle.
            Click(list.Find("101").GetComponent<Button>());
            Host.RunFrames(1);
            Assert.False(editor.mapBtnListGo.activeSelf);
            Assert.Equal(4, editor.mapParentPos.childCount);
            Transform tile = editor.mapParentPos.GetChild(2);
            Assert.Equal("101_3", tile.GetComponent<Renderer>().material.mainTexture.name);
            Assert.Equal(new Vector3(3.3f, 3.3f, 0), tile.position);
            Assert.Equal(new Vector3(6.6f, 6.6f, -6.6f), editor.mapCamera.transform.position);
            Assert.Equal("资源描述：Small yard\n资源名：101", editor.mapInfo.text);
            Assert.StartsWith("提示: 请点击右侧 我要编辑阻挡区", Answer("ClostBtn"));

            // A right click off the polygons asks for a new one: 5 corners 2 from the point.
            Click(editor.editObstacleBtn);
            Assert.Equal("当前编辑类型：阻挡", editor.editorTypeInfo.text);
            RightClick(new Vector3(6.6f, 6.6f, 0));
            Assert.True(editor.polyEditorGo.activeSelf);
            editor.polyEditorCountInput.text = "5";
            editor.polyEditorRangeInput.text = "2";
            Click(editor.polyEditorSureBtn);
            MapPolySphere poly = editor.mapPolySpheres[0];
            Assert.Equal(5, poly.mapPosSpheres.Count);
            Near(new Vector3(8.6f, 6.6f, 0), poly.mapPosSpheres[0].transform.position);

            // A right click inside it adds a corner on the nearest side (between corners 2 and 3).
            RightClick(new Vector3(5.4f, 6.6f, 0));
            Assert.Equal(6, poly.mapPosSpheres.Count);
            Assert.Equal(5.4f, poly.mapPosSpheres[3].transform.position.x, 2);

            // Saved to Resources/mapdata/map_101.json.
            Click(editor.saveMapBtn);
            Assert.Equal("当前场景保存: 确定保存当前场景信息吗？", Answer("ConfirmBtn"));
            Assert.StartsWith("保存路径: ", Answer("ClostBtn"));
            MapTemplate saved = new MapTemplate();
            saved.ParseJson(Jsontext.ReadeData(File.ReadAllText(file)));
            Assert.Equal("Small yard", saved.desc);
            Assert.Equal(6, saved.collisionDatas[0].areaData.Count);
            Assert.True(new Vector2(5.4f, 6.6f) == saved.collisionDatas[0].areaData[3].pointPos);
            Assert.Equal(3, saved.collisionDatas[0].areaData[3].orderIndex);
            Assert.Empty(saved.halfTransparentDatas);

            // Renamed in the map info box, it is kept and saved under the new name only.
            Click(editor.showMapInfoBtn);
            editor.inputResName.text = "101b";
            Click(editor.mapInfoSaveBtn);
            Assert.StartsWith("保存路径: ", Answer("ClostBtn"));
            Assert.Equal(new[] { "101b", "3" }, editor.allTempMaps.Keys.OrderBy(n => n));
            Assert.True(File.Exists(renamed) && !File.Exists(file));
        }
        finally
        {
            File.Delete(renamed);
            File.WriteAllText(file, original);
        }
    }

    static MapEditorMgr OpenInEditor(string res)
    {
        TestGame.Reset();
        MapEditorMgr editor = MapEditorStart.BuildScene();
        Host.RunFrames(1);
        Answer("ClostBtn");
        Click(editor.showBtnListBtn);
        Click(editor.mapBtnParent.transform.Find(res).GetComponent<Button>());
        Host.RunFrames(1);
        Answer("ClostBtn");
        Click(editor.ResetCamera);
        return editor;
    }

    [Fact]
    public void Editor_right_clicks_delete_corners_and_polygons_copy_polygons_and_sign_points_and_drags_move_corners()
    {
        // Map 3: a round wall (group 0, 16 corners round (8, 10) r 3), a box wall (group 1, 15-18 x 4-8).
        MapEditorMgr editor = OpenInEditor("3");
        Click(editor.editObstacleBtn);
        Assert.Equal(16, editor.mapPolySpheres[0].mapPosSpheres.Count);
        Assert.Equal(4, editor.mapTransSpheres[0].mapPosSpheres.Count);

        // A corner asks before it goes; a polygon of three loses itself with its next corner.
        RightClick(new Vector3(15, 4, 0));
        Assert.Equal("警告: 确定要删除当前点吗？", Answer("ConfirmBtn"));
        Assert.Equal(3, editor.mapPolySpheres[1].mapPosSpheres.Count);
        MapPolySphere box = editor.mapPolySpheres[1];
        RightClick(new Vector3(18, 4, 0));
        Answer("ConfirmBtn");
        Assert.False(editor.mapPolySpheres.ContainsKey(1));
        Assert.True(box == null);

        // A corner dragged with the left button follows the mouse and keeps its new place.
        MapPosSphere corner = editor.mapPolySpheres[0].mapPosSpheres[0];
        Camera cam = editor.mapCamera;
        Input.SetMouse(cam.WorldToScreenPoint(new Vector3(11, 10, 0)), true);
        Host.RunFrames(1);
        Input.SetMouse(cam.WorldToScreenPoint(new Vector3(12, 11, 0)), true);
        TestGame.RunUntil(() => (corner.transform.position - new Vector3(12, 11, 0)).magnitude < 0.01f, 5);
        Input.SetMouse(cam.WorldToScreenPoint(new Vector3(12, 11, 0)), false);
        Host.RunFrames(2);
        Assert.True(new Vector2(12, 11) == corner.currData.pointPos);

        // A new polygon (4 corners, 4 from the point); its centre copied, then the copy deleted.
        RightClick(new Vector3(20, 8, 0));
        Click(editor.polyEditorSureBtn);
        Near(new Vector3(20, 12, 0), editor.mapPolySpheres[1].mapPosSpheres[1].transform.position);
        RightClick(editor.mapPolySpheres[1].transform.position);
        Assert.Equal("提示: 请选择删除或者添加", Answer("CancleBtn"));
        Near(new Vector3(20, 12, 0), editor.mapPolySpheres[2].mapPosSpheres[1].transform.position);
        RightClick(editor.mapPolySpheres[2].transform.position);
        Answer("ConfirmBtn");
        Assert.Equal(new[] { 0, 1 }, editor.mapPolySpheres.Keys.OrderBy(k => k));

        // Sign points: a right click marks a point and shows where it is; copy, then delete it.
        Click(editor.editSignPointBtn);
        Assert.Equal("当前编辑类型：踩点", editor.editorTypeInfo.text);
        RightClick(new Vector3(12, 8, 0));
        Assert.True(editor.PointInfoTips.activeSelf);
        Assert.Equal("[12.00,8.00]", editor.PosInfo.text);
        MapSignSphere sign = editor.sphereParent.GetComponentInChildren<MapSignSphere>();
        Assert.Equal("[12.00,8.00]", sign.transform.Find("GroupText").GetComponent<TextMesh>().text);
        Click(editor.posInfoCopyBtn);
        Assert.Equal("[12.00,8.00]", GUIUtility.systemCopyBuffer);
        Assert.False(editor.PointInfoTips.activeSelf);
        RightClick(new Vector3(12, 8, 0));
        Click(editor.posInfoDelBtn);
        Host.RunFrames(1);
        Assert.True(sign == null);
    }

    [Fact]
    public void The_editor_view_follows_the_player_moved_by_the_joystick_or_the_keys_and_zooms()
    {
        MapEditorMgr editor = OpenInEditor("3");
        Assert.Equal(90f, editor.mapCamera.fieldOfView);
        Input.SetAxis("Mouse ScrollWheel", -1);
        Host.RunFrames(5);
        Input.SetAxis("Mouse ScrollWheel", 0);
        Assert.Equal(110f, editor.mapCamera.fieldOfView);

        // The joystick pad (bottom left): pressed, dragged right, let go.
        Transform player = editor.player.transform;
        float x = player.position.x;
        Input.SetMouse(new Vector3(200, 200, 0), true);
        Host.RunFrames(1);
        Input.SetMouse(new Vector3(260, 200, 0), true);
        TestGame.RunUntil(() => player.position.x > x + 0.5f, 5);
        Assert.Equal(new Vector3(40, 0, 0), Joystick2D.instance.MovePosiNorm);
        Input.SetMouse(new Vector3(260, 200, 0), false);
        Host.RunFrames(1);
        x = player.position.x;
        Host.RunFrames(3);
        Assert.Equal(x, player.position.x);
        Assert.Equal(new Vector3(x, player.position.y, -6.6f), editor.mapCamera.transform.position);

        // Keys move it when the joystick is idle.
        float y = player.position.y;
        Input.SetKey(KeyCode.UpArrow, true);
        TestGame.RunUntil(() => player.position.y > y + 0.5f, 5);
        Input.SetKey(KeyCode.UpArrow, false);
        Assert.Equal(x, player.position.x);
    }

    [Fact]
    public void UI_blocks_world_touches_unless_it_is_a_lone_tagged_object_or_the_dragged_item_over_one()
    {
        TestGame.Reset();
        new GameObject("EventSystem", typeof(EventSystem));
        Transform canvas = new GameObject("Canvas", typeof(RectTransform), typeof(Canvas)).transform;
        Image Add(string name, string tag)
        {
            Image image = new GameObject(name, typeof(RectTransform), typeof(Image)).GetComponent<Image>();
            image.transform.SetParent(canvas, false);
            image.tag = tag;
            return image;
        }
        Host.RunFrames(1);
        Vector3 point = new Vector3(640, 360, 0);
        Assert.False(GameMain.IsPointerOverGameObject(point));

        Image back = Add("Back", "Untagged");
        Assert.True(GameMain.IsPointerOverGameObject(point));
        foreach (string tag in new[] { "Item", "Monster", "NPC", "Map" })
        {
            back.tag = tag;
            Assert.False(GameMain.IsPointerOverGameObject(point));
        }
        Image front = Add("Front", "Untagged");
        Assert.True(GameMain.IsPointerOverGameObject(point));

        // The dragged item in front: over nothing, a tagged object or UI it lets the touch through.
        front.name = "UI_DragItem";
        Assert.False(GameMain.IsPointerOverGameObject(point));
        back.tag = "UI";
        Assert.False(GameMain.IsPointerOverGameObject(point));
        back.tag = "Untagged";
        Assert.True(GameMain.IsPointerOverGameObject(point));
        back.gameObject.SetActive(false);
        Assert.False(GameMain.IsPointerOverGameObject(point));
        Assert.False(GameMain.IsPointerOverGameObject(new Vector3(10, 10, 0)));
    }

    [Fact]
    public void A_point_is_inside_a_map_polygon_by_the_crossing_rule()
    {
        // A concave U on the map plane (x, y); z is ignored.
        List<Vector3> u = new List<Vector3> { new Vector3(0, 0, 5), new Vector3(6, 0), new Vector3(6, 6), new Vector3(4, 6), new Vector3(4, 2), new Vector3(2, 2), new Vector3(2, 6), new Vector3(0, 6) };
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector2(1, 5), u));
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector3(3, 1, -2), u));
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector2(5, 2), u));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(3, 4), u));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(-1, 2), u));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(3, 7), u));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(1, 1), new List<Vector3>()));
    }

    // Serves Files by path from 127.0.0.1 (404 for others) and records the paths asked for.
    sealed class TileServer : IDisposable
    {
        public readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();
        readonly List<string> requests = new List<string>();
        public readonly string Url;
        readonly HttpListener listener = new HttpListener();

        public TileServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(Url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext ctx;
                try
                {
                    ctx = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = ctx.Request.Url.AbsolutePath.TrimStart('/');
                lock (requests)
                    requests.Add(path);
                byte[] data;
                lock (Files)
                    Files.TryGetValue(path, out data);
                ctx.Response.StatusCode = data == null ? 404 : 200;
                if (data != null)
                    ctx.Response.OutputStream.Write(data, 0, data.Length);
                ctx.Response.Close();
            }
        }

        public string[] Asked()
        {
            lock (requests)
                return requests.ToArray();
        }

        public void Dispose()
        {
            listener.Stop();
        }
    }
}
