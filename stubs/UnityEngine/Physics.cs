// Stand-in for Unity's physics: box-shaped colliders (a CharacterController counts as the box
// around its capsule), raycasts against them, trigger enter and exit messages, and a Rigidbody
// that takes torque and spins. No collisions or gravity.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum ForceMode { Acceleration }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

        internal virtual void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = Vector3.zero;
            size = Vector3.zero;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = this.size;
        }
    }

    public class CharacterController : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        /// <summary>
        /// Moves by the whole motion without stopping at colliders and returns nothing, unlike
        /// Unity's Move, which collides and returns CollisionFlags.
        /// </summary>
        public void Move(Vector3 motion) { transform.position = transform.position + motion; }

        internal override void LocalBox(out Vector3 center, out Vector3 size)
        {
            center = this.center;
            size = new Vector3(radius * 2, height, radius * 2);
        }
    }

    public class ControllerColliderHit
    {
        public Collider collider;
    }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity;
        internal Vector3 torque;

        // Taken at the next physics step, turned by the body's rotation.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) { this.torque = this.torque + torque; }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        static HashSet<KeyValuePair<Collider, Collider>> touching = new HashSet<KeyValuePair<Collider, Collider>>();

        // The nearest collider the ray enters; one whose box holds the origin is not hit.
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit();
            Vector3 dir = direction.normalized;
            float best = float.MaxValue;
            foreach (Collider c in Colliders())
            {
                float distance;
                if (Enters(c, origin, dir, out distance) && distance < best)
                {
                    best = distance;
                    hitInfo = new RaycastHit { point = origin + dir * distance, distance = distance, collider = c };
                }
            }
            return hitInfo.collider != null;
        }

        static List<Collider> Colliders()
        {
            var list = new List<Collider>();
            foreach (GameObject go in Engine.SceneObjects())
            {
                foreach (Component c in go.components)
                {
                    var collider = c as Collider;
                    if (collider != null && collider.enabled && !collider.destroyed) list.Add(collider);
                }
            }
            return list;
        }

        static bool Enters(Collider c, Vector3 origin, Vector3 dir, out float distance)
        {
            Vector3 center, size;
            c.LocalBox(out center, out size);
            Transform t = c.transform;
            Vector3 o = t.InverseTransformPoint(origin) - center;
            Vector3 d = t.InverseTransformPoint(origin + dir) - t.InverseTransformPoint(origin);
            float[] os = { o.x, o.y, o.z }, ds = { d.x, d.y, d.z }, half = { size.x / 2, size.y / 2, size.z / 2 };
            float near = float.MinValue, far = float.MaxValue;
            distance = 0;
            for (int axis = 0; axis < 3; axis++)
            {
                if (Math.Abs(ds[axis]) < 1e-9f)
                {
                    if (Math.Abs(os[axis]) > half[axis]) return false;
                    continue;
                }
                float t1 = (-half[axis] - os[axis]) / ds[axis], t2 = (half[axis] - os[axis]) / ds[axis];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            if (far < near || near < 0) return false;
            distance = near;
            return true;
        }

        static void WorldBounds(Collider c, out Vector3 min, out Vector3 max)
        {
            Vector3 center, size;
            c.LocalBox(out center, out size);
            min = new Vector3(float.MaxValue, float.MaxValue, float.MaxValue);
            max = -min;
            for (int i = 0; i < 8; i++)
            {
                var corner = new Vector3((i & 1) == 0 ? -0.5f : 0.5f, (i & 2) == 0 ? -0.5f : 0.5f, (i & 4) == 0 ? -0.5f : 0.5f);
                Vector3 p = c.transform.TransformPoint(center + Vector3.Scale(corner, size));
                min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
                max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
            }
        }

        // One physics step: bodies take their torque and turn, then trigger enter and exit messages.
        internal static void Simulate(float step)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                Rigidbody body = go.GetComponent<Rigidbody>();
                if (body == null) continue;
                // Spin is never damped here; Unity's Rigidbody slows it by its angular drag, 0.05
                // by default.
                Vector3 w = body.angularVelocity + body.transform.rotation * body.torque * step;
                body.torque = Vector3.zero;
                if (w.magnitude > body.maxAngularVelocity) w = w.normalized * body.maxAngularVelocity;
                body.angularVelocity = w;
                if (w.magnitude > 0) body.transform.rotation = Quaternion.AngleAxis(w.magnitude * step * 57.29578f, w) * body.transform.rotation;
            }

            List<Collider> colliders = Colliders();
            var bounds = new Vector3[colliders.Count * 2];
            for (int i = 0; i < colliders.Count; i++) WorldBounds(colliders[i], out bounds[2 * i], out bounds[2 * i + 1]);
            var now = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // No Rigidbody or CharacterController is needed on either side for trigger
                    // messages here, unlike Unity.
                    if (!a.isTrigger && !b.isTrigger || a.gameObject == b.gameObject) continue;
                    Vector3 amin = bounds[2 * i], amax = bounds[2 * i + 1], bmin = bounds[2 * j], bmax = bounds[2 * j + 1];
                    if (amin.x <= bmax.x && bmin.x <= amax.x && amin.y <= bmax.y && bmin.y <= amax.y && amin.z <= bmax.z && bmin.z <= amax.z)
                    {
                        var pair = new KeyValuePair<Collider, Collider>(a, b);
                        var reversed = new KeyValuePair<Collider, Collider>(b, a);
                        now.Add(touching.Contains(reversed) ? reversed : pair);
                    }
                }
            }
            foreach (KeyValuePair<Collider, Collider> pair in now)
            {
                if (!touching.Contains(pair)) Tell(pair, "OnTriggerEnter");
            }
            foreach (KeyValuePair<Collider, Collider> pair in touching)
            {
                if (!now.Contains(pair) && pair.Key && pair.Value) Tell(pair, "OnTriggerExit");
            }
            touching = now;
        }

        static void Tell(KeyValuePair<Collider, Collider> pair, string message)
        {
            Engine.SendToObject(pair.Key.gameObject, message, pair.Value);
            Engine.SendToObject(pair.Value.gameObject, message, pair.Key);
        }

        internal static void Reset() { touching.Clear(); }
    }
}
