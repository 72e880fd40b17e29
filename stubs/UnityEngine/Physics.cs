// Stand-in for the Unity engine: plain box physics (gravity, drag, landing on top, a fixed joint that
// carries its connected body) and the navigation agent. A collider is a box around its transform's
// position plus its center, of the size the scene sets; rotation is ignored. A body on a child object
// moves with its parent. Landing: a body whose box went down into a solid box since the last step,
// by its velocity or by anything else that moved it (root motion), is put back on that box's top and
// stops falling; a body that was already lower than the top, beside or inside a box, is left alone.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum QueryTriggerInteraction
    {
        UseGlobal,
        Ignore,
        Collide
    }

    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 center, size = Vector3.one;
        private bool _enabled = true;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                _enabled = value;
                if (!value) Physics.Forget(gameObject);
            }
        }

        public Bounds bounds { get { return new Bounds(transform.position + center, size); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public float mass = 1f, drag;
        public Vector3 velocity;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force / mass * Time.fixedDeltaTime;
        }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    // A joint reduced to what the hook needs: the connected body's whole object moves as the joint moves,
    // and neither gravity nor its velocity moves it meanwhile.
    public class FixedJoint : Component
    {
        public Vector3 anchor;
        public Rigidbody connectedBody;
        [NonSerialized] private Rigidbody _linked;
        [NonSerialized] private Vector3 _last;

        private void FixedUpdate()
        {
            var pos = transform.position;
            if (connectedBody && connectedBody == _linked && connectedBody.transform.Root != transform.Root)
                connectedBody.transform.Root.position += pos - _last;
            _linked = connectedBody;
            _last = pos;
        }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public float distance { get; internal set; }
        public Vector3 point { get; internal set; }
        public Rigidbody rigidbody { get { return collider ? collider.attachedRigidbody : null; } }
        public Transform transform { get { return rigidbody ? rigidbody.transform : collider ? collider.transform : null; } }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = ~(1 << 2);
        public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>(), _now = new HashSet<(Collider, Collider)>();
        private static Dictionary<Rigidbody, float> _heights = new Dictionary<Rigidbody, float>();

        private static IEnumerable<Collider> Live()
        {
            return Host.Live<Collider>().Where(c => c.enabled);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance)
        {
            return Raycast(origin, direction, out _, maxDistance);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance,
            int layerMask = DefaultRaycastLayers, QueryTriggerInteraction queryTriggerInteraction = QueryTriggerInteraction.UseGlobal)
        {
            hitInfo = Cast(origin, direction, 0f, maxDistance, layerMask, queryTriggerInteraction, false)
                .OrderBy(h => h.distance).FirstOrDefault();
            return hitInfo.collider;
        }

        /// <summary>
        /// The sphere is swept as the collider's box grown by the radius on every side, so near box
        /// corners it hits sooner than Unity's round sphere would.
        /// </summary>
        public static RaycastHit[] SphereCastAll(Vector3 origin, float radius, Vector3 direction, float maxDistance, int layerMask)
        {
            return Cast(origin, direction, radius, maxDistance, layerMask, QueryTriggerInteraction.UseGlobal, true).ToArray();
        }

        private static IEnumerable<RaycastHit> Cast(Vector3 origin, Vector3 direction, float radius, float maxDistance,
            int layerMask, QueryTriggerInteraction triggers, bool hitsFromInside)
        {
            var dir = direction.normalized;
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (c.isTrigger && triggers == QueryTriggerInteraction.Ignore) continue;
                var b = c.bounds;
                Vector3 min = b.min - Vector3.one * radius, max = b.max + Vector3.one * radius;
                float near = 0f, far = float.MaxValue;
                bool miss = false;
                for (int axis = 0; axis < 3 && !miss; axis++)
                {
                    float o = Get(origin, axis), d = Get(dir, axis), lo = Get(min, axis), hi = Get(max, axis);
                    if (Math.Abs(d) < 1e-8f)
                    {
                        miss = o < lo || o > hi;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                    miss = near > far;
                }
                if (miss || near > maxDistance) continue;
                bool inside = near <= 0f;
                if (inside && !hitsFromInside) continue;
                yield return new RaycastHit { collider = c, distance = near, point = origin + dir * near };
            }
        }

        private static float Get(Vector3 v, int axis) { return axis == 0 ? v.x : axis == 1 ? v.y : v.z; }

        private static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x < b.max.x && b.min.x < a.max.x && a.min.y < b.max.y && b.min.y < a.max.y && a.min.z < b.max.z && b.min.z < a.max.z;
        }

        // A collider that is switched off leaves its pairs: switched on again, it enters anew.
        internal static void Forget(GameObject go)
        {
            _touching.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go);
            _now.RemoveWhere(p => p.Item1.gameObject == go || p.Item2.gameObject == go);
        }

        private static bool On(Collider c) { return c && c.enabled && c.gameObject.activeInHierarchy; }

        // A body that went down into a solid collider since the last step, by any move, stops on its top.
        private static void Land(Rigidbody body, float fall)
        {
            var solid = Live().Where(c => !c.isTrigger).ToList();
            foreach (var mine in solid.Where(c => c.transform.Root == body.transform))
                foreach (var other in solid.Where(c => c.transform.Root != body.transform))
                {
                    float top = other.bounds.max.y, lift = top - mine.bounds.min.y;
                    if (lift <= 0f || lift > fall + 1e-4f || !Overlap(mine.bounds, other.bounds)) continue;
                    var pos = body.transform.position;
                    pos.y = top - (mine.transform.position.y - pos.y + (mine.center.y - mine.size.y / 2f));
                    body.transform.position = pos;
                    body.velocity.y = 0f;
                }
        }

        internal static void Step()
        {
            float dt = Time.fixedDeltaTime;
            var carried = Host.Live<FixedJoint>().Where(j => j.connectedBody && j.connectedBody.transform.Root != j.transform.Root)
                .Select(j => j.connectedBody.transform.Root).ToList();
            var heights = _heights;
            _heights = new Dictionary<Rigidbody, float>();
            foreach (var body in Host.Live<Rigidbody>().Where(r => !r.isKinematic && r.transform.parent == null && !carried.Contains(r.transform)))
            {
                if (!heights.TryGetValue(body, out var height)) height = body.transform.position.y;
                if (body.useGravity) body.velocity += gravity * dt;
                body.velocity *= Math.Max(0f, 1f - body.drag * dt);
                body.transform.position += body.velocity * dt;
                Land(body, height - body.transform.position.y);
                _heights[body] = body.transform.position.y;
            }
            var colliders = Live().ToList();
            _now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // A collider switched off by a callback of this step does not enter again in it.
                    if (!On(a) || !On(b) || a.transform.Root == b.transform.Root || !Overlap(a.bounds, b.bounds)) continue;
                    _now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
                    // Enter messages go to any overlapping pair from different roots, with or
                    // without a Rigidbody, where Unity needs one on at least one side.
                    if (a.isTrigger || b.isTrigger)
                    {
                        Host.SendToObject(a.gameObject, "OnTriggerEnter", b);
                        Host.SendToObject(b.gameObject, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Host.SendToObject(a.gameObject, "OnCollisionEnter", new Collision { collider = b });
                        Host.SendToObject(b.gameObject, "OnCollisionEnter", new Collision { collider = a });
                    }
                }
            // Only pairs with a trigger get an exit message; Unity also sends OnCollisionExit.
            foreach (var (a, b) in _touching.ToList())
            {
                if (_now.Contains((a, b)) || !(a.isTrigger || b.isTrigger) || !colliders.Contains(a) || !colliders.Contains(b)) continue;
                Host.SendToObject(a.gameObject, "OnTriggerExit", b);
                Host.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            _touching = _now;
        }
    }

    namespace AI
    {
        /// <summary>
        /// Walks straight toward the destination over the ground plane, keeping its height, at full
        /// speed from the first frame and through any obstacle, with no baked mesh; Unity plans a
        /// path over the mesh and accelerates.
        /// </summary>
        public class NavMeshAgent : Behaviour
        {
            public float speed = 3.5f, stoppingDistance;
            public bool isStopped;
            private Vector3 _destination;
            private bool _hasPath;

            public Vector3 velocity { get; private set; }
            /// <summary>
            /// Always false: a path is ready at once here, while Unity may still be computing one.
            /// </summary>
            public bool pathPending { get { return false; } }
            public bool hasPath { get { return _hasPath; } }
            /// <summary>
            /// Counts any active and enabled agent as on the mesh, with no mesh check as in Unity.
            /// </summary>
            public bool isOnNavMesh { get { return isActiveAndEnabled; } }
            public float remainingDistance { get { return _hasPath ? Flat(_destination - transform.position).magnitude : 0f; } }

            /// <summary>
            /// Always accepts and returns true, even for a point off any mesh, where Unity returns
            /// false for a destination it cannot place.
            /// </summary>
            public bool SetDestination(Vector3 target)
            {
                _destination = target;
                _hasPath = true;
                return true;
            }

            public void Stop() { isStopped = true; }
            public void Resume() { isStopped = false; }

            private static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0f, v.z); }

            private void Update()
            {
                velocity = Vector3.zero;
                var to = Flat(_destination - transform.position);
                float dist = to.magnitude;
                if (!_hasPath || isStopped || dist <= stoppingDistance || Time.deltaTime <= 0f) return;
                var dir = to / dist;
                float step = Math.Min(speed * Time.deltaTime, dist - stoppingDistance);
                transform.position += dir * step;
                transform.rotation = Quaternion.LookRotation(dir);
                velocity = dir * (step / Time.deltaTime);
            }
        }
    }
}
