// Stand-in for the Unity engine: the player loop (lifecycle messages, coroutines, Invoke, Destroy, Instantiate, scenes). Not Unity's code; written from the game's calls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Keeps the world in static lists shared by every run, and Step plays one frame in a fixed
    /// order: Start for behaviours not yet started, Update, resumed coroutines, due Invoke calls,
    /// 2D physics, OnGUI, end-of-frame coroutines, due destroys, then any pending scene load.
    /// Messages are found by reflection, cached per type and name. Reset clears this shared state
    /// between runs.
    /// </summary>
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// Advance has no special case for this instruction, so a coroutine yielding it resumes on the
    /// next frame like any other yielded value; Unity resumes it after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    /// <summary>
    /// This stub's class has only keepWaiting, unlike Unity's CustomYieldInstruction, which also
    /// implements IEnumerator, with MoveNext returning keepWaiting.
    /// </summary>
    public abstract class CustomYieldInstruction
    {
        public abstract bool keepWaiting { get; }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    /// <summary>A running coroutine and what it waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done, endOfFrame;
        internal int frame;
        internal double until;
        internal CustomYieldInstruction custom;
    }

    /// <summary>The engine's state and loop; Host drives it.</summary>
    internal static class Engine
    {
        internal sealed class Pending
        {
            internal readonly MonoBehaviour owner;
            internal readonly string method;
            internal readonly double at;
            internal Pending(MonoBehaviour owner, string method, double at) { this.owner = owner; this.method = method; this.at = at; }
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Pending> invokes = new List<Pending>();
        static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
        internal static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
        internal static bool building, inFrame, pastEndOfFrame;
        internal static int frame, pendingScene = -1;
        internal static double time;

        // ---- magic methods, found by name on the most derived class declaring one

        static readonly Dictionary<(Type, string), MethodInfo[]> magic = new Dictionary<(Type, string), MethodInfo[]>();

        /// <summary>The method taking nothing and the one taking one argument, on the most derived class
        /// declaring either.</summary>
        static MethodInfo[] Find(Type type, string name)
        {
            if (magic.TryGetValue((type, name), out MethodInfo[] found))
                return found;
            found = new MethodInfo[2];
            for (Type t = type; found[0] == null && found[1] == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
                        found[m.GetParameters().Length] = m;
            magic[(type, name)] = found;
            return found;
        }

        /// <summary>Calls the method if the class has one (taking the argument if it can); an IEnumerator
        /// it returns runs as a coroutine. An exception is logged and the game goes on, as in Unity.</summary>
        internal static void Call(MonoBehaviour mb, string name, object arg = null)
        {
            MethodInfo[] found = Find(mb.GetType(), name);
            bool one = found[1] != null && (arg != null || found[0] == null);
            MethodInfo m = one ? found[1] : found[0];
            if (m == null)
                return;
            try
            {
                object result = m.Invoke(mb, one ? new[] { arg } : null);
                if (result is IEnumerator e)
                    StartCoroutine(mb, e);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static bool Alive(MonoBehaviour mb) { return !mb.destroyed && mb.go != null && !mb.go.destroyed; }

        // ---- activation

        /// <summary>Brings the object's tree in line with its active state: Awake and OnEnable for what
        /// became active, OnDisable (and coroutines stopped) for what became inactive.</summary>
        internal static void Refresh(GameObject g)
        {
            if (building || g.destroyed)
                return;
            foreach (Component c in g.components.ToArray())
                if (c is MonoBehaviour mb)
                    Refresh(mb);
            foreach (Transform child in g.tr.children.ToArray())
                Refresh(child.go);
        }

        internal static void Refresh(MonoBehaviour mb)
        {
            if (building || !Alive(mb))
                return;
            if (mb.go.activeInHierarchy)
            {
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.on && !mb.live && Alive(mb) && mb.go.activeInHierarchy)
                {
                    mb.live = true;
                    Call(mb, "OnEnable");
                }
                else if (!mb.on && mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
            }
            else
            {
                StopCoroutines(mb);
                if (mb.live)
                {
                    mb.live = false;
                    Call(mb, "OnDisable");
                }
            }
        }

        internal static Component AddComponent(GameObject g, Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            Attach(g, c);
            if (c is MonoBehaviour mb)
                Refresh(mb);
            return c;
        }

        static void Attach(GameObject g, Component c)
        {
            c.go = g;
            g.components.Add(c);
            if (c is MonoBehaviour mb)
                behaviours.Add(mb);
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
        {
            if (!Alive(mb) || !mb.go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
                return null;
            }
            Coroutine r = new Coroutine { owner = mb, routine = routine };
            routines.Add(r);
            Advance(r);
            return r;
        }

        internal static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine r in routines)
                if (r.owner == (object)mb)
                    r.done = true;
        }

        static void Advance(Coroutine r)
        {
            bool more;
            try
            {
                more = r.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || r.done)
            {
                r.done = true;
                return;
            }
            object y = r.routine.Current;
            r.frame = frame + 1;
            r.until = 0;
            r.custom = y as CustomYieldInstruction;
            r.endOfFrame = y is WaitForEndOfFrame;
            if (r.endOfFrame && inFrame && !pastEndOfFrame)
                r.frame = frame;
            if (y is WaitForSeconds w)
                r.until = time + w.seconds;
        }

        static void Resume(bool endOfFrame)
        {
            foreach (Coroutine r in routines.ToArray())
            {
                if (r.done || r.endOfFrame != endOfFrame || frame < r.frame || time + 1e-6 < r.until)
                    continue;
                if (!Alive(r.owner) || !r.owner.go.activeInHierarchy)
                {
                    r.done = true;
                    continue;
                }
                if (r.custom != null && r.custom.keepWaiting)
                    continue;
                Advance(r);
            }
            routines.RemoveAll(r => r.done);
        }

        static void RunInvokes()
        {
            List<Pending> due = invokes.FindAll(p => p.at <= time + 1e-6);
            due.Sort((a, b) => a.at.CompareTo(b.at));
            foreach (Pending p in due)
            {
                invokes.Remove(p);
                if (Alive(p.owner))
                    Call(p.owner, p.method);
            }
        }

        // ---- destroying

        internal static void Destroy(Object obj, float t)
        {
            if (obj != null)
                doomed.Add(new KeyValuePair<Object, double>(obj, time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject g)
                DestroyTree(g);
            else if (obj is Transform tr)
                DestroyTree(tr.go);
            else if (obj is Component c && !c.destroyed)
            {
                if (c is MonoBehaviour mb)
                    Finish(mb);
                c.destroyed = true;
                c.go.components.Remove(c);
            }
            else if (obj != null)
                obj.destroyed = true;
        }

        static void Finish(MonoBehaviour mb)
        {
            StopCoroutines(mb);
            if (mb.live)
            {
                mb.live = false;
                Call(mb, "OnDisable");
            }
            if (mb.awoken && !mb.destroyed)
                Call(mb, "OnDestroy");
        }

        static void DestroyTree(GameObject g)
        {
            if (g.destroyed)
                return;
            List<GameObject> tree = new List<GameObject>();
            Gather(g, tree);
            foreach (GameObject o in tree)
                foreach (Component c in o.components.ToArray())
                    if (c is MonoBehaviour mb && mb.live && Alive(mb))
                    {
                        mb.live = false;
                        StopCoroutines(mb);
                        Call(mb, "OnDisable");
                    }
            foreach (GameObject o in tree)
                foreach (Component c in o.components.ToArray())
                    if (c is MonoBehaviour mb && Alive(mb))
                        Finish(mb);
            g.tr.Attach(null);
            foreach (GameObject o in tree)
            {
                o.destroyed = true;
                foreach (Component c in o.components)
                    c.destroyed = true;
            }
        }

        static void Gather(GameObject g, List<GameObject> into)
        {
            into.Add(g);
            foreach (Transform child in g.tr.children)
                Gather(child.go, into);
        }

        internal static List<GameObject> Roots()
        {
            return objects.FindAll(o => !o.destroyed && o.tr.up == null);
        }

        // ---- Instantiate

        internal static T Instantiate<T>(T original, Transform parent, bool placed, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
                throw new ArgumentException("Instantiate: the object to copy is null or not a GameObject or component.");
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject copy = CloneTree(source, map);
            foreach (KeyValuePair<Object, Object> pair in map)
                if (pair.Key is Component from && !(from is Transform))
                    CopyFields(from, pair.Value, from.GetType(), map, 0);
            copy.objectName = source.name + "(Clone)";
            if (parent != null)
                copy.tr.Attach(parent);
            else
            {
                copy.tr.localPosition = source.tr.position;
                copy.tr.localRotation = source.tr.rotation;
            }
            if (placed)
            {
                copy.tr.position = position;
                copy.tr.rotation = rotation;
            }
            Refresh(copy);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject g = new GameObject(source.name) { tag = source.tag, layer = source.layer, self = source.self };
            g.tr.localPosition = source.tr.localPosition;
            g.tr.localRotation = source.tr.localRotation;
            g.tr.localScale = source.tr.localScale;
            map[source] = g;
            map[source.tr] = g.tr;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed)
                    continue;
                Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                if (c is Behaviour b)
                    ((Behaviour)n).on = b.on;
                Attach(g, n);
                map[c] = n;
            }
            foreach (Transform child in source.tr.children)
                if (!child.go.destroyed)
                    CloneTree(child.go, map).tr.Attach(g.tr);
            return g;
        }

        /// <summary>Copies the fields Unity serializes: public or [SerializeField], not static, not
        /// [NonSerialized], of a type Unity serializes.</summary>
        static void CopyFields(object from, object to, Type type, Dictionary<Object, Object> map, int depth)
        {
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && Serializable(f.FieldType))
                        f.SetValue(to, Copy(f.GetValue(from), map, depth));
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
                return true;
            if (t.IsArray)
                return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Serializable(t.GetGenericArguments()[0]);
            if (t.IsValueType && t.Namespace == "UnityEngine")
                return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericType && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
        }

        static object Copy(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v == null || v is string || v.GetType().IsValueType)
                return v;
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++)
                    n.SetValue(Copy(a.GetValue(i), map, depth), i);
                return n;
            }
            if (v is IList list)
            {
                IList n = (IList)Activator.CreateInstance(v.GetType());
                foreach (object item in list)
                    n.Add(Copy(item, map, depth));
                return n;
            }
            if (depth >= 10)
                return null;
            object copy = Activator.CreateInstance(v.GetType(), true);
            CopyFields(v, copy, v.GetType(), map, depth + 1);
            return copy;
        }

        // ---- scenes and frames

        internal static void LoadScene(int index)
        {
            pendingScene = -1;
            if (!scenes.TryGetValue(index, out Action build))
            {
                Debug.LogError("Scene " + index + " couldn't be loaded: the host registered no scene with that index.");
                return;
            }
            foreach (GameObject root in Roots())
                if (!root.keep)
                    DestroyTree(root);
            building = true;
            try
            {
                build();
            }
            finally
            {
                building = false;
            }
            foreach (GameObject root in Roots())
                Refresh(root);
            SceneManager.Loaded(index);
        }

        internal static void Step(float dt)
        {
            frame++;
            inFrame = true;
            pastEndOfFrame = false;
            Time.unscaledDeltaTime = dt;
            // deltaTime is never capped in this stub; in Unity it is limited to
            // Time.maximumDeltaTime however long the real frame took.
            Time.deltaTime = dt * Time.timeScale;
            time += Time.deltaTime;
            Input.BeginFrame();
            MonoBehaviour[] all = behaviours.ToArray();
            foreach (MonoBehaviour mb in all)
                if (Alive(mb) && mb.awoken && !mb.started && mb.on && mb.go.activeInHierarchy)
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
            foreach (MonoBehaviour mb in all)
                if (Alive(mb) && mb.started && mb.on && mb.go.activeInHierarchy)
                    Call(mb, "Update");
            Resume(false);
            RunInvokes();
            // Physics steps once a frame here, after Update, and no FixedUpdate or LateUpdate
            // messages are sent; Unity steps physics on a fixed timestep before Update, calling
            // FixedUpdate each step, and calls LateUpdate after Update.
            Physics2D.Step();
            GUI.lines.Clear();
            // OnGUI is called once a frame in this stub; Unity calls it once for each GUI event,
            // so usually several times a frame.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Alive(mb) && mb.awoken && mb.on && mb.go.activeInHierarchy)
                    Call(mb, "OnGUI");
            pastEndOfFrame = true;
            Resume(true);
            foreach (KeyValuePair<Object, double> d in doomed.ToArray())
                if (d.Value <= time + 1e-6)
                {
                    doomed.Remove(d);
                    DestroyNow(d.Key);
                }
            Compact();
            if (pendingScene >= 0)
                LoadScene(pendingScene);
            Input.EndFrame();
            inFrame = false;
        }

        static void Compact()
        {
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(mb => !Alive(mb));
            invokes.RemoveAll(p => !Alive(p.owner));
        }

        internal static void Reset()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (Alive(mb) && mb.awoken)
                    Call(mb, "OnApplicationQuit");
            for (int pass = 0; pass < 3; pass++)
                foreach (GameObject root in Roots())
                    DestroyTree(root);
            objects.Clear();
            behaviours.Clear();
            routines.Clear();
            invokes.Clear();
            doomed.Clear();
            pendingScene = -1;
            building = inFrame = false;
            frame = 0;
            time = 0;
            Time.timeScale = 1f;
            Time.deltaTime = Time.unscaledDeltaTime = 0f;
            Input.Clear();
            GUI.lines.Clear();
            Physics2D.Clear();
            PlayerPrefs.Drop();
            Social.bests.Clear();
            Random.InitState(0);
        }
    }
}
