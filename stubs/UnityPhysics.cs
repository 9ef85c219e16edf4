// Stand-in for the Unity engine's physics (not here): box colliders, the character controller that
// moves the runner and raises collision and trigger messages, and raycasts against collider boxes.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center, size = Vector3.one;
        public virtual Bounds bounds => new Bounds(transform.position + center, size);
    }

    public class BoxCollider : Collider { }

    public class ControllerColliderHit
    {
        public Collider collider { get; internal set; }
        public GameObject gameObject => collider.gameObject;
    }

    public class CharacterController : Collider
    {
        private const float SKIN = 0.001f;
        public float height = 2f, radius = 0.5f;
        public Vector3 velocity { get; private set; }
        private readonly List<Collider> touching = new List<Collider>();

        public override Bounds bounds => BoundsAt(transform.position);
        /// <summary>
        /// The controller is an axis-aligned box here, radius * 2 wide and height tall, while
        /// Unity's CharacterController is a capsule.
        /// </summary>
        private Bounds BoundsAt(Vector3 pos) => new Bounds(pos + center, new Vector3(radius * 2, height, radius * 2));

        /// <summary>Moves axis by axis (y, x, z), stopping against solid colliders; then tells each
        /// solid one touched and each trigger entered or left.</summary>
        public void Move(Vector3 motion)
        {
            // No step offset or slope limit applies here, unlike Unity's CharacterController.
            Vector3 start = transform.position, pos = start;
            List<Collider> solids = Physics.Colliders().Where(c => !c.isTrigger && c != this).ToList();
            var hits = new List<Collider>();
            foreach (int axis in new[] { 1, 0, 2 })
            {
                if (motion[axis] == 0f) continue;
                pos[axis] += motion[axis];
                foreach (Collider c in solids)
                {
                    Bounds me = BoundsAt(pos), other = c.bounds;
                    if (!me.Intersects(other, SKIN)) continue;
                    pos[axis] += motion[axis] > 0 ? other.min[axis] - me.max[axis] : other.max[axis] - me.min[axis];
                    if (!hits.Contains(c)) hits.Add(c);
                }
            }
            transform.position = pos;
            velocity = Time.deltaTime > 0 ? (pos - start) / Time.deltaTime : Vector3.zero;
            foreach (Collider c in hits)
                Engine.SendAll(gameObject, "OnControllerColliderHit", new ControllerColliderHit { collider = c });

            List<Collider> inside = Physics.Colliders().Where(c => c.isTrigger && BoundsAt(pos).Intersects(c.bounds)).ToList();
            foreach (Collider c in touching.Where(c => !inside.Contains(c)).ToList())
            {
                touching.Remove(c);
                if (!c.gameObject.activeInHierarchy) continue;
                Engine.SendAll(c.gameObject, "OnTriggerExit", this);
                Engine.SendAll(gameObject, "OnTriggerExit", c);
            }
            foreach (Collider c in inside.Where(c => !touching.Contains(c)))
            {
                if (!c.gameObject.activeInHierarchy) continue;
                touching.Add(c);
                Engine.SendAll(c.gameObject, "OnTriggerEnter", this);
                Engine.SendAll(gameObject, "OnTriggerEnter", c);
            }
        }
    }

    public static class Physics
    {
        internal static IEnumerable<Collider> Colliders() => Engine.Active().OfType<Collider>();

        /// <summary>Casts against the solid collider boxes; a ray that starts inside one does not hit it.</summary>
        public static bool Raycast(Ray ray, float maxDistance)
        {
            // Triggers are never hit here, while Unity's raycast hits them by default
            // (Physics.queriesHitTriggers).
            foreach (Collider c in Colliders().Where(c => !c.isTrigger))
            {
                Bounds b = c.bounds;
                if (b.Contains(ray.origin)) continue;
                float near = 0f, far = maxDistance;
                for (int a = 0; a < 3 && near <= far; a++)
                {
                    if (ray.direction[a] == 0f)
                    {
                        if (ray.origin[a] < b.min[a] || ray.origin[a] > b.max[a]) far = -1f;
                        continue;
                    }
                    float t1 = (b.min[a] - ray.origin[a]) / ray.direction[a], t2 = (b.max[a] - ray.origin[a]) / ray.direction[a];
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (near <= far) return true;
            }
            return false;
        }
    }
}
