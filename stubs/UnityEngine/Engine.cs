// Stands in for the Unity engine: the player loop that runs a scene frame by frame, and scene loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// Runs the frames of the live scene: Start for new behaviours, FixedUpdate and a physics step
    /// every 0.02 s of game time, the mouse messages, Update, coroutines, then destruction and any
    /// scene asked for.
    /// </summary>
    public static class Engine
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
            public bool done;
        }

        const float FixedStep = 0.02f;

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Rigidbody2D> bodies = new List<Rigidbody2D>();
        internal static readonly List<Routine> routines = new List<Routine>();
        internal static readonly List<Object> doomed = new List<Object>();
        private static List<MonoBehaviour> starting = new List<MonoBehaviour>();

        private static int frameCount;
        private static double fixedTime;
        private static GameObject lastHovered;

        /// <summary>
        /// Replaces every object of the current scene with those the named scene's builder makes.
        /// </summary>
        public static void Load(string scene)
        {
            objects.ForEach(o => Kill(o));
            objects.Clear();
            behaviours.Clear();
            bodies.Clear();
            routines.Clear();
            starting.Clear();
            lastHovered = null;
            SceneManager.scenes[scene]();
        }

        public static void Frame()
        {
            frameCount++;
            Input.Advance();
            float delta = Time.timeScale / 60f;
            Time.time += delta;
            Time.deltaTime = delta;

            List<MonoBehaviour> starters = starting;
            starting = new List<MonoBehaviour>();
            foreach (MonoBehaviour b in starters)
            {
                if (b)
                {
                    b.started = true;
                    Call(b.Method("Start"));
                }
            }

            for (fixedTime += delta; fixedTime >= FixedStep; fixedTime -= FixedStep)
            {
                Time.deltaTime = FixedStep;
                Each("FixedUpdate");
                for (int i = 0, n = bodies.Count; i < n; i++)
                {
                    if (bodies[i])
                    {
                        bodies[i].Step(FixedStep);
                    }
                }
            }
            Time.deltaTime = delta;

            GameObject hovered = Input.hover;
            if (lastHovered != hovered && lastHovered)
            {
                lastHovered.SendMessage("OnMouseExit");
            }
            lastHovered = hovered;
            if (hovered)
            {
                hovered.SendMessage("OnMouseOver");
                if (Input.GetMouseButtonUp(0))
                {
                    hovered.SendMessage("OnMouseUp");
                }
            }

            Each("Update");
            Resume(false);
            Resume(true);

            foreach (Object o in doomed.ToArray())
            {
                if (o is Component c)
                {
                    c.gameObject.components.Remove(c);
                }
                Kill(o);
            }
            doomed.Clear();
            objects.RemoveAll(o => o.destroyed);
            behaviours.RemoveAll(b => b.destroyed);
            bodies.RemoveAll(b => b.destroyed);
            routines.RemoveAll(r => r.done);

            if (SceneManager.pending != null)
            {
                string scene = SceneManager.pending;
                SceneManager.pending = null;
                Load(scene);
            }
        }

        internal static void Register(Component c)
        {
            if (c is MonoBehaviour b)
            {
                behaviours.Add(b);
                starting.Add(b);
            }
            if (c is Rigidbody2D body)
            {
                bodies.Add(body);
            }
        }

        /// <summary>
        /// Takes an object and its children out of the scene, as Resources.Add does for a prefab.
        /// </summary>
        internal static void Remove(GameObject o)
        {
            o.live = false;
            objects.Remove(o);
            behaviours.RemoveAll(b => b.gameObject == o);
            starting.RemoveAll(b => b.gameObject == o);
            bodies.RemoveAll(b => b.gameObject == o);
            o.transform.children.ForEach(child => Remove(child.gameObject));
        }

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            routines.Add(routine);
            Step(routine);
        }

        /// <summary>
        /// Logs an exception from a script and lets the frame go on, as Unity does.
        /// </summary>
        internal static void Call(Action call)
        {
            try
            {
                call?.Invoke();
            }
            catch (Exception e)
            {
                Exception cause = e is TargetInvocationException ? e.InnerException : e;
                Debug.Log(cause.GetType().Name + ": " + cause.Message);
            }
        }

        private static void Each(string methodName)
        {
            for (int i = 0, n = behaviours.Count; i < n; i++)
            {
                MonoBehaviour b = behaviours[i];
                if (b.started && b)
                {
                    Call(b.Method(methodName));
                }
            }
        }

        // Null and WaitForSeconds resume after Update from the next frame on; WaitForEndOfFrame
        // resumes at the end of the frame it was yielded in.
        private static void Resume(bool endOfFrame)
        {
            for (int i = 0, n = routines.Count; i < n; i++)
            {
                Routine r = routines[i];
                object wait = r.body.Current;
                if (r.done || !r.owner || (wait is WaitForEndOfFrame) != endOfFrame)
                {
                    continue;
                }
                if (endOfFrame || (r.frame < frameCount && Time.time >= r.until))
                {
                    Step(r);
                }
            }
        }

        private static void Step(Routine r)
        {
            bool more = false;
            Call(() => more = r.body.MoveNext());
            r.done |= !more;
            r.frame = frameCount;
            r.until = r.body.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        private static void Kill(Object o)
        {
            o.destroyed = true;
            if (o is GameObject g)
            {
                g.components.ForEach(c => c.destroyed = true);
                g.transform.SetParent(null);
                foreach (Transform child in g.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
            }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static string pending;

        /// <summary>
        /// Registers the builder of a scene, which the host writes in place of a scene file.
        /// </summary>
        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        /// <summary>
        /// The scene replaces the current one at the end of this frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            pending = sceneName;
        }
    }
}
