// Stand-in for the game engine's object model: Object, GameObject, Component, Behaviour,
// MonoBehaviour, Transform and RectTransform. Engine.cs runs their lifecycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int created;
        [NonSerialized] internal readonly int id = ++created;
        [NonSerialized] internal bool destroyed;
        [NonSerialized] string objectName;

        public virtual string name { get => objectName; set => objectName = value; }

        /// <summary>A destroyed object compares equal to null, as in the engine.</summary>
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object o) => o is Object other ? this == other : o == null && IsNull(this);
        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
        /// <summary>
        /// Unity's ToString adds the type name in parentheses after the name; here it is the bare
        /// name.
        /// </summary>
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => Engine.Clone(original, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => Engine.Clone(original, parent, null);
        /// <summary>
        /// The rotation is ignored in this stub, where Unity applies it to the copy.
        /// </summary>
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Engine.Clone(original, null, position);
        public static void Destroy(Object obj, float t = 0f) => Engine.Destroy(obj, t);
    }

    public sealed class GameObject : Object
    {
        [NonSerialized] internal Transform transformComponent;
        [NonSerialized] internal List<Component> components = new List<Component>();
        [NonSerialized] internal bool isPrefab;
        [NonSerialized] bool active = true;
        public string tag = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name)
        {
            this.name = name;
            transformComponent = new Transform();
            Attach(transformComponent);
            Engine.roots.Add(this);
        }

        public Transform transform => transformComponent;
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy =>
            !destroyed && !isPrefab && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            Engine.ActivationChanged(this, was);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            if (c is Transform t)
            {
                // A RectTransform replaces the plain Transform, keeping its place in the tree.
                var old = transformComponent;
                t.localPosition = old.localPosition;
                t.localScale = old.localScale;
                t.parentTransform = old.parentTransform;
                t.children = old.children;
                foreach (var child in t.children) child.parentTransform = t;
                if (old.parentTransform != null)
                    old.parentTransform.children[old.parentTransform.children.IndexOf(old)] = t;
                components[components.IndexOf(old)] = t;
                t.owner = this;
                transformComponent = t;
                return t;
            }
            Attach(c);
            if (activeInHierarchy && Engine.building == 0)
                Engine.Awaken(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }

        /// <summary>
        /// Unity also reads slashes as a path down the hierarchy; here the whole string must equal
        /// an object's name.
        /// </summary>
        public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.name == name);
        /// <summary>
        /// A tag that is not defined gives null here, and an empty array below, unlike Unity, which
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) => Engine.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transformComponent;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInParent<T>() => owner.GetComponentInParent<T>();

        /// <summary>Per-frame work of the engine's own components (animators, particles).</summary>
        internal virtual void Tick(float deltaTime) { }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        [NonSerialized] internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            // Turning a behaviour off calls no OnDisable here, unlike Unity.
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (value && awoken && gameObject.activeInHierarchy)
                    Engine.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
        public Coroutine StartCoroutine(string methodName, object value = null)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            var routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { value });
            return Engine.StartCoroutine(this, routine, methodName);
        }
        public void StopCoroutine(string methodName) => Engine.StopCoroutines(this, c => c.methodName == methodName);
        public void StopCoroutine(IEnumerator routine) => Engine.StopCoroutines(this, c => c.routine == routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this, c => true);
        public void Invoke(string methodName, float time) => Engine.Invoke(this, methodName, time);
    }

    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 lossyScale => parent == null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        public Vector3 position
        {
            // Parent rotation is ignored here, unlike Unity, where it turns the local offset: a
            // parent at (10,0,0) with lossy scale 2 puts local (1,0,0) at (12,0,0) at any angle.
            get => parent == null ? localPosition : parent.position + Vector3.Scale(parent.lossyScale, localPosition);
            set => localPosition = parent == null ? value : Vector3.Unscale(value - parent.position, parent.lossyScale);
        }
        public Transform parent { get => parentTransform; set => SetParent(value, true); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// Only direct children are matched, by exact name; Unity also follows a path such as a/b.
        /// </summary>
        public Transform Find(string name) => children.FirstOrDefault(c => c.name == name);
        /// <summary>
        /// Unity moves along the transform's own rotated axes by default; here the vector is added
        /// in world space.
        /// </summary>
        public void Translate(Vector3 translation) => position += translation;

        /// <summary>With worldPositionStays the world position and scale are kept; otherwise the local ones.</summary>
        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            if (newParent == parentTransform) return;
            bool was = gameObject.activeInHierarchy;
            Vector3 worldPosition = position, worldScale = lossyScale;
            if (parentTransform != null) parentTransform.children.Remove(this);
            else Engine.roots.Remove(gameObject);
            parentTransform = newParent;
            if (newParent != null) newParent.children.Add(this);
            else if (!gameObject.isPrefab) Engine.roots.Add(gameObject);
            if (worldPositionStays)
            {
                position = worldPosition;
                localScale = newParent == null ? worldScale : Vector3.Unscale(worldScale, newParent.lossyScale);
            }
            Engine.ActivationChanged(gameObject, was);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta = Vector2.one;
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
        /// <summary>
        /// Always centred on the transform with size sizeDelta, which matches Unity only when the
        /// pivot is central and the anchors meet.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);
    }
}
