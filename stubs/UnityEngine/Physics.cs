// Stand-in for the Unity engine: plain box physics (no gravity, no joints) and the navigation agent.
// A collider is a box around its transform's position, of the size the scene sets; rotation is ignored.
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
        public Vector3 size = Vector3.one;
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

        public Bounds bounds { get { return new Bounds(transform.position, size); } }
        public Rigidbody attachedRigidbody { get { return GetComponentInParent<Rigidbody>(); } }
    }

    public class Collision
    {
        public Collider collider { get; internal set; }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic, useGravity = true;
        public Vector3 velocity;

        public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }

        public void AddForce(Vector3 force)
        {
            if (!isKinematic) velocity += force * Time.fixedDeltaTime;
        }

        public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
    }

    // A joint reduced to what the hook needs: the connected body's whole object moves as the joint moves.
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
        private static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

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
        }

        internal static void Step()
        {
            foreach (var body in Host.Live<Rigidbody>().Where(r => !r.isKinematic))
                body.transform.position += body.velocity * Time.fixedDeltaTime;
            var colliders = Live().ToList();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Count; i++)
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    if (a.transform.Root == b.transform.Root || !Overlap(a.bounds, b.bounds)) continue;
                    now.Add((a, b));
                    if (_touching.Contains((a, b))) continue;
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
            foreach (var (a, b) in _touching)
            {
                if (now.Contains((a, b)) || !(a.isTrigger || b.isTrigger) || !colliders.Contains(a) || !colliders.Contains(b)) continue;
                Host.SendToObject(a.gameObject, "OnTriggerExit", b);
                Host.SendToObject(b.gameObject, "OnTriggerExit", a);
            }
            _touching = now;
        }
    }

    namespace AI
    {
        public class NavMeshAgent : Behaviour
        {
            public float speed = 3.5f, stoppingDistance;
            public bool isStopped;
            private Vector3 _destination;
            private bool _hasPath;

            public Vector3 velocity { get; private set; }
            public bool pathPending { get { return false; } }
            public bool hasPath { get { return _hasPath; } }
            public bool isOnNavMesh { get { return isActiveAndEnabled; } }
            public float remainingDistance { get { return _hasPath ? Flat(_destination - transform.position).magnitude : 0f; } }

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
