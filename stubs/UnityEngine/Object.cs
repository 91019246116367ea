// Stand-in for Unity's engine (own code, not Unity's): objects, components and the transform
// hierarchy, with only the members the game's scripts and the example host call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        internal bool destroyed;

        // A destroyed object is false and equals null, as in Unity.
        public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => a ? (bool)b && ReferenceEquals(a, b) : !b;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o && this == o;
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object => Spawn(original, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Spawn(original, (position, rotation));

        static T Spawn<T>(T original, (Vector3 position, Quaternion rotation)? place) where T : Object
        {
            // Only a GameObject can be instantiated here, and a component throws
            // InvalidCastException; Unity clones the component's object and returns the copied
            // component.
            var copy = ((GameObject)(Object)original).Clone();
            if (place.HasValue)
            {
                copy.transform.position = place.Value.position;
                copy.transform.rotation = place.Value.rotation;
            }
            Engine.Awaken(copy);
            return (T)(Object)copy;
        }

        public static void Destroy(Object obj)
        {
            // Destroying anything but a GameObject does nothing in this stub, whereas Unity also
            // removes a destroyed component from its object.
            if (obj is GameObject g) Engine.doomed.Add(g);
        }

        public static void DontDestroyOnLoad(Object obj)
        {
            var t = obj is Component c ? c.transform : ((GameObject)obj).transform;
            while (t.parent != null) t = t.parent;
            t.gameObject.keep = true;
        }

        public static T FindObjectOfType<T>() where T : Object =>
            Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => !(c is null));
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        internal bool active = true, asset, keep;
        readonly List<Component> components = new List<Component>();
        public Transform transform { get; private set; }

        public GameObject(string name)
        {
            this.name = name;
            Attach(new Transform());
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => !destroyed && !asset && active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            bool was = active;
            active = value;
            if (value && !was) Engine.Awaken(this);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        public T AddComponent<T>() where T : Component, new() => (T)Attach(new T());

        Component Attach(Component c)
        {
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        /// <summary>
        /// This matches only the exact name, whereas Unity's GameObject.Find also accepts a
        /// slash-separated path.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(transform.children.SelectMany(c => c.gameObject.Tree()));

        internal void Kill()
        {
            transform.parent?.children.Remove(transform);
            foreach (var g in Tree().ToList())
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
                Engine.objects.Remove(g);
            }
        }

        // A clone of the whole hierarchy; references into the original point into the clone, and
        // lists and arrays are copied. Only public fields are copied, as Unity copies serialized ones.
        internal GameObject Clone()
        {
            var map = new Dictionary<Object, Object>();
            var copy = CloneTree(map);
            foreach (var pair in map)
                if (pair.Key is Component from)
                    foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                        f.SetValue(pair.Value, Map(f.GetValue(from), map));
            copy.name = name + "(Clone)";
            return copy;
        }

        GameObject CloneTree(Dictionary<Object, Object> map)
        {
            var copy = new GameObject(name) { tag = tag, layer = layer, active = active };
            map[this] = copy;
            foreach (var c in components)
                map[c] = copy.Attach((Component)Activator.CreateInstance(c.GetType()));
            foreach (var child in transform.children)
                child.gameObject.CloneTree(map).transform.SetParent(copy.transform);
            return copy;
        }

        static object Map(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o) return map.TryGetValue(o, out var m) ? m : o;
            if (value is Array a)
            {
                var b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map), i);
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (var e in list) copy.Add(Map(e, map));
                return copy;
            }
            return value;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        /// <summary>
        /// This returns void, while Unity returns a Coroutine handle.
        /// </summary>
        public void StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);
        public void StopAllCoroutines() => Engine.StopCoroutines(this);
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // World position here only adds the parent's position, whereas Unity also applies the
            // parents' rotation and scale.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        public Transform parent { get => _parent; set => SetParent(value); }

        // Keeps the world position, as Unity does.
        public void SetParent(Transform p)
        {
            var world = position;
            _parent?.children.Remove(this);
            _parent = p;
            p?.children.Add(this);
            position = world;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        /// <summary>
        /// This finds direct children by exact name only, whereas Unity's Transform.Find also
        /// follows a slash-separated path.
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.gameObject.name == n);

        // (0, 1, 0) turned by z, then x, then y, Unity's order for Euler angles.
        public Vector3 up
        {
            get
            {
                var e = rotation.eulerAngles * Mathf.Deg2Rad;
                float sx = (float)Math.Sin(e.x), cx = (float)Math.Cos(e.x), sy = (float)Math.Sin(e.y), cy = (float)Math.Cos(e.y), sz = (float)Math.Sin(e.z), cz = (float)Math.Cos(e.z);
                return new Vector3(-sz * cy + cz * sx * sy, cz * cx, sz * sy + cz * sx * cy);
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchoredPosition;
        public Vector2 size = Vector2.one;

        /// <summary>Bottom-left, top-left, top-right, bottom-right of its size around its position.</summary>
        public void GetWorldCorners(Vector3[] corners)
        {
            var p = position;
            float w = size.x / 2, h = size.y / 2;
            corners[0] = new Vector3(p.x - w, p.y - h, p.z);
            corners[1] = new Vector3(p.x - w, p.y + h, p.z);
            corners[2] = new Vector3(p.x + w, p.y + h, p.z);
            corners[3] = new Vector3(p.x + w, p.y - h, p.z);
        }
    }
}
