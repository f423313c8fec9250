// Stand-in for the Unity player loop: the host-facing side that steps frames, builds scenes,
// clones objects and delivers messages. Plain and deterministic; not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> Objects = new List<GameObject>();
        internal static readonly List<Object> PendingDestroy = new List<Object>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();

        static readonly List<MonoBehaviour> Built = new List<MonoBehaviour>();
        static readonly Dictionary<(Type, string), MethodInfo> Messages = new Dictionary<(Type, string), MethodInfo>();
        static float _fixedTime;

        /// <summary>True while a scene builder runs: Awake and OnEnable wait until it ends.</summary>
        public static bool Building { get; private set; }

        /// <summary>Destroys everything and puts every stand-in back to its starting state.</summary>
        public static void Reset()
        {
            foreach (GameObject go in Objects.ToList()) DestroyNow(go, false);
            Objects.Clear();
            PendingDestroy.Clear();
            Coroutines.Clear();
            Built.Clear();
            _fixedTime = 0;
            Time.Reset();
            Input.Reset();
            PlayerPrefs.Reset();
            Application.Reset();
            Physics2D.Reset();
            SceneManager.Reset();
            Random.InitState(0);
            Screen.width = 1920;
            Screen.height = 1080;
            Lean.LeanTouch.OnFingerDrag = null;
            Lean.LeanTouch.OnFingerSwipe = null;
            UnityEngine.Advertisements.Advertisement.NextResult = UnityEngine.Advertisements.ShowResult.Finished;
            UnityEngine.Purchasing.UnityPurchasing.PayNextPurchase = false;
            UnityEngine.SocialPlatforms.Impl.LeaderboardUI.ShowCount = 0;
        }

        /// <summary>Runs one frame of 1/60 s of unscaled time.</summary>
        public static void Step()
        {
            Time.Advance(FrameTime);
            while (_fixedTime + Time.fixedDeltaTime <= Time.time)
            {
                _fixedTime += Time.fixedDeltaTime;
                Time.inFixedStep = true;
                foreach (MonoBehaviour mb in Live()) Send(mb, "FixedUpdate");
                Physics2D.Simulate(Time.fixedDeltaTime);
                Time.inFixedStep = false;
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (!mb.started) Start(mb);
            }
            foreach (MonoBehaviour mb in Live())
            {
                if (mb.started) Send(mb, "Update");
            }
            // This stub has no LateUpdate pass, while Unity sends LateUpdate to enabled behaviours
            // after Update and after the coroutines that resume each frame.
            foreach (Coroutine co in Coroutines.ToList())
            {
                if (co.done || co.startFrame == Time.frameCount) continue;
                if (co.waitingOn is Coroutine inner && !inner.done) continue;
                if (co.waitingOn is AsyncOperation op && !op.isDone) continue;
                Advance(co);
            }
            Coroutines.RemoveAll(co => co.done);
            // OnGUI is sent once per frame here. Unity calls it at least twice a frame, for the
            // layout and repaint events, and again for each input event.
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnGUI");
            SceneManager.LoadPending();
            foreach (Object obj in PendingDestroy.ToList()) DestroyNow(obj, true);
            PendingDestroy.Clear();
            Input.EndFrame();
        }

        /// <summary>Runs frames for the given seconds of unscaled time.</summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.RoundToInt(seconds / FrameTime);
            for (int i = 0; i < frames && !Application.QuitRequested; i++) Step();
        }

        /// <summary>Sends OnApplicationPause to every live behaviour, as when the app goes to the background.</summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Live()) Send(mb, "OnApplicationPause", paused);
        }

        /// <summary>Builds a scene: Awake and OnEnable run after the builder has set every field.</summary>
        internal static void Build(Action builder)
        {
            Building = true;
            try
            {
                builder();
            }
            finally
            {
                Building = false;
            }
            List<MonoBehaviour> built = Built.ToList();
            Built.Clear();
            foreach (MonoBehaviour mb in built)
            {
                if (mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                if (!mb.awoken) Awake(mb);
                if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy) Enable(mb);
            }
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in Objects.ToList())
            {
                if (go && go.transform.parent == null && !go.persistent) DestroyNow(go, true);
            }
        }

        internal static IEnumerable<MonoBehaviour> Live()
        {
            return Objects.ToList().Where(go => go && go.activeInHierarchy)
                .SelectMany(go => go.components.ToList()).OfType<MonoBehaviour>()
                .Where(mb => !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy);
        }

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            if (Building)
            {
                Built.Add(mb);
                return;
            }
            if (!mb.gameObject.activeInHierarchy) return;
            Awake(mb);
            if (mb.enabled && mb.gameObject.activeInHierarchy) Enable(mb);
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (Building) return;
            List<MonoBehaviour> behaviours = Hierarchy(go).SelectMany(g => g.components).OfType<MonoBehaviour>().ToList();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.destroyed) continue;
                if (nowActive)
                {
                    if (!mb.gameObject.activeInHierarchy) continue;
                    if (!mb.awoken) Awake(mb);
                    if (mb.enabled && !mb.enableCalled && mb.gameObject.activeInHierarchy) Enable(mb);
                }
                else
                {
                    if (mb.enableCalled) Disable(mb);
                    foreach (Coroutine co in Coroutines.Where(co => co.owner == (object)mb)) co.done = true;
                }
            }
        }

        static IEnumerable<GameObject> Hierarchy(GameObject go)
        {
            yield return go;
            foreach (Transform child in go.transform.children.ToList())
            {
                if (!child.gameObject.activeSelf) continue;
                foreach (GameObject g in Hierarchy(child.gameObject)) yield return g;
            }
        }

        static void Awake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Send(mb, "Awake");
        }

        static void Start(MonoBehaviour mb)
        {
            mb.started = true;
            Send(mb, "Start");
        }

        internal static void Enable(MonoBehaviour mb)
        {
            mb.enableCalled = true;
            Send(mb, "OnEnable");
        }

        internal static void Disable(MonoBehaviour mb)
        {
            mb.enableCalled = false;
            Send(mb, "OnDisable");
        }

        /// <summary>
        /// No OnDestroy is sent to the behaviours destroyed here, whereas Unity calls OnDestroy on
        /// each behaviour whose Awake ran.
        /// </summary>
        static void DestroyNow(Object obj, bool withMessages)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (withMessages && go.activeInHierarchy) ActiveChanged(go, false);
                foreach (GameObject g in AllBelow(go).ToList())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) c.destroyed = true;
                    Objects.Remove(g);
                }
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
            }
            else if (obj is Component c)
            {
                if (withMessages && c is MonoBehaviour mb && mb.enableCalled) Disable(mb);
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
        }

        static IEnumerable<GameObject> AllBelow(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.SelectMany(t => AllBelow(t.gameObject)));
        }

        /// <summary>Calls a message found by name on the most derived type, any visibility, as Unity does.</summary>
        internal static void Send(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo method = FindMessage(mb.GetType(), message, args.Length);
            if (method == null) return;
            try
            {
                // The return value is dropped, so a Start written as an IEnumerator never runs its
                // body here. Unity starts such a Start as a coroutine.
                method.Invoke(mb, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo FindMessage(Type type, string message, int argCount)
        {
            if (Messages.TryGetValue((type, message), out MethodInfo cached)) return cached;
            MethodInfo found = null;
            for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length == argCount);
            }
            Messages[(type, message)] = found;
            return found;
        }

        internal static void Advance(Coroutine co)
        {
            co.waitingOn = null;
            while (!co.done && co.stack.Count > 0)
            {
                IEnumerator top = co.stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    co.done = true;
                    return;
                }
                if (co.done) return;
                if (!more)
                {
                    co.stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    co.stack.Push(nested);
                    continue;
                }
                co.waitingOn = top.Current;
                return;
            }
            co.done = true;
        }

        /// <summary>Clones a hierarchy with its components; references inside it point at the clones.</summary>
        internal static GameObject Clone(GameObject original)
        {
            var map = new Dictionary<Object, Object>();
            var behaviours = new List<MonoBehaviour>();
            GameObject clone = CloneObject(original, null, map, behaviours);
            clone.name = original.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component source) CopyFields(source, (Component)pair.Value, map);
            }
            foreach (MonoBehaviour mb in behaviours) Added(mb);
            return clone;
        }

        static GameObject CloneObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<MonoBehaviour> behaviours)
        {
            GameObject go = source.transform is RectTransform
                ? new GameObject(source.name, typeof(RectTransform))
                : new GameObject(source.name);
            go.tag = source.tag;
            go.layer = source.layer;
            go.activeSelf = source.activeSelf;
            if (parent != null) go.transform.SetParent(parent, false);
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType());
                go.Attach(copy);
                map[c] = copy;
                if (copy is MonoBehaviour mb) behaviours.Add(mb);
            }
            foreach (Transform child in source.transform.children)
            {
                CloneObject(child.gameObject, go.transform, map, behaviours);
            }
            return go;
        }

        /// <summary>
        /// Copies are shallow here. A serialized List, an array of non-Object elements or a
        /// serializable class instance is shared by the original and the clone, and a List of
        /// Objects keeps pointing at the originals. A public field of a type Unity does not
        /// serialize, such as a Dictionary, is copied as well. Unity's Instantiate gives the clone
        /// its own copies, redirects references inside the hierarchy, and leaves unserialized
        /// fields as the new instance's initializers set them.
        /// </summary>
        static void CopyFields(Component source, Component target, Dictionary<Object, Object> map)
        {
            if (source is Behaviour b) ((Behaviour)target)._enabled = b._enabled;
            for (Type t = source.GetType(); t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
                    if (!serialized || f.IsInitOnly) continue;
                    f.SetValue(target, Remap(f.GetValue(source), map));
                }
            }
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value is Object o && map.TryGetValue(o, out Object mapped)) return mapped;
            if (value is Array array && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                var copy = (Array)array.Clone();
                for (int i = 0; i < copy.Length; i++) copy.SetValue(Remap(copy.GetValue(i), map), i);
                return copy;
            }
            return value;
        }
    }
}
