// Stand-in for the Unity engine: objects, components, behaviours and their messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string _name = "";
        internal bool destroyed;

        public virtual string name { get => _name; set => _name = value; }

        static bool Dead(Object o) => o is null || o.destroyed;

        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !Dead(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        public static void Destroy(Object obj) => Runtime.Destroy(obj);

        internal virtual void Remove() => destroyed = true;

        public static T Instantiate<T>(T original) where T : Object
        {
            // An original that is neither a GameObject nor a component leaves source null and
            // throws here, where Unity clones any Object.
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = source.Copy(map, null);
            foreach (Object o in map.Values)
                if (o is Component c)
                    c.Remap(map);
            if (!Runtime.building)
                foreach (GameObject g in copy.Hierarchy().Where(g => g.activeInHierarchy).ToList())
                    g.Wake();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            // Position and rotation are set only after the copy's Awake has run, so Awake sees the
            // original's pose; Unity places the copy before Awake.
            Transform t = (copy as GameObject ?? (copy as Component).gameObject).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object =>
            Runtime.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        bool active = true;
        public string tag = "Untagged";

        public GameObject(string name, params Type[] types)
        {
            this.name = name;
            Add(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
            Runtime.objects.Add(this);
            foreach (Type t in types)
                if (t != typeof(RectTransform) && t != typeof(Transform))
                    AddComponent(t);
        }

        public Transform transform => (Transform)components[0];
        public GameObject gameObject => this;
        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => Runtime.objects.Contains(this);

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children.ToArray())
                foreach (GameObject g in child.gameObject.Hierarchy())
                    yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value)
                return;
            List<GameObject> before = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            active = value;
            if (Runtime.building || !InScene)
                return;
            foreach (GameObject g in value ? Hierarchy().Where(g => g.activeInHierarchy).ToList() : before)
                if (value)
                    g.Wake();
                else
                    g.Sleep();
        }

        internal void Wake()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                if (!b.awoken)
                {
                    b.awoken = true;
                    b.Send("Awake");
                    if (b.enabled && activeInHierarchy)
                        b.Enable();
                }
                else if (b.enabled)
                    b.Enable();
        }

        void Sleep()
        {
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
                b.Disable();
            Runtime.coroutines.RemoveAll(c => c.owner.gameObject == this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type);
            Add(c);
            if (!Runtime.building && InScene && activeInHierarchy)
                Wake();
            return c;
        }

        void Add(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();
        /// <summary>
        /// Any string is compared here, where Unity reports an error for a tag that is not defined.
        /// </summary>
        public bool CompareTag(string t) => tag == t;

        /// <summary>
        /// Only a whole name matches here; Unity also takes a path of names joined by slashes.
        /// </summary>
        public static GameObject Find(string name) =>
            Runtime.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject[] FindGameObjectsWithTag(string tag) =>
            Runtime.objects.Where(g => g.tag == tag && g.activeInHierarchy).ToArray();

        internal GameObject Copy(Dictionary<Object, Object> map, Transform parent)
        {
            // The copy keeps the original's name; Unity adds "(Clone)" to the name of the copied
            // root.
            GameObject copy = (GameObject)MemberwiseClone();
            copy.components = new List<Component>();
            map[this] = copy;
            foreach (Component c in components)
            {
                Component cc = c.Clone();
                copy.Add(cc);
                map[c] = cc;
            }
            Transform t = copy.transform;
            t.children = new List<Transform>();
            t._parent = parent;
            if (parent != null)
                parent.children.Add(t);
            Runtime.objects.Add(copy);
            foreach (Transform child in transform.children)
                child.gameObject.Copy(map, t);
            return copy;
        }

        internal override void Remove()
        {
            if (destroyed)
                return;
            if (activeInHierarchy && InScene)
                foreach (GameObject g in Hierarchy().ToList())
                    g.Sleep();
            transform.parent?.children.Remove(transform);
            MarkDestroyed();
        }

        internal void MarkDestroyed()
        {
            foreach (GameObject g in Hierarchy().ToList())
            {
                g.destroyed = true;
                foreach (Component c in g.components)
                    c.destroyed = true;
                Runtime.objects.Remove(g);
                Runtime.coroutines.RemoveAll(c => c.owner.gameObject == g);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject owner;

        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public string tag { get => owner.tag; set => owner.tag = value; }

        public T GetComponent<T>() => owner.GetComponent<T>();
        public bool CompareTag(string t) => owner.CompareTag(t);

        /// <summary>
        /// Every field, private and non-serialized ones too, is copied by reference, so a list or
        /// array is shared with the original; Unity copies only serialized fields and gives each
        /// copied list its own instance.
        /// </summary>
        internal virtual Component Clone() => (Component)MemberwiseClone();

        internal void Remap(Dictionary<Object, Object> map)
        {
            // Only fields that hold an Object or an Object array are pointed at the copies; a
            // reference inside a List stays on the original, which Unity would remap.
            for (Type t = GetType(); t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (f.GetValue(this) is Object o && map.TryGetValue(o, out Object to))
                        f.SetValue(this, to);
                    else if (f.GetValue(this) is Object[] array && array.Any(e => e != null && map.ContainsKey(e)))
                    {
                        Array copy = (Array)array.Clone();
                        for (int i = 0; i < array.Length; i++)
                            if (array[i] != null && map.TryGetValue(array[i], out Object e))
                                copy.SetValue(e, i);
                        f.SetValue(this, copy);
                    }
        }

        /// <summary>
        /// Nothing stops the Transform from being removed here, though Unity refuses to destroy a
        /// Transform component.
        /// </summary>
        internal override void Remove()
        {
            destroyed = true;
            if (this is MonoBehaviour b)
            {
                b.Disable();
                Runtime.coroutines.RemoveAll(c => c.owner == b);
            }
            owner.components.Remove(this);
        }
    }

    public class Behaviour : Component
    {
        bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                if (_enabled == value)
                    return;
                _enabled = value;
                if (this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy)
                {
                    if (value)
                        b.Enable();
                    else
                        b.Disable();
                }
            }
        }

        internal bool isActiveAndEnabled => enabled && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, onEnableSent;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal override Component Clone()
        {
            MonoBehaviour b = (MonoBehaviour)base.Clone();
            b.awoken = b.started = b.onEnableSent = false;
            return b;
        }

        static MethodInfo Method(Type type, string name)
        {
            if (messages.TryGetValue((type, name), out MethodInfo m))
                return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            return messages[(type, name)] = m;
        }

        /// <summary>Sends a message if this behaviour has it; an exception is logged, as Unity does.</summary>
        internal object Send(string message, object argument = null)
        {
            MethodInfo m = Method(GetType(), message);
            if (m == null)
                return null;
            try { return m.Invoke(this, m.GetParameters().Length == 1 ? new[] { argument } : null); }
            catch (Exception e) { Runtime.Report(e); return null; }
        }

        internal void Enable()
        {
            if (onEnableSent)
                return;
            onEnableSent = true;
            Send("OnEnable");
        }

        internal void Disable()
        {
            if (!onEnableSent)
                return;
            onEnableSent = false;
            Send("OnDisable");
        }

        public Coroutine StartCoroutine(IEnumerator routine) => Begin(routine, null);

        public Coroutine StartCoroutine(string methodName) => Begin((IEnumerator)Send(methodName), methodName);

        Coroutine Begin(IEnumerator routine, string name)
        {
            Coroutine c = new Coroutine(this, routine, name);
            Runtime.coroutines.Add(c);
            c.Resume();
            return c;
        }

        public void StopCoroutine(string methodName) => Runtime.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);

        public void StopAllCoroutines() => Runtime.coroutines.RemoveAll(c => c.owner == this);

        public void InvokeRepeating(string methodName, float time, float repeatRate) =>
            Runtime.invocations.Add(new Invocation { owner = this, method = methodName, next = Time.time + time, rate = repeatRate });

        public static void print(object message) => Debug.Log(message);
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }

    [AttributeUsage(AttributeTargets.Field)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }

    [AttributeUsage(AttributeTargets.Method)]
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) { menuItem = itemName; }
    }

    public class ExecuteInEditMode : Attribute { }

    /// <summary>
    /// The required type is ignored: AddComponent never adds it, unlike Unity.
    /// </summary>
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
