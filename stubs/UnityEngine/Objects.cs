// Stand-in for the Unity engine (UnityEngine): objects, the scene graph, components and the script lifecycle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;

        public virtual string name { get; set; } = "";

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object o) { return ReferenceEquals(this, o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public override string ToString() { return name + " (" + GetType().FullName + ")"; }

        /// <summary>Deep-copies a GameObject (or a component's GameObject) into the live scene; references
        /// that point inside the original are re-pointed into the copy.</summary>
        public static T Instantiate<T>(T original) where T : Object
        {
            // A GameObject or Component is expected here; any other Object, which Unity's
            // Instantiate also copies, fails in this stub with a NullReferenceException.
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, null, map);
            copy.name = source.name + "(Clone)";
            foreach (Object o in map.Values)
            {
                if (o is Component c && !(c is Transform))
                {
                    Repoint(c, map);
                }
            }
            copy.transform.position = source.transform.position;
            Host.Activate(copy);
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.screenRect = source.screenRect;
            copy.activeSelfField = source.activeSelfField;
            if (parent != null)
            {
                copy.transform.SetParent(parent, false);
            }
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localScale = source.transform.localScale;
            copy.transform.eulerAngles = source.transform.eulerAngles;
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component cc = c.Clone();
                cc.gameObject = copy;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children.ToArray())
            {
                CopyTree(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static void Repoint(Component c, Dictionary<Object, Object> map)
        {
            for (Type t = c.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(c);
                    if (v is Object o && map.TryGetValue(o, out Object mapped))
                    {
                        f.SetValue(c, mapped);
                    }
                    else if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
                    {
                        Array copy = (Array)a.Clone();
                        for (int i = 0; i < copy.Length; i++)
                        {
                            if (copy.GetValue(i) is Object e && map.TryGetValue(e, out Object me))
                            {
                                copy.SetValue(me, i);
                            }
                        }
                        f.SetValue(c, copy);
                    }
                }
            }
        }

        /// <summary>
        /// Destruction happens at once here: a GameObject is unparented and taken out of the roots,
        /// and a component is removed, immediately. Unity defers destruction until after the
        /// current Update loop.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject go)
            {
                go.transform.SetParent(null, true);
                Host.roots.Remove(go);
                Host.MarkDestroyed(go);
            }
            else if (obj is Component c)
            {
                c.gameObject.components.Remove(c);
                // A destroyed component only gets this flag here, while Unity also sends OnDisable
                // and OnDestroy to a destroyed MonoBehaviour.
                c.destroyed = true;
            }
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        internal bool isPrefab;

        /// <summary>
        /// Any string is accepted as a tag here, while Unity throws when a tag that is not defined
        /// is set.
        /// </summary>
        public string tag = "Untagged";
        public int layer;
        /// <summary>HOST: the screen rectangle (pixels) that EventSystem.RaycastAll hits; width 0 for none.</summary>
        public Rect screenRect;

        public Transform transform { get; private set; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            transform.gameObject = this;
            components.Add(transform);
            Host.roots.Add(this);
        }

        public bool activeSelf { get { return activeSelfField; } }

        public bool activeInHierarchy
        {
            get
            {
                if (!activeSelfField || destroyed)
                {
                    return false;
                }
                Transform p = transform.parent;
                return p == null ? !isPrefab : p.gameObject.activeInHierarchy;
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelfField)
            {
                return;
            }
            // Turning an object off only clears the flag here, while Unity also calls OnDisable on
            // its enabled scripts.
            activeSelfField = value;
            if (value)
            {
                Host.Activate(this);
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            if (activeInHierarchy && !Host.loading)
            {
                c.Shown();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T t)
                {
                    return t;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.OfType<T>().ToArray();
        }

        /// <summary>Finds an active object by name, or by a path "A/B" whose last names must match.</summary>
        public static GameObject Find(string name)
        {
            // Leading slashes are trimmed, so "/A" matches any active A here, while in Unity a
            // leading slash requires A to have no parent.
            string[] parts = name.Trim('/').Split('/');
            foreach (GameObject go in Host.SceneObjects())
            {
                if (go.activeInHierarchy && PathEndsWith(go, parts))
                {
                    return go;
                }
            }
            return null;
        }

        static bool PathEndsWith(GameObject go, string[] parts)
        {
            Transform t = go.transform;
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (t == null || t.gameObject.name != parts[i])
                {
                    return false;
                }
                t = t.parent;
            }
            return true;
        }

        public void SendMessage(string methodName, object value = null)
        {
            // A message that no script handles is dropped silently here, while Unity's SendMessage
            // logs an error by default when there is no receiver.
            foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
            {
                b.Call(methodName, value);
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal bool awoken;

        /// <summary>Called each time the object becomes active in the hierarchy; the first time also wakes it.</summary>
        internal void Shown()
        {
            if (!awoken)
            {
                awoken = true;
                OnAwake();
            }
            OnShown();
        }

        internal virtual void OnAwake() { }

        internal virtual void OnShown() { }

        /// <summary>A copy for Instantiate; components holding their own objects copy them here.</summary>
        internal virtual Component Clone()
        {
            Component c = (Component)MemberwiseClone();
            c.awoken = false;
            return c;
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so toggling it calls neither OnEnable nor OnDisable, as the Unity
        /// property does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal bool started;

        internal override void OnAwake()
        {
            Call("Awake");
        }

        internal override Component Clone()
        {
            MonoBehaviour b = (MonoBehaviour)base.Clone();
            b.started = false;
            return b;
        }

        static MethodInfo Method(Type type, string methodName)
        {
            if (!methods.TryGetValue((type, methodName), out MethodInfo m))
            {
                for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
                }
                methods[(type, methodName)] = m;
            }
            return m;
        }

        /// <summary>Calls the named method if this script has it, passing arg when it takes one.</summary>
        internal void Call(string methodName, object arg = null)
        {
            MethodInfo m = Method(GetType(), methodName);
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(this, m.GetParameters().Length == 1 ? new object[] { arg } : null);
            }
            catch (TargetInvocationException e)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    public class Transform : Component
    {
        Transform parentField;
        internal List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        /// <summary>
        /// Stored as a local value that children ignore here, while Unity's eulerAngles is the
        /// world rotation.
        /// </summary>
        public Vector3 eulerAngles { get; set; }

        /// <summary>World position: the parent's position plus localPosition (translation only).</summary>
        public Vector3 position
        {
            get { return parentField == null ? localPosition : parentField.position + localPosition; }
            set { localPosition = parentField == null ? value : value - parentField.position; }
        }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            Vector3 world = position;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentField != null)
            {
                parentField.children.Remove(this);
            }
            else
            {
                Host.roots.Remove(gameObject);
            }
            parentField = newParent;
            if (newParent != null)
            {
                newParent.children.Add(this);
            }
            else if (!gameObject.destroyed)
            {
                Host.roots.Add(gameObject);
            }
            if (worldPositionStays)
            {
                // Only the world position is kept here, while Unity also keeps world rotation and
                // scale when worldPositionStays is true.
                position = world;
            }
            if (!wasActive)
            {
                Host.Activate(gameObject);
            }
        }

        /// <summary>Finds a child by name or "a/b" path, inactive children too.</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }
    }
}
