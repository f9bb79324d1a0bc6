// Stand-in runner for the Unity player loop (not a Unity API): scenes, frames, lifecycle messages, coroutines, destruction, prefabs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        private static readonly Dictionary<string, Action> SceneBuilders = new Dictionary<string, Action>();
        internal static readonly List<SceneData> LoadedScenes = new List<SceneData>();
        internal static SceneData ActiveScene;
        internal static SceneData DontDestroyScene = new SceneData("DontDestroyOnLoad") { loaded = true };
        private static SceneData buildingScene;

        private static readonly List<GameObject> GameObjects = new List<GameObject>();
        private static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();

        private static int suspendDepth;
        private static List<GameObject> pendingSync = new List<GameObject>();
        private static readonly HashSet<GameObject> PendingSyncSet = new HashSet<GameObject>();

        private static readonly List<Object> PendingDestroys = new List<Object>();
        private static readonly List<KeyValuePair<Object, double>> DelayedDestroys = new List<KeyValuePair<Object, double>>();

        private static readonly List<PendingSceneOperation> PendingSceneOperations = new List<PendingSceneOperation>();
        private static readonly List<PendingSceneOperation> AsyncLoads = new List<PendingSceneOperation>();

        private sealed class PendingSceneOperation
        {
            internal string Name;
            internal LoadSceneMode Mode;
            internal bool Unload;
            internal AsyncOperation Operation;
        }

        /// <summary>Fired once a frame after LateUpdate with Time.deltaTime (LeanTween advances its tweens here).</summary>
        public static event Action<float> Tick;

        /// <summary>Set by Application.Quit.</summary>
        public static bool QuitRequested { get; set; }

        /// <summary>Folder searched by Resources.Load (files matched by their path without extension).</summary>
        public static string ResourcesPath { get; set; }

        /// <summary>While true, every new GameObject is a prefab: it lives in no scene and never runs Awake/Start/Update.</summary>
        public static bool BuildingPrefabs { get; set; }

        /// <summary>Exceptions thrown by scripts' messages and coroutines (Unity logs them and goes on; so does this).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Registers the builder that creates a scene's objects; SceneManager.LoadScene(name) runs it.</summary>
        public static void RegisterScene(string name, Action build)
        {
            SceneBuilders[name] = build;
        }

        /// <summary>A GameObject that lives in no scene (a prefab).</summary>
        public static GameObject CreatePrefab(string name)
        {
            return new GameObject(name, (SceneData)null);
        }

        /// <summary>Forgets all objects, scenes, scene registrations, pending work, input and time.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObjects)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            GameObjects.Clear();
            Behaviours.Clear();
            coroutines = new List<Coroutine>();
            SceneBuilders.Clear();
            LoadedScenes.Clear();
            ActiveScene = null;
            DontDestroyScene = new SceneData("DontDestroyOnLoad") { loaded = true };
            buildingScene = null;
            suspendDepth = 0;
            pendingSync = new List<GameObject>();
            PendingSyncSet.Clear();
            PendingDestroys.Clear();
            DelayedDestroys.Clear();
            PendingSceneOperations.Clear();
            AsyncLoads.Clear();
            Tick = null;
            QuitRequested = false;
            BuildingPrefabs = false;
            Exceptions.Clear();
            Time.ResetTime();
            Input.ResetInput();
            Cursor.Reset();
            Resources.ClearCache();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame(float deltaTime)
        {
            Time.Advance(deltaTime);
            RunStarts();
            ProcessDestroys();

            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started && IsRunning(mb) && mb.messages.Update != null)
                {
                    Call(mb.messages.Update);
                }
            }
            ProcessDestroys();

            ResumeCoroutines(false);
            ProcessDestroys();

            foreach (MonoBehaviour mb in Behaviours.ToArray())
            {
                if (mb.started && IsRunning(mb) && mb.messages.LateUpdate != null)
                {
                    Call(mb.messages.LateUpdate);
                }
            }
            ProcessDestroys();

            Action<float> tick = Tick;
            if (tick != null)
            {
                try
                {
                    tick(Time.deltaTime);
                }
                catch (Exception e)
                {
                    LogException(e);
                }
            }
            ProcessDestroys();

            AdvanceAsyncLoads();
            ResumeCoroutines(true);
            Input.EndFrame();

            for (int i = DelayedDestroys.Count - 1; i >= 0; i--)
            {
                if (DelayedDestroys[i].Value <= Time.timeAsDouble)
                {
                    PendingDestroys.Add(DelayedDestroys[i].Key);
                    DelayedDestroys.RemoveAt(i);
                }
            }
            ProcessDestroys();
            ProcessSceneOperations();
            Compact();
        }

        // ---- objects and scenes ----

        internal static SceneData SceneForNewObject()
        {
            if (BuildingPrefabs)
            {
                return null;
            }
            if (buildingScene != null)
            {
                return buildingScene;
            }
            if (ActiveScene == null)
            {
                ActiveScene = new SceneData("Untitled") { loaded = true };
                LoadedScenes.Add(ActiveScene);
            }
            return ActiveScene;
        }

        internal static void RegisterGameObject(GameObject go)
        {
            GameObjects.Add(go);
        }

        internal static bool IsLive(GameObject go)
        {
            SceneData scene = go.SceneOfRoot();
            return scene != null && scene.loaded;
        }

        internal static IEnumerable<Object> FindObjects(Type type, bool includeInactive, bool includePrefabs)
        {
            bool wantsGameObjects = type.IsAssignableFrom(typeof(GameObject));
            for (int i = 0; i < GameObjects.Count; i++)
            {
                GameObject go = GameObjects[i];
                if (go.isDestroyed || (!includePrefabs && !IsLive(go)) || (!includeInactive && !go.activeInHierarchy))
                {
                    continue;
                }
                if (wantsGameObjects)
                {
                    yield return go;
                }
                foreach (Component c in go.components.ToArray())
                {
                    if (!c.isDestroyed && type.IsInstanceOfType(c))
                    {
                        yield return c;
                    }
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type, bool requireComponents)
        {
            if (!Object.IsAlive(go))
            {
                throw new MissingReferenceException("AddComponent on the destroyed GameObject '" + go.name + "'.");
            }
            if (typeof(Transform).IsAssignableFrom(type))
            {
                if (type.IsInstanceOfType(go.transformComponent))
                {
                    return go.transformComponent;
                }
                ReplaceTransform(go, (Transform)Activator.CreateInstance(type, true));
                return go.transformComponent;
            }
            if (requireComponents)
            {
                foreach (RequireComponent require in (RequireComponent[])type.GetCustomAttributes(typeof(RequireComponent), true))
                {
                    if (require.Required != null && go.GetComponent(require.Required) == null)
                    {
                        AddComponent(go, require.Required, true);
                    }
                }
            }
            Component component = CreateComponent(go, type);
            SyncObject(go);
            return component;
        }

        private static Component CreateComponent(GameObject go, Type type)
        {
            Component component = (Component)Activator.CreateInstance(type, true);
            go.AttachComponent(component);
            if (component is MonoBehaviour mb)
            {
                mb.messages = Messages.For(mb);
                Behaviours.Add(mb);
            }
            return component;
        }

        private static void ReplaceTransform(GameObject go, Transform replacement)
        {
            Transform old = go.transformComponent;
            replacement.localPositionValue = old.localPositionValue;
            replacement.localRotationValue = old.localRotationValue;
            replacement.localScaleValue = old.localScaleValue;
            replacement.parentTransform = old.parentTransform;
            if (old.parentTransform != null)
            {
                List<Transform> siblings = old.parentTransform.children;
                siblings[siblings.IndexOf(old)] = replacement;
            }
            replacement.children = old.children;
            foreach (Transform child in replacement.children)
            {
                child.parentTransform = replacement;
            }
            old.children = new List<Transform>();
            old.parentTransform = null;
            old.isDestroyed = true;
            replacement.gameObjectRef = go;
            go.components[go.components.IndexOf(old)] = replacement;
            go.transformComponent = replacement;
        }

        // ---- lifecycle ----

        private static bool IsRunning(MonoBehaviour mb)
        {
            return !mb.isDestroyed && mb.onEnableCalled;
        }

        internal static void SyncTree(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                SyncObject(go);
            }
        }

        private static void CollectTree(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (Transform child in go.transformComponent.children)
            {
                CollectTree(child.gameObject, tree);
            }
        }

        internal static void SyncObject(GameObject go)
        {
            if (go.isDestroyed)
            {
                return;
            }
            if (suspendDepth > 0)
            {
                if (PendingSyncSet.Add(go))
                {
                    pendingSync.Add(go);
                }
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    SyncBehaviour(mb);
                }
            }
        }

        // Brings a behaviour's Awake/OnEnable/OnDisable state in line with its object's state.
        internal static void SyncBehaviour(MonoBehaviour mb)
        {
            if (mb.isDestroyed || mb.messages == null)
            {
                return;
            }
            GameObject go = mb.gameObject;
            if (suspendDepth > 0)
            {
                if (PendingSyncSet.Add(go))
                {
                    pendingSync.Add(go);
                }
                return;
            }
            bool alive = go.activeInHierarchy && IsLive(go);
            if (alive && !mb.awoken)
            {
                mb.awoken = true;
                Call(mb.messages.Awake);
                if (mb.isDestroyed)
                {
                    return;
                }
                alive = go.activeInHierarchy && IsLive(go);
            }
            if (alive && mb.enabled && !mb.onEnableCalled)
            {
                mb.onEnableCalled = true;
                Call(mb.messages.OnEnable);
            }
            else if ((!alive || !mb.enabled) && mb.onEnableCalled)
            {
                mb.onEnableCalled = false;
                Call(mb.messages.OnDisable);
            }
            if (!go.activeInHierarchy)
            {
                StopAllCoroutines(mb);
            }
        }

        private static void Suspend()
        {
            suspendDepth++;
        }

        private static void Resume()
        {
            suspendDepth--;
            if (suspendDepth > 0)
            {
                return;
            }
            while (pendingSync.Count > 0)
            {
                List<GameObject> list = pendingSync;
                pendingSync = new List<GameObject>();
                PendingSyncSet.Clear();
                foreach (GameObject go in list)
                {
                    SyncObject(go);
                }
            }
        }

        private static void RunStarts()
        {
            for (int pass = 0; pass < 100; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour mb in Behaviours.ToArray())
                {
                    if (!mb.started && IsRunning(mb))
                    {
                        any = true;
                        mb.started = true;
                        if (mb.messages.Start != null)
                        {
                            Call(mb.messages.Start);
                        }
                        else if (mb.messages.StartRoutine != null)
                        {
                            IEnumerator routine = null;
                            try
                            {
                                routine = mb.messages.StartRoutine();
                            }
                            catch (Exception e)
                            {
                                LogException(e);
                            }
                            if (routine != null)
                            {
                                StartCoroutine(mb, routine);
                            }
                        }
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        private static void Call(Action message)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                message();
            }
            catch (Exception e)
            {
                LogException(e);
            }
        }

        public static void LogException(Exception e)
        {
            Exceptions.Add(e);
            Console.WriteLine("Exception: " + e);
        }

        // ---- destruction ----

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if (delay > 0f)
            {
                DelayedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.timeAsDouble + delay));
            }
            else
            {
                PendingDestroys.Add(obj);
            }
        }

        private static void ProcessDestroys()
        {
            while (PendingDestroys.Count > 0)
            {
                Object[] list = PendingDestroys.ToArray();
                PendingDestroys.Clear();
                foreach (Object obj in list)
                {
                    if (Object.IsAlive(obj))
                    {
                        DestroyNow(obj);
                    }
                }
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj is GameObject go)
            {
                DestroyGameObject(go);
            }
            else if (obj is Transform)
            {
                Debug.LogError("A Transform goes only with its GameObject: destroy '" + obj.name + "' instead.");
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour mb)
                {
                    if (mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb.messages.OnDisable);
                    }
                    StopAllCoroutines(mb);
                    if (mb.awoken)
                    {
                        Call(mb.messages.OnDestroy);
                    }
                }
                component.isDestroyed = true;
                component.gameObject?.components.Remove(component);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        private static void DestroyGameObject(GameObject root)
        {
            List<GameObject> tree = new List<GameObject>();
            CollectTree(root, tree);
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.isDestroyed && mb.onEnableCalled)
                    {
                        mb.onEnableCalled = false;
                        Call(mb.messages.OnDisable);
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour mb && !mb.isDestroyed)
                    {
                        StopAllCoroutines(mb);
                        if (mb.awoken)
                        {
                            Call(mb.messages.OnDestroy);
                        }
                    }
                }
            }
            foreach (GameObject go in tree)
            {
                go.isDestroyed = true;
                foreach (Component c in go.components)
                {
                    c.isDestroyed = true;
                }
            }
            Transform parent = root.transformComponent.parentTransform;
            if (parent != null)
            {
                root.sceneData = root.SceneOfRoot();
                parent.children.Remove(root.transformComponent);
                root.transformComponent.parentTransform = null;
            }
        }

        private static void Compact()
        {
            GameObjects.RemoveAll(go => go.isDestroyed);
            Behaviours.RemoveAll(mb => mb.isDestroyed);
            coroutines.RemoveAll(c => c.done);
        }

        // ---- Instantiate ----

        internal static Object Instantiate(Object original, Transform parent, bool keepLocal, Vector3? position, Quaternion? rotation)
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("Instantiate needs an original; it was null.");
            }
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original.CloneObject();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Suspend();
            try
            {
                Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
                SceneData scene = parent != null ? null : SceneForNewObject();
                GameObject copyRoot = CloneTree(source, scene, map);
                copyRoot.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component src && !(src is Transform))
                    {
                        Serialization.CopyComponent(src, (Component)pair.Value, map);
                    }
                }
                Transform t = copyRoot.transformComponent;
                Transform s = source.transformComponent;
                if (parent != null)
                {
                    copyRoot.sceneData = null;
                    t.parentTransform = parent;
                    parent.children.Add(t);
                }
                if (position.HasValue)
                {
                    t.position = position.Value;
                    t.rotation = rotation ?? Quaternion.identity;
                }
                else if (!keepLocal)
                {
                    t.position = s.position;
                    t.rotation = s.rotation;
                }
                SyncTree(copyRoot);
                return map[original];
            }
            finally
            {
                Resume();
            }
        }

        private static GameObject CloneTree(GameObject source, SceneData scene, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name, scene);
            copy.layer = source.layer;
            copy.tag = source.tag;
            copy.SetActiveSilently(source.activeSelf);
            map[source] = copy;
            Transform s = source.transformComponent;
            if (s.GetType() != typeof(Transform))
            {
                ReplaceTransform(copy, (Transform)Activator.CreateInstance(s.GetType(), true));
            }
            Transform t = copy.transformComponent;
            t.localPositionValue = s.localPositionValue;
            t.localRotationValue = s.localRotationValue;
            t.localScaleValue = s.localScaleValue;
            if (s is RectTransform sr)
            {
                RectTransform tr = (RectTransform)t;
                tr.anchorMin = sr.anchorMin;
                tr.anchorMax = sr.anchorMax;
                tr.pivot = sr.pivot;
                tr.sizeDelta = sr.sizeDelta;
            }
            map[s] = t;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.isDestroyed)
                {
                    continue;
                }
                map[c] = CreateComponent(copy, c.GetType());
            }
            foreach (Transform child in s.children)
            {
                GameObject childCopy = CloneTree(child.gameObject, null, map);
                childCopy.transformComponent.parentTransform = t;
                t.children.Add(childCopy.transformComponent);
            }
            return copy;
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null)
            {
                throw new NullReferenceException("routine is null");
            }
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("StartCoroutine on '" + owner.name + "', an inactive object: nothing runs.");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            if (c != null)
            {
                c.done = true;
            }
        }

        internal static void StopAllCoroutines(MonoBehaviour owner)
        {
            foreach (Coroutine c in coroutines)
            {
                if (ReferenceEquals(c.owner, owner))
                {
                    c.done = true;
                }
            }
        }

        // Runs a coroutine up to its next yield and records what it waits for.
        private static void Step(Coroutine c)
        {
            while (!c.done)
            {
                c.waitingOn = null;
                c.waitingOnOperation = null;
                c.endOfFrame = false;
                c.resumeTime = -1;
                c.resumeFrame = Time.frameCount + 1;
                bool more;
                try
                {
                    more = c.routine.MoveNext();
                }
                catch (Exception e)
                {
                    LogException(e);
                    more = false;
                }
                if (c.done)
                {
                    return;
                }
                if (!more)
                {
                    Finish(c);
                    return;
                }
                object current = c.routine.Current;
                switch (current)
                {
                    case WaitForSeconds wait:
                        c.resumeTime = Time.timeAsDouble + wait.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        c.endOfFrame = true;
                        return;
                    case Coroutine other:
                        if (other.done)
                        {
                            continue;
                        }
                        c.waitingOn = other;
                        (other.waiters ??= new List<Coroutine>()).Add(c);
                        return;
                    case IEnumerator nested:
                        Coroutine inner = new Coroutine { owner = c.owner, routine = nested };
                        coroutines.Add(inner);
                        c.waitingOn = inner;
                        (inner.waiters ??= new List<Coroutine>()).Add(c);
                        Step(inner);
                        if (inner.done)
                        {
                            continue;
                        }
                        return;
                    case AsyncOperation operation:
                        c.waitingOnOperation = operation;
                        return;
                    default:
                        return;
                }
            }
        }

        private static void Finish(Coroutine c)
        {
            c.done = true;
            if (c.waiters == null)
            {
                return;
            }
            List<Coroutine> waiters = c.waiters;
            c.waiters = null;
            foreach (Coroutine waiter in waiters)
            {
                if (!waiter.done && waiter.waitingOn == c)
                {
                    waiter.waitingOn = null;
                    Step(waiter);
                }
            }
        }

        private static void ResumeCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.done || c.waitingOn != null || c.endOfFrame != endOfFrame)
                {
                    continue;
                }
                if (c.owner.isDestroyed || !c.owner.gameObject.activeInHierarchy)
                {
                    c.done = true;
                    continue;
                }
                if (!endOfFrame)
                {
                    if (Time.frameCount < c.resumeFrame)
                    {
                        continue;
                    }
                    if (c.resumeTime >= 0 && Time.timeAsDouble < c.resumeTime)
                    {
                        continue;
                    }
                    if (c.waitingOnOperation != null && !c.waitingOnOperation.isDone)
                    {
                        continue;
                    }
                }
                Step(c);
            }
        }

        // ---- scene loading ----

        // Scene loads and unloads asked for by scripts or the host happen at the end of the current (or next) frame.
        internal static void RequestLoad(string name, LoadSceneMode mode, AsyncOperation operation)
        {
            PendingSceneOperation op = new PendingSceneOperation { Name = name, Mode = mode, Operation = operation };
            if (operation != null)
            {
                AsyncLoads.Add(op);
            }
            else
            {
                PendingSceneOperations.Add(op);
            }
        }

        internal static AsyncOperation RequestUnload(string name)
        {
            AsyncOperation operation = new AsyncOperation();
            PendingSceneOperations.Add(new PendingSceneOperation { Name = name, Unload = true, Operation = operation });
            return operation;
        }

        private static void AdvanceAsyncLoads()
        {
            foreach (PendingSceneOperation op in AsyncLoads.ToArray())
            {
                AsyncOperation operation = op.Operation;
                if (operation.progressValue < 0.9f)
                {
                    operation.progressValue = Math.Min(0.9f, operation.progressValue + 0.3f);
                }
                else if (operation.allowSceneActivation)
                {
                    AsyncLoads.Remove(op);
                    PendingSceneOperations.Add(op);
                }
            }
        }

        private static void ProcessSceneOperations()
        {
            // Loads asked for while these run (e.g. in a new scene's Awake) wait for the next frame.
            PendingSceneOperation[] operations = PendingSceneOperations.ToArray();
            PendingSceneOperations.Clear();
            foreach (PendingSceneOperation op in operations)
            {
                if (op.Unload)
                {
                    UnloadSceneNow(op.Name);
                }
                else
                {
                    LoadSceneNow(op.Name, op.Mode);
                }
                op.Operation?.Complete();
            }
        }

        private static void LoadSceneNow(string name, LoadSceneMode mode)
        {
            if (!SceneBuilders.TryGetValue(name, out Action build))
            {
                Debug.LogError("No scene named '" + name + "' is registered: nothing loaded.");
                return;
            }
            if (mode == LoadSceneMode.Single)
            {
                foreach (GameObject go in GameObjects.ToArray())
                {
                    if (!go.isDestroyed && go.transformComponent.parentTransform == null && go.sceneData != null && go.sceneData != DontDestroyScene)
                    {
                        DestroyGameObject(go);
                    }
                }
                foreach (SceneData old in LoadedScenes)
                {
                    old.loaded = false;
                }
                LoadedScenes.Clear();
                ActiveScene = null;
            }
            SceneData scene = new SceneData(name) { loaded = true };
            LoadedScenes.Add(scene);
            if (ActiveScene == null)
            {
                ActiveScene = scene;
            }
            SceneData previous = buildingScene;
            Suspend();
            buildingScene = scene;
            try
            {
                build();
            }
            catch (Exception e)
            {
                LogException(e);
            }
            finally
            {
                buildingScene = previous;
                Resume();
            }
        }

        private static void UnloadSceneNow(string name)
        {
            SceneData scene = LoadedScenes.Find(s => s.name == name);
            if (scene == null)
            {
                return;
            }
            foreach (GameObject go in GameObjects.ToArray())
            {
                if (!go.isDestroyed && go.transformComponent.parentTransform == null && go.sceneData == scene)
                {
                    DestroyGameObject(go);
                }
            }
            scene.loaded = false;
            LoadedScenes.Remove(scene);
            if (ActiveScene == scene)
            {
                ActiveScene = LoadedScenes.Count > 0 ? LoadedScenes[0] : null;
            }
        }

        internal static SceneData FindLoadedScene(string name) => LoadedScenes.Find(s => s.name == name);
    }
}
