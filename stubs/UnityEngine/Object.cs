// Stand-in for the Unity engine (UnityEngine is not rebuilt): objects, game objects, components
// and transforms, with the engine's null rules for destroyed objects and cloning by Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        static int lastId;
        internal int id = ++lastId;
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Alive(Object o) => !(o is null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => o is Object u ? this == u : o == null && !Alive(this);
        public override int GetHashCode() => id;
        public override string ToString() => name;

        /// <summary>Clones a game object with its children and components; references to objects
        /// inside the clone are pointed at their copies.</summary>
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            var map = new Dictionary<Object, Object>();
            // Only a game object can be cloned here: a component passed as the original throws
            // InvalidCastException, while Unity clones the component's game object and returns the
            // copied component.
            GameObject clone = Clone((GameObject)original, map);
            foreach (Component c in map.Values.OfType<Component>())
                foreach (FieldInfo f in Fields(c.GetType()))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object copy)) f.SetValue(c, copy);
                    else if (v is Object[] arr && arr.Any(e => e is Object && map.ContainsKey(e)))
                    {
                        var a = (Object[])arr.Clone();
                        for (int k = 0; k < a.Length; k++) if (a[k] is Object e && map.TryGetValue(e, out Object ec)) a[k] = ec;
                        f.SetValue(c, a);
                    }
                }
            clone.transform.position = position;
            clone.transform.rotation = rotation;
            Engine.Activate(clone);
            return clone;
        }

        static GameObject Clone(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name + "(Clone)") { tag = src.tag, layer = src.layer };
            go.active = src.active;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localScale = src.transform.localScale;
            go.transform.localRotation = src.transform.localRotation;
            foreach (Component c in src.components.Where(c => !(c is Transform)))
            {
                // MemberwiseClone copies every field, private ones too, and leaves lists and other
                // references shared with the original unless they point into the cloned hierarchy.
                // Unity copies only serialised fields and gives the clone its own lists.
                var copy = (Component)c.MemberwiseClone();
                copy.id = ++lastId;
                copy.gameObject = go;
                if (copy is MonoBehaviour mb) mb.awoken = mb.started = false;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform)
            {
                // Children are cloned by this same method, so each child's name also gets
                // "(Clone)", while Unity adds it only to the root's name.
                GameObject cc = Clone(child.gameObject, map);
                cc.transform.SetParent(go.transform, child.localPosition);
            }
            return go;
        }

        internal static IEnumerable<FieldInfo> Fields(Type t)
        {
            for (; t != null && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);
        public static void Destroy(Object obj, float t)
        {
            if (obj) Engine.destroyQueue.Add((Time.time + t, obj));
        }

        public static void DontDestroyOnLoad(Object target) => ((target as Component)?.gameObject ?? (GameObject)target).keep = true;

        public static T FindObjectOfType<T>() where T : Object => (T)FindObjectOfType(typeof(T));
        public static Object FindObjectOfType(Type type) => Engine.Active(type).FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Engine.Active(typeof(T)).Cast<T>().ToArray();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, keep;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent is null || transform.parent.gameObject.activeInHierarchy);

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            var c = (Component)Activator.CreateInstance(type);
            c.gameObject = this;
            components.Add(c);
            // Public lists and arrays left null are given empty ones, as the engine's serialiser does.
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public))
                if (f.GetValue(c) == null && (f.FieldType.IsArray && f.FieldType.GetArrayRank() == 1 ||
                    f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
            if (c is MonoBehaviour mb && !Engine.building && activeInHierarchy) Engine.Wake(mb);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
        public T[] GetComponentsInChildren<T>() =>
            components.OfType<T>().Concat(transform.Cast<Transform>().Where(t => t.gameObject.active)
                .SelectMany(t => t.gameObject.GetComponentsInChildren<T>())).ToArray();

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && !Engine.building) Engine.ActiveChanged(this, value);
        }

        public static GameObject Find(string name) => Engine.Active(typeof(GameObject)).Cast<GameObject>().FirstOrDefault(g => g.name == name);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.Active(typeof(GameObject)).Cast<GameObject>().Where(g => g.tag == tag).ToArray();
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        bool on = true;
        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy) Engine.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentTransform;
            set { Vector3 p = position; Quaternion r = rotation; SetParent(value, Vector3.zero); position = p; rotation = r; }
        }

        internal void SetParent(Transform value, Vector3 local)
        {
            parentTransform?.children.Remove(this);
            parentTransform = value;
            value?.children.Add(this);
            localPosition = local;
        }

        public Vector3 position
        {
            get => parent is null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent is null ? value : Vector3.Scale(Inv(parent.lossyScale), Quaternion.Inverse(parent.rotation) * (value - parent.position));
        }

        public Quaternion rotation
        {
            get => parent is null ? localRotation : parent.rotation * localRotation;
            set => localRotation = parent is null ? value : Quaternion.Inverse(parent.rotation) * value;
        }

        public Vector3 lossyScale => parent is null ? localScale : Vector3.Scale(parent.lossyScale, localScale);
        static Vector3 Inv(Vector3 s) => new Vector3(1 / s.x, 1 / s.y, 1 / s.z);
        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public void Translate(Vector3 translation) => position += rotation * translation;

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
    }
}
