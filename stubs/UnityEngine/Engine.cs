// Stand-in for the Unity engine's player loop and its static services (Time, Debug, Application, Input,
// Screen). Unity is not rebuilt here: `Engine` is this stand-in's own host API, used by the example and the
// tests to register scenes, run frames, send messages and report keys (see README.md).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        // Scene builders by name, as the example's scene table registers them.
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static bool QuitRequested = false;
        // Exceptions thrown by scripts, counted as Unity logs them and goes on.
        public static int Errors = 0;
        internal static int frameCount = 0;
        internal static double time = 0;
        internal static List<GameObject> objects = new List<GameObject>();
        private static List<Action> posted = new List<Action>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static HashSet<KeyCode> keysReleased = new HashSet<KeyCode>();
        internal static HashSet<KeyCode> keysUp = new HashSet<KeyCode>();
        internal static string pendingLevel = null;
        private static Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        public static List<GameObject> LiveObjects()
        {
            return objects.FindAll(go => !go.destroyed);
        }

        // One frame: Start of new behaviours, then actions queued earlier, Update, coroutines and, at
        // the end of the frame, a pending level load. A load asked for between frames (by the host's
        // commands) belongs to the frame before, so it is done first.
        public static void Step(float seconds)
        {
            LoadPendingLevel();
            frameCount++;
            time += seconds;
            Time.deltaTime = seconds;
            keysUp = keysReleased;
            keysReleased = new HashSet<KeyCode>();

            bool started = true;
            while (started)
            {
                started = false;
                foreach (MonoBehaviour behaviour in Behaviours())
                {
                    if (behaviour.awoken && !behaviour.started && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                    {
                        behaviour.started = true;
                        started = true;
                        Invoke(behaviour, "Start", new object[0]);
                    }
                }
            }

            List<Action> batch = posted;
            posted = new List<Action>();
            foreach (Action action in batch)
            {
                Safe(action);
            }

            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.started && behaviour.enabled && !behaviour.destroyed && behaviour.gameObject.activeInHierarchy)
                {
                    Invoke(behaviour, "Update", new object[0]);
                }
            }

            foreach (Coroutine coroutine in new List<Coroutine>(coroutines))
            {
                if (coroutine.owner.destroyed || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutines.Remove(coroutine);
                }
                else if (coroutine.lastFrame < frameCount && IsReady(coroutine))
                {
                    Resume(coroutine);
                }
            }
            keysUp = new HashSet<KeyCode>();
            LoadPendingLevel();
        }

        // Queues an action for the next frame: the stand-ins of online services answer this way.
        public static void Post(Action action)
        {
            posted.Add(action);
        }

        // Sends a message to every behaviour on an active object that has the method, as Unity's
        // messages (OnApplicationPause, OnApplicationQuit) and PUN's callbacks do. Returns the receivers.
        public static int Send(string methodName, params object[] args)
        {
            int receivers = 0;
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (!behaviour.destroyed && behaviour.gameObject.activeInHierarchy && Invoke(behaviour, methodName, args))
                {
                    receivers++;
                }
            }
            return receivers;
        }

        // The key is reported released during the next frame (Input.GetKeyUp).
        public static void ReleaseKey(KeyCode key)
        {
            keysReleased.Add(key);
        }

        private static List<MonoBehaviour> Behaviours()
        {
            List<MonoBehaviour> found = new List<MonoBehaviour>();
            foreach (GameObject go in LiveObjects())
            {
                foreach (Component component in go.Components())
                {
                    if (component is MonoBehaviour)
                    {
                        found.Add((MonoBehaviour)component);
                    }
                }
            }
            return found;
        }

        private static void LoadPendingLevel()
        {
            if (pendingLevel == null)
            {
                return;
            }
            string level = pendingLevel;
            pendingLevel = null;
            foreach (GameObject go in LiveObjects())
            {
                if (!go.transform.root.gameObject.keptOnLoad)
                {
                    go.DestroyNow();
                }
            }
            Application.loadedLevelName = level;
            Action build;
            if (Scenes.TryGetValue(level, out build))
            {
                Debug.Log("Loaded level " + level);
                Safe(build);
            }
            else
            {
                Debug.Log("Level '" + level + "' is not in the scene table");
            }
        }

        internal static MethodInfo FindMethod(Type type, string methodName)
        {
            string key = type.FullName + "." + methodName;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == methodName)
                        {
                            method = m;
                            break;
                        }
                    }
                }
                methods[key] = method;
            }
            return method;
        }

        // Calls the method by name when the behaviour has it: with the arguments when the parameters
        // match, with none when it takes none. An exception is logged, as Unity does.
        internal static bool Invoke(MonoBehaviour behaviour, string methodName, object[] args)
        {
            if ((object)behaviour == null)
            {
                return false;
            }
            MethodInfo method = FindMethod(behaviour.GetType(), methodName);
            if (method == null)
            {
                return false;
            }
            int count = method.GetParameters().Length;
            if (count != args.Length && count != 0)
            {
                return false;
            }
            object[] given = count == 0 ? null : args;
            Safe(() =>
            {
                object result = method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, given, null);
                if (result is IEnumerator)
                {
                    StartCoroutine(behaviour, (IEnumerator)result);
                }
            });
            return true;
        }

        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine();
            coroutine.owner = owner;
            coroutine.routine = routine;
            coroutines.Add(coroutine);
            Resume(coroutine);
            return coroutine;
        }

        private static bool IsReady(Coroutine coroutine)
        {
            object waitingFor = coroutine.waitingFor;
            if (waitingFor is WaitForSeconds)
            {
                return time >= coroutine.waitUntil - 0.0001;
            }
            if (waitingFor is WWW)
            {
                return ((WWW)waitingFor).isDone;
            }
            return true;
        }

        private static void Resume(Coroutine coroutine)
        {
            coroutine.lastFrame = frameCount;
            bool more = false;
            Safe(() => more = coroutine.routine.MoveNext());
            if (!more)
            {
                coroutines.Remove(coroutine);
                return;
            }
            coroutine.waitingFor = coroutine.routine.Current;
            if (coroutine.waitingFor is WaitForSeconds)
            {
                coroutine.waitUntil = time + ((WaitForSeconds)coroutine.waitingFor).seconds;
            }
        }
    }

    public static class Time
    {
        public static float deltaTime = 0;

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogException(Exception exception)
        {
            Engine.Errors++;
            Console.WriteLine("Exception: " + exception);
        }
    }

    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    public static class Application
    {
        // The game's build is for Android; settable.
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string loadedLevelName = "";

        // Takes effect at the end of the frame.
        public static void LoadLevel(string name)
        {
            Engine.pendingLevel = name;
        }

        // Only asks the host to end.
        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.QuitRequested = true;
        }

        // This host opens no browser: the URL is printed.
        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL: " + url);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    public static class Input
    {
        public static bool GetKeyUp(KeyCode key)
        {
            return Engine.keysUp.Contains(key);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int sleepTimeout = 0;
    }
}
