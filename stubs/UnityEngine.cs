// Stand-in for the Unity engine, which no registry serves and which cannot run outside its player:
// just the members that the project's scripts and the example host call, and a frame loop
// (PlayerLoop) that the host drives in fixed frames of 1/60 s.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        internal System.Numerics.Vector3 Numeric => new System.Numerics.Vector3(x, y, z);
        internal Vector3(System.Numerics.Vector3 v) : this(v.X, v.Y, v.Z) { }
    }

    public class Component
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
    }

    public class GameObject
    {
        public string name;
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }

        public GameObject(string name)
        {
            this.name = name;
            // Every object here is a UI object, so its transform is a RectTransform.
            transform = new RectTransform { gameObject = this };
        }
        public void SetActive(bool value) { activeSelf = value; }
        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            if (component is MonoBehaviour behaviour)
            {
                PlayerLoop.Add(behaviour);
            }
            return component;
        }
        /// <summary>Only the transform is looked up here: no caller asks for another component.</summary>
        public T GetComponent<T>() where T : Component
        {
            return transform as T;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public System.Numerics.Quaternion rotation = System.Numerics.Quaternion.Identity;
        Transform parent;
        readonly List<Transform> children = new List<Transform>();

        public int childCount => children.Count;
        public Transform GetChild(int index) { return children[index]; }
        public Transform FindChild(string name) { return children.FirstOrDefault(c => c.gameObject.name == name); }
        public void SetParent(Transform newParent)
        {
            parent?.children.Remove(this);
            parent = newParent;
            newParent?.children.Add(this);
        }
        /// <summary>Turns the transform by angle degrees about axis through point.</summary>
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            var turn = System.Numerics.Quaternion.CreateFromAxisAngle(
                System.Numerics.Vector3.Normalize(axis.Numeric), angle * MathF.PI / 180f);
            position = new Vector3(point.Numeric + System.Numerics.Vector3.Transform(position.Numeric - point.Numeric, turn));
            rotation = System.Numerics.Quaternion.Concatenate(rotation, turn);
        }
    }

    public class RectTransform : Transform { }

    public class MonoBehaviour : Component
    {
        internal bool started;
        public void StartCoroutine(IEnumerator routine) { PlayerLoop.Step(routine); }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    /// <summary>
    /// Not Unity's API: the engine's frame loop, which the host drives. Each frame sends Start to
    /// new behaviours, then Update to all, then resumes the coroutines that are due.
    /// </summary>
    public static class PlayerLoop
    {
        public const double FrameTime = 1.0 / 60;
        public static int frameCount { get; private set; }
        public static double time => frameCount * FrameTime;
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<(IEnumerator routine, double due)> coroutines = new List<(IEnumerator, double)>();

        internal static void Add(MonoBehaviour behaviour)
        {
            behaviours.Add(behaviour);
            Send(behaviour, "Awake");
        }
        /// <summary>Runs the routine to its next yield and schedules what follows.</summary>
        internal static void Step(IEnumerator routine)
        {
            if (routine.MoveNext())
            {
                double wait = routine.Current is WaitForSeconds w ? w.seconds : FrameTime;
                coroutines.Add((routine, time + wait));
            }
        }
        public static void Frame()
        {
            frameCount++;
            foreach (MonoBehaviour behaviour in behaviours.ToList().Where(b => b.gameObject.activeSelf))
            {
                if (!behaviour.started)
                {
                    behaviour.started = true;
                    Send(behaviour, "Start");
                }
            }
            foreach (MonoBehaviour behaviour in behaviours.ToList().Where(b => b.started && b.gameObject.activeSelf))
            {
                Send(behaviour, "Update");
            }
            foreach (var due in coroutines.Where(c => c.due <= time + 1e-6).ToList())
            {
                coroutines.Remove(due);
                Step(due.routine);
            }
        }
        public static void Run(double seconds)
        {
            for (int i = 0; i < Math.Round(seconds / FrameTime); i++)
            {
                Frame();
            }
        }
        /// <summary>Drops every behaviour and coroutine, as loading a new scene does.</summary>
        public static void Clear()
        {
            behaviours.Clear();
            coroutines.Clear();
        }
        static void Send(MonoBehaviour behaviour, string message)
        {
            behaviour.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic,
                null, Type.EmptyTypes, null)?.Invoke(behaviour, null);
        }
    }

    /// <summary>Saved ints, kept as key=value lines in the file that PLAYERPREFS names, else playerprefs.txt.</summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> ints;
        static string FilePath => Environment.GetEnvironmentVariable("PLAYERPREFS") ?? "playerprefs.txt";

        static Dictionary<string, int> Ints
        {
            get
            {
                if (ints == null)
                {
                    ints = new Dictionary<string, int>();
                    if (File.Exists(FilePath))
                    {
                        foreach (string[] pair in File.ReadAllLines(FilePath).Select(l => l.Split('=')).Where(p => p.Length == 2))
                        {
                            ints[pair[0].Trim()] = int.Parse(pair[1]);
                        }
                    }
                }
                return ints;
            }
        }
        public static int GetInt(string key, int defaultValue) { return Ints.TryGetValue(key, out int value) ? value : defaultValue; }
        public static bool HasKey(string key) { return Ints.ContainsKey(key); }
        public static void SetInt(string key, int value)
        {
            Ints[key] = value;
            Save();
        }
        public static void DeleteAll()
        {
            Ints.Clear();
            Save();
        }
        static void Save() { File.WriteAllLines(FilePath, Ints.Select(p => p.Key + "=" + p.Value)); }
    }

    public class AsyncOperation
    {
        readonly int startFrame = PlayerLoop.frameCount;
        /// <summary>Rises from 0 to 1 over ten frames.</summary>
        public float progress => Math.Min(1f, (PlayerLoop.frameCount - startFrame) / 10f);
    }

    public static class Application
    {
        public static AsyncOperation LoadLevelAsync(int index)
        {
            Debug.Log("Loading level scene " + index);
            return new AsyncOperation();
        }
    }

    public class AssetBundle { }

    /// <summary>Stands in for the patch server too: a file:// URL, or a path, is read from disk.</summary>
    public class WWW
    {
        public string error;
        public AssetBundle assetBundle;

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            return File.Exists(path) ? new WWW { assetBundle = new AssetBundle() } : new WWW { error = "Cannot load " + url };
        }
    }

    /// <summary>No sound device here: playing does nothing.</summary>
    public class AudioSource : Component
    {
        public void Play() { }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
    }
}

namespace UnityEngine.UI
{
    public class Text : Component
    {
        public string text = "";
    }

    public class Image : Component
    {
        public float fillAmount;
    }
}
