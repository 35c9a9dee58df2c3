// Stand-in for the Unity engine's object model and frame loop (UnityEngine): not the engine, only
// the members that src/ calls, doing their plain work, so that the scripts run outside Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public string name { get; set; }

        public static GameObject Instantiate(GameObject original, Transform parent) => Engine.Clone(original, parent);
        public static void Destroy(GameObject obj) => Engine.Destroy(obj);
        // Scenes are never unloaded here (SceneManager only logs), so every object already survives a load.
        public static void DontDestroyOnLoad(GameObject target) { }

        // As in Unity, a destroyed object compares equal to null.
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf = true, prefab;
        public Transform transform { get; internal set; }

        public GameObject(string name)
        {
            this.name = name;
            Engine.Attach(this, new Transform());
            Engine.objects.Add(this);
        }

        // Active here and in every parent, and not part of a prefab that the host keeps for cloning.
        internal bool InLoop => !destroyed && activeSelf && !prefab && (transform.parent == null || transform.parent.gameObject.InLoop);

        public void SetActive(bool value)
        {
            activeSelf = value;
            Engine.Wake(this);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T found) return found;
            return default;
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T c = (T)Engine.Attach(this, new T());
            Engine.Wake(this);
            return c;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.name == name && o.InLoop);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        readonly List<(IEnumerator routine, object wait, int frame)> routines = new List<(IEnumerator, object, int)>();

        public void StartCoroutine(IEnumerator routine) => Advance(routine);
        public void StopAllCoroutines() => routines.Clear();

        void Advance(IEnumerator routine)
        {
            if (Engine.Guard(() => routine.MoveNext()) == true) routines.Add((routine, routine.Current, Engine.frame));
        }

        // Resumes each coroutine whose wait is over, from the frame after it yielded: null waits one
        // frame, a YieldInstruction its own time.
        internal void Resume(float dt)
        {
            foreach (var r in routines.ToArray())
            {
                if (r.frame == Engine.frame || r.wait is YieldInstruction y && !y.Done(dt)) continue;
                routines.Remove(r);
                Advance(r.routine);
            }
        }

        // Calls an engine message (Awake, Start, Update, OnApplicationQuit) when the script declares it.
        internal void Send(string message)
        {
            for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
            {
                MethodInfo m = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (m == null) continue;
                Engine.Guard(() => m.Invoke(this, null));
                return;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        [SerializeField] internal Quaternion localRotation = Quaternion.identity;

        internal Quaternion rotation => parent == null ? localRotation : parent.rotation * localRotation;
        public Vector3 up => rotation * new Vector3(0, 1, 0);
        public int childCount => children.Count;

        public Vector3 position
        {
            get => parent == null ? localPosition : parent.TransformPoint(localPosition);
            set => localPosition = parent == null ? value : parent.InverseTransformPoint(value);
        }

        Vector3 TransformPoint(Vector3 p) => position + rotation * Vector3.Scale(Lossy, p);
        Vector3 InverseTransformPoint(Vector3 p) => Vector3.Scale(Quaternion.Inverse(rotation) * (p - position), Vector3.Invert(Lossy));
        Vector3 Lossy => parent == null ? localScale : Vector3.Scale(parent.Lossy, localScale);

        public void Rotate(Vector3 axis, float angle) => localRotation = localRotation * Quaternion.AngleAxis(angle, axis);
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal void SetParent(Transform p)
        {
            parent?.children.Remove(this);
            parent = p;
            p?.children.Add(this);
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 anchorMin, anchorMax, pivot;
        public Vector2 anchoredPosition
        {
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class ScriptableObject : Object { }
    public class Sprite : Object { }
    public class Texture : Object { }
    public class RenderTexture : Texture
    {
        // There is no graphics memory here to give back.
        public void Release() { }
    }

    public class YieldInstruction
    {
        internal virtual bool Done(float dt) => true;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        float left;
        public WaitForSeconds(float seconds) { left = seconds; }
        internal override bool Done(float dt) => (left -= dt) <= 0f;
    }

    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Class)] public class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }

    // The loop that the engine runs: objects, behaviours, frames and cloning.
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int frame;

        internal static Component Attach(GameObject go, Component c)
        {
            c.gameObject = go;
            if (c is Transform t)
            {
                // A RectTransform takes the place of the plain Transform, as in Unity.
                Transform old = go.transform;
                if (old != null)
                {
                    t.SetParent(old.parent);
                    old.SetParent(null);
                    foreach (Transform child in old.children.ToArray()) child.SetParent(t);
                    go.components.Remove(old);
                }
                go.transform = t;
                go.components.Insert(0, t);
                return t;
            }
            go.components.Add(c);
            if (c is MonoBehaviour b) behaviours.Add(b);
            return c;
        }

        // Awake runs once a behaviour's object is first active in the loop.
        internal static void Wake(GameObject go)
        {
            if (!go.InLoop) return;
            foreach (Component c in go.components.ToArray())
                if (c is MonoBehaviour b && !b.awoken && !b.destroyed)
                {
                    b.awoken = true;
                    b.Send("Awake");
                }
            foreach (Transform child in go.transform.children.ToArray()) Wake(child.gameObject);
        }

        internal static void Frame(float dt)
        {
            Time.deltaTime = dt;
            frame++;
            for (int i = 0; i < behaviours.Count; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.awoken && !b.started && b.gameObject.InLoop)
                {
                    b.started = true;
                    b.Send("Start");
                }
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.started && b.gameObject.InLoop) b.Send("Update");
            foreach (MonoBehaviour b in behaviours.ToArray())
                if (b.gameObject.InLoop) b.Resume(dt);
            DG.Tweening.DOTween.Step(dt);
            Input.down.Clear();
        }

        // A script's exception is logged and the frame goes on, as in the engine.
        internal static bool? Guard(Func<object> call)
        {
            try { return call() as bool?; }
            catch (Exception e)
            {
                if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
                return null;
            }
        }

        internal static void Destroy(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToArray()) Destroy(child.gameObject);
            go.transform.SetParent(null);
            objects.Remove(go);
            behaviours.RemoveAll(b => ReferenceEquals(b.gameObject, go));
        }

        // Clones the object, its components and children; references inside the tree point at the clones.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            var map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, map);
            copy.name += "(Clone)";
            foreach (var pair in map)
                if (pair.Key is Component c) CopyFields(c, pair.Value, typeof(Component), map);
            copy.transform.SetParent(parent);
            Wake(copy);
            return copy;
        }

        static GameObject CloneTree(GameObject original, Dictionary<object, object> map)
        {
            var copy = new GameObject(original.name) { activeSelf = original.activeSelf };
            map[original] = copy;
            foreach (Component c in original.components)
                map[c] = c is Transform && !(c is RectTransform) ? copy.transform
                    : Attach(copy, (Component)Activator.CreateInstance(c.GetType(), true));
            foreach (Transform child in original.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(copy.transform);
            return copy;
        }

        // Copies what Unity serializes: public fields and [SerializeField] ones; not delegates.
        static void CopyFields(object from, object to, Type stop, Dictionary<object, object> map)
        {
            for (Type t = from.GetType(); t != stop; t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serialized(f.FieldType))
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        static bool Serialized(Type t) => !typeof(Delegate).IsAssignableFrom(t) && (t.IsValueType || t == typeof(string)
            || typeof(Object).IsAssignableFrom(t) || typeof(IList).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false));

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            switch (value)
            {
                case null: return null;
                case Object o: return map.TryGetValue(o, out object clone) ? clone : o;
                case string _: return value;
                case Array a:
                    Array arr = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) arr.SetValue(CopyValue(a.GetValue(i), map), i);
                    return arr;
                case IList list:
                    IList l = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in list) l.Add(CopyValue(item, map));
                    return l;
            }
            if (value.GetType().IsValueType) return value;
            object copy = Activator.CreateInstance(value.GetType(), true);
            CopyFields(value, copy, typeof(object), map);
            return copy;
        }
    }
}
