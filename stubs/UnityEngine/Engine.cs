// A plain stand-in for the game engine, which cannot be had here: the scene and its frame loop,
// which the start (example/) calls once a frame. Not the engine rebuilt: no renderer, no editor.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Example")]

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        internal static readonly List<(Object obj, double time)> delayedDestroys = new List<(Object, double)>();
        internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Action<int> buildScene;
        internal static double clock;

        // Clears everything and has the builder make the given scene; the builder makes each scene loaded later too.
        internal static void Start(int level, Action<int> builder)
        {
            objects.Clear();
            destroyQueue.Clear();
            delayedDestroys.Clear();
            loads.Clear();
            coroutines.Clear();
            Physics.Reset();
            Input.Reset();
            Time.timeScale = 1;
            Time.frameCount = 0;
            clock = 0;
            Cursor.visible = true;
            Application.Reset(level);
            buildScene = builder;
            builder(level);
        }

        // A prefab is kept out of the running scene: it gets no messages, contacts or finds.
        internal static void MakePrefab(GameObject go)
        {
            objects.Remove(go);
            go.prefab = true;
        }

        internal static IEnumerable<Component> Components() { return objects.ToList().SelectMany(o => o.components).Where(c => !c.destroyed); }

        static IEnumerable<MonoBehaviour> Scripts() { return Components().OfType<MonoBehaviour>().Where(b => b.enabled).ToList(); }

        // One frame of 0.02 s of game time, scaled by Time.timeScale.
        internal static void Frame()
        {
            Time.frameCount++;
            // Unlike Unity, whose deltaTime follows real time and whose FixedUpdate can run zero
            // or several times a frame on its own fixed step, this stub always advances 0.02 s
            // scaled by timeScale and runs FixedUpdate and the physics step exactly once per frame
            // whenever timeScale is above zero.
            Time.deltaTime = 0.02f * Time.timeScale;
            clock += Time.deltaTime;
            foreach (AsyncOperation load in loads.ToList())
            {
                if (load.allowSceneActivation && load.progress >= 0.9f) Load(load);
                else load.progress = Math.Min(0.9f, load.progress + 0.25f);
            }
            StartScripts();
            if (Time.timeScale > 0)
            {
                SendAll("FixedUpdate");
                Physics.Step(Time.deltaTime);
            }
            StartScripts();
            SendAll("Update");
            foreach (Coroutine c in coroutines.ToList())
            {
                // Only a WaitForSeconds or an unfinished AsyncOperation holds a coroutine back
                // here. Any other yielded value, a nested coroutine included, resumes it the next
                // frame, whereas Unity waits for a nested coroutine to finish.
                object waiting = c.routine.Current;
                if (c.owner == null) coroutines.Remove(c);
                else if (Time.frameCount >= c.resumeFrame && clock >= c.resumeTime - 1e-4 && !(waiting is AsyncOperation && !((AsyncOperation)waiting).isDone))
                    Resume(c);
            }
            foreach (Animation a in Components().OfType<Animation>().Where(a => a.enabled).ToList()) a.Advance(Time.deltaTime);
            SendAll("LateUpdate");
            Input.EndFrame();
            foreach ((Object obj, double time) due in delayedDestroys.Where(d => clock >= d.time - 1e-4).ToList())
            {
                delayedDestroys.Remove(due);
                destroyQueue.Add(due.obj);
            }
            DestroyQueued();
        }

        // Destroy takes effect here, at the end of the frame.
        internal static void DestroyQueued()
        {
            while (destroyQueue.Count > 0)
            {
                Object o = destroyQueue[0];
                destroyQueue.RemoveAt(0);
                // A Transform in the queue is dropped silently here, whereas Unity refuses to
                // destroy a Transform and logs an error.
                if (o is GameObject) DestroyNow((GameObject)o);
                else if (o is Component && !(o is Transform))
                {
                    o.destroyed = true;
                    ((Component)o).gameObject.components.Remove((Component)o);
                }
            }
        }

        // Every object not kept by DontDestroyOnLoad goes, and the builder makes the new scene.
        static void Load(AsyncOperation load)
        {
            loads.Clear();
            foreach (GameObject go in objects.ToList())
                if (!go.transform.Root.gameObject.keptOnLoad) DestroyNow(go);
            Application.loadedLevel = load.level;
            buildScene(load.level);
            load.progress = 1;
            load.isDone = true;
        }

        static void DestroyNow(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToList()) DestroyNow(child.gameObject);
            go.destroyed = true;
            objects.Remove(go);
            go.transform.SetLocalParent(null);
        }

        internal static void StartScripts()
        {
            for (List<MonoBehaviour> fresh; (fresh = Scripts().Where(b => !b.started).ToList()).Count > 0;)
                foreach (MonoBehaviour b in fresh)
                {
                    b.started = true;
                    Send(b, "Start");
                }
        }

        static void SendAll(string message)
        {
            foreach (MonoBehaviour b in Scripts())
                if (b.started && b.enabled && b != null) Send(b, message);
        }

        internal static void SendToObject(GameObject go, string message, object argument)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList()) Send(b, message, argument);
        }

        // The most derived method of that name, whatever its access.
        internal static MethodInfo Message(Type type, string name)
        {
            MethodInfo m;
            if (messages.TryGetValue((type, name), out m)) return m;
            for (Type t = type; m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
            return messages[(type, name)] = m;
        }

        // A script's exception is written to standard error and the frame goes on, as in the engine.
        internal static void Send(MonoBehaviour b, string message, object argument = null)
        {
            MethodInfo m = Message(b.GetType(), message);
            if (m == null) return;
            try { m.Invoke(b, m.GetParameters().Length == 0 ? null : new[] { argument }); }
            catch (TargetInvocationException e) { Console.Error.WriteLine(e.InnerException); }
        }

        internal static void Resume(Coroutine c)
        {
            coroutines.Remove(c);
            bool more;
            try { more = c.routine.MoveNext(); }
            catch (Exception e) { Console.Error.WriteLine(e); more = false; }
            if (!more) return;
            WaitForSeconds wait = c.routine.Current as WaitForSeconds;
            c.resumeFrame = Time.frameCount + 1;
            c.resumeTime = wait == null ? 0 : clock + wait.seconds;
            coroutines.Add(c);
        }
    }
}
