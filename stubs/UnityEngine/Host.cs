// Stand-in for the Unity player that hosts the game: the scene, the resource registry and the frame loop (host calls, not Unity API).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Host
    {
        /// <summary>Seconds of real time per frame.</summary>
        public const float Step = 0.02f;

        internal static readonly List<GameObject> scene = new List<GameObject>();
        internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
        internal static readonly List<Timer> timers = new List<Timer>();
        internal static readonly List<Func<bool>> tickers = new List<Func<bool>>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static double now;

        internal class Timer
        {
            public double at;
            public MonoBehaviour owner;
            public string name;
            public Action action;
        }

        /// <summary>The objects of the scene, assets left out.</summary>
        public static IReadOnlyList<GameObject> Scene
        {
            get { return scene; }
        }

        /// <summary>Makes an asset of obj, found by Resources.Load under path. An asset prefab is active and gets no messages.</summary>
        public static void Asset(Object obj, string path)
        {
            resources[path] = obj;
            if (obj is GameObject go)
            {
                MarkAsset(go);
            }
        }

        private static void MarkAsset(GameObject go)
        {
            go.asset = true;
            // Forcing the asset active makes every copy of it start active, whereas a Unity prefab
            // keeps its saved active state and an inactive one instantiates inactive.
            go.active = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MarkAsset(child.gameObject);
            }
        }

        /// <summary>Runs frames of Step real seconds for that many seconds; game time follows Time.timeScale.</summary>
        public static void Run(float seconds)
        {
            for (int i = (int)Math.Round(seconds / Step); i > 0; i--)
            {
                Frame();
            }
        }

        /// <summary>Clears the scene, the resources, the pending calls and the clock.</summary>
        public static void Reset()
        {
            // Objects are only marked destroyed, so no OnDestroy runs, unlike unloading a Unity
            // scene, which sends OnDestroy.
            foreach (GameObject go in scene)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            scene.Clear();
            resources.Clear();
            timers.Clear();
            tickers.Clear();
            doomed.Clear();
            now = 0;
            Time.timeScale = 1f;
        }

        internal static void Schedule(MonoBehaviour owner, string name, float delay, Action action)
        {
            timers.Add(new Timer { at = now + delay, owner = owner, name = name, action = action });
        }

        private static void Frame()
        {
            Time.deltaTime = Step * Time.timeScale;
            now += Time.deltaTime;
            var live = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
            {
                if (go.activeInHierarchy)
                {
                    live.AddRange(go.components.OfType<MonoBehaviour>());
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (!b.started && b.isActiveAndEnabled)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            foreach (MonoBehaviour b in live)
            {
                if (b.started && b.isActiveAndEnabled)
                {
                    b.Call("Update");
                }
            }
            foreach (Timer t in timers.Where(t => t.at <= now + 1e-6).OrderBy(t => t.at).ToList())
            {
                if (timers.Remove(t) && t.owner)
                {
                    t.action();
                }
            }
            foreach (Func<bool> tick in tickers.ToArray())
            {
                if (!tick())
                {
                    tickers.Remove(tick);
                }
            }
            while (doomed.Count > 0)
            {
                Object[] batch = doomed.ToArray();
                doomed.Clear();
                foreach (Object o in batch)
                {
                    Kill(o);
                }
            }
        }

        private static void Kill(Object o)
        {
            if (!o)
            {
                return;
            }
            if (o is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray())
                {
                    Kill(child.gameObject);
                }
                foreach (Component c in go.components)
                {
                    Kill(c);
                }
                if (go.transform.parentT != null)
                {
                    go.transform.parentT.children.Remove(go.transform);
                }
                scene.Remove(go);
            }
            else if (o is MonoBehaviour b && b.awoken)
            {
                b.Call("OnDestroy");
            }
            o.destroyed = true;
        }
    }
}
