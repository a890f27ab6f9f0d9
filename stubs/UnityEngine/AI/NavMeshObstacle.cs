// Stand-in for UnityEngine.AI.NavMeshObstacle (engine stand-in; see README): a box that, when
// carving, is cut out of the walkable area for path queries.
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshObstacle : Behaviour
    {
        internal static readonly HashSet<NavMeshObstacle> all = new HashSet<NavMeshObstacle>();

        public NavMeshObstacle()
        {
            all.Add(this);
        }

        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public bool carving { get; set; }
    }
}
