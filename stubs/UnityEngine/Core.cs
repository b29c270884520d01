// Stands in for the Unity engine: objects, game objects, components, transforms, behaviours and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        // A destroyed object compares equal to null.
        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
            {
                return IsNull(a) && IsNull(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return !IsNull(o);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && IsNull(this);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        internal Object CloneRaw()
        {
            return (Object)MemberwiseClone();
        }

        // At the end of the frame.
        public static void Destroy(Object obj)
        {
            EngineHost.QueueDestroy(obj, 0);
        }

        // After t seconds of scaled time.
        public static void Destroy(Object obj, float t)
        {
            EngineHost.QueueDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // Marks the root of whatever hierarchy the object is in; Unity keeps only root objects
            // this way and only warns for a child.
            go.transform.root.gameObject.keepOnLoad = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiator.Copy(original, null, false, Vector3.zero, Quaternion.identity);
        }

        // Keeps the original's local position, rotation and scale under the new parent.
        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return Instantiator.Copy(original, parent, false, Vector3.zero, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return Instantiator.Copy(original, null, true, position, rotation);
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool isAsset;
        internal bool keepOnLoad;
        bool active = true;

        /// <summary>
        /// Any string is taken as a tag here; Unity throws when a tag that is not defined in the
        /// project is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            isAsset = EngineHost.buildingAsset > 0;
            components.Add(new Transform { gameObject = this });
            if (!isAsset)
            {
                EngineHost.roots.Add(this);
            }
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            active = value;
            if (isAsset || EngineHost.loading || was == activeInHierarchy)
            {
                return;
            }
            if (value)
            {
                EngineHost.Activate(this);
            }
            else
            {
                EngineHost.Deactivate(this);
            }
        }

        public bool CompareTag(string tag)
        {
            return this.tag == tag;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                EngineHost.Added(b);
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t && !c.destroyed)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            var list = new List<T>();
            GetComponentsInChildren(list);
            return list.Count > 0 ? list[0] : default(T);
        }

        // Components of the active objects of this subtree, this one first.
        public void GetComponentsInChildren<T>(List<T> result)
        {
            result.Clear();
            foreach (Transform t in transform.Subtree())
            {
                if (t.gameObject.activeInHierarchy)
                {
                    result.AddRange(t.gameObject.components.Where(c => !c.destroyed).OfType<T>());
                }
            }
        }

        // The first active object of the scene with that name.
        public static GameObject Find(string name)
        {
            // A name containing '/' is matched whole here, where Unity's GameObject.Find reads it
            // as a path.
            return EngineHost.SceneObjects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject
        {
            get { return owner; }
            internal set { owner = value; }
        }

        public Transform transform
        {
            get { return owner.transform; }
        }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public string tag
        {
            get { return owner.tag; }
            set { owner.tag = value; }
        }

        public bool CompareTag(string tag)
        {
            return owner.CompareTag(tag);
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return owner.GetComponentInChildren<T>();
        }

        public void GetComponentsInChildren<T>(List<T> result)
        {
            owner.GetComponentsInChildren(result);
        }

        // After Instantiate has copied this component.
        internal virtual void Copied()
        {
        }
    }

    public class Transform : Component
    {
        Vector3 localPos;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        internal Transform parentTransform;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRot : parentTransform.rotation * localRot; }
            set { localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRot.eulerAngles; }
            set { localRot = Quaternion.Euler(value); }
        }

        public Vector3 lossyScale
        {
            get { return parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 p = localPos + localRot * Vector3.Scale(localScl, point);
            return parentTransform == null ? p : parentTransform.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            p = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Divide(p.x, localScl.x), Divide(p.y, localScl.y), Divide(p.z, localScl.z));
        }

        static float Divide(float a, float b)
        {
            return b == 0 ? 0 : a / b;
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            if (parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            else
            {
                EngineHost.roots.Remove(gameObject);
            }
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
            }
            else if (!gameObject.isAsset)
            {
                EngineHost.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (gameObject.isAsset || EngineHost.loading || was == gameObject.activeInHierarchy)
            {
                return;
            }
            if (was)
            {
                EngineHost.Deactivate(gameObject);
            }
            else
            {
                EngineHost.Activate(gameObject);
            }
        }

        // A child by name, or a path of names separated by '/'.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        // This transform and all below it, parents before children.
        internal IEnumerable<Transform> Subtree()
        {
            yield return this;
            foreach (Transform child in children.ToList())
            {
                foreach (Transform t in child.Subtree())
                {
                    yield return t;
                }
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here: setting it calls no OnEnable or OnDisable, as Unity's enabled
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;
        internal bool onEnabled;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return EngineHost.StartCoroutine(this, routine);
        }

        // By the name of a method of this behaviour (private ones too) that returns IEnumerator.
        public Coroutine StartCoroutine(string methodName)
        {
            // A name with no such method makes m null and throws here, where Unity logs an error
            // and starts nothing.
            MethodInfo m = Messages.Find(GetType(), methodName);
            return StartCoroutine((IEnumerator)m.Invoke(this, BindingFlags.DoNotWrapExceptions, null, null, null));
        }
    }

    public class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
    }

    // Unity's messages, found by name on each behaviour type (private ones too, base types included).
    static class Messages
    {
        static readonly Dictionary<(Type, string), MethodInfo> cache = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Find(Type type, string name)
        {
            if (!cache.TryGetValue((type, name), out MethodInfo found))
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
                {
                    found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name);
                }
                cache[(type, name)] = found;
            }
            return found;
        }

        // Calls the message if the behaviour has it; an exception is logged, as Unity does.
        internal static void Send(MonoBehaviour b, string name, object arg = null)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null)
            {
                return;
            }
            try
            {
                object[] args = m.GetParameters().Length == 0 ? null : new[] { arg };
                object result = m.Invoke(b, BindingFlags.DoNotWrapExceptions, null, args, null);
                if (result is IEnumerator routine)
                {
                    b.StartCoroutine(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }
    }

    // Instantiate: a deep copy of a hierarchy whose references into it point at the copies.
    static class Instantiator
    {
        static readonly Type[] engineTypes = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform), typeof(GameObject) };
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static T Copy<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            // Anything that is neither a GameObject nor a component comes back as the same object
            // here, where Unity would return a copy.
            if (source == null)
            {
                return original;
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyObject(source, map);
            copy.name = source.name + "(Clone)";
            foreach (Object c in map.Values.ToList())
            {
                if (c is Component component)
                {
                    Remap(component, map);
                    component.Copied();
                }
            }
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            if (placed)
            {
                copy.transform.position = position;
                copy.transform.rotation = rotation;
            }
            if (!copy.isAsset && copy.activeInHierarchy)
            {
                EngineHost.Activate(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyObject(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = (GameObject)source.CloneRaw();
            go.destroyed = false;
            go.isAsset = EngineHost.buildingAsset > 0;
            go.keepOnLoad = false;
            go.components = new List<Component>();
            map[source] = go;
            foreach (Component c in source.components)
            {
                // Every field is copied as it stands, private and unserialized ones too, and a
                // field holding a plain class instance keeps sharing it; Unity copies only
                // serialized fields and gives the clone its own copies of serializable class
                // values.
                Component cc = (Component)c.CloneRaw();
                cc.gameObject = go;
                if (cc is MonoBehaviour b)
                {
                    b.awoken = b.started = b.onEnabled = false;
                }
                go.components.Add(cc);
                map[c] = cc;
            }
            Transform t = go.transform;
            t.parentTransform = null;
            t.children = new List<Transform>();
            if (!go.isAsset)
            {
                EngineHost.roots.Add(go);
            }
            foreach (Transform child in source.transform.children)
            {
                CopyObject(child.gameObject, map).transform.SetParent(t, false);
            }
            return go;
        }

        // Fields that refer into the copied hierarchy are pointed at the copies; arrays and lists are copied.
        static void Remap(Component c, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(c.GetType()))
            {
                object v = f.GetValue(c);
                if (v is Object o)
                {
                    if (map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                }
                else if (v is Array array)
                {
                    Array a = (Array)array.Clone();
                    for (int i = 0; i < a.Length; i++)
                    {
                        if (a.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                        {
                            a.SetValue(me, i);
                        }
                    }
                    f.SetValue(c, a);
                }
                else if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
                {
                    IList l = (IList)Activator.CreateInstance(v.GetType());
                    foreach (object e in list)
                    {
                        l.Add(e is Object eo && map.TryGetValue(eo, out Object me) ? me : e);
                    }
                    f.SetValue(c, l);
                }
            }
        }

        static FieldInfo[] Fields(Type type)
        {
            if (!fieldCache.TryGetValue(type, out FieldInfo[] fields))
            {
                var list = new List<FieldInfo>();
                for (Type t = type; !engineTypes.Contains(t); t = t.BaseType)
                {
                    list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
                }
                fields = list.ToArray();
                fieldCache[type] = fields;
            }
            return fields;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        public readonly string header;

        public HeaderAttribute(string header)
        {
            this.header = header;
        }
    }

    // Marks a static method that EngineHost.Start runs once.
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethodAttribute : Attribute
    {
    }
}
