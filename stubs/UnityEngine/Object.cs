// Stand-in for UnityEngine: Object, GameObject, Component, Behaviour, MonoBehaviour, ScriptableObject.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    /// <summary>
    /// Every GameObject is kept in one static list and holds its components, with the Transform
    /// always first. Instantiate copies a hierarchy through reflection and points references inside
    /// it at the copies. Lifecycle calls Awake, OnEnable, OnDisable and OnDestroy by name as
    /// objects are added, activated, deactivated or destroyed.
    /// </summary>
    public class Object
    {
        internal bool destroyed;
        private string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public override string ToString() => name;

        public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public static T Instantiate<T>(T original) where T : Object => (T)Clone(original, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => Instantiate(original, position, rotation, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            T copy = (T)Clone(original, parent, true);
            Transform t = copy is GameObject g ? g.transform : (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Lifecycle.Activate(t?.gameObject);
            return copy;
        }

        /// <summary>
        /// The object is destroyed at once here, while Unity's Destroy waits until the end of the
        /// current frame, so a destroyed object already tests false on the very next line.
        /// </summary>
        public static void Destroy(Object obj) => Lifecycle.Destroy(obj);

        public static void DestroyImmediate(Object obj) => Lifecycle.Destroy(obj);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in GameObject.all.ToArray())
            {
                if (!go || !go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                found.AddRange(go.components.Where(c => c && type.IsInstanceOfType(c)));
            }
            return found.ToArray();
        }

        // Unity copies an object: a GameObject with its hierarchy and components, references inside
        // the copy pointing at the copies; any other object field by field.
        internal static Object Clone(Object original, Transform parent, bool deferActivation = false)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject sourceObject = original as GameObject ?? (original as Component)?.gameObject;
            if (sourceObject == null)
            {
                Object copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyHierarchy(sourceObject, map);
            foreach (object copied in map.Values.ToArray())
            {
                if (copied is Component c) RemapFields(c, map);
            }
            root.name = sourceObject.name + "(Clone)";
            root.transform.parentTransform = null;
            if (parent != null) root.transform.SetParent(parent, false);
            if (!deferActivation) Lifecycle.Activate(root);
            return (Object)map[original];
        }

        private static GameObject CopyHierarchy(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name, false);
            map[source] = copy;
            copy.activeSelf = source.activeSelf;
            copy.layer = source.layer;
            copy.tag = source.tag;
            foreach (Component c in source.components)
            {
                // MemberwiseClone copies every field, including private fields that Unity would
                // not serialize, so those fields keep the original's values in the copy and do not
                // start at their defaults.
                Component cc = (Component)c.MemberwiseClone();
                cc.awoken = false;
                cc.started = false;
                cc.ownerObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                CopyHierarchy(child.gameObject, map);
            }
            return copy;
        }

        private static void RemapFields(object target, Dictionary<object, object> map)
        {
            for (Type t = target.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == nameof(Component.ownerObject)) continue;
                    if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, null);
                        continue;
                    }
                    object value = f.GetValue(target);
                    object remapped = Remap(value, map, 0);
                    if (!ReferenceEquals(value, remapped)) f.SetValue(target, remapped);
                }
            }
        }

        private static object Remap(object value, Dictionary<object, object> map, int depth)
        {
            if (value == null || depth > 4) return value;
            if (value is Object o) return map.TryGetValue(o, out object mapped) ? mapped : value;
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string || value is Type) return value;
            if (value is Array array)
            {
                Array copy = (Array)array.Clone();
                if (!type.GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map, depth + 1), i);
                }
                return copy;
            }
            if (type.IsGenericType && value is IList list && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(Remap(item, map, depth + 1));
                return copy;
            }
            if (type.IsGenericType && (value is IDictionary || type.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                // A dictionary or HashSet becomes a new collection that holds the same entries,
                // and no reference inside it is remapped, whereas Unity does not serialize these
                // types, so it would not copy them.
                return Activator.CreateInstance(type, value);
            }
            if (type.Assembly == typeof(Object).Assembly && !typeof(Delegate).IsAssignableFrom(type) && (type.IsValueType || type.IsSerializable))
            {
                object copy = type.IsValueType ? value : CloneShallow(value);
                bool changed = !type.IsValueType;
                foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if (f.FieldType.IsPrimitive) continue;
                    object inner = f.GetValue(copy);
                    object remapped = Remap(inner, map, depth + 1);
                    if (!ReferenceEquals(inner, remapped))
                    {
                        f.SetValue(copy, remapped);
                        changed = true;
                    }
                }
                return changed ? copy : value;
            }
            return value;
        }

        private static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        private static object CloneShallow(object value) => memberwiseClone.Invoke(value, null);

        private sealed class ReferenceEqualityComparer : IEqualityComparer<object>
        {
            public static readonly ReferenceEqualityComparer Instance = new ReferenceEqualityComparer();

            public new bool Equals(object a, object b) => ReferenceEquals(a, b);

            public int GetHashCode(object o) => RuntimeHelpers.GetHashCode(o);
        }
    }

    public sealed class GameObject : Object
    {
        internal static readonly List<GameObject> all = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool withTransform)
        {
            this.name = name;
            all.Add(this);
            if (withTransform) components.Add(new Transform { ownerObject = this, awoken = true });
        }

        public Transform transform => (Transform)components[0];

        public GameObject gameObject => this;

        public bool activeSelf { get; internal set; } = true;

        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public void SetActive(bool value)
        {
            if (activeSelf == value) return;
            if (value)
            {
                activeSelf = true;
                Lifecycle.Activate(this);
            }
            else
            {
                Lifecycle.Deactivate(this);
                activeSelf = false;
            }
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.ownerObject = this;
            if (c is Transform t)
            {
                Transform old = transform;
                t.CopyPlacement(old);
                components[0] = t;
                old.destroyed = true;
                return t;
            }
            components.Add(c);
            if (activeInHierarchy) Lifecycle.Awake(c);
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));

        public Component GetComponent(Type type) => components.FirstOrDefault(c => c && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => c is T && c).Cast<T>().ToArray();

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);

        public T GetComponentInChildren<T>(bool includeInactive) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            List<T> found = new List<T>();
            if (includeInactive || activeInHierarchy || transform.root == Stubs.Host.PrefabRoot) Collect(this, includeInactive, found);
            return found.ToArray();
        }

        private static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            // A prefab counts as active by its own flags, as it is in no scene.
            if (!includeInactive && !go.activeSelf) return;
            found.AddRange(go.GetComponents<T>());
            foreach (Transform child in go.transform.children.ToArray()) Collect(child.gameObject, includeInactive, found);
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default;
        }
    }

    public class Component : Object
    {
        internal GameObject ownerObject;
        internal bool awoken;
        internal bool started;

        public GameObject gameObject => ownerObject;

        public Transform transform => ownerObject?.transform;

        public override string name
        {
            get => ownerObject?.name;
            set => ownerObject.name = value;
        }

        public T GetComponent<T>() => ownerObject.GetComponent<T>();

        public Component GetComponent(Type type) => ownerObject.GetComponent(type);

        public T[] GetComponents<T>() => ownerObject.GetComponents<T>();

        public T GetComponentInChildren<T>() => ownerObject.GetComponentInChildren<T>();

        public T GetComponentInChildren<T>(bool includeInactive) => ownerObject.GetComponentInChildren<T>(includeInactive);

        public T[] GetComponentsInChildren<T>() => ownerObject.GetComponentsInChildren<T>();

        public T GetComponentInParent<T>() => ownerObject.GetComponentInParent<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (isEnabled == value) return;
                bool live = awoken && gameObject != null && gameObject.activeInHierarchy;
                if (live && !value) Lifecycle.Call(this, "OnDisable");
                isEnabled = value;
                if (live && value) Lifecycle.Call(this, "OnEnable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));

        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            so.name = "";
            Lifecycle.Call(so, "Awake");
            Lifecycle.Call(so, "OnEnable");
            return so;
        }
    }

    // Runs the lifecycle messages that Unity sends by name.
    internal static class Lifecycle
    {
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static void Call(object target, string message)
        {
            MethodInfo m = Find(target.GetType(), message);
            if (m == null) return;
            try
            {
                m.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Stubs.Host.ReportError(target.GetType().Name + "." + message, e.InnerException);
            }
        }

        private static MethodInfo Find(Type type, string message)
        {
            if (methods.TryGetValue((type, message), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
            {
                m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            }
            return methods[(type, message)] = m;
        }

        public static void Awake(Component c)
        {
            if (c.awoken || c.destroyed) return;
            Call(c, "Awake");
            c.awoken = true;
            if (c is Behaviour b && b.enabled && !c.destroyed) Call(c, "OnEnable");
        }

        public static void Activate(GameObject go)
        {
            if (go == null || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (!c.awoken) Awake(c);
                else if (c is Behaviour b && b.enabled) Call(c, "OnEnable");
            }
            foreach (Transform child in go.transform.children.ToArray()) Activate(child.gameObject);
        }

        public static void Deactivate(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
            }
            foreach (Transform child in go.transform.children.ToArray()) Deactivate(child.gameObject);
        }

        public static void Destroy(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
                bool live = go.activeInHierarchy;
                foreach (Component c in Enumerable.Reverse(go.components.ToArray())) DestroyComponent(c, live);
                go.transform.parent?.children.Remove(go.transform);
                GameObject.all.Remove(go);
                go.destroyed = true;
            }
            else if (obj is Component c)
            {
                // Here the call throws, while Unity logs an error and leaves the Transform in
                // place.
                if (c is Transform) throw new InvalidOperationException("Can't destroy Transform component.");
                DestroyComponent(c, c.gameObject.activeInHierarchy);
                c.gameObject.components.Remove(c);
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void DestroyComponent(Component c, bool live)
        {
            if (c.destroyed) return;
            if (live && c.awoken && c is Behaviour b && b.enabled) Call(c, "OnDisable");
            if (c.awoken) Call(c, "OnDestroy");
            c.destroyed = true;
        }
    }
}
