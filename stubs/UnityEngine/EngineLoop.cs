// Stand-in for Unity's player loop, not part of Unity's API: the host (the example or a test)
// drives the game with Frame/Run. It calls Awake/OnEnable/Start/Update/OnDisable/OnDestroy/
// OnApplicationQuit by name, runs coroutines and applies Destroy at the end of each frame.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineLoop
    {
        /// <summary>Time.deltaTime before Time.timeScale.</summary>
        public static float step = 1f / 60f;
        public static bool quitRequested;

        internal static int suspended;
        internal static readonly List<Transform> roots = new List<Transform>();
        private static readonly List<GameObject> objects = new List<GameObject>();
        private static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static readonly List<Object> destroyQueue = new List<Object>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator root;
            public Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public float resumeAt;
            public int resumeFrame;
            public Coroutine waitFor;
            public Coroutine handle;
        }

        /// <summary>Destroys every object and forgets the host's assets, input, time, step, screen and log.</summary>
        public static void Reset()
        {
            foreach (var go in objects.ToList())
                DestroyNow(go);
            objects.Clear();
            roots.Clear();
            behaviours.Clear();
            destroyQueue.Clear();
            routines.Clear();
            Resources.Clear();
            Input.Clear();
            Time.Reset();
            Screen.Reset();
            Debug.messages.Clear();
            Steamworks.SteamFriends.storeRequests.Clear();
            quitRequested = false;
            suspended = 0;
            step = 1f / 60f;
        }

        /// <summary>Runs frames until Application.Quit, until() or maxFrames; gives the frames run.</summary>
        public static int Run(int maxFrames, Func<bool> until = null)
        {
            int frames = 0;
            while (frames < maxFrames && !quitRequested && (until == null || !until()))
            {
                Frame();
                frames++;
            }
            return frames;
        }

        public static void Frame()
        {
            Time.Advance(step);
            List<MonoBehaviour> pending;
            while ((pending = behaviours.Where(b => !b.started && b.awoken && b.isActiveAndEnabled && b.IsAlive()).ToList()).Count > 0)
            {
                foreach (var b in pending)
                {
                    b.started = true;
                    if (b.IsAlive())
                        Call(b, "Start");
                }
            }
            // Only Update runs in each frame here, unlike Unity, which also calls FixedUpdate and
            // LateUpdate on its behaviours.
            foreach (var b in behaviours.ToList())
            {
                if (b.started && b.IsAlive() && b.isActiveAndEnabled)
                    Call(b, "Update");
            }
            foreach (var r in routines.ToList())
            {
                if (routines.Contains(r) && (r.waitFor == null || r.waitFor.done) && Time.time >= r.resumeAt && Time.frameCount >= r.resumeFrame)
                    Step(r);
            }
            while (destroyQueue.Count > 0)
            {
                var batch = destroyQueue.ToList();
                destroyQueue.Clear();
                foreach (var obj in batch)
                {
                    if (obj is GameObject go)
                        DestroyNow(go);
                    else if (obj is Component c)
                        DestroyComponent(c);
                    else
                        obj.destroyed = true;
                }
            }
            Input.EndFrame();
        }

        internal static void Quit()
        {
            if (quitRequested)
                return;
            quitRequested = true;
            foreach (var b in behaviours.ToList())
            {
                if (b.IsAlive() && b.isActiveAndEnabled)
                    Call(b, "OnApplicationQuit");
            }
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            return objects.Where(g => !g.destroyed && g.inScene);
        }

        internal static void Created(GameObject go)
        {
            objects.Add(go);
            roots.Add(go.transform);
        }

        internal static void Attached(Component component)
        {
            if (component is MonoBehaviour mb)
                behaviours.Add(mb);
            if (suspended == 0 && component.gameObject.activeInHierarchy)
                Wake(component);
        }

        /// <summary>Fires Awake/OnEnable or OnDisable where a subtree's activity changed.</summary>
        internal static void Refresh(GameObject go)
        {
            if (suspended > 0 || go.destroyed)
                return;
            bool active = go.activeInHierarchy;
            if (active != go.activeCache)
            {
                go.activeCache = active;
                foreach (var c in go.components.ToList())
                {
                    if (!c.IsAlive())
                        continue;
                    if (active)
                        Wake(c);
                    else
                        Sleep(c);
                }
            }
            foreach (var child in go.transform.children.ToList())
                Refresh(child.gameObject);
        }

        private static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                Call(c, "Awake");
            }
            if (c is Behaviour b && b.enabled && c.IsAlive() && c.owner.activeInHierarchy)
                Call(c, "OnEnable");
        }

        private static void Sleep(Component c)
        {
            if (c is Behaviour b && b.enabled && c.awoken)
                Call(c, "OnDisable");
            if (c is MonoBehaviour mb)
                StopCoroutines(mb, null);
        }

        internal static void QueueDestroy(Object obj)
        {
            if (!destroyQueue.Contains(obj))
                destroyQueue.Add(obj);
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
                return;
            foreach (var child in go.transform.children.ToList())
                DestroyNow(child.gameObject);
            foreach (var c in go.components.ToList())
                DestroyComponent(c);
            go.destroyed = true;
            var parent = go.transform.parent;
            if ((object)parent != null)
                parent.children.Remove(go.transform);
            roots.Remove(go.transform);
            objects.Remove(go);
        }

        private static void DestroyComponent(Component c)
        {
            if (c.destroyed)
                return;
            if (c.owner.activeInHierarchy)
                Sleep(c);
            if (c.awoken)
                Call(c, "OnDestroy");
            c.destroyed = true;
            if (c is MonoBehaviour mb)
                behaviours.Remove(mb);
            if (!(c is Transform))
                c.owner.components.Remove(c);
        }

        /// <summary>Calls a parameterless message by name; an exception is logged, as in Unity.</summary>
        internal static void Call(object target, string message)
        {
            var method = FindMethod(target.GetType(), message);
            if (method == null)
                return;
            try
            {
                // The return value is dropped, so a message such as Start written as an
                // IEnumerator only creates its enumerator and never runs its body, unlike Unity,
                // which starts it as a coroutine.
                method.Invoke(target, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, int parameterCount = 0)
        {
            var key = (type, name + "/" + parameterCount);
            if (methods.TryGetValue(key, out var found))
                return found;
            for (var t = type; t != null && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameterCount);
            }
            methods[key] = found;
            return found;
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            var r = new Routine { owner = owner, root = routine, handle = new Coroutine() };
            r.stack.Push(routine);
            routines.Add(r);
            Step(r);
            return r.handle;
        }

        internal static void StopCoroutines(MonoBehaviour owner, IEnumerator routine)
        {
            foreach (var r in routines.Where(r => r.owner == (object)owner && (routine == null || r.root == routine)).ToList())
                Finish(r);
        }

        private static void Finish(Routine r)
        {
            routines.Remove(r);
            r.handle.done = true;
        }

        private static void Step(Routine r)
        {
            r.waitFor = null;
            r.resumeFrame = 0;
            while (r.stack.Count > 0)
            {
                if (!r.owner.IsAlive() || !r.owner.gameObject.activeInHierarchy)
                {
                    Finish(r);
                    return;
                }
                var top = r.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Finish(r);
                    return;
                }
                if (!more)
                {
                    r.stack.Pop();
                    continue;
                }
                switch (top.Current)
                {
                    case WaitForSeconds wait:
                        r.resumeAt = Time.time + wait.seconds;
                        r.resumeFrame = Time.frameCount + 1;
                        return;
                    case Coroutine c:
                        r.waitFor = c;
                        r.resumeFrame = Time.frameCount + 1;
                        return;
                    case IEnumerator nested:
                        r.stack.Push(nested);
                        continue;
                    default:
                        // Any other yielded value, an AsyncOperation included, resumes on the next
                        // frame, unlike Unity, which waits for an AsyncOperation to finish.
                        r.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
            Finish(r);
        }
    }
}
