// Stand-in for UnityEngine.Rigidbody, Rigidbody2D and CharacterController (engine stand-in; see README).
// No physics engine: the fields are plain values.
namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
    }

    public class Rigidbody2D : Component
    {
        public Vector2 velocity { get; set; }
        public float mass { get; set; } = 1f;
        public float gravityScale { get; set; } = 1f;
        public bool isKinematic { get; set; }
    }

    public class CharacterController : Collider
    {
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public Vector3 center { get; set; }

        internal override Bounds LocalBounds() { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); }
    }
}
