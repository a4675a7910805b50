// Stand-in for Unity's player loop. A host or test drives the game with Engine.Step(deltaTime): each step
// finishes the web requests started before it, then runs Start, FixedUpdate, Update, coroutines, LateUpdate,
// end-of-frame coroutines and the destroys of the frame, as the engine does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static bool endOfFrame;

        /// <summary>Advances the game by one frame of the given length in seconds.</summary>
        public static void Step(float deltaTime)
        {
            Transfer.Land();
            Time.Advance(deltaTime);
            foreach (var b in Behaviours().Where(b => !b.started)) { b.started = true; RunMessage(b, "Start"); }
            // FixedUpdate runs exactly once per step, whatever deltaTime is. Unity runs it zero or
            // more times per frame at a fixed timestep.
            SendToAll("FixedUpdate");
            SendToAll("Update");
            ResumeCoroutines();
            SendToAll("LateUpdate");
            endOfFrame = true;
            ResumeCoroutines();
            endOfFrame = false;
            foreach (var d in destroys.Where(d => d.Value <= Time.time).ToArray())
            {
                destroys.Remove(d);
                if (d.Key) DestroyNow(d.Key);
            }
            Input.EndFrame();
        }

        /// <summary>Runs frames of the given length until the condition holds or the frame count runs out.</summary>
        public static bool StepUntil(Func<bool> condition, int maxFrames = 1000, float deltaTime = 0.1f)
        {
            for (int i = 0; i < maxFrames && !condition(); i++) Step(deltaTime);
            return condition();
        }

        /// <summary>Destroys every object and clears the loop, for a fresh scene; Random starts over from one seed.</summary>
        public static void Reset()
        {
            Transfer.Land();
            foreach (var go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
            objects.Clear(); coroutines.Clear(); destroys.Clear();
            Time.Reset();
            Random.InitState(0);
            Input.EndFrame();
        }

        internal static IEnumerable<GameObject> AllObjects() { return objects.ToArray(); }
        internal static void Register(GameObject go) { objects.Add(go); }

        static IEnumerable<MonoBehaviour> Behaviours()
        {
            return objects.ToArray().Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray())
                .Where(b => !b.destroyed && b.enabled && b.awoken).ToArray();
        }

        static MethodInfo Find(Type type, string name, bool withArg)
        {
            string key = type.FullName + ":" + name + withArg;
            MethodInfo m;
            if (methods.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == (withArg ? 1 : 0));
            return methods[key] = m;
        }

        /// <summary>Calls a message method by name, as the engine's SendMessage does; returns what it returns.</summary>
        internal static object Call(object target, string name, object arg)
        {
            var m = Find(target.GetType(), name, arg != null) ?? (arg != null ? Find(target.GetType(), name, false) : null);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 1 ? new[] { arg } : null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Sends a message such as OnApplicationPause(bool) to every active behaviour, skipping one that an
        /// earlier receiver turned off.</summary>
        public static void SendToAll(string message, object arg = null)
        {
            foreach (var b in Behaviours()) if (b.isActiveAndEnabled) Call(b, message, arg);
        }

        static void RunMessage(MonoBehaviour b, string name)
        {
            var r = Call(b, name, null) as IEnumerator;
            if (r != null && b.isActiveAndEnabled) StartCoroutine(b, r);
        }

        static void Awaken(MonoBehaviour b)
        {
            if (b.awoken) return;
            b.awoken = true;
            RunMessage(b, "Awake");
        }

        internal static void Added(Component c)
        {
            var b = c as MonoBehaviour;
            if (b == null || !c.gameObject.activeInHierarchy) return;
            Awaken(b);
            if (b.enabled && !b.destroyed) Call(b, "OnEnable", null);
        }

        internal static Dictionary<GameObject, bool> ActiveStates(GameObject root)
        {
            return root.Descend(true).ToDictionary(g => g, g => g.activeInHierarchy);
        }

        internal static void ActiveChanged(GameObject root, Dictionary<GameObject, bool> before)
        {
            foreach (var g in root.Descend(true).ToArray())
            {
                bool was, now = g.activeInHierarchy;
                before.TryGetValue(g, out was);
                if (was == now) continue;
                foreach (var b in g.components.OfType<MonoBehaviour>().ToArray())
                {
                    if (now)
                    {
                        Awaken(b);
                        if (b.enabled && g.activeInHierarchy && !b.destroyed) Call(b, "OnEnable", null);
                    }
                    else
                    {
                        if (b.enabled && b.awoken) Call(b, "OnDisable", null);
                        StopCoroutines(b, c => true);
                    }
                }
            }
        }

        internal static void EnabledChanged(Behaviour b, bool was)
        {
            var m = b as MonoBehaviour;
            if (m == null || was == b.isActiveAndEnabled) return;
            if (!was) { Awaken(m); Call(m, "OnEnable", null); }
            else Call(m, "OnDisable", null);
        }

        // ---- coroutines ----
        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner, root = routine };
            co.stack.Push(routine);
            coroutines.Add(co);
            Advance(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
        {
            foreach (var c in coroutines.Where(c => c.owner == (object)owner && which(c)).ToArray()) Finish(c);
        }

        static void Finish(Coroutine c) { c.done = true; coroutines.Remove(c); }

        static void Advance(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(co); return; }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) { Finish(co); return; }
                    continue;
                }
                var cur = top.Current;
                if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
                co.wait = cur;
                co.frame = Time.frameCount;
                co.endFrame = endOfFrame;
                if (cur is WaitForSeconds) co.until = Time.time + ((WaitForSeconds)cur).seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            var w = co.wait;
            if (w is WaitForEndOfFrame) return endOfFrame && (co.frame < Time.frameCount || !co.endFrame);
            if (endOfFrame) return false;
            if (w is WaitForSeconds) return Time.time >= co.until;
            if (w is Coroutine) return ((Coroutine)w).done;
            if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
            if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
            return co.frame < Time.frameCount;
        }

        static void ResumeCoroutines()
        {
            foreach (var co in coroutines.ToArray())
                if (!co.done && co.owner && Ready(co)) Advance(co);
        }

        // ---- destroy ----
        internal static void ScheduleDestroy(Object obj, float t) { destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t)); }

        internal static void DestroyNow(Object obj)
        {
            var go = obj as GameObject;
            if (go != null)
            {
                foreach (var g in go.Descend(true).Reverse().ToArray())
                {
                    foreach (var c in g.components.ToArray()) DestroyComponent(c, g.activeInHierarchy);
                    g.destroyed = true;
                    objects.Remove(g);
                }
                if (go.transform.parentTr != null) go.transform.parentTr.children.Remove(go.transform);
                return;
            }
            var comp = obj as Component;
            // Destroying a Transform does nothing here. Unity refuses it and logs an error.
            if (comp != null) { if (!(comp is Transform)) { DestroyComponent(comp, comp.gameObject.activeInHierarchy); comp.gameObject.components.Remove(comp); } return; }
            obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool active)
        {
            var b = c as MonoBehaviour;
            if (b != null)
            {
                if (active && b.enabled && b.awoken) Call(b, "OnDisable", null);
                if (b.awoken) Call(b, "OnDestroy", null);
                StopCoroutines(b, x => true);
            }
            c.destroyed = true;
        }

        // ---- instantiate ----
        internal static Object Clone(Object original, Transform parent, bool worldStays, Vector3? pos, Quaternion? rot)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var srcGo = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (srcGo == null)
            {
                var copy = original.CloneShallow();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>();
            var copyGo = CopyTree(srcGo, map);
            foreach (var pair in map.ToArray())
            {
                var c = pair.Key as Component;
                if (c != null) CopyFields(c, pair.Value, map);
            }
            copyGo.name = srcGo.name + "(Clone)";
            var t = copyGo.transform;
            t.parentTr = null;
            if (parent != null) t.SetParent(parent, worldStays && pos == null);
            if (pos != null) { t.position = pos.Value; t.rotation = rot.Value; }
            var before = copyGo.Descend(true).ToDictionary(g => g, g => false);
            ActiveChanged(copyGo, before);
            return comp != null ? (Object)map[comp] : copyGo;
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map)
        {
            var g = new GameObject(true) { name = src.name, tag = src.tag, layer = src.layer };
            g.selfActive = src.selfActive;
            map[src] = g;
            foreach (var c in src.components)
            {
                var cc = (Component)Activator.CreateInstance(c.GetType(), true);
                cc.go = g;
                g.components.Add(cc);
                map[c] = cc;
            }
            g.SetTransform((Transform)map[src.transform]);
            objects.Add(g);
            foreach (var child in src.transform.children) CopyTree(child.gameObject, map);
            return g;
        }

        static void CopyFields(object src, object dst, Dictionary<object, object> map)
        {
            for (var t = src.GetType(); t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Object).Assembly && t != typeof(MonoBehaviour);
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!engineType && !(f.IsPublic && !f.IsNotSerialized) && !f.IsDefined(typeof(SerializeField), false)) continue;
                    if (t == typeof(MonoBehaviour)) continue;
                    f.SetValue(dst, CopyValue(f.GetValue(src), map));
                }
            }
        }

        static object CopyValue(object v, Dictionary<object, object> map)
        {
            if (v == null || v is string || v.GetType().IsValueType) return v;
            object mapped;
            if (map.TryGetValue(v, out mapped)) return mapped;
            if (v is Object) return v;
            var arr = v as Array;
            if (arr != null)
            {
                var a = Array.CreateInstance(arr.GetType().GetElementType(), arr.Length);
                for (int i = 0; i < arr.Length; i++) a.SetValue(CopyValue(arr.GetValue(i), map), i);
                return a;
            }
            // Dictionaries are copied entry by entry here. Unity does not serialize dictionaries,
            // so its clones keep whatever the field initializer makes.
            if (v is IList || v is IDictionary || v is Events.UnityEventBase)
            {
                var copy = Activator.CreateInstance(v.GetType(), true);
                if (v is IList) foreach (var x in (IList)v) ((IList)copy).Add(CopyValue(x, map));
                else if (v is IDictionary) foreach (DictionaryEntry e in (IDictionary)v) ((IDictionary)copy).Add(e.Key, CopyValue(e.Value, map));
                else CopyFields(v, copy, map);
                return copy;
            }
            // Any other reference, such as an instance of a serializable class, is shared between
            // the original and the clone. Unity gives the clone its own copy.
            return v;
        }
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object wait;
        internal int frame;
        internal bool endFrame, done;
        internal float until;
        internal bool Runs(IEnumerator e) { return root == e || stack.Contains(e); }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal bool done;
        public virtual bool isDone { get { return done; } }
        public virtual float progress { get; internal set; }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public sealed class RequireComponent : Attribute { public RequireComponent(Type type) { } }
}
