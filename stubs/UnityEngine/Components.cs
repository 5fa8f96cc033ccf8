// Stand-in for the Unity engine's built-in components: they keep what they are told; nothing is rendered, played or simulated.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = Vector3.one;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        internal void CopyFrom(Transform t)
        {
            m_LocalPosition = t.m_LocalPosition; m_LocalRotation = t.m_LocalRotation; m_LocalScale = t.m_LocalScale;
            _parent = t._parent;
            children.AddRange(t.children);
            if (_parent is not null) _parent.children[_parent.children.IndexOf(t)] = this;
            foreach (var c in children) c._parent = this;
        }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }
        /// <summary>
        /// Only settable here; Unity's localEulerAngles can also be read.
        /// </summary>
        public Vector3 localEulerAngles { set => m_LocalRotation = Quaternion.Euler(value); }
        public Vector3 position
        {
            get => _parent is null ? m_LocalPosition : _parent.TransformPoint(m_LocalPosition);
            set => m_LocalPosition = _parent is null ? value : _parent.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => _parent is null ? m_LocalRotation : _parent.rotation * m_LocalRotation;
            set => m_LocalRotation = _parent is null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            var v = m_LocalRotation * Vector3.Scale(m_LocalScale, p) + m_LocalPosition;
            return _parent is null ? v : _parent.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (_parent is not null) p = _parent.InverseTransformPoint(p);
            var v = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
            return new Vector3(v.x / m_LocalScale.x, v.y / m_LocalScale.y, v.z / m_LocalScale.z);
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent { get => _parent; set => SetParent(value, true); }
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, _parent)) return;
            Vector3 pos = position; Quaternion rot = rotation;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            if (worldPositionStays) { position = pos; rotation = rot; }
            Engine.Refresh(gameObject);
        }
        public Transform root => _parent is null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
    }

    // Keeps what it is told; forces change the velocities at once (force over mass); nothing moves by itself.
    public sealed class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic, useGravity = true;
        public float mass = 1, drag, angularDrag = 0.05f, maxAngularVelocity = 7;
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// Unity's default AddForce (ForceMode.Force) applies force times the fixed timestep over
        /// mass during a physics step; here the whole force over mass lands in velocity at once,
        /// like an impulse.
        /// </summary>
        public void AddForce(Vector3 force) => velocity += force / mass;
        /// <summary>
        /// Unity turns torque through the inertia tensor; here it is simply divided by mass.
        /// </summary>
        public void AddTorque(Vector3 torque) => angularVelocity += torque / mass;
        public void AddTorque(float x, float y, float z) => AddTorque(new Vector3(x, y, z));
    }

    public class Collider : Component { public bool enabled = true; }
    public sealed class BoxCollider : Collider { }
    public sealed class SphereCollider : Collider { }

    // What OnCollisionEnter receives; whoever plays the engine's part builds it.
    public class Collision
    {
        public Collider collider;
        public Collision(Collider collider) { this.collider = collider; }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize = 5;
        // The first live, active camera tagged MainCamera, else the first live, active camera.
        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var c in FindObjectsOfType<Camera>())
                {
                    if (!c.enabled) continue;
                    if (c.CompareTag("MainCamera")) return c;
                    // Unity's Camera.main gives null when no enabled camera is tagged MainCamera;
                    // this stub falls back to the first live camera.
                    first ??= c;
                }
                return first;
            }
        }
    }

    public sealed class Canvas : Behaviour { public Camera worldCamera; public float planeDistance = 100; }

    public sealed class ParticleSystem : Component
    {
        public int emitted;   // stand-in: total particles emitted
        public void Emit(int count) => emitted += count;
    }

    public sealed class Animation : Behaviour
    {
        public string lastPlayed; // stand-in: the last clip played
        /// <summary>
        /// Always true here; Unity's Play gives false when the clip can't be played.
        /// </summary>
        public bool Play(string animation) { lastPlayed = animation; return true; }
    }

    public sealed class Animator : Behaviour
    {
        public List<string> triggers = new List<string>(); // stand-in: the triggers set, in order
        public void SetTrigger(string name) => triggers.Add(name);
    }

    public class AudioClip : Object { }

    // Plays nothing; isPlaying follows Play/Stop.
    public sealed class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool isPlaying { get; private set; }
        /// <summary>
        /// Unity's isPlaying turns false when a non-looping clip ends; here it stays true until
        /// Stop.
        /// </summary>
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public class Renderer : Component { public bool enabled = true; }
    public sealed class MeshRenderer : Renderer { }
    public sealed class SpriteRenderer : Renderer { public Sprite sprite; }
    public sealed class Sprite : Object { }
    public sealed class TextMesh : Component { public string text; }
}
