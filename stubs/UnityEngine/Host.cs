// Not part of Unity: the host's side of the engine stand-in. It holds the scene (root objects and running coroutines),
// runs frames (Start, Update, coroutines) and calls the behaviours' lifecycle methods by name, as Unity's player does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        private static bool quitSent;

        /// <summary>Objects at the scene's root, in creation order.</summary>
        public static IList<GameObject> Roots
        {
            get { return roots.AsReadOnly(); }
        }

        /// <summary>Set by Application.Quit: the host's loop should end.</summary>
        public static bool QuitRequested { get; internal set; }

        /// <summary>Exceptions thrown by lifecycle methods and coroutines (Unity logs them and goes on).</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        /// <summary>Runs one frame of dt seconds: Start for behaviours not yet started, Update, then coroutines.</summary>
        public static void Step(float dt)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.started && behaviour && behaviour.isActiveAndEnabled)
                {
                    behaviour.started = true;
                    IEnumerator routine = Send(behaviour, "Start") as IEnumerator;
                    if (routine != null)
                    {
                        behaviour.StartCoroutine(routine);
                    }
                }
            }
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.started && behaviour && behaviour.isActiveAndEnabled)
                {
                    Send(behaviour, "Update");
                }
            }
            foreach (Coroutine coroutine in coroutines.ToArray())
            {
                if (!coroutine.owner || !coroutine.owner.gameObject.activeInHierarchy)
                {
                    coroutine.finished = true;
                }
                if (!coroutine.finished && coroutine.Ready)
                {
                    coroutine.Advance();
                }
            }
            coroutines.RemoveAll(coroutine => coroutine.finished);
        }

        /// <summary>Runs frames of dt seconds until the given time has passed or the application quits.</summary>
        public static void Run(float seconds, float dt = 1f / 30f)
        {
            for (float elapsed = 0f; elapsed < seconds - 0.0001f && !QuitRequested; elapsed += dt)
            {
                Step(Math.Min(dt, seconds - elapsed));
            }
        }

        /// <summary>Sends OnApplicationQuit to the active behaviours, once, as Unity does when the player closes.</summary>
        public static void Shutdown()
        {
            if (quitSent)
            {
                return;
            }
            quitSent = true;
            List<MonoBehaviour> behaviours = ActiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                Send(behaviour, "OnApplicationQuit");
            }
        }

        /// <summary>Empties the scene and resets time, input, player prefs and the quit flag (for a new scene).</summary>
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
            {
                MarkDestroyed(root);
            }
            roots.Clear();
            coroutines.Clear();
            Exceptions.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Time.frameCount = 0;
            Input.mousePosition = Vector3.zero;
            PlayerPrefs.Use(null);
            QuitRequested = false;
            quitSent = false;
        }

        /// <summary>Finds a game object, inactive ones too, by name or by the end of its path ("Panel/OK": an "OK"
        /// whose parent is a "Panel"); the first in scene order, or the n-th with "#n" at the end ("Row/OK#2").</summary>
        public static GameObject Find(string path)
        {
            int skip;
            string[] names = WithoutIndex(path, out skip).Split('/');
            foreach (GameObject root in roots)
            {
                foreach (Transform candidate in root.GetComponentsInChildren<Transform>(true))
                {
                    Transform step = candidate;
                    int index = names.Length - 1;
                    while (index >= 0 && step != null && step.name == names[index])
                    {
                        step = step.parent;
                        index--;
                    }
                    if (index < 0 && skip-- == 0)
                    {
                        return candidate.gameObject;
                    }
                }
            }
            return null;
        }

        /// <summary>The name without a "#n" at its end, and how many of that name come before the one it picks (n - 1;
        /// 0 without one).</summary>
        public static string WithoutIndex(string name, out int skip)
        {
            int hash = name.LastIndexOf('#');
            if (hash > 0 && int.TryParse(name.Substring(hash + 1), out skip))
            {
                skip--;
                return name.Substring(0, hash);
            }
            skip = 0;
            return name;
        }

        private static List<MonoBehaviour> ActiveBehaviours()
        {
            List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
            {
                behaviours.AddRange(root.GetComponentsInChildren<MonoBehaviour>(false));
            }
            return behaviours;
        }

        /// <summary>After an object's activity or parent changed: awakes/enables or disables the behaviours below it.</summary>
        internal static void ActiveChanged(GameObject gameObject, bool wasActive)
        {
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive)
            {
                Activate(gameObject);
            }
            else if (wasActive && !isActive)
            {
                Deactivate(gameObject);
            }
        }

        internal static void Activate(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(false))
            {
                if (behaviour && behaviour.gameObject.activeInHierarchy)
                {
                    Wake(behaviour);
                }
            }
        }

        internal static void Deactivate(GameObject gameObject)
        {
            foreach (MonoBehaviour behaviour in gameObject.GetComponentsInChildren<MonoBehaviour>(true))
            {
                if (behaviour.enableCalled)
                {
                    behaviour.enableCalled = false;
                    Send(behaviour, "OnDisable");
                }
            }
        }

        /// <summary>Calls Awake once, then OnEnable when the behaviour is enabled, on a behaviour of an active object.</summary>
        internal static void Wake(MonoBehaviour behaviour)
        {
            if (!behaviour.awoken)
            {
                behaviour.awoken = true;
                Send(behaviour, "Awake");
            }
            if (behaviour && behaviour.enabled && !behaviour.enableCalled && behaviour.gameObject.activeInHierarchy)
            {
                behaviour.enableCalled = true;
                Send(behaviour, "OnEnable");
            }
        }

        internal static void MarkDestroyed(GameObject gameObject)
        {
            foreach (Transform child in gameObject.transform)
            {
                MarkDestroyed(child.gameObject);
            }
            foreach (Component component in gameObject.components)
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.awoken)
                {
                    Send(behaviour, "OnDestroy");
                }
                component.destroyed = true;
            }
            gameObject.destroyed = true;
        }

        /// <summary>Calls the behaviour's parameterless method of that name (of any access, declared on its class or a
        /// base class), if it has one; exceptions are reported as Unity does and the caller goes on.</summary>
        internal static object Send(MonoBehaviour behaviour, string methodName)
        {
            Type type = behaviour.GetType();
            string key = type.AssemblyQualifiedName + ":" + methodName;
            MethodInfo method;
            if (!methods.TryGetValue(key, out method))
            {
                for (Type declaring = type; method == null && declaring != typeof(MonoBehaviour); declaring = declaring.BaseType)
                {
                    method = declaring.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                methods[key] = method;
            }
            if (method == null)
            {
                return null;
            }
            try
            {
                return method.Invoke(behaviour, null);
            }
            catch (TargetInvocationException exception)
            {
                Report(exception.InnerException);
                return null;
            }
        }

        internal static void Report(Exception exception)
        {
            Exceptions.Add(exception);
            Console.Error.WriteLine(exception);
        }
    }
}
