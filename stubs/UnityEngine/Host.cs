// Stand-in for the Unity engine (UnityEngine): the player's frame loop, time, pointer input and scene loading.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>HOST: what the Unity player does; the start program and the tests drive it.</summary>
    public static class Host
    {
        public const float frameTime = 1f / 60f;

        internal static List<GameObject> roots = new List<GameObject>();
        internal static bool loading;

        /// <summary>Raised once a frame after every Update (the tween stand-in ticks here).</summary>
        public static event Action frameTick;

        /// <summary>Runs one frame of fixed unscaled time.</summary>
        public static void Step()
        {
            SceneManagement.SceneManager.LoadPending();
            Time.Advance(frameTime);
            StartNew();
            Physics.Step(Time.deltaTime);
            List<Component> all = StartNew();
            foreach (MonoBehaviour b in all.OfType<MonoBehaviour>())
            {
                if (b.enabled && b.started && b.gameObject.activeInHierarchy)
                {
                    b.Call("Update");
                }
            }
            StartNew();
            foreach (Animator a in all.OfType<Animator>())
            {
                if (a.enabled && a.gameObject.activeInHierarchy)
                {
                    a.Tick();
                }
            }
            frameTick?.Invoke();
            Input.EndFrame();
        }

        /// <summary>Starts the live behaviours that have not started yet; returns every live component.</summary>
        static List<Component> StartNew()
        {
            List<Component> all = SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components).ToList();
            foreach (MonoBehaviour b in all.OfType<MonoBehaviour>())
            {
                if (!b.started && b.enabled && b.gameObject.activeInHierarchy)
                {
                    b.started = true;
                    b.Call("Start");
                }
            }
            return all;
        }

        public static void Wait(float seconds)
        {
            for (int i = 0; i < Mathf.RoundToInt(seconds / frameTime); i++)
            {
                Step();
            }
        }

        public static void Press(float x, float y)
        {
            Input.Set(true, new Vector3(x, y, 0));
        }

        public static void Move(float x, float y)
        {
            Input.Set(Input.GetMouseButton(0), new Vector3(x, y, 0));
        }

        public static void Release()
        {
            Input.Set(false, Input.mousePosition);
        }

        /// <summary>Takes an object and its children out of the live scene, as a template for Instantiate.</summary>
        public static void MakePrefab(GameObject go)
        {
            roots.Remove(go);
            go.isPrefab = true;
        }

        /// <summary>Every object of the live scene, depth first in creation order, active or not.</summary>
        public static IEnumerable<GameObject> SceneObjects()
        {
            Stack<Transform> stack = new Stack<Transform>();
            for (int i = roots.Count - 1; i >= 0; i--)
            {
                stack.Push(roots[i].transform);
            }
            while (stack.Count > 0)
            {
                Transform t = stack.Pop();
                yield return t.gameObject;
                for (int i = t.children.Count - 1; i >= 0; i--)
                {
                    stack.Push(t.children[i]);
                }
            }
        }

        public static string PathOf(GameObject go)
        {
            return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name;
        }

        /// <summary>Wakes and shows every component under go that is now active in the hierarchy.</summary>
        internal static void Activate(GameObject go)
        {
            if (loading || !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.components.ToArray())
            {
                c.Shown();
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        /// <summary>Destroys the live scene and builds another with the given builder, then wakes it.</summary>
        internal static void Build(Action builder)
        {
            foreach (GameObject go in roots.ToArray())
            {
                MarkDestroyed(go);
            }
            roots.Clear();
            loading = true;
            try
            {
                builder();
            }
            finally
            {
                loading = false;
            }
            foreach (GameObject go in roots.ToArray())
            {
                Activate(go);
            }
        }
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float unscaledTime { get; private set; }
        public static float timeScale = 1;

        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            unscaledTime += step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        static bool down, upSeen;

        public static Vector3 mousePosition { get; private set; }

        internal static void Set(bool pressed, Vector3 pos)
        {
            if (!pressed && down)
            {
                upSeen = true;
            }
            down = pressed;
            mousePosition = pos;
        }

        internal static void EndFrame()
        {
            upSeen = false;
        }

        public static bool GetMouseButton(int button) { return button == 0 && down; }

        public static bool GetMouseButtonUp(int button) { return button == 0 && upSeen; }

        public static Touch GetTouch(int index)
        {
            return new Touch { position = mousePosition };
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        static int pending = -1;

        /// <summary>HOST: the builder that makes the objects of scene index.</summary>
        public static void RegisterBuilder(int index, Action build)
        {
            builders[index] = build;
        }

        /// <summary>The scene changes at the start of the next frame, as in Unity.</summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            pending = sceneBuildIndex;
        }

        internal static void LoadPending()
        {
            if (pending >= 0)
            {
                int index = pending;
                pending = -1;
                Host.Build(builders[index]);
            }
        }
    }
}
