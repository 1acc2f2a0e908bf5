// Stand-in for the Unity engine (UnityEngine): camera, animator, particles, audio, renderers, assets and PlayerPrefs.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    /// <summary>A perspective camera placed by its transform and turned about Y by eulerAngles.y.</summary>
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        public float aspect { get { return Screen.width / (float)Screen.height; } }

        public static Camera main
        {
            get
            {
                // Unlike Unity, which picks the first enabled camera tagged MainCamera, this
                // checks only that the object is active and tagged, not whether the camera is
                // enabled.
                GameObject go = Host.SceneObjects().FirstOrDefault(g => g.activeInHierarchy && g.tag == "MainCamera" && g.GetComponent<Camera>() != null);
                return go == null ? null : go.GetComponent<Camera>();
            }
        }

        void Axes(out Vector3 forward, out Vector3 right)
        {
            // Only yaw is used; pitch and roll of the transform are ignored, unlike Unity, which
            // projects with the camera's full rotation.
            float yaw = transform.eulerAngles.y * Mathf.PI / 180;
            forward = new Vector3(Mathf.Sin(yaw), 0, Mathf.Cos(yaw));
            right = new Vector3(Mathf.Cos(yaw), 0, -Mathf.Sin(yaw));
        }

        float HalfHeight(float depth)
        {
            return depth * Mathf.Tan(fieldOfView * Mathf.PI / 360);
        }

        public Vector3 ViewportToWorldPoint(Vector3 v)
        {
            Axes(out Vector3 forward, out Vector3 right);
            float halfH = HalfHeight(v.z);
            return transform.position + forward * v.z + right * ((v.x - 0.5f) * 2 * halfH * aspect) + Vector3.up * ((v.y - 0.5f) * 2 * halfH);
        }

        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Axes(out Vector3 forward, out Vector3 right);
            Vector3 d = p - transform.position;
            float depth = Vector3.Dot(d, forward);
            float halfH = HalfHeight(depth);
            return new Vector3((Vector3.Dot(d, right) / (2 * halfH * aspect) + 0.5f) * Screen.width, (d.y / (2 * halfH) + 0.5f) * Screen.height, depth);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            return ViewportToWorldPoint(new Vector3(s.x / Screen.width, s.y / Screen.height, s.z));
        }
    }

    /// <summary>States are plain ints; the scene gives each state its animation events (HOST AddEvent).</summary>
    public class Animator : Behaviour
    {
        List<(int state, float delay, int arg)> events = new List<(int, float, int)>();
        List<(float due, int arg)> pending = new List<(float, int)>();

        public int state { get; private set; }

        /// <summary>HOST: on entering state, after delay seconds, SendMessage("AnimFunc", arg).</summary>
        public void AddEvent(int state, float delay, int arg)
        {
            events.Add((state, delay, arg));
        }

        /// <summary>
        /// The parameter name is ignored and the value becomes the state at once, unlike Unity,
        /// where it sets a parameter that the controller's transitions read.
        /// </summary>
        public void SetInteger(string name, int value)
        {
            if (value != state)
            {
                Enter(value);
            }
        }

        void Enter(int s)
        {
            state = s;
            pending = events.Where(e => e.state == s).Select(e => (Time.time + e.delay, e.arg)).ToList();
        }

        internal override void OnShown()
        {
            Enter(0);
        }

        internal void Tick()
        {
            foreach (var e in pending.Where(p => p.due <= Time.time).ToList())
            {
                pending.Remove(e);
                gameObject.SendMessage("AnimFunc", e.arg);
            }
        }

        internal override Component Clone()
        {
            Animator a = (Animator)base.Clone();
            a.pending = new List<(float, int)>();
            return a;
        }
    }

    public class ParticleSystem : Component
    {
        float shownAt;

        /// <summary>HOST: seconds of scaled time it plays once shown.</summary>
        public float duration = 1;

        /// <summary>
        /// Stopped is judged only from scaled time since the object was shown; Play, Stop and
        /// looping are not modelled as in Unity.
        /// </summary>
        public bool isStopped { get { return Time.time - shownAt >= duration; } }

        internal override void OnShown()
        {
            shownAt = Time.time;
        }
    }

    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream)
        {
            return new AudioClip { name = name, length = lengthSamples / (float)frequency };
        }
    }

    /// <summary>State only: playing, looping, paused; a one-shot ends after its clip's length (unscaled).</summary>
    public class AudioSource : Behaviour
    {
        bool playing, paused;
        float startedAt, pausedAt;

        public AudioClip clip;
        public bool loop;

        public bool isPlaying
        {
            get { return playing && !paused && (loop || clip == null || Time.unscaledTime - startedAt < clip.length); }
        }

        public void Play()
        {
            playing = true;
            paused = false;
            startedAt = Time.unscaledTime;
        }

        public void Stop()
        {
            playing = paused = false;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                paused = true;
                pausedAt = Time.unscaledTime;
            }
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt += Time.unscaledTime - pausedAt;
            }
        }
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }

        /// <summary>A blank picture.</summary>
        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            name = width + "x" + height;
        }

        /// <summary>
        /// ReadPixels and Apply do nothing here, so the texture stays blank; in Unity they copy
        /// screen pixels and upload them.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }

        public void Apply() { }
    }

    public class Sprite : Object
    {
        /// <summary>
        /// Texture, rect and pivot are ignored, so the sprite carries no picture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
        {
            return new Sprite();
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    public class Renderer : Component
    {
        public Material[] materials = { new Material() };

        internal override Component Clone()
        {
            Renderer r = (Renderer)base.Clone();
            r.materials = materials.Select(m => new Material { name = m.name, color = m.color }).ToArray();
            return r;
        }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }

        public TextAsset(string text)
        {
            this.text = text;
        }
    }

    public static class Resources
    {
        /// <summary>The file of that name, any extension, under Resources/ beside the program.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(dir)
                ? Directory.GetFiles(dir).FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(path))
                : null;
            // Only text files load: any T that a TextAsset is not gives null here, unlike Unity,
            // which loads that kind of asset.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    /// <summary>Kept in a file outside the repo: PLAYERPREFS_FILE, else ~/.local/share/unity-player/playerprefs.txt.</summary>
    public static class PlayerPrefs
    {
        static string filePath = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE")
            ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-player", "playerprefs.txt");
        static Dictionary<string, object> values;

        /// <summary>HOST: setting it drops the copy in memory, so the next read loads that file afresh.</summary>
        public static string FilePath
        {
            get { return filePath; }
            set { filePath = value; values = null; }
        }

        static Dictionary<string, object> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, object>();
                    if (File.Exists(filePath))
                    {
                        foreach (string[] f in File.ReadAllLines(filePath).Select(l => l.Split('\t')).Where(f => f.Length == 3))
                        {
                            values[f[1]] = f[0] == "i" ? int.Parse(f[2]) : (object)f[2];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
        }

        public static void DeleteAll()
        {
            Values.Clear();
        }

        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(filePath)));
            File.WriteAllLines(filePath, Values.Select(p => (p.Value is int ? "i" : "s") + "\t" + p.Key + "\t" + p.Value));
        }
    }
}
