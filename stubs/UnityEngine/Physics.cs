/*
 * Stand-in for Unity's physics: rigid bodies moved by their velocity each physics step (no
 * gravity), sphere colliders given by a radius, trigger contacts and ray casts against them.
 */
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public float mass = 1;
        public Vector3 velocity;

        // A force applied over one physics step.
        public void AddForce(Vector3 force)
        {
            velocity += force * (0.02f / mass);
        }
    }

    public class Collider : Component
    {
        public float radius = 0.5f;
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Transform transform;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        // The nearest collider the ray enters within maxDistance.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                Vector3 toCentre = collider.transform.position - ray.origin;
                float along = Vector3.Dot(toCentre, ray.direction);
                float inside = collider.radius * collider.radius - (toCentre.sqrMagnitude - along * along);
                if (inside < 0 || along + System.Math.Sqrt(inside) < 0)
                {
                    continue;
                }
                // A ray that starts inside a sphere hits it at distance 0 here, whereas Unity's
                // Raycast does not detect colliders that contain the ray's origin.
                float enter = System.Math.Max(0, along - (float)System.Math.Sqrt(inside));
                if (enter <= nearest)
                {
                    nearest = enter;
                    hitInfo.transform = collider.transform;
                }
            }
            return hitInfo.transform != null;
        }

        // Moves the bodies, then calls OnTriggerEnter on both objects of each pair of colliders
        // that has just begun to overlap.
        internal static void Step()
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                body.transform.position += body.velocity * Time.deltaTime;
            }
            Collider[] colliders = Object.FindObjectsOfType<Collider>();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < colliders.Length; i++)
            {
                for (int j = i + 1; j < colliders.Length; j++)
                {
                    Collider a = colliders[i], b = colliders[j];
                    // Any two overlapping colliders trigger here; Unity calls OnTriggerEnter only
                    // when one collider is a trigger and a Rigidbody is involved.
                    if (Vector3.Distance(a.transform.position, b.transform.position) < a.radius + b.radius && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        Trigger(a, b);
                        Trigger(b, a);
                    }
                }
            }
            touching = now;
        }

        static void Trigger(Collider self, Collider other)
        {
            foreach (MonoBehaviour script in self.gameObject.components.OfType<MonoBehaviour>().ToArray())
            {
                script.Send("OnTriggerEnter", other);
            }
        }
    }
}
