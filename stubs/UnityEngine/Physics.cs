// Stand-in for the game engine (UnityEngine): camera, rays, bodies, contacts, agents and particles,
// computed each step from the scene. Every collider is an axis-aligned box around its object, sized
// by its scale.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point, normal;
        public Transform transform;
    }

    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
    }

    public class CapsuleCollider : Collider { }

    /// <summary>
    /// Holds only the other object, while Unity's Collision also carries contact points, relative
    /// velocity and the other collider.
    /// </summary>
    public class Collision
    {
        public GameObject gameObject;
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public bool isKinematic, useGravity = true;
        /// <summary>A force over one step.</summary>
        public void AddForce(Vector3 force) => velocity += force / mass * Engine.Step;
        public void AddForce(float x, float y, float z) => AddForce(new Vector3(x, y, z));
    }

    public class NavMeshAgent : Behaviour
    {
        public float speed = 3.5f;
        Vector3? target;
        public void SetDestination(Vector3 target) => this.target = target;
        public void Stop() => target = null;

        /// <summary>
        /// The agent moves in a straight line at a constant speed and lands exactly on the target
        /// in its last step, while Unity's agent follows a path over the navigation mesh with
        /// acceleration and turning.
        /// </summary>
        internal void Walk()
        {
            if (target == null) return;
            var d = target.Value - transform.position;
            transform.position += d.magnitude <= speed * Engine.Step ? d : d.normalized * speed * Engine.Step;
        }
    }

    /// <summary>
    /// No particles are emitted. Instead, Simulate casts one ray of length reach along the object's
    /// forward axis each step and reports the first collider it meets as a particle collision,
    /// while Unity tracks each particle.
    /// </summary>
    public class ParticleSystem : Component
    {
        public float startSpeed = 5, duration = 1;
        /// <summary>How far ahead its particles reach a collider.</summary>
        public float reach = 5;
        public bool loop = true, enableEmission = true;
        float begin;
        void Awake() => begin = Time.time;
        public bool isStopped => !loop && Time.time - begin >= duration;
    }

    public class Camera : Behaviour
    {
        public float nearClipPlane = 0.3f, fieldOfView = 60;
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Ray ScreenPointToRay(Vector3 p)
        {
            var k = (float)Math.Tan(fieldOfView * Math.PI / 360);
            var d = transform.rotation * new Vector3((p.x / Screen.width * 2 - 1) * k * Screen.width / Screen.height, (p.y / Screen.height * 2 - 1) * k, 1);
            return new Ray(transform.position + d * nearClipPlane, d);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            var l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
            var k = (float)Math.Tan(fieldOfView * Math.PI / 360) * l.z;
            return new Vector3((l.x / k * Screen.height / Screen.width + 1) * Screen.width / 2, (l.y / k + 1) * Screen.height / 2, l.z);
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(int, int)> touching = new HashSet<(int, int)>();

        static IEnumerable<Collider> Colliders() => Engine.Live.SelectMany(g => g.components.OfType<Collider>()).Where(c => c.enabled).ToList();

        static (Vector3 min, Vector3 max) Box(Collider c)
        {
            var s = c.transform.lossyScale;
            var h = new Vector3(Math.Abs(s.x), Math.Abs(s.y), Math.Abs(s.z)) / 2;
            return (c.transform.position - h, c.transform.position + h);
        }

        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) => Raycast(ray.origin, ray.direction, out hit, maxDistance);

        // The nearest collider along the ray; one that holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            hit = default;
            var d = direction.normalized;
            float best = maxDistance;
            bool found = false;
            foreach (var c in Colliders())
            {
                var (min, max) = Box(c);
                float near = float.NegativeInfinity, far = best;
                int axis = -1;
                for (int i = 0; i < 3 && near <= far; i++)
                {
                    if (Math.Abs(d[i]) < 1e-9)
                    {
                        if (origin[i] < min[i] || origin[i] > max[i]) far = -1;
                        continue;
                    }
                    float a = (min[i] - origin[i]) / d[i], b = (max[i] - origin[i]) / d[i];
                    if (a > b) (a, b) = (b, a);
                    if (a > near) { near = a; axis = i; }
                    far = Math.Min(far, b);
                }
                if (axis < 0 || near < 0 || near > far) continue;
                best = near;
                found = true;
                var n = new float[3];
                n[axis] = -Math.Sign(d[axis]);
                hit = new RaycastHit { point = origin + d * near, normal = new Vector3(n[0], n[1], n[2]), transform = c.transform };
            }
            return found;
        }

        // One step: bodies fall and move, agents walk, particles reach colliders, contacts begin.
        internal static void Simulate()
        {
            var live = Engine.Live;
            foreach (var b in live.SelectMany(g => g.components.OfType<Rigidbody>()).Where(b => !b.isKinematic))
            {
                if (b.useGravity) b.velocity += new Vector3(0, -9.81f, 0) * Engine.Step;
                b.transform.position += b.velocity * Engine.Step;
            }
            foreach (var a in live.SelectMany(g => g.components.OfType<NavMeshAgent>()).Where(a => a.enabled)) a.Walk();
            foreach (var p in live.SelectMany(g => g.components.OfType<ParticleSystem>()).Where(p => p.enableEmission && !p.isStopped))
                if (Raycast(p.transform.position, p.transform.forward, out var h, p.reach))
                    p.gameObject.Send("OnParticleCollision", new object[] { h.transform.gameObject }, false);

            // Only the first step of an overlap sends an Enter message. There are no Stay or Exit
            // messages here, and overlapping bodies are never pushed apart, unlike Unity, which
            // resolves contacts that are not triggers.
            var all = Colliders();
            var now = new HashSet<(int, int)>();
            foreach (var a in all.Where(c => c.GetComponent<Rigidbody>() != null))
                foreach (var b in all.Where(b => b.gameObject != a.gameObject && Overlap(a, b)))
                {
                    var key = a.id < b.id ? (a.id, b.id) : (b.id, a.id);
                    if (!now.Add(key) || touching.Contains(key)) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        a.gameObject.Send("OnTriggerEnter", new object[] { b }, false);
                        b.gameObject.Send("OnTriggerEnter", new object[] { a }, false);
                    }
                    else if (Moving(a) || Moving(b))
                    {
                        a.gameObject.Send("OnCollisionEnter", new object[] { new Collision { gameObject = b.gameObject } }, false);
                        b.gameObject.Send("OnCollisionEnter", new object[] { new Collision { gameObject = a.gameObject } }, false);
                    }
                }
            touching.Clear();
            touching.UnionWith(now);
        }

        static bool Moving(Collider c) => c.GetComponent<Rigidbody>() is Rigidbody r && !r.isKinematic;

        static bool Overlap(Collider a, Collider b)
        {
            var (amin, amax) = Box(a);
            var (bmin, bmax) = Box(b);
            for (int i = 0; i < 3; i++)
                if (amax[i] < bmin[i] || bmax[i] < amin[i]) return false;
            return true;
        }
    }
}
