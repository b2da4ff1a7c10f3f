// Stand-in for the Unity player: the open scene, the player loop that sends OnEnable, Start,
// Update and runs coroutines, the messages it sends to every behaviour, and the prefabs
// Resources.Load finds. Whoever hosts the scripts (the example) registers scene builders here.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeAt;
            public int frame;
        }

        public static readonly List<GameObject> roots = new List<GameObject>();
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly Dictionary<string, Object> prefabs = new Dictionary<string, Object>();
        static readonly List<Routine> routines = new List<Routine>();
        public static string scene;
        public static bool mouseDown;
        static bool loading;
        static float time;
        static int frame;

        // Takes the object out of the scene and keeps it where Resources.Load finds it by its name.
        public static void Prefab(GameObject prefab)
        {
            roots.Remove(prefab);
            prefabs[prefab.name] = prefab;
        }

        // Clears the scene and builds the named one; its behaviours are enabled once all of it is there.
        public static void Load(string sceneName)
        {
            // Destroys every root and builds the new scene before returning, whereas Unity's
            // LoadScene completes on the next frame.
            foreach (GameObject root in roots.ToArray())
                Object.Destroy(root);

            scene = sceneName;
            loading = true;

            if (scenes.TryGetValue(sceneName, out Action build))
                build();

            loading = false;

            foreach (GameObject root in roots.ToArray())
                Refresh(root);
        }

        /// <summary>
        /// Each frame calls only Start, Update and coroutine steps. Awake and LateUpdate, which
        /// Unity also calls, never run here.
        /// </summary>
        public static void Frame()
        {
            frame++;
            time += Time.deltaTime;
            List<MonoBehaviour> behaviours = Behaviours();

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live && !behaviour.started)
                {
                    behaviour.started = true;

                    if (Call(behaviour, "Start") is IEnumerator routine)
                        behaviour.StartCoroutine(routine);
                }
            }

            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (behaviour.live && behaviour.started)
                    Call(behaviour, "Update");
            }

            foreach (Routine routine in routines.ToArray())
            {
                if (!routine.owner || !routine.owner.gameObject.activeInHierarchy)
                    routines.Remove(routine);
                else if (routine.frame < frame && time >= routine.resumeAt)
                    Step(routine);
            }
        }

        public static void Send(string message, object value)
        {
            foreach (MonoBehaviour behaviour in Behaviours())
            {
                if (behaviour.live)
                    Call(behaviour, message, value);
            }
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            routine.frame = frame;
            bool running = false;

            try
            {
                running = routine.body.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }

            if (!running)
                routines.Remove(routine);
            else
                routine.resumeAt = routine.body.Current is WaitForSeconds wait ? time + wait.seconds : time;
        }

        // OnEnable for each behaviour below the object that has just become enabled and active in the scene.
        internal static void Refresh(GameObject gameObject)
        {
            // This only turns behaviours on. One that is disabled, deactivated or destroyed just
            // stops being live, with no OnDisable call, where Unity would send one.
            foreach (MonoBehaviour behaviour in Behaviours(gameObject))
            {
                bool wasLive = behaviour.live;
                behaviour.live = !loading && behaviour.enabled && behaviour.gameObject.activeInHierarchy;

                if (behaviour.live && !wasLive)
                    Call(behaviour, "OnEnable");
            }
        }

        static List<MonoBehaviour> Behaviours() => roots.ToArray().SelectMany(Behaviours).ToList();

        static List<MonoBehaviour> Behaviours(GameObject gameObject)
        {
            List<MonoBehaviour> found = gameObject.components.OfType<MonoBehaviour>().ToList();

            foreach (Transform child in gameObject.transform.children)
                found.AddRange(Behaviours(child.gameObject));

            return found;
        }

        static object Call(MonoBehaviour behaviour, string message, params object[] args)
        {
            MethodInfo method = behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);

            try
            {
                return method?.Invoke(behaviour, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }
}
