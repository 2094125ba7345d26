// Stand-in for the Unity player loop: the scene list, scene loading, messages, coroutines, Invoke and frames.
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
        // Host side: the build's scene list, the host's layout of a scene, and whether the game quit.
        public static string[] scenes = new string[0];
        public static Action<string> layOut;
        public static bool quit;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static List<Invocation> invokes = new List<Invocation>();
        internal static bool loading;
        static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        internal class Invocation
        {
            internal MonoBehaviour owner;
            internal string method;
            internal double due;
        }

        public static IEnumerable<GameObject> All()
        {
            return roots.ToArray().SelectMany(Tree);
        }

        static IEnumerable<GameObject> Tree(GameObject go)
        {
            return new[] { go }.Concat(go.transform.children.ToArray().SelectMany(t => Tree(t.gameObject)));
        }

        public static void Load(int index)
        {
            foreach (GameObject go in roots.Where(go => !go.kept).ToArray()) DestroyNow(go);
            SceneManager.active = new Scene { name = scenes[index], buildIndex = index };
            loading = true;
            layOut(scenes[index]);
            loading = false;
            foreach (GameObject go in roots.ToArray())
                if (go.activeSelf) Changed(go, true);
            SceneManager.RaiseLoaded();
        }

        public static void Step()
        {
            Time.frameCount++;
            // Every frame lasts exactly 1/60 s of real time, and deltaTime is timeScale/60, e.g.
            // about 0.0083 at timeScale 0.5; Unity measures real frame times.
            Time.deltaTime = Time.timeScale / 60f;
            Time.scaled += Time.deltaTime;
            Time.real += 1.0 / 60;
            foreach (MonoBehaviour b in Live())
                if (!b.started && IsLive(b)) { b.started = true; Send(b, "Start"); }
            foreach (MonoBehaviour b in Live()) if (b.started && IsLive(b)) Send(b, "Update");
            foreach (Coroutine c in coroutines.ToArray())
                if (!c.done && c.frame < Time.frameCount && (c.realtime ? Time.real : Time.scaled) >= c.until - 1e-6) Advance(c);
            foreach (Invocation i in invokes.ToArray())
            {
                if (Time.scaled < i.due - 1e-6) continue;
                invokes.Remove(i);
                if (!i.owner.destroyed) Call(i.owner, Message(i.owner.GetType(), i.method));
            }
            foreach (MonoBehaviour b in Live()) if (b.started && IsLive(b)) Send(b, "LateUpdate");
            foreach (Object o in pendingDestroy.ToArray()) DestroyNow(o);
            pendingDestroy.Clear();
            SceneManager.EndOfFrame();
            Input.EndFrame();
        }

        static MonoBehaviour[] Live()
        {
            return All().Where(go => go.activeInHierarchy).SelectMany(go => go.components).OfType<MonoBehaviour>().ToArray();
        }

        static bool IsLive(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy; }

        internal static MethodInfo Message(Type type, string name)
        {
            if (!messages.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null; t = t.BaseType)
                    method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                messages[(type, name)] = method;
            }
            return method;
        }

        internal static void Send(MonoBehaviour b, string name) { Call(b, Message(b.GetType(), name)); }

        static void Call(MonoBehaviour b, MethodInfo method)
        {
            if (method == null) return;
            try { method.Invoke(b, null); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static void Wake(MonoBehaviour b)
        {
            if (!b.awoken) { b.awoken = true; Send(b, "Awake"); }
            if (b.enabled && !b.onEnabled && !b.destroyed && b.gameObject.activeInHierarchy) { b.onEnabled = true; Send(b, "OnEnable"); }
        }

        // The object's activeInHierarchy became `on`: the messages of it and of its active children.
        internal static void Changed(GameObject go, bool on)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (on) { if (!go.activeInHierarchy) return; Wake(b); continue; }
                StopCoroutines(b, null);
                if (b.onEnabled) { b.onEnabled = false; Send(b, "OnDisable"); }
            }
            if (on && !go.activeInHierarchy) return;
            foreach (Transform child in go.transform.children.ToArray())
                if (child.gameObject.activeSelf) Changed(child.gameObject, on);
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy) Changed(go, false);
                if (go.transform.parent is null) roots.Remove(go); else go.transform.parent.children.Remove(go.transform);
                foreach (GameObject g in Tree(go).ToArray())
                {
                    g.destroyed = true;
                    foreach (Component c in g.components) { c.destroyed = true; if (c is MonoBehaviour b && b.awoken) Send(b, "OnDestroy"); }
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { StopCoroutines(b, null); if (b.onEnabled) Send(b, "OnDisable"); if (b.awoken) Send(b, "OnDestroy"); }
                c.gameObject.components.Remove(c);
                c.destroyed = true;
            }
            else obj.destroyed = true;
        }

        internal static GameObject Clone(GameObject original)
        {
            bool wasLoading = loading;
            loading = true;
            var map = new Dictionary<Object, Object>();
            GameObject copy = Copy(original, null, map);
            foreach (var pair in map)
                if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
            copy.name = original.name + " (Clone)";
            loading = wasLoading;
            if (!loading && copy.activeSelf) Changed(copy, true);
            return copy;
        }

        static GameObject Copy(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            var copy = new GameObject(original.name, original.transform.GetType()) { tag = original.tag };
            if (!original.activeSelf) copy.SetActive(false);
            if (!(parent is null)) copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components.Skip(1)) map[c] = copy.Attach(c.GetType());
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform, map);
            return copy;
        }

        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Object); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Object).Assembly;
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !serialized) continue;
                    object value = f.GetValue(from);
                    // Only direct Unity object references are remapped to the copy. Arrays, lists
                    // and other objects are shared with the original, so references inside them
                    // are not remapped as Unity would do. Fields Unity cannot serialize are copied
                    // too.
                    f.SetValue(to, value is Object o && map.TryGetValue(o, out Object mapped) ? mapped : value);
                }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = owner, routine = routine, name = name };
            coroutines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            bool more = false;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Debug.LogException(e); }
            if (!more || c.done) { c.done = true; coroutines.Remove(c); return; }
            object wait = c.routine.Current;
            c.frame = Time.frameCount;
            c.realtime = wait is WaitForSecondsRealtime;
            // Any other yield value, a nested IEnumerator or Coroutine included, waits one frame
            // here; Unity waits for the nested routine to finish.
            c.until = wait is WaitForSeconds w ? Time.scaled + w.seconds : wait is WaitForSecondsRealtime r ? Time.real + r.seconds : 0;
        }

        internal static void StopCoroutines(MonoBehaviour owner, string name)
        {
            foreach (Coroutine c in coroutines.Where(c => ReferenceEquals(c.owner, owner) && (name == null || c.name == name)).ToArray())
            {
                c.done = true;
                coroutines.Remove(c);
            }
        }

        internal static void Quit()
        {
            if (quit) return;
            // Quitting sends OnApplicationQuit but no OnDisable or OnDestroy, which Unity sends as
            // it tears the scene down.
            foreach (MonoBehaviour b in Live()) Send(b, "OnApplicationQuit");
            PlayerPrefs.Save();
            quit = true;
        }
    }
}
