// Stand-in for the Unity engine (the host, not rebuilt): sphere colliders, rigidbodies, the enter
// messages when two colliders start to overlap, and line casts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        public bool isTrigger;
        internal Rigidbody body => GetComponentInParent<Rigidbody>();
        internal GameObject owner => body ? body.gameObject : gameObject;
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
    }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal Vector3? target;
        public void MovePosition(Vector3 position) => target = position;
    }

    public class Collision
    {
        internal Collision(Collider other) => gameObject = other.owner;
        public GameObject gameObject { get; }
        public Transform transform => gameObject.transform;
    }

    public struct RaycastHit
    {
        public Transform transform { get; internal set; }
    }

    public static class Physics
    {
        internal static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        /// <summary>The nearest collider that the segment enters; one it starts inside is not hit.</summary>
        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo)
        {
            hitInfo = default;
            float length = Vector3.Distance(start, end), nearest = float.MaxValue;
            Vector3 direction = (end - start) * (1f / length);
            // Only sphere colliders are tested; Unity's Linecast covers every collider shape.
            foreach (SphereCollider c in Object.FindObjectsOfType<SphereCollider>())
            {
                Vector3 toCenter = c.transform.position - start;
                float along = Vector3.Dot(toCenter, direction);
                float miss = Vector3.Dot(toCenter, toCenter) - along * along;
                if (toCenter.magnitude <= c.radius || miss >= c.radius * c.radius) continue;
                float enter = along - (float)Math.Sqrt(c.radius * c.radius - miss);
                if (enter < 0f || enter > length || enter >= nearest) continue;
                nearest = enter;
                hitInfo.transform = c.owner.transform;
            }
            return hitInfo.transform != null;
        }

        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => b.target.HasValue))
            {
                body.transform.position = body.target.Value;
                body.target = null;
            }
            SphereCollider[] all = Object.FindObjectsOfType<SphereCollider>();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
                for (int j = i + 1; j < all.Length; j++)
                {
                    SphereCollider a = all[i], b = all[j];
                    // Enter messages go out even when neither object has a rigidbody, which Unity
                    // requires, and no Stay or Exit messages are ever sent.
                    if (Vector3.Distance(a.transform.position, b.transform.position) >= a.radius + b.radius || a.owner == b.owner) continue;
                    if (now.Add((a, b)) && touching.Contains((a, b))) continue;
                    if (a.isTrigger || b.isTrigger)
                    {
                        Tell(a, "OnTriggerEnter", b);
                        Tell(b, "OnTriggerEnter", a);
                    }
                    else
                    {
                        Tell(a, "OnCollisionEnter", new Collision(b));
                        Tell(b, "OnCollisionEnter", new Collision(a));
                    }
                }
            touching = now;
        }

        // Sent to the scripts on the collider's object and on its rigidbody's object.
        static void Tell(Collider self, string message, object other)
        {
            foreach (GameObject go in new[] { self.gameObject, self.owner }.Distinct())
                foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
                    Engine.Send(script, message, other);
        }
    }
}
