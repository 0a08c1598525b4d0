// Stand-in for the Unity engine (UnityEngine is not rebuilt): input set by the host for a frame,
// a fixed screen, in-memory PlayerPrefs, the log, and the plain components the scripts use.
// Nothing is drawn or heard: renderers, animators and audio sources only keep their state.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public enum KeyCode { Mouse0 = 323 }
    public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

    public struct Touch
    {
        public Vector2 position;
        public TouchPhase phase;
    }

    public static class Input
    {
        static bool held, down, up;
        public static Vector3 mousePosition { get; set; }
        public static Touch[] touches { get; set; } = new Touch[0];
        public static int touchCount => touches.Length;

        /// <summary>Set by the host for the coming frame.</summary>
        public static void SetMouse(bool buttonHeld, bool buttonDown, bool buttonUp) { held = buttonHeld; down = buttonDown; up = buttonUp; }
        /// <summary>
        /// The key is ignored: every key reports the held state of the left mouse button, and
        /// GetKeyUp reports its release.
        /// </summary>
        public static bool GetKey(KeyCode key) => held;
        public static bool GetKeyUp(KeyCode key) => up;
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
        /// <summary>
        /// No named button is ever pressed in this stub.
        /// </summary>
        public static bool GetButton(string buttonName) => false;
    }

    public static class Screen
    {
        /// <summary>
        /// The screen size is fixed, and setting fullScreen changes nothing.
        /// </summary>
        public static int width => 1024;
        public static int height => 768;
        public static bool fullScreen { get; set; }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();
        public static int GetInt(string key) => values.TryGetValue(key, out object v) && v is int i ? i : 0;
        public static void SetInt(string key, int value) => values[key] = value;
        public static string GetString(string key) => values.TryGetValue(key, out object v) && v is string s ? s : "";
        public static void SetString(string key, string value) => values[key] = value;
        /// <summary>
        /// Nothing is written: values live only in memory for the process, while Unity keeps them
        /// across runs.
        /// </summary>
        public static void Save() { }
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
    }

    public class Renderer : Component
    {
        public int sortingOrder;
        public string sortingLayerName = "Default";
    }
    public class SpriteRenderer : Renderer { }
    public class MeshRenderer : Renderer { }

    public class Animator : Behaviour
    {
        Dictionary<string, int> integers = new Dictionary<string, int>();
        /// <summary>What the clips' events would do, set by whoever builds the scene: when a parameter
        /// is set to the value, the message goes to the object's scripts after the clip's seconds.</summary>
        public readonly List<(string parameter, int value, float seconds, string message)> events = new List<(string, int, float, string)>();
        /// <summary>The hash of the state last played.</summary>
        public int state;
        /// <summary>FNV-1a, the same from run to run.</summary>
        public static int StringToHash(string name)
        {
            uint h = 2166136261;
            foreach (char ch in name) h = (h ^ ch) * 16777619;
            return (int)h;
        }
        public void Play(int stateNameHash) => state = stateNameHash;
        public void SetInteger(string name, int value)
        {
            // A new dictionary each time, so that clones never share one.
            integers = new Dictionary<string, int>(integers) { [name] = value };
            foreach (var e in events.Where(e => e.parameter == name && e.value == value))
                foreach (MonoBehaviour mb in gameObject.components.OfType<MonoBehaviour>())
                    if (Engine.Method(mb.GetType(), e.message) != null) mb.Invoke(e.message, e.seconds);
        }
    }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void PlayOneShot(AudioClip clip) { }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUITexture : Behaviour
    {
        public Rect pixelInset;
        public bool HitTest(Vector3 screenPosition) => pixelInset.Contains(screenPosition);
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        public static Camera main => (Camera)Engine.Active(typeof(Camera)).FirstOrDefault(c => ((Camera)c).tag == "MainCamera");

        /// <summary>An orthographic camera looking along +z.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            // The camera's rotation is ignored: the ray always starts in the camera's z plane and
            // points along +z.
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z), Vector3.forward);
        }
    }

    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;
        /// <summary>
        /// Always returns true and only stores the target; no path is computed and the agent never
        /// moves.
        /// </summary>
        public bool SetDestination(Vector3 target) { destination = target; return true; }
    }

    public enum TextureFormat { RGB24 = 3 }

    /// <summary>There is no renderer: ReadPixels reads a blank (black) frame.</summary>
    public class Texture2D : Object
    {
        public readonly int width, height;
        readonly byte[] pixels;
        /// <summary>
        /// The format and mipmap flag are ignored; the texture always holds three bytes per pixel.
        /// </summary>
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width;
            this.height = height;
            pixels = new byte[width * height * 3];
        }
        /// <summary>
        /// The source rectangle and destination offsets are ignored, and the whole texture is
        /// cleared.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) => Array.Clear(pixels, 0, pixels.Length);
        public void Apply() { }

        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(pixels, y * width * 3, width * 3); }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 2;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, int v) { b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            var b = new byte[4];
            BigEndian(b, 0, data.Length);
            s.Write(b);
            byte[] body = type.Select(c => (byte)c).Concat(data).ToArray();
            s.Write(body);
            uint crc = 0xFFFFFFFF;
            foreach (byte x in body)
            {
                crc ^= x;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ crc >> 1 : crc >> 1;
            }
            BigEndian(b, 0, (int)~crc);
            s.Write(b);
        }
    }

    public class WWWForm
    {
        public readonly Dictionary<string, object> fields = new Dictionary<string, object>();
        public void AddField(string fieldName, string value) => fields[fieldName] = value;
        public void AddBinaryData(string fieldName, byte[] contents) => fields[fieldName] = contents;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public float fillAmount = 1;
        public Color color = Color.white;
    }

    public class InputField : Behaviour
    {
        public string text = "";
        public bool isFocused { get; private set; }
        public void Select() => isFocused = true;
    }
}
