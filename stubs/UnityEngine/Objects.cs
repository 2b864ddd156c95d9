// Engine stand-in (not Unity): objects, components, the transform hierarchy and MonoBehaviour with
// its coroutines. The player loop that calls the scripts is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None, HideInHierarchy }
    public enum Space { World, Self }

    public class Object
    {
        string objectName;
        internal bool destroyed;
        public HideFlags hideFlags;
        public virtual string name { get => objectName; set => objectName = value; }

        public static implicit operator bool(Object o) => o is not null && !o.destroyed;

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Instantiate(original, position, rotation);

        public static void Destroy(Object obj, float t = 0) => Engine.Destroy(obj, t);

        /// <summary>
        /// Unity adds the type in parentheses, as "Car (UnityEngine.GameObject)". This stub gives
        /// the bare name.
        /// </summary>
        public override string ToString() => name;
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool activeField = true;
        internal bool isAsset;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeField;
        public bool activeInHierarchy => activeField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        /// <summary>
        /// Deactivating only clears the flag here, whereas Unity calls OnDisable on the object's
        /// scripts.
        /// </summary>
        public void SetActive(bool value)
        {
            if (activeField == value) return;
            activeField = value;
            if (value) Engine.Wake(this, true);
        }

        internal void SetActiveQuietly(bool value) => activeField = value;

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (!Engine.building && activeInHierarchy && !isAsset) Engine.Wake(this, false);
            return c;
        }

        public Rigidbody rigidbody => GetComponent<Rigidbody>();
        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(string type) => components.FirstOrDefault(c => c.GetType().Name == type);

        public Component[] GetComponentsInChildren(Type type) => Tree().Where(g => g.activeInHierarchy)
            .SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        /// <summary>This object and all below it, parents first.</summary>
        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && g.hideFlags == HideFlags.None);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public Renderer renderer => gameObject.GetComponent<Renderer>();
        public Rigidbody rigidbody => gameObject.GetComponent<Rigidbody>();
        public AudioSource audio => gameObject.GetComponent<AudioSource>();
        public Animation animation => gameObject.GetComponent<Animation>();
        public bool active { get => gameObject.active; set => gameObject.active = value; }
        public Component GetComponent(string type) => gameObject.GetComponent(type);
        public Component[] GetComponentsInChildren(Type type) => gameObject.GetComponentsInChildren(type);

        /// <summary>A copy for Instantiate; parts that each instance owns are copied deeper.</summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();

        /// <summary>What the engine itself does when the object wakes.</summary>
        internal virtual void Awaken() { }
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class Transform : Component
    {
        Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        Quaternion localRotationField = Quaternion.identity;

        public Quaternion localRotation { get => localRotationField; set => localRotationField = value.Normalized(); }

        public Transform parent
        {
            get => parentField;
            // Assigning a parent here keeps localPosition and localRotation, so the world pose
            // follows the new parent. Unity's parent setter keeps the world position and rotation
            // instead.
            set
            {
                parentField?.children.Remove(this);
                parentField = value;
                value?.children.Add(this);
            }
        }

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : Quaternion.Inverse(parent.rotation) * (value - parent.position);
        }

        public Quaternion rotation
        {
            get => parent == null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 eulerAngles => rotation.eulerAngles;
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 right => rotation * Vector3.right;

        /// <summary>
        /// This stub has no scale, so points are only rotated and shifted. Unity's TransformPoint
        /// also applies the scale of the transform and its parents.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;

        /// <summary>A child by name or by a path such as "Colliders/RoadCollider", active or not.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public void Translate(Vector3 v) => position += rotation * v;

        public void Rotate(Vector3 eulers, Space space)
        {
            var r = Quaternion.Euler(eulers.x, eulers.y, eulers.z);
            if (space == Space.Self) localRotation = localRotation * r; else rotation = r * rotation;
        }

        public void LookAt(Vector3 target) => rotation = Quaternion.LookRotation(target - position);
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal int steppedFrame;
        internal bool done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { owner = this };
            c.stack.Push(routine);
            Engine.coroutines.Add(c);
            Engine.Step(c);
            return c;
        }

        /// <summary>By name: a method that returns no IEnumerator simply runs.</summary>
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var result = Engine.Call(this, methodName, value == null ? new object[0] : new[] { value });
            return result is IEnumerator e ? StartCoroutine(e) : null;
        }

        public static void print(object message) => Debug.Log(message);
    }
}
