// Stand-in for Unity (UnityEngine): the engine is not rebuilt. Time, input, application, storage,
// logging, and plain stand-ins for what renders or plays sound (they keep what they are told).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    /// <summary>A deterministic clock of 30 frames a second, not the wall clock.</summary>
    public static class Time
    {
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float unscaledDeltaTime { get; private set; }
        public static float fixedUnscaledDeltaTime { get; private set; }
        public static float time { get; private set; }
        public static float realtimeSinceStartup { get; private set; }
        public static int frameCount { get; private set; }

        internal static void Reset()
        {
            timeScale = 1f;
            deltaTime = unscaledDeltaTime = fixedUnscaledDeltaTime = time = realtimeSinceStartup = 0f;
            frameCount = 0;
        }

        internal static void Advance(float step)
        {
            frameCount++;
            unscaledDeltaTime = fixedUnscaledDeltaTime = step;
            deltaTime = step * timeScale;
            time += deltaTime;
            realtimeSinceStartup += step;
        }
    }

    /// <summary>The pointer that the host sets (Engine.SetPointer), read as a mouse.</summary>
    public static class Input
    {
        static Vector3 next, position;
        static bool nextPressed, pressed, wasPressed;

        public static Vector3 mousePosition { get { return position; } }
        /// <summary>
        /// Only button 0 is ever reported, and any other button reads as never pressed. In Unity,
        /// buttons 1 and 2 follow the right and middle mouse buttons.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && pressed && !wasPressed; }
        public static bool GetMouseButton(int button) { return button == 0 && pressed; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && !pressed && wasPressed; }

        internal static void Set(Vector3 p, bool down)
        {
            next = p;
            nextPressed = down;
        }

        internal static void NextFrame()
        {
            wasPressed = pressed;
            pressed = nextPressed;
            position = next;
        }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        /// <summary>NotReachable, as on these machines; a test may set it.</summary>
        public static NetworkReachability internetReachability;
        public static string persistentDataPath { get; internal set; }
        public static string streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        public static string identifier = "com.example.woodpecker";
        public static string version = "1.0";
        public static int targetFrameRate;

        /// <summary>Ends the host: it sends OnApplicationQuit and stops.</summary>
        public static void Quit() { Engine.quitRequested = true; }
    }

    /// <summary>Kept in a file under persistentDataPath, so it outlives a restart.</summary>
    public static class PlayerPrefs
    {
        static string FilePath { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

        static Dictionary<string, string> Read()
        {
            Dictionary<string, string> prefs = new Dictionary<string, string>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0) prefs[line.Substring(0, eq)] = line.Substring(eq + 1);
                }
            }
            return prefs;
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            int result;
            return Read().TryGetValue(key, out value) && int.TryParse(value, out result) ? result : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, string> prefs = Read();
            prefs[key] = value.ToString();
            List<string> lines = new List<string>();
            foreach (KeyValuePair<string, string> kv in prefs) lines.Add(kv.Key + "=" + kv.Value);
            // Every SetInt rewrites the file at once. Unity keeps changes in memory and writes
            // them on PlayerPrefs.Save or when the application quits.
            File.WriteAllLines(FilePath, lines);
        }
    }

    /// <summary>Entries the host registers (Engine.RegisterResource).</summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            Object asset;
            if (Engine.resources.TryGetValue(path, out asset)) return asset;
            Debug.LogWarning("Resources.Load: nothing at " + path);
            return null;
        }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public static class Screen
    {
        public static int width = 1080;
        public static int height = 1920;
    }

    public static class Shader
    {
        public static void WarmupAllShaders() { }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public RenderTexture targetTexture;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.objects)
                {
                    Camera cam = go.GetComponent<Camera>();
                    if (cam != null && cam.enabled && go.tag == "MainCamera" && go.activeInHierarchy) return cam;
                }
                return null;
            }
        }

        /// <summary>Rendering is not rebuilt.</summary>
        public void Render() { }

        /// <summary>A perspective camera: z is the distance in front of it.</summary>
        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float halfHeight = p.z * (float)Math.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
            float halfWidth = halfHeight * Screen.width / Screen.height;
            return transform.position + transform.forward * p.z
                + transform.right * ((p.x / Screen.width * 2f - 1f) * halfWidth)
                + transform.up * ((p.y / Screen.height * 2f - 1f) * halfHeight);
        }

        public Ray ScreenPointToRay(Vector3 p)
        {
            return new Ray(transform.position, ScreenToWorldPoint(new Vector3(p.x, p.y, 1f)) - transform.position);
        }
    }

    public class Material : Object
    {
        public Color color = Color.white;
    }

    /// <summary>Bounds are a unit box placed and scaled by the transform.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        [SerializeField] Material m_Material;
        bool instanced;

        public Material sharedMaterial
        {
            get { return m_Material ?? (m_Material = new Material()); }
            set { m_Material = value; }
        }

        public Material material
        {
            get
            {
                if (!instanced) m_Material = new Material { color = sharedMaterial.color };
                instanced = true;
                return m_Material;
            }
            set { m_Material = value; }
        }

        public Bounds bounds { get { return Physics.WorldBounds(transform, Vector3.zero, Vector3.one); } }
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Color color = Color.white;
    }

    public class LineRenderer : Renderer
    {
        [SerializeField] Vector3[] m_Positions = new Vector3[0];

        public int positionCount
        {
            get { return m_Positions.Length; }
            set { Array.Resize(ref m_Positions, Math.Max(0, value)); }
        }

        public void SetPosition(int index, Vector3 position) { m_Positions[index] = position; }
        public Vector3 GetPosition(int index) { return m_Positions[index]; }
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Font : Object { }

    public class Texture : Object
    {
        public int width, height;
    }

    public enum TextureFormat { RGBA32 }

    public class RenderTexture : Texture
    {
        public static RenderTexture active;
        public int antiAliasing;

        public RenderTexture(int width, int height, int depth)
        {
            this.width = width;
            this.height = height;
        }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format = TextureFormat.RGBA32, bool mipChain = true)
        {
            this.width = width;
            this.height = height;
        }

        /// <summary>
        /// Nothing is read from the active RenderTexture, unlike Unity's ReadPixels, so the
        /// texture's pixels never change.
        /// </summary>
        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A valid PNG of the texture's size; rendering is not rebuilt, so it is blank.</summary>
        public byte[] EncodeToPNG()
        {
            MemoryStream png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            byte[] header = new byte[13];
            BigEndian(header, 0, (uint)width);
            BigEndian(header, 4, (uint)height);
            header[8] = 8;
            header[9] = 6;
            Chunk(png, "IHDR", header);
            MemoryStream pixels = new MemoryStream();
            using (ZLibStream z = new ZLibStream(pixels, CompressionLevel.Fastest, true))
            {
                byte[] row = new byte[1 + width * 4];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            Chunk(png, "IDAT", pixels.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static void BigEndian(byte[] b, int at, uint v)
        {
            b[at] = (byte)(v >> 24);
            b[at + 1] = (byte)(v >> 16);
            b[at + 2] = (byte)(v >> 8);
            b[at + 3] = (byte)v;
        }

        static void Chunk(Stream png, string type, byte[] data)
        {
            byte[] chunk = new byte[data.Length + 12];
            BigEndian(chunk, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++) chunk[4 + i] = (byte)type[i];
            Array.Copy(data, 0, chunk, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < data.Length + 8; i++)
            {
                crc ^= chunk[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1));
            }
            BigEndian(chunk, data.Length + 8, ~crc);
            png.Write(chunk, 0, chunk.Length);
        }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public List<AudioClip> played = new List<AudioClip>();

        public void Play() { played.Add(clip); }
        /// <summary>
        /// volumeScale is ignored here, and the one-shot clip is only recorded in played, the same
        /// way Play records clip.
        /// </summary>
        public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f) { played.Add(oneShot); }
    }

    public class Animator : Behaviour
    {
        public List<string> triggers = new List<string>();
        [NonSerialized] public Dictionary<string, float> floats = new Dictionary<string, float>();

        /// <summary>
        /// Triggers are only appended to a list and never consumed, whereas Unity clears a trigger
        /// once a transition uses it.
        /// </summary>
        public void SetTrigger(string name) { triggers.Add(name); }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public void StopPlayback() { }
    }
}
