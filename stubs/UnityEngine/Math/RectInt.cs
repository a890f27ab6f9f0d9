// Stand-in for UnityEngine.RectInt (engine stand-in; see README).
using System;

namespace UnityEngine
{
    public struct RectInt : IEquatable<RectInt>
    {
        public int x;
        public int y;
        public int width;
        public int height;

        public RectInt(int xMin, int yMin, int width, int height)
        {
            x = xMin;
            y = yMin;
            this.width = width;
            this.height = height;
        }

        public int xMin { get { return Math.Min(x, x + width); } }
        public int yMin { get { return Math.Min(y, y + height); } }
        public int xMax { get { return Math.Max(x, x + width); } }
        public int yMax { get { return Math.Max(y, y + height); } }

        public bool Contains(Vector2Int p)
        {
            return p.x >= xMin && p.y >= yMin && p.x < xMax && p.y < yMax;
        }

        public bool Equals(RectInt other) { return x == other.x && y == other.y && width == other.width && height == other.height; }
        public override bool Equals(object other) { return other is RectInt r && Equals(r); }
        public override int GetHashCode() { return x ^ (y << 8) ^ (width << 16) ^ (height << 24); }
        public override string ToString() { return "(x:" + x + ", y:" + y + ", width:" + width + ", height:" + height + ")"; }
    }
}
