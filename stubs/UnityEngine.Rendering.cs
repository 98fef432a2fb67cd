// Stand-in for Unity's renderers, textures and physics (namespace UnityEngine), not Unity's code.
// Nothing is rendered: textures keep their size and blank pixels. Physics knows sphere colliders only.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class LineRenderer : Component
    {
        private Vector3[] _positions = new Vector3[0];

        public int positionCount
        {
            get => _positions.Length;
            set => System.Array.Resize(ref _positions, value);
        }

        public Vector3 GetPosition(int index) => _positions[index];
        public void SetPosition(int index, Vector3 position) => _positions[index] = position;

        public int GetPositions(Vector3[] positions)
        {
            int count = System.Math.Min(positions.Length, _positions.Length);
            System.Array.Copy(_positions, positions, count);
            return count;
        }

        public void SetPositions(Vector3[] positions) =>
            System.Array.Copy(positions, _positions, System.Math.Min(positions.Length, _positions.Length));
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }
    }

    public class RenderTexture : Texture
    {
        public static RenderTexture active { get; set; }
        public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
    }

    public class Collider : Component { }

    public class SphereCollider : Collider
    {
        public float radius { get; set; } = 0.5f;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
    }

    public static class Physics
    {
        // The active sphere colliders that a sphere of `radius` swept from `origin` along `direction`
        // for `maxDistance` touches, leaving out those that it overlaps at the start.
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (SphereCollider collider in EngineLoop.AllObjects().Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<SphereCollider>()))
            {
                Vector3 centre = collider.transform.position;
                float reach = radius + collider.radius;
                // The direction is used at its given length, where Unity normalises it, and
                // Unity's SphereCastAll also returns colliders overlapped at the start, at
                // distance zero; the collider's centre offset and the object's scale are not
                // applied here.
                float along = Mathf.Clamp(Vector3.Dot(centre - origin, direction), 0f, maxDistance);
                if (Vector3.Distance(origin, centre) > reach && Vector3.Distance(origin + direction * along, centre) <= reach)
                    hits.Add(new RaycastHit { collider = collider });
            }
            return hits.ToArray();
        }
    }
}
