// Engine stand-in (not Unity): plain physics. Rigidbodies move by their velocity, driven by their
// wheel colliders; box colliders overlap as world boxes and report the first frame of an overlap;
// rays hit boxes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;
        public float drag;
        public Vector3 centerOfMass;
    }

    public class Collider : Component
    {
        public bool isTrigger;

        internal Rigidbody attachedRigidbody
        {
            get
            {
                for (var t = transform; t != null; t = t.parent)
                    if (t.rigidbody) return t.rigidbody;
                return null;
            }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);
        /// <summary>
        /// These bounds are axis-aligned and ignore the transform's rotation, unlike Unity's box
        /// colliders, which turn with their object.
        /// </summary>
        internal Vector3 min => transform.TransformPoint(center) - size * 0.5f;
        internal Vector3 max => transform.TransformPoint(center) + size * 0.5f;
    }

    public struct WheelHit
    {
        public Vector3 point;
        public float sidewaysSlip;
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.1f;
        public float motorTorque, brakeTorque, steerAngle;
        public float rpm { get; internal set; }

        /// <summary>The ground point under the wheel, and the car's sideways speed at it.</summary>
        public bool GetGroundHit(out WheelHit hit)
        {
            var from = transform.TransformPoint(center);
            bool grounded = Physics.Raycast(from, -transform.up, out var ray, suspensionDistance + radius);
            var body = attachedRigidbody;
            hit = new WheelHit
            {
                point = grounded ? ray.point : from - transform.up * (suspensionDistance + radius),
                sidewaysSlip = body ? Vector3.Dot(body.velocity, transform.right) : 0,
            };
            return grounded;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public struct ContactPoint
    {
        public Vector3 point;
        public Collider thisCollider, otherCollider;
    }

    public class Collision
    {
        public ContactPoint[] contacts;
        public Collider collider;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        internal static void Reset() => touching.Clear();

        /// <summary>
        /// Only the first frame of an overlap is reported. Unlike Unity, no Stay or Exit message is
        /// ever sent.
        /// </summary>
        internal static void Step()
        {
            float dt = Time.deltaTime;
            if (dt <= 0) return;
            var boxes = Engine.Active<BoxCollider>();
            var now = new HashSet<(Collider, Collider)>();
            foreach (var body in Engine.Active<Rigidbody>())
            {
                Drive(body, dt);
                foreach (var own in boxes.Where(b => b.attachedRigidbody == body))
                    foreach (var other in boxes.Where(b => b.attachedRigidbody != body && Overlap(own, b)))
                        if (now.Add((own, other)) && !touching.Contains((own, other))) Enter(body, own, other);
            }
            touching = now;
        }

        /// <summary>Motor torque pushes the car along its forward, brakes and drag slow it, the front wheels' steer angle turns where it goes.</summary>
        static void Drive(Rigidbody body, float dt)
        {
            var t = body.transform;
            var wheels = body.gameObject.GetComponentsInChildren(typeof(WheelCollider)).Cast<WheelCollider>().ToList();
            if (wheels.Count > 0)
            {
                float speed = body.velocity.magnitude * Math.Sign(Vector3.Dot(body.velocity, t.forward) + 1e-6f);
                speed += wheels.Sum(w => w.motorTorque / w.radius) / body.mass * dt;
                float brake = wheels.Sum(w => w.brakeTorque / w.radius) / body.mass * dt;
                speed = Math.Sign(speed) * Math.Max(0, Math.Abs(speed) - brake);
                var front = wheels.Where(w => w.transform.localPosition.z > 0).ToList();
                float steer = front.Count > 0 ? front.Average(w => w.steerAngle) : 0;
                var flat = new Vector3(t.forward.x, 0, t.forward.z);
                body.velocity = Quaternion.Euler(0, steer, 0) * flat * (1f / flat.magnitude) * speed;
                foreach (var w in wheels) w.rpm = speed / (2 * (float)Math.PI * w.radius) * 60;
            }
            // Nothing here adds gravity, so a body moves only by its wheels and its last velocity.
            // Unity's rigidbodies fall by default.
            body.velocity = body.velocity * Math.Max(0, 1 - body.drag * dt);
            t.position += body.velocity * dt;
        }

        static bool Overlap(BoxCollider a, BoxCollider b)
        {
            Vector3 amin = a.min, amax = a.max, bmin = b.min, bmax = b.max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        static void Enter(Rigidbody body, Collider own, Collider other)
        {
            if (own.isTrigger || other.isTrigger)
            {
                Send(other.gameObject, "OnTriggerEnter", own);
                Send(body.gameObject, "OnTriggerEnter", other);
                return;
            }
            // The contact point is the other object's origin, not a point on the touching surfaces
            // as in Unity. Only the moving body hears OnCollisionEnter, while Unity sends it to
            // both objects.
            var contact = new ContactPoint { point = other.transform.position, thisCollider = own, otherCollider = other };
            Send(body.gameObject, "OnCollisionEnter", new Collision { contacts = new[] { contact }, collider = other });
        }

        static void Send(GameObject target, string message, object argument)
        {
            foreach (var b in target.components.OfType<MonoBehaviour>().ToList())
                if (target.activeInHierarchy) Engine.Call(b, message, argument);
        }

        /// <summary>The nearest box that the ray enters within maxDistance; a ray that starts inside a box does not hit it.</summary>
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default;
            float best = maxDistance;
            foreach (var box in Engine.Active<BoxCollider>().Where(b => !b.isTrigger))
            {
                Vector3 min = box.min, max = box.max;
                float enter = float.NegativeInfinity, exit = float.PositiveInfinity;
                for (int i = 0; i < 3; i++)
                {
                    float o = i == 0 ? origin.x : i == 1 ? origin.y : origin.z, d = i == 0 ? direction.x : i == 1 ? direction.y : direction.z;
                    float lo = i == 0 ? min.x : i == 1 ? min.y : min.z, hi = i == 0 ? max.x : i == 1 ? max.y : max.z;
                    if (Math.Abs(d) < 1e-9f) { if (o < lo || o > hi) exit = -1; continue; }
                    // Unity normalizes the direction and measures distance in world units. Here t
                    // counts lengths of the direction, so a direction of length 2 halves the
                    // reported distance and doubles how far the ray reaches.
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    enter = Math.Max(enter, Math.Min(t1, t2));
                    exit = Math.Min(exit, Math.Max(t1, t2));
                }
                if (enter >= 0 && enter <= exit && enter <= best)
                {
                    best = enter;
                    hitInfo = new RaycastHit { point = origin + direction * enter, distance = enter, collider = box };
                }
            }
            return hitInfo.collider != null;
        }
    }
}
