// Stand-in of Unity's Bounds for running the scripts off-engine.
namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center;
        public Vector3 extents;

        public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

        public Vector3 size { get { return extents * 2f; } set { extents = value * 0.5f; } }
        public Vector3 min { get { return center - extents; } }
        public Vector3 max { get { return center + extents; } }

        public bool Contains(Vector3 p)
        {
            Vector3 lo = min, hi = max;
            return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
        }
        public bool Intersects(Bounds o)
        {
            Vector3 a = min, b = max, c = o.min, d = o.max;
            return a.x <= d.x && b.x >= c.x && a.y <= d.y && b.y >= c.y && a.z <= d.z && b.z >= c.z;
        }
        public void Encapsulate(Vector3 p)
        {
            Vector3 lo = Vector3.Min(min, p), hi = Vector3.Max(max, p);
            center = (lo + hi) * 0.5f;
            extents = (hi - lo) * 0.5f;
        }
        public Vector3 ClosestPoint(Vector3 p) { return Vector3.Max(min, Vector3.Min(max, p)); }

        public override string ToString() { return "Center: " + center + ", Extents: " + extents; }
    }
}
