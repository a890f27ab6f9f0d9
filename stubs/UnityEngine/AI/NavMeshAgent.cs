// Stand-in for UnityEngine.AI.NavMeshAgent (engine stand-in; see README): plans over NavMesh and
// moves its transform along the path each frame (speed, stopping distance, facing).
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        static readonly HashSet<NavMeshAgent> moving = new HashSet<NavMeshAgent>();
        NavMeshPath current = new NavMeshPath();
        int next;

        public float radius { get; set; } = 0.5f;
        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public bool updateRotation { get; set; } = true;
        public bool isStopped { get; set; }
        public bool pathPending
        {
            // Always false, because SetDestination and the path setter compute the route
            // synchronously; in Unity, pathPending stays true until an asynchronously requested
            // path is ready.
            get { return false; }
        }
        public bool hasPath { get; private set; }
        public Vector3 velocity { get; set; }

        public Vector3 destination
        {
            get { return hasPath ? current.points[current.points.Length - 1] : transform.position; }
            set { SetDestination(value); }
        }

        public NavMeshPath path
        {
            get
            {
                return new NavMeshPath { points = current.points, status = current.status };
            }
            set
            {
                current = new NavMeshPath { points = value.points, status = value.status };
                next = 1;
                hasPath = current.points.Length > 1;
                Track();
            }
        }

        public float remainingDistance
        {
            get
            {
                if (!hasPath)
                {
                    return 0f;
                }
                float d = 0f;
                Vector3 p = transform.position;
                for (int i = next; i < current.points.Length; i++)
                {
                    d += Vector3.Distance(p, current.points[i]);
                    p = current.points[i];
                }
                return d;
            }
        }

        NavWorld World()
        {
            return new NavWorld(NavMesh.AllAreas, radius);
        }

        public bool CalculatePath(Vector3 targetPosition, NavMeshPath path)
        {
            return World().CalculatePath(transform.position, targetPosition, path);
        }

        public bool SetDestination(Vector3 target)
        {
            var p = new NavMeshPath();
            if (!CalculatePath(target, p))
            {
                return false;
            }
            path = p;
            return true;
        }

        public void ResetPath()
        {
            current = new NavMeshPath();
            hasPath = false;
            velocity = Vector3.zero;
        }

        public bool Warp(Vector3 newPosition)
        {
            if (!World().Sample(newPosition, NavMesh.SnapDistance, out NavMeshHit hit))
            {
                return false;
            }
            transform.position = hit.position;
            ResetPath();
            return true;
        }

        public bool Raycast(Vector3 targetPosition, out NavMeshHit hit)
        {
            return World().Raycast(transform.position, targetPosition, out hit);
        }

        void Track()
        {
            moving.Add(this);
            Host.BeforeUpdate -= StepAll;
            Host.BeforeUpdate += StepAll;
        }

        static void StepAll()
        {
            moving.RemoveWhere(a => a == null || !a.hasPath);
            foreach (var agent in moving)
            {
                agent.Step(Time.deltaTime);
            }
        }

        void Step(float dt)
        {
            if (!enabled || !gameObject.activeInHierarchy || isStopped || dt <= 0f
                || (stoppingDistance > 0f && remainingDistance <= stoppingDistance))
            {
                velocity = Vector3.zero;
                return;
            }
            Vector3 start = transform.position, pos = start;
            // The agent moves at full speed from its first frame, with no acceleration and no
            // avoidance of other agents, and faces its movement direction at once; Unity's agent
            // speeds up at its acceleration rate and turns at its angularSpeed.
            float left = speed * dt;
            while (left > 0f && next < current.points.Length)
            {
                Vector3 to = current.points[next];
                float d = Vector3.Distance(pos, to);
                if (d <= left)
                {
                    pos = to;
                    left -= d;
                    next++;
                }
                else
                {
                    pos += (to - pos) * (left / d);
                    left = 0f;
                }
            }
            velocity = (pos - start) / dt;
            transform.position = pos;
            Vector3 flat = new Vector3(velocity.x, 0f, velocity.z);
            if (updateRotation && flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            if (next >= current.points.Length)
            {
                hasPath = false;
            }
        }
    }
}
