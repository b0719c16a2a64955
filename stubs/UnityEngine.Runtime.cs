// Stand-in for the Unity engine's runtime services and built-in components: Time, Input, Debug, PlayerPrefs
// (in memory), Application, Screen, Camera, Animator, ParticleSystem, audio, sprites, 2D colliders, textures,
// fonts, CanvasGroup and screen capture. Unity is the host and is not rebuilt: nothing here renders or plays;
// each keeps the state the scripts set and read.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        OSXEditor,
        WindowsEditor,
        IPhonePlayer,
        Android
    }

    public enum KeyCode
    {
        None,
        Escape
    }

    public enum TextureFormat
    {
        RGBA32,
        ARGB32,
        RGB24
    }

    public static class Time
    {
        public static float time { get; private set; }
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float timeScale = 1f;

        /// <summary>
        /// Time moves only when the host calls Advance, unlike Unity, which advances it every
        /// frame; deltaTime is the step times timeScale, so a 0.02 step at timeScale 0.5 adds 0.01
        /// to time.
        /// </summary>
        internal static void Advance(float step)
        {
            unscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
        }

        internal static void Reset()
        {
            time = deltaTime = unscaledDeltaTime = 0f;
            timeScale = 1f;
        }
    }

    public static class Input
    {
        public static bool GetMouseButtonDown(int button)
        {
            // Only the left button (0) can report a press here, and only from a host tap; Unity
            // also reports the right and middle buttons.
            return button == 0 && Host.Tapped;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Host.KeyDown(key);
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Write(Convert.ToString(message));
        }

        public static void LogWarning(object message)
        {
            Write("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Write("Error: " + message);
        }

        static void Write(string line)
        {
            Host.Log.Add(line);
            Console.WriteLine(line);
        }
    }

    public static class PlayerPrefs
    {
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static int GetInt(string key, int defaultValue = 0)
        {
            object value;
            return values.TryGetValue(key, out value) && value is int ? (int)value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            values[key] = value;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            object value;
            return values.TryGetValue(key, out value) && value is string ? (string)value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            values[key] = value;
        }

        public static bool HasKey(string key)
        {
            return values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            values.Remove(key);
        }

        public static void DeleteAll()
        {
            values.Clear();
        }

        /// <summary>
        /// Nothing is written here, so values last only while the process runs, unlike Unity, which
        /// stores them on the device.
        /// </summary>
        public static void Save()
        {
        }
    }

    public static class Application
    {
        /// <summary>
        /// Settable by the host; Android, the game's target, after Host.Reset.
        /// </summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;
        public static string lastOpenedUrl;

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "game-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static void OpenURL(string url)
        {
            // The URL is only recorded for checks; Unity opens it in the system browser.
            lastOpenedUrl = url;
        }
    }

    public static class Screen
    {
        /// <summary>
        /// These are settable fields with a fixed landscape default here, while Unity's are
        /// read-only and come from the device.
        /// </summary>
        public static int width = 1334;
        public static int height = 750;
    }

    public class Camera : Behaviour
    {
        public Rect rect = new Rect(0f, 0f, 1f, 1f);
        public float orthographicSize = 5f;

        public static Camera main
        {
            get
            {
                GameObject go = GameObject.FindWithTag("MainCamera");
                return go != null ? go.GetComponent<Camera>() : null;
            }
        }

        float HalfWidth
        {
            get { return orthographicSize * Screen.width / Screen.height; }
        }

        /// <summary>
        /// Orthographic projection: the camera's position is the screen's centre.
        /// </summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 d = position - transform.position;
            // Camera rotation and rect are ignored, unlike Unity. With the defaults (size 5, 1334
            // by 750), half the width is about 8.89 units, so a point 5 units above the camera
            // maps to y 750 and the camera's own position maps to (667, 375).
            return new Vector3((d.x / HalfWidth + 1f) * Screen.width / 2f, (d.y / orthographicSize + 1f) * Screen.height / 2f, d.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 c = transform.position;
            return new Vector3(c.x + (position.x * 2f / Screen.width - 1f) * HalfWidth, c.y + (position.y * 2f / Screen.height - 1f) * orthographicSize, c.z + position.z);
        }
    }

    /// <summary>
    /// Keeps the triggers set; no animation clips play.
    /// </summary>
    public class Animator : Behaviour
    {
        public readonly List<string> triggers = new List<string>();

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        /// <summary>
        /// Parameters are dropped and no state changes, unlike Unity, where SetFloat sets the
        /// parameter and Play switches the state.
        /// </summary>
        public void SetFloat(string name, float value)
        {
        }

        public void Play(string stateName)
        {
        }
    }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class AudioSource : Behaviour
    {
        public bool loop;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            isPlaying = true;
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public static class AudioListener
    {
        public static float volume = 1f;
    }

    public class SpriteRenderer : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }

    public class Collider2D : Behaviour
    {
        /// <summary>
        /// New colliders start as triggers here, while Unity's default is false.
        /// </summary>
        public bool isTrigger = true;
        public Vector2 offset;

        internal virtual Vector2 Size
        {
            get { return Vector2.zero; }
        }

        internal Rect Box()
        {
            Vector3 p = transform.position;
            Vector3 s = transform.localScale;
            float w = Size.x * Math.Abs(s.x);
            float h = Size.y * Math.Abs(s.y);
            return new Rect(p.x + offset.x * s.x - w / 2f, p.y + offset.y * s.y - h / 2f, w, h);
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size = Vector2.one;

        internal override Vector2 Size
        {
            get { return size; }
        }
    }

    public static class Physics2D
    {
        internal static readonly HashSet<long> ignored = new HashSet<long>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
        {
            long key = Key(layer1, layer2);
            if (ignore)
            {
                ignored.Add(key);
            }
            else
            {
                ignored.Remove(key);
            }
        }

        public static bool GetIgnoreLayerCollision(int layer1, int layer2)
        {
            return ignored.Contains(Key(layer1, layer2));
        }

        static long Key(int a, int b)
        {
            return a < b ? ((long)a << 32) | (uint)b : ((long)b << 32) | (uint)a;
        }
    }

    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    /// <summary>
    /// Pixels in memory; a new texture is blank (transparent).
    /// </summary>
    public class Texture2D : Texture
    {
        Color[] pixels;

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color[] GetPixels()
        {
            return (Color[])pixels.Clone();
        }

        public void SetPixels(Color[] colors)
        {
            pixels = (Color[])colors.Clone();
        }

        public void Apply(bool updateMipmaps = true)
        {
        }

        /// <summary>
        /// An 8-bit RGBA PNG, rows from the top.
        /// </summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream raw = new MemoryStream();
            for (int y = height - 1; y >= 0; y--)
            {
                raw.WriteByte(0);
                for (int x = 0; x < width; x++)
                {
                    Color c = pixels[y * width + x];
                    raw.Write(new[] { Byte(c.r), Byte(c.g), Byte(c.b), Byte(c.a) }, 0, 4);
                }
            }
            MemoryStream packed = new MemoryStream();
            using (ZLibStream z = new ZLibStream(packed, CompressionLevel.Optimal, true))
            {
                raw.Position = 0;
                raw.CopyTo(z);
            }
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, width);
            BigEndian(header, 4, height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            Chunk(png, "IDAT", packed.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte Byte(float f)
        {
            return (byte)Mathf.RoundToInt(Mathf.Clamp01(f) * 255f);
        }

        static void BigEndian(byte[] buffer, int at, int value)
        {
            buffer[at] = (byte)(value >> 24);
            buffer[at + 1] = (byte)(value >> 16);
            buffer[at + 2] = (byte)(value >> 8);
            buffer[at + 3] = (byte)value;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] head = new byte[8];
            BigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++)
            {
                head[4 + i] = (byte)type[i];
            }
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
                }
            }
            byte[] tail = new byte[4];
            BigEndian(tail, 0, (int)~crc);
            png.Write(head, 0, 8);
            png.Write(data, 0, data.Length);
            png.Write(tail, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        public float pixelsPerUnit { get; private set; }

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            Sprite sprite = new Sprite();
            sprite.texture = texture;
            sprite.rect = rect;
            sprite.pivot = pivot;
            sprite.pixelsPerUnit = pixelsPerUnit;
            return sprite;
        }
    }

    public class Font : Object
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    /// <summary>
    /// Nothing is rendered: the capture is a blank image of the screen's size.
    /// </summary>
    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            string path = Path.IsPathRooted(filename) ? filename : Path.Combine(Application.persistentDataPath, filename);
            // The file is written at once, while Unity writes it after the current frame is
            // rendered.
            File.WriteAllBytes(path, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }
}
