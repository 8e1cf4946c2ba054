// Stand-in for the Unity engine's API: plain 2D physics. Bodies move by their velocity, dynamic ones
// fall and turn; colliders (boxes and circles at their object's world pose) send OnTriggerEnter2D
// when a trigger pair starts to overlap. No collision response, no joints.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Moves Rigidbody2D bodies on active objects by their velocity, with gravity and turning for
    /// dynamic ones, once each time the engine calls Step. It then tests enabled colliders pairwise
    /// and sends OnTriggerEnter2D only for trigger pairs that began to overlap since the last step.
    /// The pair keys are kept in a set between calls.
    /// </summary>
    public enum RigidbodyType2D
    {
        Dynamic,
        Kinematic,
        Static,
    }

    public class Rigidbody2D : Component
    {
        public RigidbodyType2D bodyType;
        public Vector2 velocity;
        public float gravityScale = 1;
        public float angularVelocity;

        /// <summary>
        /// Degrees: the z rotation of the body's transform in the world.
        /// </summary>
        public float rotation
        {
            get { return transform.angle; }
            set { transform.rotation = Quaternion.Euler(0, 0, value); }
        }

        public void MoveRotation(float angle)
        {
            // This stub sets the rotation at once, whereas Unity's MoveRotation moves the body to
            // the angle during the next physics step.
            rotation = angle;
        }

        /// <summary>
        /// Turns a dynamic body: the torque adds to its angular velocity, in degrees a second.
        /// </summary>
        public void AddTorque(float torque)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                // The torque is added straight to angular velocity, ignoring inertia and the time
                // step, unlike Unity, whose AddTorque scales it by the body's inertia.
                angularVelocity += torque;
            }
        }

        internal void Move(float dt)
        {
            if (bodyType == RigidbodyType2D.Dynamic)
            {
                velocity += Physics2D.gravity * gravityScale * dt;
                if (angularVelocity != 0)
                {
                    rotation += angularVelocity * dt;
                }
            }
            if (velocity != Vector2.zero)
            {
                transform.position += (Vector3)(velocity * dt);
            }
        }
    }

    public abstract class Collider2D : Behaviour
    {
        public bool isTrigger;
        public Vector2 offset;

        internal Vector2 center
        {
            get { return transform.TransformPoint(offset); }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal float worldRadius
        {
            get
            {
                Vector3 s = transform.lossyScale;
                return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y));
            }
        }
    }

    public static class Physics2D
    {
        public static Vector2 gravity = new Vector2(0, -9.81f);
        static HashSet<(int, int)> touching = new HashSet<(int, int)>();

        /// <summary>
        /// Moves the bodies on active objects, then sends OnTriggerEnter2D to both objects of each
        /// pair that overlaps now and did not in the last step: one collider a trigger, one object
        /// with a Rigidbody2D.
        /// </summary>
        internal static void Step()
        {
            var colliders = new List<Collider2D>();
            foreach (GameObject go in Engine.objects.ToArray())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (c is Rigidbody2D body && body.bodyType != RigidbodyType2D.Static)
                    {
                        // Bodies advance once per call by Time.deltaTime, not at Unity's fixed
                        // physics timestep.
                        body.Move(Time.deltaTime);
                    }
                    if (c is Collider2D collider && collider.enabledSelf && !collider.destroyed)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            var now = new HashSet<(int, int)>();
            var entered = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider2D a = colliders[i], b = colliders[j];
                    if (a.gameObject == b.gameObject || !(a.isTrigger || b.isTrigger)
                        || (a.GetComponent<Rigidbody2D>() == null && b.GetComponent<Rigidbody2D>() == null) || !Overlap(a, b))
                    {
                        continue;
                    }
                    var key = (Math.Min(a.id, b.id), Math.Max(a.id, b.id));
                    now.Add(key);
                    if (!touching.Contains(key))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            touching = now;
            foreach ((Collider2D a, Collider2D b) in entered)
            {
                Enter(a, b);
                Enter(b, a);
            }
        }

        static void Enter(Collider2D self, Collider2D other)
        {
            if (!self.gameObject.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in self.gameObject.components.ToArray())
            {
                if (c is MonoBehaviour m && !m.destroyed)
                {
                    Engine.Send(m, "OnTriggerEnter2D", other);
                }
            }
        }

        static bool Overlap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
            {
                float r = ca.worldRadius + cb.worldRadius;
                Vector2 d = ca.center - cb.center;
                return d.x * d.x + d.y * d.y < r * r;
            }
            if (a is CircleCollider2D circle)
            {
                return Overlap((BoxCollider2D)b, circle);
            }
            if (b is CircleCollider2D circle2)
            {
                return Overlap((BoxCollider2D)a, circle2);
            }
            return Overlap((BoxCollider2D)a, (BoxCollider2D)b);
        }

        static Vector2 Half(BoxCollider2D box)
        {
            Vector3 s = box.transform.lossyScale;
            return new Vector2(Math.Abs(box.size.x * s.x) / 2, Math.Abs(box.size.y * s.y) / 2);
        }

        /// <summary>
        /// The circle's centre in the box's own frame, to the box's nearest point.
        /// </summary>
        static bool Overlap(BoxCollider2D box, CircleCollider2D circle)
        {
            Vector2 half = Half(box);
            Vector2 d = Transform.Turn(circle.center - box.center, -box.transform.angle);
            float dx = d.x - Math.Clamp(d.x, -half.x, half.x);
            float dy = d.y - Math.Clamp(d.y, -half.y, half.y);
            float r = circle.worldRadius;
            return dx * dx + dy * dy < r * r;
        }

        /// <summary>
        /// Separating axes: the two axes of each box.
        /// </summary>
        static bool Overlap(BoxCollider2D a, BoxCollider2D b)
        {
            Vector2 ha = Half(a), hb = Half(b);
            float angleA = a.transform.angle, angleB = b.transform.angle;
            Vector2 d = b.center - a.center;
            foreach (float axisAngle in new[] { angleA, angleA + 90, angleB, angleB + 90 })
            {
                Vector2 u = Transform.Turn(new Vector2(1, 0), axisAngle);
                if (Math.Abs(Dot(u, d)) >= Extent(u, ha, angleA) + Extent(u, hb, angleB))
                {
                    return false;
                }
            }
            return true;
        }

        static float Extent(Vector2 u, Vector2 half, float angle)
        {
            return half.x * Math.Abs(Dot(u, Transform.Turn(new Vector2(1, 0), angle))) + half.y * Math.Abs(Dot(u, Transform.Turn(new Vector2(0, 1), angle)));
        }

        static float Dot(Vector2 a, Vector2 b)
        {
            return a.x * b.x + a.y * b.y;
        }
    }
}
