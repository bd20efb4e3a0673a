// Stand-in for Unity's objects (Object, GameObject, Component, Transform, MonoBehaviour): a plain scene of objects whose scripts the EngineHost frame loop drives.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objName = "";
        public virtual string name { get => objName; set => objName = value; }

        // As in Unity, a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a.destroyed, bNull = (object)b == null || b.destroyed;
            return aNull || bNull ? aNull && bNull : ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component).gameObject;
            GameObject copy = Scene.Copy(source);
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static void Destroy(Object obj) => Scene.destroyQueue.Add(obj);
        public static void DestroyImmediate(Object obj) => Scene.DestroyNow(obj);
        /// <summary>
        /// Does nothing here; in Unity it keeps the root object alive across scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object target) { }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool isAsset;
        bool active = true;
        public Transform transform { get; internal set; }
        public string tag { get; set; } = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, false, false) { }

        internal GameObject(string name, bool asset, bool rect)
        {
            this.name = name;
            isAsset = asset;
            transform = rect ? new RectTransform() : new Transform();
            transform.go = this;
            components.Add(transform);
            if (!asset) Scene.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (active == value) return;
            active = value;
            if (value) Scene.Wake(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        internal Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform) || type == typeof(Transform)) return transform;
            Component c = Scene.NewComponent(this, type);
            if (!isAsset && activeInHierarchy) Scene.Awake(c);
            return c;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components) if (c is T t) return t;
            return default(T);
        }

        public T[] GetComponents<T>()
        {
            var list = new List<T>();
            foreach (Component c in components) if (c is T t) list.Add(t);
            return list.ToArray();
        }

        public T[] GetComponentsInChildren<T>()
        {
            var list = new List<T>();
            Collect(this, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, List<T> list)
        {
            foreach (Component c in go.components) if (c is T t) list.Add(t);
            foreach (Transform child in go.transform.children) if (child.gameObject.activeSelf) Collect(child.gameObject, list);
        }

        /// <summary>
        /// Compares whole names only; Unity's Find treats a name containing '/' as a path through
        /// the hierarchy, which this stub matches only against an object whose own name holds the
        /// slash.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Scene.objects) if (go.name == name && go.activeInHierarchy) return go;
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, started;
        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public override string name { get => go.name; set => go.name = value; }
        public string tag { get => go.tag; set => go.tag = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// Setting enabled sends no OnEnable or OnDisable here, unlike Unity; Broadcast simply
        /// skips disabled scripts, and their Start waits until they are enabled.
        /// </summary>
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>
        /// Starts even when the owner's game object is inactive; Unity refuses to start a coroutine
        /// on an inactive game object and logs an error.
        /// </summary>
        public Coroutine StartCoroutine(IEnumerator routine) => Scene.StartCoroutine(this, routine);
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
    }

    public class Transform : Component
    {
        Vector3 localPos, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parentTransform == null ? localScl : Vector3.Scale(parentTransform.lossyScale, localScl);

        public Vector3 position
        {
            get => parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
            set => localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value);
        }

        public Quaternion rotation
        {
            get => parentTransform == null ? localRot : parentTransform.rotation * localRot;
            set => localRot = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value;
        }

        public Vector3 localEulerAngles => localRot.eulerAngles;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(lossyScale, p);

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale, v = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(v.x, s.x), Div(v.y, s.y), Div(v.z, s.z));
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        public Transform parent { get => parentTransform; set => SetParent(value); }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent) => SetParent(newParent, true);

        // Keeps the world position, rotation and scale unless worldPositionStays is false.
        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = go.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = newParent == null ? Vector3.one : newParent.lossyScale;
                localScl = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (!wasActive && go.activeInHierarchy) Scene.Wake(go);
        }

        // Walks child names separated by '/', inactive children too.
        public Transform Find(string path)
        {
            Transform cur = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in cur.children) if (child.name == part) { next = child; break; }
                if (next == null) return null;
                cur = next;
            }
            return cur;
        }

        public void Rotate(float xAngle, float yAngle, float zAngle) => localRot = localRot * Quaternion.Euler(xAngle, yAngle, zAngle);

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            Quaternion rot = rotation;
            position = point + q * (position - point);
            rotation = q * rot;
        }
    }

    public class RectTransform : Transform { }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal MonoBehaviour owner;
        internal object wait;
        internal double resumeAt;
        internal int readyFrame;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForFixedUpdate : YieldInstruction { }

    // The scene: every object that is not an asset, their scripts' messages and coroutines.
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        internal static MethodInfo Method(Type type, string name)
        {
            if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && m.GetParameters().Length <= 1) { found = m; break; }
                if (found != null) break;
            }
            return methods[(type, name)] = found;
        }

        internal static void Send(Component c, string name, object arg = null)
        {
            if (!(c is MonoBehaviour)) return;
            MethodInfo m = Method(c.GetType(), name);
            if (m == null) return;
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                EngineHost.ReportError(e.InnerException);
            }
        }

        internal static void Awake(Component c)
        {
            if (c.awoken) return;
            c.awoken = true;
            Send(c, "Awake");
        }

        // Wakes the components of an object that has become active, and of its active children.
        internal static void Wake(GameObject go)
        {
            if (go.isAsset || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awake(c);
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        // Calls a message on every enabled script of the active objects, Start first where due.
        internal static void Broadcast(string name)
        {
            foreach (GameObject go in objects.ToArray())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is MonoBehaviour mb) || !mb.enabled || !mb.awoken || c.destroyed || !go.activeInHierarchy) continue;
                    if (!mb.started)
                    {
                        mb.started = true;
                        Send(mb, "Start");
                    }
                    if (name != "Start") Send(mb, name);
                }
            }
        }

        internal static GameObject Copy(GameObject source)
        {
            var map = new Dictionary<Object, Object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.transform.position = source.transform.position;
            copy.transform.rotation = source.transform.rotation;
            Wake(copy);
            return copy;
        }

        static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(source.name, false, source.transform is RectTransform) { tag = source.tag };
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            foreach (Component c in source.components)
            {
                Component cc = c is Transform ? copy.transform : NewComponent(copy, c.GetType());
                map[c] = cc;
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.SetParent(copy.transform, false);
            }
            return copy;
        }

        internal static Component NewComponent(GameObject go, Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.go = go;
            go.components.Add(c);
            return c;
        }

        // Engine components keep all their state; scripts keep their public fields, as Unity serializes them.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            // For scripts, this stub copies no private fields marked SerializeField, unlike Unity.
            // It also copies public fields that Unity does not serialize, such as dictionaries or
            // fields marked NonSerialized, and shares the same reference with the clone. Unity
            // leaves those fields as the clone's own initializers set them.
            bool engine = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engineField = t.Assembly == typeof(Object).Assembly;
                    if (!engine && !engineField && (!f.IsPublic || typeof(Delegate).IsAssignableFrom(f.FieldType))) continue;
                    if (t == typeof(Transform) && (f.FieldType == typeof(Transform) || f.FieldType == typeof(List<Transform>))) continue;
                    object value = f.GetValue(from);
                    if (value is Object o && map.TryGetValue(o, out Object mapped)) value = mapped;
                    f.SetValue(to, value);
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                go.transform.parent?.children.Remove(go.transform);
                Kill(go);
            }
            else if (obj is Component c)
            {
                c.go.components.Remove(c);
                // Scripts get OnDestroy here and in Kill, but never OnDisable; Unity sends
                // OnDisable first to an enabled script on an active object.
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        static void Kill(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray()) Kill(child.gameObject);
            foreach (Component c in go.components.ToArray())
            {
                if (c.awoken) Send(c, "OnDestroy");
                c.destroyed = true;
            }
            go.destroyed = true;
            objects.Remove(go);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        // Runs a coroutine up to its next wait.
        internal static void Step(Coroutine co)
        {
            co.wait = null;
            while (!co.done)
            {
                if (co.owner == null) { co.done = true; break; }
                IEnumerator top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { EngineHost.ReportError(e); co.done = true; break; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator inner) { co.stack.Push(inner); continue; }
                co.wait = current;
                if (current is WaitForSeconds ws) co.resumeAt = Time.timeAsDouble + ws.seconds;
                co.readyFrame = EngineHost.frameCount + 1;
                break;
            }
            if (co.done) coroutines.Remove(co);
        }

        // Resumes the coroutines whose wait is over: fixed is true right after a fixed step.
        internal static void Resume(bool fixedStep)
        {
            foreach (Coroutine co in coroutines.ToArray())
            {
                // Only a destroyed owner ends a coroutine here. In Unity, deactivating the owner's
                // game object also stops its coroutines, while in this stub they keep running
                // while the object is inactive.
                if (co.done || co.owner == null) { coroutines.Remove(co); continue; }
                object w = co.wait;
                bool ready = fixedStep ? w is WaitForFixedUpdate
                    : w is WaitForSeconds ? Time.timeAsDouble >= co.resumeAt
                    : w is Coroutine other ? other.done
                    : !(w is WaitForFixedUpdate) && EngineHost.frameCount >= co.readyFrame;
                if (ready) Step(co);
            }
        }
    }
}
