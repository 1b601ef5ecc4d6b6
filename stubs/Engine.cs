// Stand-in for the Unity engine's player loop, driven from outside (the start and the tests): a scene is
// filled, then woken (Awake for every component of an active object, in the order the objects were made),
// then run frame by frame: Start once before a behaviour's first Update, Update, the coroutines and Invoke
// calls whose scaled time is up, LateUpdate, and a scene load asked for during the frame. OnDestroy runs as
// objects go. A frame is 1/50 s of real time; Time.timeScale scales what the scripts see. Keys, triggers
// and clicks are delivered here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.UI;

namespace UnityEngine
{
    public static class Engine
    {
        public const int FramesPerSecond = 50;
        public static TextWriter output = Console.Out;
        public static readonly List<GameObject> objects = new List<GameObject>();
        public static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        public static readonly SortedDictionary<string, object> prefs = new SortedDictionary<string, object>();
        internal static int buildIndex;
        internal static KeyCode? key;
        internal static KeyCode? held;
        static readonly List<Routine> routines = new List<Routine>();
        static bool running;
        static double time;
        static int frame;
        static string pendingScene;
        static int pendingIndex;

        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public double due;
            public int frame;
        }

        // What a new run of the game starts from: no saved prefs, time at 1, off Android, no ads or grants.
        public static void Reset()
        {
            prefs.Clear();
            Time.timeScale = 1;
            Application.platform = RuntimePlatform.LinuxPlayer;
            ConsoliAds.Reset();
            AndroidPermissionsManager.Reset();
        }

        // Replaces the scene: the old objects are destroyed, fill makes the new ones, then they are woken.
        public static void Load(int sceneBuildIndex, Action fill)
        {
            objects.ForEach(o => o.Kill());
            objects.Clear();
            routines.Clear();
            pendingScene = null;
            running = false;
            buildIndex = sceneBuildIndex;
            fill?.Invoke();
            running = true;
            foreach (GameObject o in objects.ToArray())
            {
                Wake(o);
            }
        }

        // Takes an object made while filling out of the scene, as an asset that Instantiate copies.
        public static GameObject Prefab(GameObject root)
        {
            foreach (GameObject part in root.Tree())
            {
                objects.Remove(part);
            }
            return root;
        }

        public static void Frame()
        {
            frame++;
            Time.deltaTime = Time.timeScale / FramesPerSecond;
            time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.started))
            {
                if (behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
            Run("Update");
            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (routine.frame < frame && routine.due <= time)
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
            Run("LateUpdate");
            key = null;
            if (pendingScene != null)
            {
                Debug.Log("load " + pendingScene);
                Load(pendingIndex, null);
            }
        }

        // The key is down in the first frame and held for all of them.
        public static void Press(KeyCode pressed, int frames = 1)
        {
            key = held = pressed;
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
            held = null;
        }

        // Physics callbacks reach the object's behaviours whether they are enabled or not.
        public static void Trigger(GameObject target, Collider other)
        {
            foreach (MonoBehaviour behaviour in target.components.OfType<MonoBehaviour>().ToArray())
            {
                Call(behaviour, "OnTriggerEnter", other);
            }
        }

        public static void Click(Button button)
        {
            if (button.interactable && button.isActiveAndEnabled)
            {
                button.onClick.Invoke();
            }
        }

        internal static IEnumerable<Component> ActiveComponents() =>
            objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToArray();

        static MonoBehaviour[] Behaviours() => ActiveComponents().OfType<MonoBehaviour>().ToArray();

        static void Run(string method)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.isActiveAndEnabled)
                {
                    Call(behaviour, method);
                }
            }
        }

        internal static void LoadAtEndOfFrame(string scene, int sceneBuildIndex)
        {
            pendingScene = scene;
            pendingIndex = sceneBuildIndex;
        }

        // Awake, in a running scene, for the components of an active hierarchy that have not had it yet.
        internal static void Wake(GameObject root)
        {
            if (!running || !root.activeInHierarchy)
            {
                return;
            }
            foreach (GameObject part in root.Tree().Where(part => part.activeInHierarchy).ToArray())
            {
                foreach (Component component in part.components.Where(c => !c.awoken).ToArray())
                {
                    component.awoken = true;
                    if (component is MonoBehaviour behaviour)
                    {
                        Call(behaviour, "Awake");
                    }
                }
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body) => Step(new Routine { owner = owner, body = body });

        static void Step(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                Report(routine.owner, e);
                return;
            }
            routine.frame = frame;
            routine.due = time + ((routine.body.Current as WaitForSeconds)?.seconds ?? 0);
            routines.Add(routine);
        }

        // Calls a script's method by name, as the engine calls its messages; false when it has none.
        internal static bool Call(MonoBehaviour behaviour, string method, params object[] args)
        {
            Type[] types = args.Select(arg => arg.GetType()).ToArray();
            for (Type type = behaviour.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo found = type.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, types, null);
                if (found != null)
                {
                    try
                    {
                        found.Invoke(behaviour, args);
                    }
                    catch (TargetInvocationException e)
                    {
                        Report(behaviour, e.InnerException);
                    }
                    return true;
                }
            }
            return false;
        }

        // As in the engine, an exception in a script is logged and the loop goes on.
        static void Report(MonoBehaviour behaviour, Exception e) =>
            Debug.Log(e.GetType().Name + " in " + behaviour.GetType().Name + ": " + e.Message);
    }
}
