// Jobs J36-J38: the geometry, text/bytes/time and event/state utilities, run the way their callers
// run them (NavMesh_bake, Lua through the wraps, the player loop), and the rules they rest on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using CS_Util;
using GallaVan;
using StateMachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UtilityTests
{
    /// <summary>
    /// Builds a point on the ground plane with y = 0. The second argument goes into z, not y, so
    /// every x-z pair below reads as a map position.
    /// </summary>
    static Vector3 V(float x, float z)
    {
        return new Vector3(x, 0, z);
    }

    /// <summary>
    /// Compares by distance with a 0.01 tolerance because the geometry routines work in float. The
    /// message prints both vectors so a failure shows how far off the result is.
    /// </summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 0.01f, "expected " + expected + " but got " + actual);
    }

    /// <summary>
    /// Prepends "return " so the chunk yields the expression's value, then takes the first of the
    /// returned values. "=test" is the chunk name passed to DoString.
    /// </summary>
    static object Lua(string expression)
    {
        return LuaScriptMgr.lua.DoString("return " + expression, "=test")[0];
    }

    // ---------------------------------------------------------------- J36 geometry

    [Fact]
    public void J36_an_outline_becomes_an_upward_mesh_covering_it_whichever_way_it_winds()
    {
        TestGame.Reset();
        // An L seen from above, counter-clockwise, then the same L clockwise; a near-duplicate
        // corner (closer than 0.02) is dropped.
        Vector3[] l = { V(0, 0), V(4, 0), V(4, 2), V(2, 2), V(2, 4), V(0, 4), V(0.005f, 4) };
        // The L covers 4×4 minus a 2×2 notch, which is 12. Its last corner (0.005, 4) lies within
        // 0.02 of (0, 4) and merges with it, leaving the six corners the loop checks.
        Transform walls = new GameObject("walls").transform;
        // Each call adds one child under walls. The offsets (10,0,10) and (20,0,10) keep the two
        // Ls apart, since each spans only 4 in x and z, so the raycasts below can tell which child
        // they hit.
        NavMesh_bake.S_CreatePolygon(0, l, new Vector3(10, 0, 10), walls, "ccw");
        NavMesh_bake.S_CreatePolygon(1, l.Reverse().ToArray(), new Vector3(20, 0, 10), walls, "cw");

        // The child names end in a flag that differs by winding: counter-clockwise input gives
        // False and clockwise gives True. Both meshes must still face up.
        Assert.EndsWith("False", walls.GetChild(0).name);
        Assert.EndsWith("True", walls.GetChild(1).name);
        foreach (Transform wall in walls)
        {
            Mesh mesh = wall.GetComponent<MeshFilter>().sharedMesh;
            Vector3[] v = mesh.vertices;
            int[] t = mesh.triangles;
            Assert.Equal(6, v.Length);
            float area = 0;
            // For a triangle on the x-z plane, the y part of this cross product is twice its
            // signed area. Summing half of it proves each triangle faces up and that the pieces
            // add to 12 with no gap or overlap.
            for (int i = 0; i < t.Length; i += 3)
            {
                // Unity's front face winds clockwise seen from the camera: its normal is this cross product.
                Vector3 normal = Vector3.Cross(v[t[i + 1]] - v[t[i]], v[t[i + 2]] - v[t[i]]);
                Assert.True(normal.y > 0, wall.name + " has a triangle facing down");
                area += normal.y / 2;
            }
            // The last argument is precision in decimal places, so the sum only needs to match 12
            // to one decimal.
            Assert.Equal(12f, area, 1);
        }
        // The point (11, 13) is local (1, 3) after the (10, 10) offset, inside the L's upright
        // arm, so the downward ray hits the first wall. (13, 13) is local (3, 3), in the notch, so
        // nothing is hit.
        Assert.True(Physics.Raycast(new Ray(new Vector3(11, 5, 13), Vector3.down), out RaycastHit hit));
        Assert.Same(walls.GetChild(0), hit.transform);
        Assert.False(Physics.Raycast(new Ray(new Vector3(13, 5, 13), Vector3.down), out hit));
        // (1, 0) and (1, 0.01) are closer than 0.02 and merge. The two points left cannot form a
        // polygon, so the call reports false.
        Assert.False(C_PointArrCreatePolaygon.S_CreatePolygon(new[] { V(0, 0), V(1, 0), V(1, 0.01f) }, new Mesh(), "two points"));
    }

    [Fact]
    public void Segment_intersections_include_the_ends_in_3D_and_exclude_them_in_2D()
    {
        Vector3 hit;
        // x-z plane, inclusive: crossing, T at an end, shared end point; -1 outside; 0 parallel or a point.
        Assert.Equal(1, C_Vector3.S_GetIntersection(V(-1, -3), V(3, 5), V(0, 4), V(4, 0), out hit));
        // The first segment lies on z = 2x − 1 and the second on z = 4 − x. Solving 2x − 1 = 4 − x
        // gives x = 5/3 and z = 7/3, which lies inside both spans, so the result is 1.
        Near(new Vector3(5 / 3f, 0, 7 / 3f), hit);
        // The second segment starts at (1, 0) on the first. With ends included this T counts as a
        // crossing at that point.
        Assert.Equal(1, C_Vector3.S_GetIntersection(V(0, 0), V(2, 0), V(1, 0), V(1, 2), out hit));
        Near(V(1, 0), hit);
        // Segments that only share the end point (2, 0) also count, here through the PUtils
        // version.
        Assert.Equal(1, PUtils.S_GetIntersection(V(0, 0), V(2, 0), V(2, 0), V(3, 2), out hit));
        // The lines meet at x = 3, beyond the first segment's end at x = 1. That gives −1, not 0.
        Assert.Equal(-1, PUtils.S_GetIntersection(V(0, 0), V(1, 0), V(3, -1), V(3, 1), out hit));
        // Parallel segments, and below a zero-length first segment, both give 0 rather than −1.
        Assert.Equal(0, C_Vector3.S_GetIntersection(V(0, 0), V(1, 0), V(0, 1), V(1, 1), out hit));
        Assert.Equal(0, PUtils.S_GetIntersection(V(0, 0), V(0, 0), V(0, 1), V(1, 1), out hit));
        // A wall along z = 1.3: the solved z rounds off the wall's own, and the crossing still counts.
        Assert.Equal(1, PUtils.S_GetIntersection(V(6.6f, -1.3f), V(3.5f, 5.8f), V(-20, 1.3f), V(20, 1.3f), out hit));
        Assert.Equal(1, C_Vector3.S_GetIntersection(V(6.6f, -1.3f), V(3.5f, 5.8f), V(-20, 1.3f), V(20, 1.3f), out hit));

        // 2D, strict: only a true crossing counts, touching or collinear ends do not.
        Vector2 a = new Vector2(0, 0), b = new Vector2(2, 2), c = new Vector2(0, 2), d = new Vector2(2, 0);
        // The diagonals of the 2×2 square cross at (1, 1), well inside both, so the strict test
        // passes.
        Assert.True(PUtils.segcross(a, b, c, d, out Vector2 p));
        Assert.Equal(new Vector2(1, 1), p);
        // This overload takes eight floats and returns the crossing point directly instead of
        // through an out parameter.
        Assert.Equal(new Vector2(1, 1), PolyUtil.segcross(0, 0, 2, 2, 0, 2, 2, 0));
        Assert.True(PolyUtil.segcross(-1f, -3, 3, 5, 0, 4, 4, 0, out p));
        Assert.True((p - new Vector2(5 / 3f, 7 / 3f)).magnitude < 0.01f);
        // (0,1)–(1,0) meets a–b at (0.5, 0.5), inside both segments, so it counts even under the
        // strict rule.
        Assert.True(PolyUtil.segcross(a, b, new Vector2(0, 1), new Vector2(1, 0), out p));
        Assert.Equal(new Vector2(0.5f, 0.5f), p);
        Assert.True(PUtils.hasFocus(0, 0, 2, 2, 0, 2, 2, 0) && PolyUtil.hasFocus(a, b, c, d));
        // a–d and d–(3,2) meet only at their shared end d, which the strict 2D test rejects.
        Assert.False(PUtils.hasFocus(a, d, d, new Vector2(3, 2)));
        // The second segment starts at (1, 0) on the first. A T touching at an end is not a
        // crossing in 2D.
        Assert.False(PolyUtil.hasFocus(0, 0, 2, 0, 1, 0, 1, 2));
        // These two segments lie on the same line y = 0 and overlap. Collinear overlap does not
        // count either.
        Assert.False(PUtils.hasFocus(a, new Vector2(2, 0), new Vector2(1, 0), new Vector2(3, 0)));
        // The vertical segment at x = 3 is past the first segment's end at x = 1, so there is no
        // crossing.
        Assert.False(PUtils.segcross(0f, 0, 1, 0, 3, -1, 3, 1, out p));
        // a–d runs along y = 0 and the other segment along y = 1, so they never meet. The
        // point-returning overload then gives Vector2.zero.
        Assert.Equal(Vector2.zero, PUtils.segcross(a, d, new Vector2(0, 1), new Vector2(2, 1)));

        // Point in polygon (map plane x-y): left and bottom edges are inside, right and top are not.
        List<Vector3> square = new List<Vector3> { new Vector3(0, 0), new Vector3(4, 0), new Vector3(4, 4), new Vector3(0, 4) };
        // The square uses x and y with z = 0, unlike the x-z helpers above, because
        // IsPointInsidePolygon works on the map plane.
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector2(2, 2), square));
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector2(0, 2), square));
        Assert.True(Triangulation.IsPointInsidePolygon(new Vector2(2, 0), square));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(4, 2), square));
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(2, 4), square));
        // The corner (2, 1) dents the top of the square down. (2, 3) lies above the dent and so
        // falls outside the notched polygon.
        List<Vector3> notched = new List<Vector3> { new Vector3(0, 0), new Vector3(4, 0), new Vector3(4, 4), new Vector3(2, 1), new Vector3(0, 4) };
        Assert.False(Triangulation.IsPointInsidePolygon(new Vector2(2, 3), notched));
        // An empty polygon contains no point.
        Assert.False(Triangulation.IsPointInsidePolygon(Vector2.zero, new List<Vector3>()));
    }

    [Fact]
    public void Angles_circles_and_fans_are_measured_from_x_towards_z()
    {
        // Mathf.Round strips float noise. Angles grow from +x towards +z: forward is 90, left 180
        // and back 270.
        Assert.Equal(new float[] { 0, 90, 180, 270 }, new[] { Vector3.right, Vector3.forward, Vector3.left, Vector3.back }.Select(v => Mathf.Round(C_Vector3.S_向量的世界角度(v))));
        Assert.Equal(270f, C_Vector3.S_UI方向(Vector3.down), 3);
        // The points lie on an ellipse around (1, 1) with half-width 2 along x and 1 along z. The
        // first is on +x, the second on +z and the third on −x, giving (3,1), (1,2) and (−1,1).
        Vector3[] ring = C_Vector3.S_圆形_平面旋转(V(1, 1), 2f, 1f, 4);
        Near(V(3, 1), ring[0]);
        Near(V(1, 2), ring[1]);
        Near(V(-1, 1), ring[2]);
        // A fan of three, 30 degrees apart, is centred on its target.
        Vector3[] fan = C_Vector3.S_扇形技能组(Vector3.zero, V(0, 5), 30, 3);
        // The target lies along +z at 90 degrees. With 30 degrees between shots the outer two sit
        // at 60 and 120 degrees, at the target's distance of 5, and the middle shot hits the
        // target itself.
        Near(V(5 * Mathf.Cos(Mathf.PI / 3), 5 * Mathf.Sin(Mathf.PI / 3)), fan[0]);
        Near(V(0, 5), fan[1]);
        Near(V(-5 * Mathf.Cos(Mathf.PI / 3), 5 * Mathf.Sin(Mathf.PI / 3)), fan[2]);
        // A fan of one shot goes straight at the target.
        Near(V(0, 5), C_Vector3.S_扇形技能组(Vector3.zero, V(0, 5), 30, 1)[0]);
        // Only the distance of the returned point from its centre is fixed at 3. The direction is
        // not asserted.
        Assert.Equal(3f, (V(1, 1).S_AroundPoint(3) - V(1, 1)).magnitude, 3);
        // The result stops 2 short of the target (5, 0) on the line from the origin, giving (3,
        // 0).
        Near(V(3, 0), C_Vector3.S_角色_目标半径点(Vector3.zero, V(5, 0), 0, 2));
        // The direction (1, 0) is scaled to length 3 from the start point.
        Near(V(3, 0), C_Vector3.S_角色_距离点(Vector3.zero, V(1, 0), 3));

        // With true, the turn from forward to right measures 90 and the side comes back as right.
        // With false it is measured the other way round, 360 − 90 = 270.
        Assert.Equal(90f, C_Vector3.S_GetAngle(Vector3.forward, Vector3.right, true, out Vector3 side), 3);
        Near(Vector3.right, side);
        Assert.Equal(270f, C_Vector3.S_GetAngle(Vector3.forward, Vector3.right, false, out side), 3);
        // (1, 1) lies between forward and right, while (−1, 1) lies outside that 90-degree wedge.
        Assert.True(C_Vector3.S_判断向量是否在夹角内(Vector3.forward, Vector3.right, true, V(1, 1)));
        Assert.False(C_Vector3.S_判断向量是否在夹角内(Vector3.forward, Vector3.right, true, V(-1, 1)));
        // This is the foot of the perpendicular from (2, 3) onto the line through the origin and
        // (4, 0), which is (2, 0).
        Near(V(2, 0), C_Vector3.S_Get直线上的垂点(Vector3.zero, V(4, 0), V(2, 3)));
        // The result is 2 away from the start at right angles to the line, on the same side as (2,
        // −3), which gives (0, −2).
        Near(V(0, -2), C_Vector3.S_Get垂直点(Vector3.zero, V(4, 0), V(2, -3), 2));
        // Against a wall facing +z, the z part of (1, 0, −1) flips to give (1, 0, 1). The second
        // variant flips y against an up normal the same way.
        Near(V(1, 1), C_Vector3.S_Rebound(new Vector3(1, 0, -1), Vector3.forward));
        Near(new Vector3(3, 1, 0), C_Vector3.S_Rebound2(new Vector3(3, -1, 0), Vector3.up));
    }

    [Fact]
    public void Wall_rebounds_keep_the_safety_distance_and_rays_bounce_off_colliders()
    {
        TestGame.Reset();
        // Path from (0,0,1) to (2,0,-1) through the wall x-axis: slide along it and step out to 3.
        Assert.Equal(1, C_Vector3.S_WallRebound(V(0, 1), V(2, -1), V(-5, 0), V(5, 0), 3, 1, out Vector3 target));
        Near(V(1, 3), target);
        // A head-on path at x = 0 crosses at the origin and steps out to (0, 3).
        Assert.Equal(1, PUtils.S_WallRebound(V(0, 1), V(0, -1), V(-5, 0), V(5, 0), 3, 1, out target));
        Near(V(0, 3), target);
        // Above the ground the same: the target stays at the path's height.
        Assert.Equal(1, PUtils.S_WallRebound(new Vector3(0, 2, 1), new Vector3(0, 2, -1), new Vector3(-5, 2, 0), new Vector3(5, 2, 0), 3, 1, out target));
        Near(new Vector3(0, 2, 3), target);
        Assert.Equal(1, C_Vector3.S_WallRebound(new Vector3(0, 2, 1), new Vector3(2, 2, -1), new Vector3(-5, 2, 0), new Vector3(5, 2, 0), 3, 1, out target));
        Near(new Vector3(1, 2, 3), target);
        // The path ends at z = 0.5 before reaching the wall. The call returns −1 and leaves the
        // target at the unchanged end point.
        Assert.Equal(-1, PUtils.S_WallRebound(V(0, 1), V(2, 0.5f), V(-5, 0), V(5, 0), 3, 1, out target));
        Near(V(2, 0.5f), target);
        // The info call reports the crossing (1, 0, 0), the wall's normal towards the start (+z)
        // and the wall's own direction along +x.
        Assert.Equal(1, C_Vector3.S_GetIntersectionInfo(V(0, 1), V(2, -1), V(-5, 0), V(5, 0), out Vector3 hitPoint, out Vector3 normal, out Vector3 along));
        Near(V(1, 0), hitPoint);
        Near(V(0, 1), normal);
        Near(V(1, 0), along);

        // The offset from a wall: none when far or without a normal, straight out when slow, sideways when fast.
        Assert.Equal(Vector3.zero, C_Vector3.S_GetWallReboundOffect(V(0, 5), Vector3.zero, Vector3.forward, 1, 1));
        Assert.Equal(Vector3.zero, C_Vector3.S_GetWallReboundOffect(V(0, 0.5f), Vector3.zero, Vector3.zero, 1, 1));
        // At speed 0.2 the offset is straight along the normal, with length 1 − 0.5 = 0.5.
        Near(V(0, 0.5f), C_Vector3.S_GetWallReboundOffect(V(0, 0.5f), Vector3.zero, Vector3.forward, 1, 0.2f));
        // At speed 1 with the point slightly to +x, the offset keeps z = 0.5 and gains an x of
        // −√0.75. Its length is then √(0.75 + 0.25) = 1, and it points to the side opposite the
        // point's x.
        Near(V(-Mathf.Sqrt(0.75f), 0.5f), C_Vector3.S_GetWallReboundOffect(V(0.1f, 0.5f), Vector3.zero, Vector3.forward, 1, 1));

        // The cube's near face is at z = 1.5 − 0.1 = 1.4 and spans x from −5 to 5, straight ahead
        // of a role at the origin facing +z.
        GameObject wall = GameObject.CreatePrimitive(PrimitiveType.Cube);
        wall.transform.position = V(0, 1.5f);
        wall.transform.localScale = new Vector3(10, 2, 0.2f);
        Transform role = new GameObject("role").transform;
        // Facing +z the role meets the wall, and both variants return (0, −2). ~0 includes every
        // layer.
        Near(V(0, -2), C_Vector3.S_碰撞反弹点(role, ~0));
        Near(V(0, -2), C_Vector3.S_碰撞反弹点_三线(role, ~0));
        Assert.True(C_Vector3.S_射线检测是否碰撞(Vector3.zero, V(0, 5)));
        role.eulerAngles = new Vector3(0, 90, 0);
        // Turned to face +x there is nothing ahead, and the result is simply 2 along the facing,
        // (2, 0).
        Near(V(2, 0), C_Vector3.S_碰撞反弹点(role, ~0));
        role.eulerAngles = Vector3.zero;
        // Layer mask 0 excludes the wall, so facing +z also gives the plain point 2 ahead.
        Near(V(0, 2), C_Vector3.S_碰撞反弹点(role, 0));

        // The ground point under the mouse, for a camera 10 high looking 45 degrees down.
        Camera camera = new GameObject("camera").AddComponent<Camera>();
        camera.transform.position = new Vector3(0, 10, 0);
        camera.transform.eulerAngles = new Vector3(45, 0, 0);
        Input.SetMouse(new Vector3(Screen.width / 2, Screen.height / 2, 0), false);
        Host.RunFrames(1);
        // The centre ray points 45 degrees down from a height of 10, so it meets the ground 10
        // ahead at z = 10.
        Near(V(0, 10), C_Vector3.S_CameraGroundCollsionPoint(camera));
        Input.SetMouse(new Vector3(Screen.width / 2, Screen.height, 0), false);
        Host.RunFrames(1);
        // With the default 60-degree vertical field of view the top edge is 30 degrees above
        // centre. That is 15 degrees below horizontal, or 75 degrees from vertical, so the ray
        // lands at z = 10·tan 75.
        Near(V(0, 10 * Mathf.Tan(75 * Mathf.Deg2Rad)), C_Vector3.S_CameraGroundCollsionPoint(camera));
        camera.transform.eulerAngles = Vector3.zero;
        // A level camera's ray through the top of the screen never meets the ground, and the
        // method then returns up × Screen.height × 2.
        Assert.Equal(Vector3.up * Screen.height * 2, C_Vector3.S_CameraGroundCollsionPoint(camera));
    }

    [Fact]
    public void Map_helpers_clamp_to_segments_find_centres_and_page_lists()
    {
        TestGame.Reset();
        // (2, 3) projects inside the segment onto (2, 0), at distance 3. (7, 4) lies past the end
        // (4, 0), at √(9 + 16) = 5. A zero-length segment gives the plain distance to its point,
        // also 5.
        Assert.Equal(3f, MapCaluHelper.DisFromSegment(Vector3.zero, new Vector3(4, 0), new Vector3(2, 3)));
        Assert.Equal(5f, MapCaluHelper.DisFromSegment(Vector3.zero, new Vector3(4, 0), new Vector3(7, 4)));
        Assert.Equal(5f, MapCaluHelper.DisFromSegment(Vector3.zero, Vector3.zero, new Vector3(3, 4)));
        List<Vector3> tri = new List<Vector3> { Vector3.zero, new Vector3(3, 0), new Vector3(0, 3) };
        // The centroid is the mean of the corners, (0 + 3 + 0)/3 = 1 on each axis. GetCenterPoint
        // gives the middle of the 0..3 bounds, 1.5, and an empty list gives zero.
        Near(new Vector3(1, 1), MapCaluHelper.GetCenterOfGravityPoint(tri));
        Near(new Vector3(1.5f, 1.5f), MapCaluHelper.GetCenterPoint(tri));
        Assert.Equal(Vector3.zero, MapCaluHelper.GetCenterPoint(new List<Vector3>()));
        // Three points of radius 2 at 0, 120 and 240 degrees. Exact Vector3 equality means the
        // returned coordinates are already rounded to two decimals, so √3 appears as 1.73.
        Assert.Equal(new[] { new Vector3(2, 0), new Vector3(-1, 1.73f), new Vector3(-1, -1.73f) }, MapCaluHelper.CaluCircleListPoint(Vector3.zero, 2, 1));
        // The word at index 2 of the space-split line is swapped, and index 0 works the same way.
        Assert.Equal("a bb X dd", MapCaluHelper.GetCurrLine("a bb ccc dd", 2, "ccc", "X"));
        Assert.Equal("Z bb", MapCaluHelper.GetCurrLine("a bb", 0, "a", "Z"));
        // An array shorter than three floats yields zero, and a negative index passed to GetRow
        // comes back as −1.
        Assert.Equal(Vector3.zero, MapCaluHelper.ConvertArrayToVec(new float[] { 1, 2 }));
        Assert.Equal(-1, MapCaluHelper.GetRow(-1, 3));

        // A 250-high view of 50-high rows, 3 a row: 15 items a page.
        GameObject view = new GameObject("view", typeof(RectTransform));
        ((RectTransform)view.transform).sizeDelta = new Vector2(300, 250);
        // Rows are 40 + 10 = 50 high, so a 250-high view shows 5 rows of 3, which is 15 items.
        ScrollRect scroll = view.AddComponent<ScrollRect>();
        GridLayoutGroup grid = new GameObject("content", typeof(RectTransform)).AddComponent<GridLayoutGroup>();
        grid.cellSize = new Vector2(100, 40);
        grid.spacing = new Vector2(0, 10);
        grid.constraintCount = 3;
        // Item 14 is still on the first page, so no scroll is needed. Item 20 is row 20/3 = 6,
        // giving 6 × 50 = 300. For item 50, 60 items fill 20 rows, 1000 high, and the result stops
        // at 1000 − 250 = 750.
        Assert.Equal(0f, MapCaluHelper.CaluItemPos(scroll, grid, 60, 14));
        Assert.Equal(300f, MapCaluHelper.CaluItemPos(scroll, grid, 60, 20));
        Assert.Equal(750f, MapCaluHelper.CaluItemPos(scroll, grid, 60, 50));

        string file = Path.Combine(TestGame.Root, "encoding.txt");
        File.WriteAllBytes(file, new byte[] { 0xef, 0xbb, 0xbf, 0x41, 0x0a, 0x42 });
        // The three-byte prefix is reported as utf-8. ReadFileStringList then returns the two
        // lines asserted, without the prefix.
        Assert.Equal("utf-8", MapCaluHelper.GetEncoding(file).WebName);
        Assert.Equal(new List<string> { "A", "B" }, MapCaluHelper.ReadFileStringList(file));
        // A two-byte prefix is reported as utf-16, and a file with neither prefix falls back to
        // us-ascii.
        File.WriteAllBytes(file, new byte[] { 0xff, 0xfe, 0x41, 0 });
        Assert.Equal("utf-16", MapCaluHelper.GetEncoding(file).WebName);
        File.WriteAllBytes(file, new byte[] { 0x41 });
        Assert.Equal("us-ascii", MapCaluHelper.GetEncoding(file).WebName);
    }

    [Fact]
    public void Vector_conversions_round_and_scale_and_mesh_bounds_cover_the_renderers()
    {
        TestGame.Reset();
        // Each component is rounded to two decimals, so 3.999 becomes 4. With a short scale of 100
        // the values are multiplied before conversion.
        Assert.Equal(new[] { 1.23f, -2.34f, 4f }, new Vector3(1.234f, -2.345f, 3.999f).S_ToArray());
        Assert.Equal(new short[] { 125, -200, 350 }, new Vector3(1.25f, -2, 3.5f).S_ToArray((short)100));
        // Each byte is divided by the scale of 10. An array whose length is not 3 gives zero, and
        // a null int array gives Vector3Int.zero.
        Assert.Equal(new Vector3(1, 2, 3.5f), new byte[] { 10, 20, 35 }.S_ToVector3(10));
        Assert.Equal(Vector3.zero, new short[] { 1 }.S_ToVector3(10));
        Assert.Equal(Vector3Int.zero, ((int[])null).S_ToVector3());
        // S_ToVector2D keeps x and z. S_ToVector3D puts y into z with height 0, and S_FixHigh only
        // replaces y.
        Assert.Equal(new Vector2(1, 3), new Vector3(1, 2, 3).S_ToVector2D());
        Assert.Equal(new Vector3(1, 0, 2), new Vector2(1, 2).S_ToVector3D());
        Assert.Equal(new Vector3(1, 7, 3), new Vector3(1, 2, 3).S_FixHigh(7));
        Vector3 moved = Vector3.zero;
        // A zero distance comes back as 0.001, and the ref vector is set to a vector of that
        // length.
        Assert.Equal(0.001f, 0f.S_SmallDistanceFix(ref moved));
        Assert.Equal(0.001f, moved.magnitude, 4);

        GameObject root = new GameObject("root");
        GameObject a = GameObject.CreatePrimitive(PrimitiveType.Cube);
        GameObject b = GameObject.CreatePrimitive(PrimitiveType.Cube);
        a.transform.SetParent(root.transform);
        b.transform.SetParent(root.transform);
        b.transform.position = new Vector3(4, 0, 0);
        b.transform.localScale = Vector3.one * 2;
        new GameObject("line", typeof(LineRenderer)).transform.SetParent(root.transform);
        // Cube a spans x from −0.5 to 0.5, and b, scaled 2 at x = 4, spans 3 to 5. Their union,
        // −0.5 to 5, has centre 2.25 and extent 2.75. y and z span −1 to 1. The empty LineRenderer
        // widens nothing.
        Bounds bounds = root.transform.S_GetBoundsSise();
        Near(new Vector3(2.25f, 0, 0), bounds.center);
        Near(new Vector3(2.75f, 1, 1), bounds.extents);
        // The children take layer 5 while root itself keeps layer 0.
        C_Mesh.S_SetLayer(root, 5);
        Assert.Equal((5, 5, 0), (a.layer, b.layer, root.layer));
    }

    // ---------------------------------------------------------------- J37 text, bytes, time

    [Fact]
    public void J37_lua_converts_times_and_escapes_text_through_the_wraps()
    {
        TestGame.Reset();
        // The script leaves its results in Lua globals. The Lua helper reads them back once Start
        // has run main.
        TestGame.WriteLua("main", @"
local day = UtilTime.second2Datetime(86400)
seconds = UtilTime.dateTime2Second(day)
millis = UtilTime.ConvertDateTimeInt(day)
back = UtilTime.dateTime2Second(UtilTime.ConvertIntDatetime(seconds))
apart = UtilTime.getTimeDisSecondsByTwoTime(100, 40)
shown = UtilTime.convertTimeShow2(90000) .. '|' .. UtilTime.convertTimeShow2(86400)
escaped = GameConfig.encodeASCII('Aé')
decoded = GameConfig.decodeASCII('a\\u0041\\u4e2d!')
number = GameConfig.StrToInt('0x1F') + GameConfig.parseInt('-12x', false)
translated = GameConfig.translate('开始')
");
        LuaScriptMgr.create();
        LuaScriptMgr.Instance.Start();

        // 86400 seconds survives both round trips, and the millisecond form is the seconds times
        // 1000.
        Assert.Equal(86400L, Convert.ToInt64(Lua("seconds")));
        Assert.Equal(86400000L, Convert.ToInt64(Lua("millis")));
        Assert.Equal(86400L, Convert.ToInt64(Lua("back")));
        Assert.Equal(60L, Convert.ToInt64(Lua("apart")));
        Assert.Equal("1天|24小时", Lua("shown"));
        // Both characters are percent-escaped, é as its two UTF-8 bytes C3 A9.
        Assert.Equal("%41%C3%A9", Lua("escaped"));
        Assert.Equal("aA中!", Lua("decoded"));
        // '0x1F' reads as 31 and '-12x' stops at x as −12, so the sum is 31 − 12 = 19.
        Assert.Equal(19L, Convert.ToInt64(Lua("number")));
        Assert.Equal("开始", Lua("translated"));
    }

    [Fact]
    public void Time_stamps_count_seconds_from_the_local_epoch_except_where_named_milliseconds()
    {
        DateTime when = new DateTime(2024, 3, 5, 6, 7, 8, 900);
        // The 900 ms are dropped: seconds converts back to the same time minus 900 ms, and the
        // millisecond form is exactly seconds × 1000.
        long seconds = UtilTime.dateTime2Second(when);
        Assert.Equal(seconds * 1000, UtilTime.ConvertDateTimeInt(when));
        Assert.Equal(when.AddMilliseconds(-900), UtilTime.second2Datetime(seconds));
        Assert.Equal(when.AddMilliseconds(-900), UtilTime.ConvertIntDatetime(seconds));
        // For the same input, the _2 variant gives a time eight hours earlier than
        // ConvertIntDatetimeBySec.
        Assert.Equal(UtilTime.ConvertIntDatetimeBySec(seconds).AddHours(-8), UtilTime.ConvertIntDatetimeBySec_2(seconds));
        // Passing milliseconds where seconds are expected pushes the date past DateTime's range.
        Assert.Throws<ArgumentOutOfRangeException>(() => UtilTime.ConvertIntDatetime(UtilTime.ConvertDateTimeInt(when)));
        // long2Datetime takes milliseconds from the Unix epoch, so 1500 is 1.5 seconds after it in
        // UTC.
        Assert.Equal(new DateTime(1970, 1, 1, 0, 0, 1, 500, DateTimeKind.Utc), UtilTime.long2Datetime(1500).ToUniversalTime());
        // ConvertStringToLong returns milliseconds, so dividing by 1000 matches the seconds form.
        Assert.Equal(UtilTime.dateTime2Second(when), UtilTime.ConvertStringToLong("2024-03-05 06:07:08") / 1000);
        Assert.Throws<FormatException>(() => UtilTime.ConvertStringToDateTime("soon"));

        long past = UtilTime.dateTime2Second(DateTime.Now) - 90;
        // The 90-to-92 range lets the check pass even if up to two seconds pass between the two
        // readings.
        Assert.InRange(UtilTime.getTimeDisSecondsBySystem(past), 90, 92);
        Assert.InRange(UtilTime.getTimeSpan2Current(past).TotalSeconds, 90, 92);
        // Both take the first time minus the second: 40 − 100 = −60.
        Assert.Equal(TimeSpan.FromSeconds(-60), UtilTime.getTimeSpanByTwoTime(40, 100));
        Assert.Equal(-60, UtilTime.getTimeDisSecondsByTwoTime(40, 100));
        // Three billion seconds exceeds int.MaxValue, so the int result overflows and throws.
        Assert.Throws<OverflowException>(() => UtilTime.getTimeDisSecondsByTwoTime(3000000000L, 0));
        Assert.Equal(new[] { "1小时", "小于1小时", "小于1小时" }, new[] { 3600, 3599, -5 }.Select(UtilTime.convertTimeShow2));
        // GetTimeStamp(false) is in milliseconds and the default is in seconds. Scaled, they agree
        // within a second.
        Assert.InRange(MapCaluHelper.GetTimeStamp(false) - MapCaluHelper.GetTimeStamp() * 1000, -1000, 1000);
    }

    [Fact]
    public void Binary_streams_are_big_endian_and_byte_counts_little_endian()
    {
        MemoryStream stream = new MemoryStream();
        MyBinaryWriter writer = new MyBinaryWriter(stream);
        writer.WriteInt(258);
        writer.WriteShort(-3);
        writer.WriteUTF("hé");
        writer.WriteUTF(null);
        writer.WriteFloat(1.5f);
        writer.WriteBytes(new byte[] { 9, 8 });
        writer.WriteBoolean(true);
        MemoryStream inner = new MemoryStream();
        new MyBinaryWriter(inner).WriteInt(-2);
        writer.WriteBytes(inner.ToArray());
        writer.Write(new byte[] { 0x80, 0, 0, 0, 0, 0, 0, 1, 0xC8 });
        writer.Flush();
        byte[] data = stream.ToArray();
        // Writes are big-endian. 258 is 0,0,1,2 and −3 is FF FD. "hé" gets a two-byte length of 3
        // because é takes two UTF-8 bytes, null writes length 0, and 1.5 is 3F C0 00 00. Byte
        // arrays carry a four-byte length (2) before their bytes, then true is written as 1.
        Assert.Equal(new byte[] { 0, 0, 1, 2, 0xFF, 0xFD, 0, 3, (byte)'h', 0xC3, 0xA9, 0, 0, 0x3F, 0xC0, 0, 0, 0, 0, 0, 2, 9, 8, 1 }, data[..24]);
        // sortArray returns the bytes reversed.
        Assert.Equal(new byte[] { 3, 2, 1 }, writer.sortArray(new byte[] { 1, 2, 3 }));

        MyBinaryReader reader = new MyBinaryReader(new MemoryStream(data));
        Assert.Equal(258, reader.readInt());
        Assert.Equal(-3, reader.readShort());
        Assert.Equal("hé", reader.readUTF());
        // The null written earlier reads back as an empty string.
        Assert.Equal("", reader.readUTF());
        Assert.Equal(1.5f, reader.readFloat());
        Assert.Equal(new byte[] { 9, 8 }, reader.readBytes());
        Assert.True(reader.readBoolean());
        // readStream reads the length-prefixed block written from the inner stream into a reader
        // of its own.
        Assert.Equal(-2, reader.readStream().readInt());
        // 0x80 followed by six zeros and a 1, big-endian, is long.MinValue + 1. The last byte 0xC8
        // = 200 read signed is −56, after which the stream is empty.
        Assert.Equal(long.MinValue + 1, reader.readLong());
        Assert.Equal(-56, reader.readSByte());
        Assert.Throws<EndOfStreamException>(() => reader.readByte());

        // The socket frames' counts: low byte first, as many bytes as asked.
        Assert.Equal(new byte[] { 2, 1, 0, 0 }, 258.S_10进制到256进制(4));
        Assert.Equal(new byte[] { 0x70, 0x11 }, 70000.S_10进制到256进制(2));
        Assert.Equal(0x01020304, new byte[] { 4, 3, 2, 1 }.S_256进制到10进制());
        // Four 255 bytes wrap to −1 as an int. With offset 1 and length 2, the bytes 2, 1 give
        // 258.
        Assert.Equal(-1, new byte[] { 255, 255, 255, 255 }.S_256进制到10进制());
        Assert.Equal(258, new byte[] { 9, 2, 1, 9 }.S_256进制到10进制(1, 2));
        Assert.Equal(new byte[] { 1, 2, 3 }, new byte[] { 1 }.S_Add(new byte[] { 2, 3 }));
        // Offset 1 and length 2 take the middle two bytes. Asking past the end throws.
        Assert.Equal(new byte[] { 2, 3 }, new byte[] { 1, 2, 3, 4 }.S_Intercept(1, 2));
        Assert.Throws<ArgumentException>(() => new byte[] { 1 }.S_Intercept(0, 2));
        string file = Path.Combine(TestGame.Root, "stream.bin");
        new MemoryStream(new byte[] { 5, 6, 7 }).S_StreamToFile(file);
        Assert.Equal(new byte[] { 5, 6, 7 }, ((MemoryStream)C_Extend_Bytes.S_FileToStream(file)).ToArray());
    }

    [Fact]
    public void String_helpers_convert_bases_shorten_numbers_and_split_nested_blocks()
    {
        // 61 maps to the single digit Z and 62 rolls over to "10". Decoding reverses the encoding
        // exactly, and negative numbers throw.
        Assert.Equal("8m0Kx", 123456789L.S_10进制到62进制());
        Assert.Equal(123456789L, "8m0Kx".S_62进制到10进制());
        Assert.Equal("Z|10", 61L.S_10进制到62进制() + "|" + 62L.S_10进制到62进制());
        Assert.Throws<OverflowException>(() => (-5L).S_10进制到62进制());
        // int.MaxValue survives the round trip through base 36.
        Assert.Equal("zik0zj", int.MaxValue.S_10进制到36进制());
        Assert.Equal(int.MaxValue, "zik0zj".S_36进制到10进制());
        // From 1000 up, numbers keep three significant digits with a K, M or G suffix, so 123456
        // becomes 123K. 999 stays as it is.
        Assert.Equal(new[] { "999", "1.00K", "12.3K", "123K", "1.23M", "9.87G" }, new[] { 999L, 1000, 12345, 123456, 1234567, 9876543210 }.Select(n => n.S_NumberToString()));
        // textColor is static and appears in each number tag, so it must be set before the calls
        // below.
        CS_Util.C_Extend_string0.textColor = "00ff00";
        // Only the two largest units show: 3660 s is 1h1m and 90000 s is 1d1h. A negative time
        // shows as 0s.
        Assert.Equal("<color=#00ff00>1</color>h<color=#00ff00>1</color>m", 3660.S_TimeToString());
        Assert.Equal("<color=#00ff00>1</color>d<color=#00ff00>1</color>h", 90000.S_TimeToString());
        Assert.Equal("<color=#00ff00>0</color>s", (-5).S_TimeToString());
        // Splitting happens only at top-level braces, so the nested block stays whole inside
        // "b{c}d". An unclosed brace throws.
        Assert.Equal(new[] { "a", "b{c}d", "e" }, "a{b{c}d}e".S_SplitModule("{", "}"));
        Assert.Throws<ArgumentOutOfRangeException>(() => "a{b".S_SplitModule("{", "}"));
        // A leading #rrggbb# is stripped from the text and returned through color. Without it
        // color is null.
        Assert.Equal("text", "#00ff88#text".S_GetLogColor(out string color));
        Assert.Equal("00ff88", color);
        Assert.Equal("plain", "plain".S_GetLogColor(out color));
        Assert.Null(color);
        Assert.True("名字".S_是否合格());
        Assert.False("a_b".S_是否合格());
        // The digest comes back as lowercase hex.
        Assert.Equal("900150983cd24fb0d6963f7d28e17f72", "abc".S_GetMD5());
        Assert.Equal("<size=20><color=#ff0000>x</color></size>", "x".S_SetColor("ff0000", 20));
        // "804020" becomes 128, 64 and 32 out of 255, with alpha 1.
        Assert.Equal(new Color(128 / 255f, 64 / 255f, 32 / 255f, 1), new Color().S_SetColor("804020"));

        // Rows split at \r and cells at \t, and the first cell becomes the int key. The "bad" row
        // has no int key and is skipped, leaving keys 1 and 2.
        Dictionary<int, string[]> table = new Dictionary<int, string[]>();
        "1\ta\tb\rbad\tx\r2\tc".S_解析表格数据(table);
        Assert.Equal(new[] { 1, 2 }, table.Keys);
        // Items are joined with ",_", nested collections with "+", and an empty array prints null.
        // Dictionaries print key=value, with a null value as null and a string value as obj.
        Assert.Equal("1,_2,_3 | null | 10,_20+3 | 1+2,_3 | a=1,_b=2 | 1=obj,_2=null",
            string.Join(" | ", new[] { 1, 2, 3 }.ToStringLog(), new int[0].ToStringLog(), new[] { new[] { 10, 20 }, new[] { 3 } }.ToStringLog(),
                new List<List<int>> { new List<int> { 1 }, new List<int> { 2, 3 } }.ToStringLog(),
                new Dictionary<string, int> { { "a", 1 }, { "b", 2 } }.ToStringLog(), new Dictionary<int, string> { { 1, "x" }, { 2, null } }.ToStringLog()));

        // GameConfig: a cut-off escape stays as it is; numbers stop at the first other character.
        Assert.Equal("ab\\u00", GameConfig.decodeASCII("ab\\u00"));
        // Consecutive escapes each decode, while an escape cut short before four hex digits stays
        // as written.
        Assert.Equal("AB", GameConfig.decodeASCII("\\u0041\\u0042"));
        Assert.Equal(new[] { 123, -45, 31, 20013, 0, 0 }, new[] { "123", "-45x", "0X1f", "\\u4e2d", "abc", null }.Select(GameConfig.StrToInt));
        // In hex mode "FFg1" stops at g and yields 255.
        Assert.Equal(255, GameConfig.parseInt("FFg1", true));
        // Text set with setScriptText is returned by getScriptText under the same key.
        GameConfig.setScriptText("UPDATE_FAIL", "failed");
        Assert.Equal("failed", GameConfig.getScriptText("UPDATE_FAIL"));
    }

    class Language : UI00.C_LanguageBase
    {
        public Dictionary<string, Dictionary<string, string>> data;
        public int type;

        protected override string GetLanguageDataPath()
        {
            return null;
        }

        protected override Dictionary<string, Dictionary<string, string>> GetDataDicDic()
        {
            return data;
        }

        /// <summary>
        /// Records the language type and the parsed units so the test can inspect them.
        /// </summary>
        protected override void S_LcadLanguageData(int languageType, Dictionary<string, Dictionary<string, string>> dataDic)
        {
            type = languageType;
            data = dataDic;
        }

        public override void S_SettingDefaultLanguage(Transform root)
        {
        }
    }

    [Fact]
    public void Language_text_splits_into_units_of_keys_and_finds_by_unit_and_key()
    {
        // Before anything is loaded, FindLanguage returns the string "null".
        Language language = new Language();
        Assert.Equal("null", language.FindLanguage("login", "title"));
        string kv = UI00.C_LanguageBase.sSplitKey2Value, field = UI00.C_LanguageBase.sSplitField, group = UI00.C_LanguageBase.sSplitGroup;
        // "#unit*#" plus the key-value separator names a unit. Fields separate entries and groups
        // end a unit. " Welcome \r\n" comes back trimmed, and the trailing "x" after the last
        // group adds no unit.
        language.S_LcadData(3, "#unit*#" + kv + "login" + field + "title" + kv + " Welcome \r\n" + field + "ok" + kv + "OK" + group
            + "#unit*#" + kv + "shop" + field + "buy" + kv + "Buy" + group + "x");

        Assert.Equal(3, language.type);
        Assert.Equal(new[] { "login", "shop" }, language.data.Keys);
        Assert.Equal("Welcome|OK|Buy", language.FindLanguage("login", "title") + "|" + language.FindLanguage("login", "ok") + "|" + language.FindLanguage("shop", "buy"));
        // An unknown key, or a call with only the unit, also gives "null". An entry outside any
        // unit throws KeyNotFoundException.
        Assert.Equal("null|null", language.FindLanguage("shop", "sell") + "|" + language.FindLanguage("login"));
        Assert.Throws<KeyNotFoundException>(() => language.S_LcadData(1, "title" + kv + "no unit"));
        // The system language type can be overridden, and reading it back returns the override.
        UI00.C_LanguageBase.S_GetSystemLanguageType = SystemLanguage.French;
        Assert.Equal(SystemLanguage.French, UI00.C_LanguageBase.S_GetSystemLanguageType);
    }

    [Fact]
    public void The_lock_free_queue_hands_items_over_in_order_from_a_producer_thread()
    {
        // With a capacity of 4, the producer can only run ahead of the consumer by four items.
        LockFreeQueue<int> queue = new LockFreeQueue<int>(4);
        Assert.True(queue.IsEmpty());
        // Dequeue on an empty queue returns default(int), 0, rather than throwing.
        Assert.Equal(0, queue.Dequeue());
        // The producer pushes 1 to 1000. The asserts rely on Enqueue waiting while the queue is
        // full, since Count never exceeds 4 and every item arrives.
        Thread producer = new Thread(() =>
        {
            for (int i = 1; i <= 1000; i++)
                queue.Enqueue(i);
        });
        producer.Start();
        List<int> got = new List<int>();
        // The consumer spins, checking IsEmpty before each Dequeue, until all 1000 items have been
        // collected in order.
        while (got.Count < 1000)
        {
            Assert.InRange(queue.Count, 0, 4);
            if (!queue.IsEmpty())
                got.Add(queue.Dequeue());
        }
        Assert.Equal(Enumerable.Range(1, 1000), got);
        // Clear drops an item still waiting, leaving Count at 0.
        queue.Enqueue(7);
        queue.Clear();
        Assert.Equal(0, queue.Count);

        // The IPv4 result must parse as an InterNetwork address, and an unknown family value gives
        // an empty string.
        string v4 = IPManager.GetIP(ADDRESSFAM.IPv4);
        Assert.Equal(System.Net.Sockets.AddressFamily.InterNetwork, IPAddress.Parse(v4).AddressFamily);
        Assert.Equal("", IPManager.GetIP((ADDRESSFAM)7));
    }

    // ---------------------------------------------------------------- J38 events and state

    [Fact]
    public void J38_the_monitor_runs_timed_updates_and_reports_pause_and_quit_once_a_burst()
    {
        TestGame.Reset();
        // GetInstance stores the instance it returns in the static mono field.
        C_MonoMonitor monitor = C_MonoMonitor.GetInstance();
        Assert.Same(monitor, C_MonoMonitor.mono);
        int updates = 0, lates = 0, fixeds = 0, every = 0, timed = 0, quits = 0;
        List<bool> pauses = new List<bool>();
        monitor.d_UpdateEvent += () => updates++;
        monitor.d_LateUpdateEvent += () => lates++;
        monitor.d_FixedUpdateEvent += () => fixeds++;
        monitor.d_OnApplicationPauseEvent += pauses.Add;
        monitor.d_ApplicationQuit += () => quits++;
        Action everyFrame = () => every++;
        Action quarter = () => timed++;
        monitor.S_UpdateEventAdd(0, everyFrame);
        monitor.S_UpdateEventAdd(0.25f, quarter);

        // After one frame the update and late-update events have run once, but neither event added
        // through S_UpdateEventAdd has.
        Host.RunFrames(1);
        Assert.Equal((1, 1, 0, 0), (updates, lates, every, timed));
        // By 1.15 s the 0.25 s event has run four times. The every-frame event trails the update
        // count by exactly the first frame.
        TestGame.RunUntil(() => Time.time > 1.15f, 5);
        Assert.Equal(updates - 1, every);
        Assert.Equal(4, timed);
        Assert.True(fixeds > 0);

        // Removing a delegate that was never added does nothing.
        monitor.S_UpdateEventRemove(quarter);
        monitor.S_UpdateEventRemove(() => { });
        // Removed in the frame it was added, an event never runs.
        Action late = () => timed++;
        // Both the add and the remove happen within the same frame.
        monitor.S_UpdateEventAdd(0, late);
        monitor.S_UpdateEventRemove(late);
        float start = Time.time;
        TestGame.RunUntil(() => Time.time > start + 0.6f, 5);
        Assert.Equal(4, timed);

        // Within a second one report per kind; focus lost reads as a pause.
        Host.ApplicationPause(true);
        // Of the three reports, the asserted list holds only two true values, one from the pause
        // and one from the lost focus.
        Host.ApplicationPause(false);
        Host.ApplicationFocus(false);
        Assert.Equal(new[] { true, true }, pauses);
        // Quitting and destroying the monitor's object reports quit once. GetInstance then builds
        // a new monitor.
        Application.Quit();
        UnityEngine.Object.DestroyImmediate(monitor.gameObject);
        Assert.Equal(1, quits);
        Assert.NotSame(monitor, C_MonoMonitor.GetInstance());
    }

    /// <summary>
    /// Each state appends its enter, exit and update calls to a shared log so the order of
    /// transitions can be checked.
    /// </summary>
    class Walk : BaseState
    {
        public readonly List<string> Log;

        public Walk(string name, List<string> log)
        {
            this.name = name;
            Log = log;
        }

        /// <summary>
        /// Calls base.onEnter first and then logs the speed argument when one is passed.
        /// </summary>
        protected override void onEnter(Hashtable args = null)
        {
            base.onEnter(args);
            Log.Add("enter " + name + (args == null ? "" : " " + args["speed"]));
        }

        protected override void onExit()
        {
            Log.Add("exit " + name);
        }

        public override void onUpdate()
        {
            Log.Add("update " + name);
        }

        /// <summary>
        /// Exposes the protected changeState, which hands the switch to the owning manager.
        /// </summary>
        public void Go(string state)
        {
            changeState(state);
        }
    }

    /// <summary>
    /// Both states share the static Log. initSubState extends the base dictionary rather than
    /// replacing it.
    /// </summary>
    class Machine : BaseStateMachineMgr
    {
        public static readonly List<string> Log = new List<string>();
        public Walk walk, run;

        protected override IDictionary<string, BaseState> initSubState()
        {
            IDictionary<string, BaseState> states = base.initSubState();
            states.Add("walk", walk = new Walk("walk", Log));
            states.Add("run", run = new Walk("run", Log));
            return states;
        }
    }

    [Fact]
    public void State_changes_exit_the_old_state_enter_the_new_one_and_children_ask_their_manager()
    {
        Machine.Log.Clear();
        Machine machine = new Machine();
        // Before any change the current state is "none". A state's type is its dictionary key, and
        // its manager is the machine that built it.
        Assert.Equal("none", machine.getCurrentState());
        Assert.Equal("walk", machine.walk.getType());
        Assert.Same(machine, machine.walk.getStateMgr());

        // Walk is entered with speed 3 and updated. Go then switches to run through the child, so
        // walk exits before run enters.
        machine.changeState("walk", new Hashtable { { "speed", 3 } });
        machine.onUpdate();
        machine.walk.Go("run");
        machine.onUpdate();
        // An unknown state throws and leaves run as the current state.
        Assert.Throws<Exception>(() => machine.changeState("fly"));
        Assert.Equal("run", machine.getCurrentState());
        Assert.Equal(new[] { "enter walk 3", "update walk", "exit walk", "enter run", "update run" }, Machine.Log);
        Assert.Equal("none", new BaseStateMachineMgr().getCurrentState());
    }

    [Fact]
    public void Events_reach_every_listener_and_one_failing_listener_among_many_is_logged()
    {
        List<string> got = new List<string>();
        Callback first = args => got.Add("1:" + (args == null ? "-" : string.Join(",", args)));
        Callback second = args => got.Add("2");
        Callback broken = args => throw new InvalidOperationException("boom");
        // first is the only listener at first, so it sees ("x", 2) and then null arguments.
        EventManager.RegistListener(9001, first);
        EventManager.SendEvent(9001, "x", 2);
        EventManager.SendEvent(9001);
        EventManager.RegistListener(9001, broken);
        EventManager.RegistListener(9001, second);
        // broken throws between first and second, yet second still runs. One failing listener
        // among several does not stop the rest.
        EventManager.SendEvent(9001, "y");
        EventManager.UnRegistListener(9001, first);
        EventManager.UnRegistListener(9001, broken);
        EventManager.SendEvent(9001, "z");
        // After ClearEvent, the "gone" event reaches no listener.
        EventManager.ClearEvent(9001);
        EventManager.SendEvent(9001, "gone");
        Assert.Equal(new[] { "1:x,2", "1:-", "1:y", "2", "2" }, got);

        // As the only listener, broken's exception reaches the caller. Once it is removed, sending
        // is quiet.
        EventManager.RegistListener(9002, broken);
        Assert.Throws<InvalidOperationException>(() => EventManager.SendEvent(9002));
        EventManager.UnRegistListener(9002, broken);
        EventManager.SendEvent(9002);
    }

    [Fact]
    public void Extensions_search_children_to_a_depth_and_find_the_nearest_canvas_order()
    {
        TestGame.Reset();
        Transform root = new GameObject("root").transform;
        Transform canvas = new GameObject("canvas", typeof(Canvas)).transform;
        canvas.SetParent(root);
        canvas.GetComponent<Canvas>().sortingOrder = 7;
        Transform leaf = new GameObject("leaf").transform;
        leaf.SetParent(canvas);
        new GameObject("deep").transform.SetParent(leaf);

        // With no depth the search reaches any level. Depth 1 misses the great-grandchild deep
        // while depth 2 finds it, a path with a slash resolves, and an empty name gives null.
        Assert.Equal("deep", root.SearchChild("deep").name);
        Assert.Null(root.SearchChild("deep", 1));
        Assert.Equal("deep", root.SearchChild("deep", 2).name);
        Assert.Equal("leaf", root.SearchChild("canvas/leaf").name);
        Assert.Null(root.SearchChild(""));
        // The nearest Canvas above deep has order 7. With no Canvas at or above root the order is
        // 0.
        Assert.Equal(7, root.Find("canvas/leaf/deep").getRenderOrder());
        Assert.Equal(0, root.getRenderOrder());
        // The pieces are concatenated in order, with null adding nothing.
        Assert.Equal("[a1b]", "[a".FormatMore(1, null, "b]"));
        Assert.Equal(new List<int> { 3, 1 }, new[] { 3, 1 }.ToList());
        int exits = 0;
        ((Action)(() => exits++)).Exit();
        ((Action)null).Exit();
        // Exit invokes a delegate once and ignores null.
        Assert.Equal(1, exits);
    }
}
