// Stand-in for the Unity engine (continued): vectors and rotations, physics boxes, UI, audio and
// the animator, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NV = System.Numerics.Vector3;
using NQ = System.Numerics.Quaternion;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static implicit operator Vector3(NV v) => new(v.X, v.Y, v.Z);
        public static implicit operator NV(Vector3 v) => new(v.x, v.y, v.z);

        public static readonly Vector3 zero = default, up = new(0, 1, 0), down = new(0, -1, 0),
            right = new(1, 0, 0), left = new(-1, 0, 0), forward = new(0, 0, 1), back = new(0, 0, -1);
        public static Vector3 operator +(Vector3 a, Vector3 b) => (NV)a + (NV)b;
        public static Vector3 operator -(Vector3 a, Vector3 b) => (NV)a - (NV)b;
        public static Vector3 operator -(Vector3 a) => -(NV)a;
        public static Vector3 operator *(Vector3 a, float f) => (NV)a * f;
        public float magnitude => ((NV)this).Length();
        public Vector3 normalized => NV.Normalize(this);
        public static float Dot(Vector3 a, Vector3 b) => NV.Dot(a, b);
        public static float Distance(Vector3 a, Vector3 b) => NV.Distance(a, b);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture, "({0:F1}, {1:F1}, {2:F1})", x, y, z);
    }

    // Euler angles in degrees, applied in Unity's order: Z, then X, then Y.
    public struct Quaternion
    {
        internal NQ q;
        internal Quaternion(NQ q) => this.q = q;
        const float Rad = MathF.PI / 180;

        public static readonly Quaternion identity = new(NQ.Identity);
        public static Quaternion Euler(Vector3 e) => new(NQ.CreateFromYawPitchRoll(e.y * Rad, e.x * Rad, e.z * Rad));
        public static Quaternion LookRotation(Vector3 forward) =>
            new(NQ.CreateFromYawPitchRoll(MathF.Atan2(forward.x, forward.z), MathF.Asin(-forward.normalized.y), 0));
        public static Quaternion Lerp(Quaternion a, Quaternion b, float t) => new(NQ.Lerp(a.q, b.q, Math.Clamp(t, 0, 1)));
        public static Vector3 operator *(Quaternion r, Vector3 v) => NV.Transform(v, r.q);

        public Vector3 eulerAngles
        {
            get
            {
                Vector3 f = this * Vector3.forward, r = this * Vector3.right, u = this * Vector3.up;
                return new(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
            }
        }
        static float Degrees(float radians) => (radians / Rad + 360) % 360;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b) { this.r = r; this.g = g; this.b = b; a = 1; }
        public static readonly Color red = new(1, 0, 0), black = new(0, 0, 0);
        /// <summary>
        /// Red and black print by name here, unlike Unity, whose Color.ToString prints RGBA values
        /// for every color.
        /// </summary>
        public override string ToString() => this.Equals(red) ? "red" : this.Equals(black) ? "black" : $"RGBA({r}, {g}, {b}, {a})";
    }

    // An axis-aligned box of the given size around its transform.
    public class Collider : Component
    {
        public bool isTrigger;
        public Vector3 size = new(1, 1, 1);
        internal NV Min => (NV)transform.position - (NV)size / 2;
        internal NV Max => (NV)transform.position + (NV)size / 2;
    }

    // Mass 1 and no gravity: a force changes the velocity, which moves the body each step.
    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public void AddForce(Vector3 force) => velocity += force * Time.deltaTime;
        public void AddTorque(Vector3 torque) => angularVelocity += torque * Time.deltaTime;
    }

    public class Collision
    {
        public Collider collider;
    }

    public struct Ray
    {
        public Vector3 origin, direction;
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
    }

    public struct RaycastHit
    {
        public float distance;
    }

    public static class Physics
    {
        static readonly HashSet<(Collider, Collider)> touching = new();

        // The nearest box along the ray; a box that holds the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            hitInfo = new RaycastHit { distance = float.MaxValue };
            foreach (var c in Engine.Live<Collider>())
            {
                NV a = (c.Min - (NV)ray.origin) / ray.direction, b = (c.Max - (NV)ray.origin) / ray.direction;
                NV near = NV.Min(a, b), far = NV.Max(a, b);
                float enter = MathF.Max(near.X, MathF.Max(near.Y, near.Z)), exit = MathF.Min(far.X, MathF.Min(far.Y, far.Z));
                if (enter > 0 && enter <= exit && enter < hitInfo.distance) hitInfo.distance = enter;
            }
            return hitInfo.distance < float.MaxValue;
        }

        // Moves the bodies, then tells both boxes of each pair that begins to overlap.
        internal static void Simulate()
        {
            foreach (var body in Engine.Live<Rigidbody>())
            {
                var t = body.transform;
                t.position += body.velocity * Time.deltaTime;
                float turn = body.angularVelocity.magnitude * Time.deltaTime;
                if (turn > 0) t.rotation = new(NQ.CreateFromAxisAngle(body.angularVelocity.normalized, turn) * t.rotation.q);
            }
            // Boxes that meet only get the enter messages and go on moving through each other,
            // unlike Unity, which pushes non-trigger bodies apart.
            var boxes = Engine.Live<Collider>();
            for (int i = 0; i < boxes.Count; i++)
                for (int j = i + 1; j < boxes.Count; j++)
                {
                    Collider a = boxes[i], b = boxes[j];
                    if (!a.GetComponent<Rigidbody>() && !b.GetComponent<Rigidbody>()) continue;
                    NV lo = NV.Max(a.Min, b.Min), hi = NV.Min(a.Max, b.Max);
                    if (lo.X >= hi.X || lo.Y >= hi.Y || lo.Z >= hi.Z) touching.Remove((a, b));
                    else if (touching.Add((a, b)))
                    {
                        bool trigger = a.isTrigger || b.isTrigger;
                        void Tell(Collider self, Collider other) => Engine.Message(self.gameObject,
                            trigger ? "OnTriggerEnter" : "OnCollisionEnter", trigger ? other : new Collision { collider = other });
                        Tell(a, b);
                        Tell(b, a);
                    }
                }
        }
    }

    public class Sprite : Object
    {
    }

    public class Camera : Behaviour
    {
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;
        /// <summary>
        /// isPlaying stays true until Stop, since no clip runs out here, unlike Unity, where it
        /// turns false when a non-looping clip ends.
        /// </summary>
        public void Play() => isPlaying = enabled;
        public void Stop() => isPlaying = false;
    }

    public static class AudioListener
    {
        public static bool pause;
    }

    public struct AnimatorStateInfo
    {
    }

    public class ScriptableObject : Object
    {
    }

    public class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    // Holds the state machine behaviours its controller would carry. A trigger ends the current
    // state on the next frame, which calls their OnStateExit.
    public class Animator : Behaviour
    {
        public readonly List<StateMachineBehaviour> behaviours = new();
        public readonly Dictionary<string, object> parameters = new();
        bool exitState;

        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetTrigger(string name) { parameters[name] = "trigger"; exitState = true; }

        void Update()
        {
            if (!exitState) return;
            exitState = false;
            behaviours.ForEach(b => b.OnStateExit(this, default, 0));
        }
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Image image => GetComponent<Image>();
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        float fill = 1;
        public float fillAmount { get => fill; set => fill = Math.Clamp(value, 0, 1); }
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.black;
    }
}
