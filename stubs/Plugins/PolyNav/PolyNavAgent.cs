// Stand-in for PolyNav's PolyNavAgent, in the project's changed form (plug-in stand-in; see README).
// Moves its transform (world XY, like PolyNav2D) along the path the map finds, speeding up and
// slowing down by the given rates. The static helpers convert between the map plane (x, y) and
// the 3D world (x, z), with the NavMesh copy of the map at height m_navMeshMapHigth.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class PolyNavAgent : MonoBehaviour
{
    public static PolyNavAgent instance;
    public static Quaternion cameraProjRot = Quaternion.Euler(45f, 0f, 0f);
    public static readonly float m_navMeshMapHigth = -300f;
    private static Transform navMeshMapRoot;

    public PolyNav2D map;
    public NavMeshAgent navMeshAgent;
    public NavMeshPath path;
    public List<Vector2> activePath = new List<Vector2>();
    public Vector2 primeGoal;
    public Vector2 centerOffset;
    public float maxSpeed = 3.5f;
    /// <summary>
    /// mass and avoidRadius are read nowhere here, and the agent moves straight along the path at a
    /// speed ramped by the rates; PolyNav instead steers by a velocity scaled by mass and keeps
    /// agents apart by avoidRadius.
    /// </summary>
    public float mass = 20f;
    public float stoppingDistance = 0.1f;
    public float slowingDistance = 1f;
    public float accelerationRate = 2f;
    public float decelerationRate = 2f;
    public float lookAheadDistance;
    public float avoidRadius;
    public float rotateSpeed = 350f;
    public float slowRate = 1f;
    public bool rotateTransform;
    public bool repath = true;
    public bool restrict;
    public bool closerPointOnInvalid = true;
    public bool debugPath;

    private Action<bool> reachedCallback;
    private Action onNavigationStarted;
    private Action onDestinationInvalid;
    private int triesLeft;
    private bool useCloserPoint;
    private float speed;

    // Parent of the NavMesh copies of the map.
    public static Transform m_navMeshMapRoot
    {
        get
        {
            if (navMeshMapRoot == null)
            {
                navMeshMapRoot = new GameObject("NavMeshMapRoot").transform;
            }
            return navMeshMapRoot;
        }
    }

    public Vector2 position
    {
        get { return (Vector2)transform.position + centerOffset; }
        set { transform.position = new Vector3(value.x - centerOffset.x, value.y - centerOffset.y, transform.position.z); }
    }

    public bool pathPending { get; private set; }

    public bool hasPath
    {
        get { return activePath.Count > 0; }
    }

    public Vector2 nextPoint
    {
        get { return hasPath ? activePath[0] : position; }
    }

    public float remainingDistance
    {
        get
        {
            float d = 0f;
            Vector2 from = position;
            foreach (var p in activePath)
            {
                d += Vector2.Distance(from, p);
                from = p;
            }
            return d;
        }
    }

    public Vector2 movingDirection { get; private set; }

    public float currentSpeed
    {
        get { return speed; }
    }

    private PolyNav2D Map
    {
        get { return map != null ? map : PolyNav2D.current; }
    }

    public static Vector2 GetVector2(Vector3 v)
    {
        return new Vector2(v.x, v.z);
    }

    public static Vector3 GetVector3(Vector2 v)
    {
        return new Vector3(v.x, 0f, v.y);
    }

    public static Vector3 GetVector3_300(Vector2 v)
    {
        return new Vector3(v.x, m_navMeshMapHigth, v.y);
    }

    public static Vector3 GetVector3_300(Vector3 v)
    {
        return new Vector3(v.x, m_navMeshMapHigth, v.z);
    }

    // A world vector turned by the camera's projection rotation.
    public static Vector3 GetVector3_45(Vector3 v)
    {
        return cameraProjRot * v;
    }

    public static void setTestAngle(float angle)
    {
        cameraProjRot = Quaternion.Euler(angle, 0f, 0f);
    }

    // Heading in degrees (0..360, clockwise from +z) of a world direction.
    public float SetPlayerAngle(Vector3 direction)
    {
        float angle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        return angle < 0f ? angle + 360f : angle;
    }

    public void AddOnNavigationStarted(Action action)
    {
        onNavigationStarted += action;
    }

    public void RomenNavigationStarted(Action action)
    {
        onNavigationStarted -= action;
    }

    public void AddOnDestinationInvalid(Action action)
    {
        onDestinationInvalid += action;
    }

    public void RomoveOnDestinationInvalid(Action action)
    {
        onDestinationInvalid -= action;
    }

    public Vector2[] GetActivePath()
    {
        return activePath.ToArray();
    }

    public bool PointIsValid(Vector2 point)
    {
        return Map != null && Map.PointIsValid(point);
    }

    public Vector2 S_GetCloserEdgePoint(Vector2 point)
    {
        return Map != null ? Map.GetCloserEdgePoint(point) : point;
    }

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public bool SetDestination(Vector2 goal)
    {
        return SetDestination(goal, null, 0, closerPointOnInvalid);
    }

    public bool SetDestination(Vector2 goal, Action<bool> callback, int tryTimes)
    {
        return SetDestination(goal, callback, tryTimes, closerPointOnInvalid);
    }

    // tryTimes: how many more times TryNextFindPath may ask again for this goal.
    public bool SetDestination(Vector2 goal, Action<bool> callback, int tryTimes, bool closerPoint)
    {
        primeGoal = goal;
        reachedCallback = callback;
        triesLeft = tryTimes;
        useCloserPoint = closerPoint;
        return RequestPath();
    }

    public bool TryNextFindPath()
    {
        if (triesLeft <= 0 || hasPath)
        {
            return false;
        }
        triesLeft--;
        return RequestPath();
    }

    public void Stop()
    {
        activePath.Clear();
        pathPending = false;
        speed = 0f;
        movingDirection = Vector2.zero;
    }

    private bool RequestPath()
    {
        PolyNav2D m = Map;
        if (m == null)
        {
            Debug.LogError("PolyNavAgent: no PolyNav2D map");
            return false;
        }
        Vector2 goal = primeGoal;
        if ((goal - position).magnitude <= stoppingDistance)
        {
            Arrived();
            return true;
        }
        if (!m.PointIsValid(goal))
        {
            if (!useCloserPoint)
            {
                Invalid();
                return false;
            }
            goal = m.GetCloserEdgePoint(goal);
        }
        pathPending = true;
        Vector2[] found = null;
        // The path is used only if the map's callback runs before FindPath returns, and
        // pathPending is cleared in the same call, so callers never see it true; in PolyNav the
        // request waits in the map's queue and pathPending stays true until the map answers.
        m.FindPath(position, goal, p => found = p);
        pathPending = false;
        if (found == null || found.Length == 0)
        {
            Invalid();
            return false;
        }
        activePath = new List<Vector2>(found);
        if (onNavigationStarted != null)
        {
            onNavigationStarted();
        }
        return true;
    }

    private void Arrived()
    {
        Stop();
        var cb = reachedCallback;
        reachedCallback = null;
        if (cb != null)
        {
            cb(true);
        }
    }

    private void Invalid()
    {
        Stop();
        var cb = reachedCallback;
        if (triesLeft <= 0)
        {
            reachedCallback = null;
        }
        if (cb != null)
        {
            cb(false);
        }
        if (onDestinationInvalid != null)
        {
            onDestinationInvalid();
        }
    }

    private void Update()
    {
        PolyNav2D m = Map;
        if (restrict && m != null && !m.PointIsValid(position))
        {
            position = m.GetCloserEdgePoint(position);
        }
        if (!hasPath)
        {
            return;
        }
        float dt = Time.deltaTime;
        float remaining = remainingDistance;
        if (remaining <= stoppingDistance)
        {
            Arrived();
            return;
        }
        float target = maxSpeed * slowRate;
        if (slowingDistance > 0f && remaining < slowingDistance)
        {
            target *= Mathf.Max(remaining / slowingDistance, 0.1f);
        }
        speed = Mathf.MoveTowards(speed, target, (speed < target ? accelerationRate : decelerationRate) * dt);
        Vector2 from = position, pos = from;
        float step = speed * dt;
        while (step > 0f && hasPath)
        {
            float d = Vector2.Distance(pos, activePath[0]);
            if (d > step)
            {
                pos += (activePath[0] - pos) * (step / d);
                break;
            }
            pos = activePath[0];
            step -= d;
            activePath.RemoveAt(0);
        }
        position = pos;
        movingDirection = (pos - from).sqrMagnitude > 0f ? (pos - from).normalized : movingDirection;
        if (rotateTransform && movingDirection != Vector2.zero)
        {
            float angle = Mathf.Atan2(movingDirection.y, movingDirection.x) * Mathf.Rad2Deg - 90f;
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(0f, 0f, angle), rotateSpeed * dt);
        }
        if (!hasPath || remainingDistance <= stoppingDistance)
        {
            Arrived();
        }
    }
}
