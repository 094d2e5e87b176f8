// Stand-in for the Unity engine (UnityEngine): sphere colliders, Rigidbody, trigger messages, Raycast, Linecast and OverlapSphere.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;

        /// <summary>
        /// Every collider kind is treated as a sphere around Center. A box uses half its largest
        /// side as radius, and a capsule ignores its height. Raycast, OverlapSphere and trigger
        /// tests all use this sphere, unlike Unity, which uses the real shape.
        /// </summary>
        internal virtual Vector3 Center
        {
            get { return transform.position; }
        }

        internal virtual float LocalRadius
        {
            get { return 0.5f; }
        }

        internal float Radius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return LocalRadius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
            }
        }

        internal Rigidbody Body
        {
            get
            {
                for (Transform t = transform; t != null; t = t.parentT)
                {
                    Rigidbody rb = t.go.GetComponent<Rigidbody>();
                    if (rb != null)
                    {
                        return rb;
                    }
                }
                return null;
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        internal override float LocalRadius
        {
            get { return radius; }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        internal override float LocalRadius
        {
            get { return Math.Max(size.x, Math.Max(size.y, size.z)) * 0.5f; }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override Vector3 Center
        {
            get { return transform.TransformPoint(center); }
        }

        internal override float LocalRadius
        {
            get { return radius; }
        }
    }

    public enum ForceMode
    {
        Force = 0,
        Impulse = 1,
        VelocityChange = 2,
        Acceleration = 5
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public Vector3 velocity;
        public float drag;
        public float mass = 1f;

        public void MovePosition(Vector3 position)
        {
            // The position is set at once here, while Unity applies MovePosition during the next
            // physics step.
            transform.position = position;
        }

        public void AddForce(Vector3 force, ForceMode mode)
        {
            // A kinematic body still gains velocity here, whereas Unity's AddForce has no effect
            // on kinematic rigidbodies.
            if (mode == ForceMode.Impulse)
            {
                velocity = velocity + force / mass;
            }
            else if (mode == ForceMode.VelocityChange)
            {
                velocity = velocity + force;
            }
            else if (mode == ForceMode.Force)
            {
                velocity = velocity + force * (Engine.FixedStep / mass);
            }
            else
            {
                velocity = velocity + force * Engine.FixedStep;
            }
        }
    }

    public class CharacterJoint : Component
    {
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public Vector3 normal;
        public float distance;
        public Collider collider;

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public static class Physics
    {
        internal static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

        static List<Collider> Live()
        {
            List<Collider> all = new List<Collider>();
            foreach (GameObject go in Engine.scene)
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components)
                {
                    Collider col = c as Collider;
                    if (col != null && col.enabled)
                    {
                        all.Add(col);
                    }
                }
            }
            return all;
        }

        internal static void Step()
        {
            List<Collider> all = Live();
            int n = all.Count;
            Vector3[] centers = new Vector3[n];
            float[] radii = new float[n];
            Rigidbody[] bodies = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                centers[i] = all[i].Center;
                radii[i] = all[i].Radius;
                bodies[i] = all[i].Body;
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> now = new Dictionary<long, KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < n; i++)
            {
                for (int j = i + 1; j < n; j++)
                {
                    Collider a = all[i];
                    Collider b = all[j];
                    // Unity sends trigger messages only when at least one of the two colliders has
                    // a Rigidbody. This stub pairs any trigger with any other collider, even when
                    // neither has a body.
                    if ((!a.isTrigger && !b.isTrigger) || ReferenceEquals(a.go, b.go) || (bodies[i] != null && ReferenceEquals(bodies[i], bodies[j])))
                    {
                        continue;
                    }
                    if (Vector3.Distance(centers[i], centers[j]) <= radii[i] + radii[j])
                    {
                        now[Key(a, b)] = new KeyValuePair<Collider, Collider>(a, b);
                    }
                }
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> old in new List<KeyValuePair<long, KeyValuePair<Collider, Collider>>>(pairs))
            {
                Collider a = old.Value.Key;
                Collider b = old.Value.Value;
                if (!now.ContainsKey(old.Key) && Usable(a) && Usable(b))
                {
                    Engine.SendTrigger(a.go, "OnTriggerExit", b);
                    Engine.SendTrigger(b.go, "OnTriggerExit", a);
                }
            }
            Dictionary<long, KeyValuePair<Collider, Collider>> before = new Dictionary<long, KeyValuePair<Collider, Collider>>(pairs);
            pairs.Clear();
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now)
            {
                pairs[pair.Key] = pair.Value;
            }
            foreach (KeyValuePair<long, KeyValuePair<Collider, Collider>> pair in now)
            {
                string message = before.ContainsKey(pair.Key) ? "OnTriggerStay" : "OnTriggerEnter";
                Engine.SendTrigger(pair.Value.Key.go, message, pair.Value.Value);
                Engine.SendTrigger(pair.Value.Value.go, message, pair.Value.Key);
            }
        }

        static long Key(Collider a, Collider b)
        {
            return ((long)Math.Min(a.id, b.id) << 32) | (uint)Math.Max(a.id, b.id);
        }

        static bool Usable(Collider c)
        {
            return !c.destroyed && c.enabled && c.go.activeInHierarchy;
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            Vector3 d = direction.normalized;
            bool hit = false;
            foreach (Collider c in Live())
            {
                Vector3 m = origin - c.Center;
                float r = c.Radius;
                float mm = Vector3.Dot(m, m);
                if (mm <= r * r)
                {
                    continue;
                }
                float b = Vector3.Dot(m, d);
                float disc = b * b - (mm - r * r);
                if (disc < 0f)
                {
                    continue;
                }
                float t = -b - (float)Math.Sqrt(disc);
                if (t < 0f || t > maxDistance || (hit && t >= hitInfo.distance))
                {
                    continue;
                }
                hit = true;
                hitInfo.distance = t;
                hitInfo.point = origin + d * t;
                hitInfo.normal = (hitInfo.point - c.Center).normalized;
                hitInfo.collider = c;
            }
            return hit;
        }

        public static bool Linecast(Vector3 start, Vector3 end)
        {
            RaycastHit hit;
            return Linecast(start, end, out hit);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end));
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius)
        {
            List<Collider> found = new List<Collider>();
            foreach (Collider c in Live())
            {
                if (Vector3.Distance(position, c.Center) <= radius + c.Radius)
                {
                    found.Add(c);
                }
            }
            return found.ToArray();
        }
    }
}
