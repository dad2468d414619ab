// The host side of the engine stand-in (not a Unity class): the one world of objects, the frame loop
// (input, FixedUpdate and physics, Update, coroutines, LateUpdate, end of frame), the lifecycle
// messages (Awake, OnEnable, Start, OnDisable, OnDestroy, OnLevelWasLoaded), deferred Awake while a
// build runs, prefab templates, scene setups and their loading, and Reset for tests.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FrameTime = 1f / 60f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> destroyQueue = new List<Object>();
        static readonly Dictionary<int, (string name, Action setup)> scenesByIndex = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, (int index, Action setup)> scenesByName = new Dictionary<string, (int, Action)>();
        static (int index, string name, Action setup, AsyncOperation op)? pendingLoad;
        static List<GameObject> toWake = new List<GameObject>();
        static int buildDepth;
        static bool inEndOfFrame;

        public static bool QuitRequested { get; internal set; }

        // Hooks for the other stand-ins: before input is latched, after each physics step, after a reset.
        public static event Action BeforeFrame, AfterFixedUpdate, OnReset;

        // The world to nothing: objects (destroyed as a quitting player destroys them, OnDisable then
        // OnDestroy), scenes, time, input, physics, the Resources registry, the PlayerPrefs cache (read
        // again from its file), Random's seed.
        public static void Reset()
        {
            objects.FindAll(go => go.transform.parent == null).ForEach(DestroyNow);
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            destroyQueue.Clear();
            scenesByIndex.Clear();
            scenesByName.Clear();
            pendingLoad = null;
            toWake = new List<GameObject>();
            buildDepth = 0;
            inEndOfFrame = false;
            QuitRequested = false;
            Application.loadedLevel = -1;
            Application.loadedLevelName = string.Empty;
            Time.Reset();
            Input.Reset();
            Physics.Reset();
            Resources.Clear();
            PlayerPrefs.Reload();
            Random.Reseed();
            OnReset?.Invoke();
        }

        // index -1: a scene with a name only.
        public static void RegisterScene(int index, string name, Action setup)
        {
            if (index >= 0)
            {
                scenesByIndex[index] = (name, setup);
            }
            scenesByName[name] = (index, setup);
        }

        // Marks go (and what is under it) as a template outside the scene: no messages, not found.
        public static GameObject Prefab(GameObject go)
        {
            go.template = true;
            RefreshTree(go);
            return go;
        }

        // Runs build with Awake deferred: the objects it makes or activates wake when it is done.
        public static void Build(Action build)
        {
            buildDepth++;
            try
            {
                build();
            }
            finally
            {
                if (--buildDepth == 0)
                {
                    List<GameObject> list = toWake;
                    toWake = new List<GameObject>();
                    foreach (GameObject go in list)
                    {
                        go.queued = false;
                        Array.ForEach(go.components.ToArray(), Refresh);
                    }
                }
            }
        }

        // Live root objects of the scene, prefabs aside.
        public static IEnumerable<GameObject> SceneObjects()
        {
            return objects.FindAll(go => !go.destroyed && go.transform.parent == null && !go.template);
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-4);
            for (int i = 0; i < frames && !QuitRequested; i++)
            {
                Step();
            }
        }

        // One frame.
        public static void Step()
        {
            BeforeFrame?.Invoke();
            Input.BeginFrame();
            Time.BeginFrame();
            objects.RemoveAll(go => go.destroyed);
            components.RemoveAll(c => c.destroyed);
            coroutines.RemoveAll(c => c.done);
            Phase("Start");
            while (Time.NextFixedStep())
            {
                Time.inFixedUpdate = true;
                try
                {
                    Phase("FixedUpdate");
                    Physics.Simulate(Time.fixedDeltaTime);
                    AfterFixedUpdate?.Invoke();
                }
                finally
                {
                    Time.inFixedUpdate = false;
                }
            }
            Phase("Start");
            Phase("Update");
            ResumeCoroutines(false);
            Phase("LateUpdate");
            EndOfFrame();
        }

        // Start for live components that have not started; else the message for those that have.
        static void Phase(string message)
        {
            bool start = message == "Start";
            foreach (Component c in components.ToArray())
            {
                if (c.isLive && !c.destroyed && c.hasStarted != start)
                {
                    c.hasStarted = true;
                    Messages.Call(c, message);
                }
            }
        }

        static void ResumeCoroutines(bool endOfFrame)
        {
            for (int i = 0; i < coroutines.Count; i++)
            {
                if (Ready(coroutines[i], endOfFrame))
                {
                    Advance(coroutines[i]);
                }
            }
        }

        static void EndOfFrame()
        {
            inEndOfFrame = true;
            foreach (Camera camera in Camera.allCameras)
            {
                Messages.Send(camera.gameObject, "OnPostRender");
            }
            ResumeCoroutines(true);
            inEndOfFrame = false;
            while (destroyQueue.Count > 0)
            {
                Object[] list = destroyQueue.ToArray();
                destroyQueue.Clear();
                Array.ForEach(list, DestroyNow);
            }
            if (pendingLoad != null)
            {
                var load = pendingLoad.Value;
                pendingLoad = null;
                LoadNow(load.index, load.name, load.setup, load.op);
            }
        }

        // ---- Coroutines ----

        static bool Ready(Coroutine c, bool endOfFrame)
        {
            if (!c.done && (!c.owner || !c.owner.gameObject.activeInHierarchy))
            {
                c.done = true;
            }
            return !c.done && c.atEndOfFrame == endOfFrame && Time.frameCount >= c.frame && Time.time >= c.until
                && !(c.waitFor is Coroutine inner && !inner.done) && !(c.waitFor is AsyncOperation op && !op.isDone);
        }

        // Runs the coroutine to its next yield and notes what that yield waits for.
        internal static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                c.done = true;
                return;
            }
            object y = c.routine.Current;
            c.atEndOfFrame = y is WaitForEndOfFrame;
            c.frame = Time.frameCount + (c.atEndOfFrame && !inEndOfFrame ? 0 : 1);
            c.until = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
            c.waitFor = y is IEnumerator nested ? c.owner.StartCoroutine(nested) : y;
        }

        // ---- Lifecycle ----

        // Brings one component's state in line with its object: Awake once the object is active in the
        // scene (after the build, inside Build), then OnEnable or OnDisable as it is live or not.
        internal static void Refresh(Component c)
        {
            GameObject go = c.gameObject;
            if (c.destroyed)
            {
                return;
            }
            if (!go.InScene || !go.activeInHierarchy)
            {
                Disable(c);
                if (c is MonoBehaviour mb && !go.activeInHierarchy)
                {
                    mb.StopAllCoroutines();
                }
                return;
            }
            if (buildDepth > 0)
            {
                if (!go.queued)
                {
                    go.queued = true;
                    toWake.Add(go);
                }
                return;
            }
            if (!c.hasAwoken)
            {
                c.hasAwoken = true;
                Messages.Call(c, "Awake");
                if (c.destroyed || !go.activeInHierarchy)
                {
                    return;
                }
            }
            if (c.isLive != c.WantsEnabled)
            {
                c.isLive = !c.isLive;
                Messages.Call(c, c.isLive ? "OnEnable" : "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject go)
        {
            foreach (Component c in go.components.ToArray())
            {
                Refresh(c);
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                RefreshTree(child.gameObject);
            }
        }

        // Destroys at once: OnDisable then OnDestroy through the hierarchy, then gone.
        internal static void DestroyNow(Object obj)
        {
            if (!obj)
            {
                return;
            }
            if (obj is GameObject go)
            {
                var tree = new List<Component>();
                Gather(go.transform, tree);
                tree.ForEach(Disable);
                tree.ForEach(End);
                tree.ForEach(c => c.gameObject.destroyed = true);
                go.transform.SetParentRaw(null);
            }
            else if (obj is Component c && !(c is Transform))
            {
                Disable(c);
                End(c);
                c.gameObject.components.Remove(c);
            }
            else if (!(obj is Component))
            {
                obj.destroyed = true;
            }
        }

        static void Gather(Transform t, List<Component> tree)
        {
            tree.AddRange(t.gameObject.components);
            foreach (Transform child in t.children)
            {
                Gather(child, tree);
            }
        }

        static void Disable(Component c)
        {
            if (c.isLive)
            {
                c.isLive = false;
                Messages.Call(c, "OnDisable");
            }
        }

        static void End(Component c)
        {
            if (c.destroyed)
            {
                return;
            }
            if (c.hasAwoken)
            {
                Messages.Call(c, "OnDestroy");
            }
            c.destroyed = true;
            if (c is MonoBehaviour mb)
            {
                coroutines.ForEach(r => r.done |= r.owner == (object)mb);
            }
        }

        // ---- Scenes ----

        internal static void RequestLoad(int index, string name, AsyncOperation op)
        {
            Action setup;
            if (name == null && scenesByIndex.TryGetValue(index, out var byIndex))
            {
                name = byIndex.name;
                setup = byIndex.setup;
            }
            else if (name != null && scenesByName.TryGetValue(name, out var byName))
            {
                index = byName.index;
                setup = byName.setup;
            }
            else
            {
                Debug.LogError("Level '" + (name ?? index.ToString()) + "' couldn't be loaded: no scene registered");
                return;
            }
            pendingLoad = (index, name, setup, op);
        }

        // Every root object not kept is destroyed, the setup builds the scene, its objects wake, then
        // every live behaviour gets OnLevelWasLoaded(index).
        static void LoadNow(int index, string name, Action setup, AsyncOperation op)
        {
            foreach (GameObject root in SceneObjects())
            {
                if (!root.keep)
                {
                    DestroyNow(root);
                }
            }
            Application.loadedLevel = index;
            Application.loadedLevelName = name;
            Build(() =>
            {
                try
                {
                    setup();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            });
            if (op != null)
            {
                op.isDone = true;
                op.progress = 1f;
            }
            foreach (Component c in components.ToArray())
            {
                if (c.isLive && !c.destroyed)
                {
                    Messages.Call(c, "OnLevelWasLoaded", index);
                }
            }
        }
    }
}
