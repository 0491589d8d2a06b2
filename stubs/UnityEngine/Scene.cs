// Stand-in of the Unity engine (not Unity itself): the one scene, its lifecycle messages,
// coroutines, Instantiate and Destroy. Messages are found by name on a behaviour's class and its
// base classes, public or not, and an exception thrown by one is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Scene
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<(MonoBehaviour owner, string method, float time)> invokes = new List<(MonoBehaviour, string, float)>();
        static readonly List<Object> _toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string), MethodInfo> _methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool loading;
        internal static int frame;

        internal static GameObject Root(GameObject go)
        {
            var t = go.transform;
            while (t.parent != null) t = t.parent;
            return t.go;
        }

        internal static bool InScene(GameObject go) { return !go.destroyed && !Root(go).isPrefab; }

        internal static bool IsActive(GameObject go)
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (!t.go.activeSelfValue) return false;
            return InScene(go);
        }

        /// <summary>The object and its descendants, depth first.</summary>
        internal static IEnumerable<GameObject> Tree(GameObject go)
        {
            yield return go;
            foreach (var child in go.transform.children.ToList())
                foreach (var g in Tree(child.go)) yield return g;
        }

        /// <summary>The active objects of the scene, in creation order.</summary>
        internal static IEnumerable<GameObject> Live() { return objects.Where(IsActive).ToList(); }

        internal static IEnumerable<Object> Find(Type type)
        {
            if (type == typeof(GameObject)) return Live();
            return Live().SelectMany(g => g.components).Where(c => type.IsInstanceOfType(c) && !c.destroyed);
        }

        static MethodInfo Method(Type type, string name)
        {
            if (_methods.TryGetValue((type, name), out var found)) return found;
            MethodInfo method = null;
            for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                          .FirstOrDefault(m => m.Name == name);
            return _methods[(type, name)] = method;
        }

        internal static void Send(MonoBehaviour b, string message, params object[] args)
        {
            var method = Method(b.GetType(), message);
            if (method == null || b.destroyed) return;
            try
            {
                method.Invoke(b, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, args);
        }

        /// <summary>Awake (once) and OnEnable for an object that has become active, then its active children.</summary>
        internal static void Activate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (!IsActive(go)) return;
                Wake(b);
            }
            foreach (var child in go.transform.children.ToList())
                if (IsActive(child.go)) Activate(child.go);
        }

        static void Wake(MonoBehaviour b)
        {
            if (!b.awoken)
            {
                b.awoken = true;
                Serialization.ApplyDefaults(b);
                Send(b, "Awake");
            }
            if (b.enabled && !b.enableCalled && IsActive(b.go))
            {
                b.enableCalled = true;
                Send(b, "OnEnable");
            }
        }

        /// <summary>OnDisable and the end of the coroutines for an object that has become inactive, and its children.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var b in go.components.OfType<MonoBehaviour>().ToList())
            {
                b.StopAllCoroutines();
                if (b.enableCalled)
                {
                    b.enableCalled = false;
                    Send(b, "OnDisable");
                }
            }
            foreach (var child in go.transform.children.ToList())
                if (child.go.activeSelfValue) Deactivate(child.go);
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.activeSelfValue == value) return;
            bool wasActive = IsActive(go);
            go.activeSelfValue = value;
            ActivityChanged(go, wasActive);
        }

        internal static void ActivityChanged(GameObject go, bool wasActive)
        {
            bool active = IsActive(go);
            if (loading || active == wasActive) return;
            if (active) Activate(go); else Deactivate(go);
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            if (type == typeof(RectTransform))
            {
                if (go.transform is RectTransform rect) return rect;
                return go.components[0] = go.transform.ToRect();
            }
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (!go.components.Any(c => require.m_Type0.IsInstanceOfType(c))) AddComponent(go, require.m_Type0);
            var component = Create(go, type);
            Serialization.ApplyDefaults(component);
            if (component is MonoBehaviour b && !loading && IsActive(go)) Wake(b);
            return component;
        }

        static Component Create(GameObject go, Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.go = go;
            go.components.Add(component);
            if (component is MonoBehaviour b) behaviours.Add(b);
            return component;
        }

        internal static T Instantiate<T>(T original, Vector3? position, Quaternion rotation) where T : Object
        {
            var source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
                Serialization.Copy(pair.Key, pair.Value, map);
            if (position.HasValue)
            {
                clone.transform.position = position.Value;
                clone.transform.rotation = rotation;
            }
            if (!loading && IsActive(clone)) Activate(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { tag = source.tag, activeSelfValue = source.activeSelfValue };
            if (source.transform is RectTransform) go.components[0] = go.transform.ToRect();
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (var c in source.components.Skip(1)) map[c] = Create(go, c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.go, map).transform.Attach(go.transform);
            return go;
        }

        internal static void Destroy(Object obj, bool immediate)
        {
            if (obj is null || obj.destroyed) return;
            if (immediate) Remove(obj);
            else if (!_toDestroy.Contains(obj)) _toDestroy.Add(obj);
        }

        static void Remove(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (IsActive(go)) Deactivate(go);
                foreach (var g in Tree(go).ToList())
                {
                    foreach (var b in g.components.OfType<MonoBehaviour>().ToList()) Send(b, "OnDestroy");
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                    objects.Remove(g);
                }
                go.transform.Attach(null);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b)
                {
                    b.StopAllCoroutines();
                    if (b.enableCalled) Send(b, "OnDisable");
                    Send(b, "OnDestroy");
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
            behaviours.RemoveAll(b => b.destroyed);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!IsActive(owner.go))
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine };
            owner.coroutines.Add(c);
            coroutines.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.done) return;
            if (!more) { c.Stop(); return; }
            c.wait = c.routine.Current;
            c.frame = frame;
            if (c.wait is WaitForSeconds w) c.resume = Time.time + w.seconds;
        }

        static bool Due(Coroutine c)
        {
            if (c.done || c.frame == frame || c.wait is WaitForEndOfFrame) return false;
            if (c.wait is WaitForSeconds) return Time.time >= c.resume;
            if (c.wait is WWW www) return www.isDone;
            // In Unity, a coroutine that yields another Coroutine resumes only when that one ends.
            // Here a yielded Coroutine, like null or any other value, lets it resume on the next
            // frame.
            return true;
        }

        static void Behave(string message, Func<MonoBehaviour, bool> due, Action<MonoBehaviour> before = null)
        {
            foreach (var b in behaviours.ToList())
            {
                if (b.destroyed || !b.awoken || !b.enabled || !IsActive(b.go) || !due(b)) continue;
                before?.Invoke(b);
                Send(b, message);
            }
        }

        internal static void Frame(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.BeginFrame();
            Host.RunPosted();
            var starting = new HashSet<MonoBehaviour>(behaviours.Where(b => !b.started));
            Behave("Start", b => starting.Contains(b) && !b.started, b => b.started = true);
            Behave("Update", b => b.started);
            foreach (var c in coroutines.ToList())
                if (Due(c)) Step(c);
            foreach (var call in invokes.Where(i => i.time <= Time.time).ToList())
            {
                invokes.Remove(call);
                Send(call.owner, call.method);
            }
            Behave("LateUpdate", b => b.started);
            // Unity checks triggers in its fixed-step physics, before Update, and also sends
            // FixedUpdate. This stub checks them once per frame, after LateUpdate, and never sends
            // FixedUpdate.
            Physics.CheckTriggers();
            Host.guiLabels.Clear();
            // Unity can call OnGUI several times in a frame, once for layout and once for repaint.
            // Here it is called once per frame.
            Behave("OnGUI", b => b.started);
            foreach (var c in coroutines.ToList())
                if (!c.done && c.wait is WaitForEndOfFrame) Step(c);
            coroutines.RemoveAll(c => c.done);
            foreach (var obj in _toDestroy.ToList()) Remove(obj);
            _toDestroy.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal object wait;
        internal int frame;
        internal float resume;
        internal bool done;

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
}
