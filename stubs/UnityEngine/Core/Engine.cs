// Stands in for the Unity engine's player loop: the host (or a test) drives frames through this class.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> gameObjects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<ScriptableObject> scriptableObjects = new List<ScriptableObject>();
        static readonly Queue<MonoBehaviour> startQueue = new Queue<MonoBehaviour>();
        static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
        static string[] sceneNames = new string[0];
        internal static Scene activeScene = new Scene("", -1);
        static Scene? pendingScene;
        static double fixedAccumulator;
        static bool creatingAsset;
        static string dataFolder;
        static string resourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");

        // The folder of the player's data: Application.persistentDataPath, StreamingAssets under it, and
        // PlayerPrefs.json (loaded when set). Without one, PlayerPrefs live in memory only.
        public static string DataFolder
        {
            get { return dataFolder; }
            set
            {
                dataFolder = value;
                Application.persistentDataPath = value ?? "";
                Application.streamingAssetsPath = value == null ? "" : Path.Combine(value, "StreamingAssets");
                if (value != null)
                {
                    Directory.CreateDirectory(value);
                    Directory.CreateDirectory(Application.streamingAssetsPath);
                }
                PlayerPrefs.UseFile(value == null ? null : Path.Combine(value, "PlayerPrefs.json"));
            }
        }

        // The folder of data files for Resources.Load (path + .json, .txt or .bytes, read as a TextAsset).
        public static string ResourcesFolder
        {
            get { return resourcesFolder; }
            set { resourcesFolder = value; }
        }

        // Set by Quit (Application.Quit): the host stops driving frames.
        public static bool HasQuit { get; private set; }

        // One frame: fixed steps by the scaled time gathered, Start for the new, Update, coroutines,
        // LateUpdate, the destroys that are due, then a scene load asked for during the frame.
        public static void Frame(float deltaTime)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = deltaTime;
            Time.unscaledTime += deltaTime;
            float scaled = deltaTime * Time.timeScale;
            Time.deltaTime = scaled;
            Time.time += scaled;
            Time.timeSinceLevelLoad += scaled;

            RunStarts();
            fixedAccumulator += scaled;
            float step = Time.fixedDeltaTime;
            while (fixedAccumulator >= step - 1e-6)
            {
                fixedAccumulator -= step;
                Time.deltaTime = step;
                Time.fixedTime += step;
                ForEachLive("FixedUpdate", true);
                RunStarts();
            }
            Time.deltaTime = scaled;

            RunStarts();
            ForEachLive("Update", false);
            Coroutines.Resume();
            ForEachLive("LateUpdate", null);
            ProcessDestroys();
            components.RemoveAll(c => c.destroyed);
            gameObjects.RemoveAll(g => g.destroyed);
            if (pendingScene.HasValue)
            {
                Scene scene = pendingScene.Value;
                pendingScene = null;
                LoadSceneNow(scene);
            }
        }

        public static void Run(int frames, float deltaTime)
        {
            for (int i = 0; i < frames && !HasQuit; i++)
                Frame(deltaTime);
        }

        // A prefab for Resources.Load(path). A GameObject given here becomes a prefab asset: it leaves
        // the scene and gets no more messages; Instantiate makes live copies of it.
        public static void RegisterPrefab(string path, Object prefab)
        {
            prefabs[path] = prefab;
            GameObject go = prefab as GameObject;
            Component c = prefab as Component;
            if (c != null)
                go = c.gameObject;
            if (go != null)
                go.transform.root.gameObject.isAsset = true;
        }

        // A new GameObject that is a prefab asset from the start (outside the scene, no Awake, no Update):
        // what a test builds as a prefab, to hand to the game's fields or to RegisterPrefab. Children
        // parented under it are part of the asset.
        public static GameObject Prefab(string name, params Type[] components)
        {
            creatingAsset = true;
            try
            {
                return new GameObject(name, components);
            }
            finally
            {
                creatingAsset = false;
            }
        }

        // What loading the named scene builds (the scene's objects); a scene without one loads empty.
        public static void RegisterScene(string name, Action build)
        {
            sceneBuilders[name] = build;
        }

        // The scenes in build order (Scene.buildIndex, SceneManager.LoadScene(int)). The first one
        // is the active scene until another is loaded.
        public static void SetScenes(params string[] names)
        {
            sceneNames = names ?? new string[0];
            if (activeScene.name == "" && sceneNames.Length > 0)
                activeScene = new Scene(sceneNames[0], 0);
        }

        // For tests: every object goes at once without messages; registrations, time, the scene,
        // PlayerPrefs in memory (the file is not read again) and pending loads are cleared.
        public static void Reset()
        {
            foreach (GameObject go in gameObjects)
            {
                go.destroyed = true;
                foreach (Component c in go.components)
                    c.destroyed = true;
            }
            foreach (ScriptableObject so in scriptableObjects)
                so.destroyed = true;
            gameObjects.Clear();
            components.Clear();
            scriptableObjects.Clear();
            startQueue.Clear();
            pendingDestroys.Clear();
            prefabs.Clear();
            sceneBuilders.Clear();
            sceneNames = new string[0];
            activeScene = new Scene("", -1);
            pendingScene = null;
            fixedAccumulator = 0;
            Coroutines.Clear();
            Time.Reset();
            PlayerPrefs.ClearMemory();
            HasQuit = false;
        }

        // OnApplicationQuit to every live script, PlayerPrefs saved, then HasQuit.
        public static void Quit()
        {
            foreach (Component c in components.ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && !mb.destroyed && mb.gameObject.inScene && mb.gameObject.activeInHierarchy)
                    Messages.Call(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
            HasQuit = true;
        }

        internal static void RegisterGameObject(GameObject go)
        {
            go.isAsset = creatingAsset;
            gameObjects.Add(go);
        }

        internal static void RegisterScriptableObject(ScriptableObject so)
        {
            scriptableObjects.Add(so);
        }

        internal static GameObject[] SceneObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject go in gameObjects)
            {
                if (!go.destroyed && go.inScene)
                    result.Add(go);
            }
            return result.ToArray();
        }

        internal static Component CreateComponent(GameObject go, Type type)
        {
            return CreateComponent(go, type, true);
        }

        internal static Component CreateComponent(GameObject go, Type type, bool alive)
        {
            if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
                throw new ArgumentException("AddComponent: " + type + " is not a component type that can be added");
            Component c = (Component)Activator.CreateInstance(type, true);
            c.owner = go;
            go.components.Add(c);
            if (c is Transform && go.transform == null)
                go.SetTransform((Transform)c);
            components.Add(c);
            Serializer.FillDefaults(c);
            if (alive)
                Refresh(c);
            return c;
        }

        // Brings a component's life cycle in line with its object: Awake the first time its GameObject is
        // active in a scene, OnEnable/OnDisable as it becomes live or not (a Behaviour also by enabled),
        // Start queued on the first OnEnable. Coroutines stop when the object goes inactive.
        internal static void Refresh(Component c)
        {
            if (c.destroyed || c.owner == null)
                return;
            GameObject go = c.owner;
            MonoBehaviour mb = c as MonoBehaviour;
            bool live = go.inScene && go.activeInHierarchy;
            if (live && !c.awoken)
            {
                c.awoken = true;
                if (mb != null)
                    Messages.Call(mb, "Awake");
                if (c.destroyed)
                    return;
                live = go.inScene && go.activeInHierarchy;
            }
            Behaviour b = c as Behaviour;
            bool enable = live && (b == null || b.enabledFlag);
            if (enable && !c.enabledState)
            {
                c.enabledState = true;
                if (mb != null)
                {
                    Messages.Call(mb, "OnEnable");
                    if (!mb.started && !mb.startQueued && !mb.destroyed)
                    {
                        mb.startQueued = true;
                        startQueue.Enqueue(mb);
                    }
                }
            }
            else if (!enable && c.enabledState)
            {
                c.enabledState = false;
                if (mb != null)
                    Messages.Call(mb, "OnDisable");
            }
            if (!live && mb != null)
                Coroutines.StopAllOf(mb);
        }

        // After a change of active state or parent: every component under t, parents first.
        internal static void RefreshHierarchy(Transform t)
        {
            if (t == null || t.destroyed)
                return;
            foreach (Component c in t.gameObject.components.ToArray())
                Refresh(c);
            foreach (Transform child in t.childList.ToArray())
                RefreshHierarchy(child);
        }

        static void RunStarts()
        {
            while (startQueue.Count > 0)
            {
                MonoBehaviour mb = startQueue.Dequeue();
                mb.startQueued = false;
                if (mb.destroyed || mb.started || !mb.enabledState || !mb.owner.inScene)
                    continue;
                mb.started = true;
                Messages.Call(mb, "Start");
            }
        }

        // A message to every live, started script, and the engine hook (fixed: true, update: false) to
        // every live component.
        static void ForEachLive(string message, bool? fixedStep)
        {
            foreach (Component c in components.ToArray())
            {
                if (c.destroyed || !c.enabledState || !c.owner.inScene)
                    continue;
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null)
                {
                    if (mb.started)
                        Messages.Call(mb, message);
                    if (mb.destroyed || !mb.enabledState)
                        continue;
                }
                try
                {
                    if (fixedStep == true)
                        c.EngineFixedUpdate();
                    else if (fixedStep == false)
                        c.EngineUpdate();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
        }

        static void ProcessDestroys()
        {
            KeyValuePair<Object, float>[] due = pendingDestroys.FindAll(p => p.Value <= Time.time).ToArray();
            pendingDestroys.RemoveAll(p => p.Value <= Time.time);
            foreach (KeyValuePair<Object, float> p in due)
            {
                if (Object.IsAlive(p.Key))
                    DestroyNow(p.Key);
            }
        }

        // OnDisable then OnDestroy (for what was awake), coroutines stopped; a GameObject goes with its children.
        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                List<GameObject> tree = new List<GameObject>();
                Collect(go.transform, tree);
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        Disable(c);
                }
                foreach (GameObject g in tree)
                {
                    foreach (Component c in g.components.ToArray())
                        Finish(c);
                    g.destroyed = true;
                }
                Transform t = go.transform;
                if (t.parentTransform != null)
                    t.parentTransform.childList.RemoveAll(c => ReferenceEquals(c, t));
                t.parentTransform = null;
                return;
            }
            Component comp = obj as Component;
            if (comp != null)
            {
                if (comp is Transform)
                {
                    Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
                    return;
                }
                Disable(comp);
                Finish(comp);
                comp.owner.components.Remove(comp);
                return;
            }
            ScriptableObject so = obj as ScriptableObject;
            if (so != null)
            {
                so.CallMessage("OnDisable");
                so.CallMessage("OnDestroy");
                scriptableObjects.Remove(so);
            }
            obj.destroyed = true;
        }

        static void Collect(Transform t, List<GameObject> tree)
        {
            tree.Add(t.gameObject);
            foreach (Transform child in t.childList)
                Collect(child, tree);
        }

        static void Disable(Component c)
        {
            if (c.destroyed || !c.enabledState)
                return;
            c.enabledState = false;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
                Messages.Call(mb, "OnDisable");
        }

        static void Finish(Component c)
        {
            if (c.destroyed)
                return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null)
            {
                if (mb.awoken)
                    Messages.Call(mb, "OnDestroy");
                Coroutines.StopAllOf(mb);
            }
            c.destroyed = true;
        }

        internal static Scene SceneByName(string name)
        {
            return new Scene(name, Array.IndexOf(sceneNames, name));
        }

        internal static Scene SceneByIndex(int index)
        {
            if (index < 0 || index >= sceneNames.Length)
                return new Scene("", -1);
            return new Scene(sceneNames[index], index);
        }

        internal static void RequestLoad(Scene scene)
        {
            pendingScene = scene;
        }

        // Destroys all but DontDestroyOnLoad objects, makes the scene active and builds it.
        static void LoadSceneNow(Scene scene)
        {
            foreach (GameObject go in SceneObjects())
            {
                if (!go.destroyed && go.transform.parentTransform == null && !go.dontDestroyOnLoad)
                    DestroyNow(go);
            }
            activeScene = scene;
            Time.timeSinceLevelLoad = 0f;
            Action build;
            if (sceneBuilders.TryGetValue(scene.name, out build))
            {
                try
                {
                    build();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }
}
