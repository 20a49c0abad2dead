// Stand-in for the Unity engine's object model: objects, game objects, components and the messages they get.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int lastId;
        private int id = ++lastId;
        internal bool destroyed;
        public string name;

        public int GetInstanceID()
        {
            return id;
        }

        /// <summary>A destroyed object tests false and equals null, as in Unity.</summary>
        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            return a ? ReferenceEquals(a, b) : !b;
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            // Equals is plain reference identity here, so a destroyed object does not Equal null,
            // whereas Unity's Equals agrees with its == operator.
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return id;
        }

        /// <summary>
        /// Gives only the name, while Unity's ToString adds the type in parentheses, as in Player
        /// (UnityEngine.GameObject).
        /// </summary>
        public override string ToString()
        {
            return name;
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Clone(original, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, position, rotation);
        }

        /// <summary>Takes effect at the end of the frame, when OnDestroy is sent.</summary>
        public static void Destroy(Object obj)
        {
            Host.doomed.Add(obj);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (GameObject go in Host.scene)
            {
                if (go.activeInHierarchy)
                {
                    T found = go.GetComponent<T>();
                    if (found != null)
                    {
                        return found;
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Copies the whole hierarchy with its components, points every reference into the hierarchy
        /// at the copy, and activates the copy unless the original was inactive.
        /// </summary>
        private static Object Clone(Object original, Vector3? position, Quaternion rotation)
        {
            // An original that is neither a GameObject nor a Component, such as a
            // ScriptableObject, fails this cast with InvalidCastException, while Unity's
            // Instantiate copies such objects.
            GameObject root = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CopyTree(root, map);
            foreach (object made in map.Values)
            {
                if (made is Component)
                {
                    for (Type t = made.GetType(); t != typeof(Object); t = t.BaseType)
                    {
                        foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            f.SetValue(made, Remap(f.GetValue(made), map));
                        }
                    }
                }
            }
            copy.name = root.name + "(Clone)";
            // The copied local position becomes the world position, so a copy of a child object is
            // shifted by its old parent's position; Unity's Instantiate keeps the original's world
            // position.
            copy.transform.parentT = null;
            if (position.HasValue)
            {
                copy.transform.localPosition = position.Value;
                copy.transform.rotation = rotation;
            }
            copy.Activate();
            return (Object)map[original];
        }

        private static GameObject CopyTree(GameObject go, Dictionary<object, object> map)
        {
            var copy = new GameObject(go.name) { tag = go.tag, active = go.active };
            map[go] = copy;
            copy.components.Clear();
            foreach (Component c in go.components)
            {
                // Every field is copied here, private and unserialized ones too, while Unity's
                // Instantiate copies only serialized fields and leaves the rest at their initial
                // values.
                var k = (Component)c.MemberwiseClone();
                k.id = ++lastId;
                k.gameObject = copy;
                if (k is MonoBehaviour b)
                {
                    b.awoken = b.started = false;
                }
                copy.components.Add(k);
                map[c] = k;
            }
            copy.transform = (Transform)map[go.transform];
            foreach (Transform child in go.transform.children)
            {
                CopyTree(child.gameObject, map);
            }
            return copy;
        }

        private static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out object mapped) ? mapped : o;
            }
            if (value is Array a)
            {
                var b = (Array)a.Clone();
                for (int i = 0; i < a.Length; i++)
                {
                    b.SetValue(Remap(a.GetValue(i), map), i);
                }
                return b;
            }
            if (value is IList list && value.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in list)
                {
                    copy.Add(Remap(item, map));
                }
                return copy;
            }
            return value;
        }
    }

    public class GameObject : Object
    {
        internal bool active = true;
        internal bool asset;
        internal List<Component> components = new List<Component>();
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Host.scene.Add(this);
        }

        public Transform transform { get; internal set; }

        public GameObject gameObject
        {
            get { return this; }
        }

        public bool activeSelf
        {
            get { return active; }
        }

        public bool activeInHierarchy
        {
            get { return active && (transform.parentT == null || transform.parentT.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string other)
        {
            return tag == other;
        }

        public void SetActive(bool value)
        {
            bool was = activeInHierarchy;
            // Turning an object off sends no OnDisable here, unlike Unity, which sends it to each
            // enabled script in the hierarchy.
            active = value;
            if (!was)
            {
                Activate();
            }
        }

        /// <summary>Sends Awake (the first time) and OnEnable through the hierarchy, if it is live.</summary>
        internal void Activate()
        {
            if (asset || !activeInHierarchy)
            {
                return;
            }
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b)
                {
                    b.Enable();
                }
            }
            foreach (Transform child in transform.children.ToArray())
            {
                child.gameObject.Activate();
            }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            components.Add(c);
            if (c is MonoBehaviour b && !asset && activeInHierarchy)
            {
                b.Enable();
            }
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
            {
                if (c is T found && !c.destroyed)
                {
                    return found;
                }
            }
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            return components.Where(c => !c.destroyed).OfType<T>().ToArray();
        }

        /// <summary>
        /// Inactive objects are searched too, while Unity's GetComponentInParent returns components
        /// only from active objects by default.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parentT)
            {
                T found = t.gameObject.GetComponent<T>();
                if (found != null)
                {
                    return found;
                }
            }
            return default(T);
        }

        /// <summary>Calls the named method, private ones included, on every script of this object.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            // Inactive objects get the call here too, and a name that no script has is skipped
            // silently; Unity sends nothing to inactive objects and by default logs an error when
            // nothing receives the message.
            foreach (Component c in components.ToArray())
            {
                if (c is MonoBehaviour b && b)
                {
                    if (value == null)
                    {
                        b.Call(methodName);
                    }
                    else
                    {
                        b.Call(methodName, value);
                    }
                }
            }
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }
    }

    public class Transform : Component
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            // Only the parents' offsets are added here; Unity's world position also applies each
            // parent's rotation and scale, and the rotation field here gets no parent rotation
            // combined into it.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        /// <summary>Setting it keeps the world position, as Unity does.</summary>
        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 world = position;
                if (parentT != null)
                {
                    parentT.children.Remove(this);
                }
                parentT = value;
                if (value != null)
                {
                    value.children.Add(this);
                }
                position = world;
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// This is a plain field here, so changing it sends no OnEnable or OnDisable, which Unity's
        /// enabled property does.
        /// </summary>
        public bool enabled = true;

        public bool isActiveAndEnabled
        {
            get { return this && enabled && gameObject.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        private static readonly Dictionary<(Type, string, int), MethodInfo> messages = new Dictionary<(Type, string, int), MethodInfo>();
        internal bool awoken;
        internal bool started;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Call("Awake");
            }
            if (enabled && gameObject.activeInHierarchy)
            {
                Call("OnEnable");
            }
        }

        /// <summary>Calls a message by name, private methods included, when this script has it.</summary>
        internal void Call(string methodName, params object[] args)
        {
            var key = (GetType(), methodName, args.Length);
            if (!messages.TryGetValue(key, out MethodInfo found))
            {
                for (Type t = GetType(); found == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName && m.GetParameters().Length == args.Length)
                        {
                            found = m;
                        }
                    }
                }
                messages[key] = found;
            }
            if (found != null)
            {
                found.Invoke(this, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
        }

        /// <summary>Calls the named method after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            Host.Schedule(this, methodName, time, () => Call(methodName));
        }

        public void CancelInvoke(string methodName)
        {
            Host.timers.RemoveAll(t => ReferenceEquals(t.owner, this) && t.name == methodName);
        }

        /// <summary>Runs to the first yield now; a WaitForSeconds resumes it after scaled time, anything else next frame.</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            // On an inactive object the routine is dropped without a message, where Unity logs an
            // error.
            if (!gameObject.activeInHierarchy || !routine.MoveNext())
            {
                return;
            }
            float wait = routine.Current is WaitForSeconds w ? w.seconds : 0f;
            Host.Schedule(this, null, wait, () => StartCoroutine(routine));
        }
    }

    public class ScriptableObject : Object
    {
    }
}
