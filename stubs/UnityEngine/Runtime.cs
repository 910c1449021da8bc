// Stand-in for the rest of UnityEngine that the game calls: Time, Input, Debug, Application, Camera,
// audio, Material/Shader, Resources/TextAsset, ParticleSystem, Gizmos (draws nothing) and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static int frameCount { get; internal set; }
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// deltaTime is always 0.02, and time is frameCount times 0.02, so 50 frames make one
        /// second. In Unity both follow real frame timing.
        /// </summary>
        public static float deltaTime => fixedDeltaTime;
        public static float time => frameCount * fixedDeltaTime;
    }

    public enum KeyCode
    {
        None, Space, Return, Escape, LeftShift,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    /// <summary>Keys set down or up by the host show on the next frame as Unity reports them.</summary>
    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), now = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();

        public static void SetKey(KeyCode key, bool down)
        {
            if (down) held.Add(key);
            else held.Remove(key);
        }

        internal static void NextFrame()
        {
            before.Clear();
            before.UnionWith(now);
            now.Clear();
            now.UnionWith(held);
        }

        internal static void Clear()
        {
            held.Clear();
            now.Clear();
            before.Clear();
        }

        public static bool GetKey(KeyCode key) => now.Contains(key);
        public static bool GetKeyDown(KeyCode key) => now.Contains(key) && !before.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !now.Contains(key) && before.Contains(key);
    }

    public static class Debug
    {
        public static void Log(object message) => Engine.Log("log: " + message);
        public static void LogError(object message) => Engine.Log("error: " + message);
    }

    public static class Application
    {
        public static void Quit()
        {
            Engine.Log("quit");
            Engine.QuitRequested = true;
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public float aspect = 16f / 9f;
        /// <summary>
        /// Returns the first Camera found, whatever its tag. Unity's Camera.main is the first
        /// enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => Object.FindFirstObjectByType<Camera>();
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        /// <summary>
        /// Nothing is played here. Each call only writes a log line.
        /// </summary>
        public void Play() => Engine.Log($"play {name}: {(clip ? clip.name : "")}");
        public void Stop() => Engine.Log($"stop {name}");
        public void PlayOneShot(AudioClip c) => Engine.Log($"sfx {c.name}");
    }

    public class Shader
    {
        static readonly List<string> names = new List<string>();

        public static int PropertyToID(string name)
        {
            if (!names.Contains(name)) names.Add(name);
            return names.IndexOf(name);
        }
    }

    public class Material : Object
    {
        [SerializeField] List<float> values = new List<float>();

        public float GetFloat(int id) => id < values.Count ? values[id] : 0;

        public void SetFloat(int id, float value)
        {
            while (values.Count <= id) values.Add(0);
            values[id] = value;
        }
    }

    public class TextAsset : Object
    {
        public string text { get; }
        public TextAsset(string text) => this.text = text;
    }

    public static class Resources
    {
        /// <summary>Reads a file under the output's Resources/ folder, whatever its extension.</summary>
        public static T Load<T>(string path) where T : Object
        {
            var dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            var file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            // Any file that is found loads as a TextAsset, so asking for another type gives null.
            // Unity loads assets of every type.
            return file == null ? null : new TextAsset(File.ReadAllText(file)) as T;
        }
    }

    public class ParticleSystem : Component
    {
        void OnEnable() => Engine.Log("effect " + name);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
    }

    public class SerializeField : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class TextAreaAttribute : Attribute { }
    public class ContextMenu : Attribute { public ContextMenu(string itemName) { } }

    public class CreateAssetMenuAttribute : Attribute
    {
        public string menuName, fileName;
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAsAttribute : Attribute { }
}
