// Stand-in for Unity's built-in components and assets: audio, animation, particles, physics bodies,
// camera, renderers, textures and sprites. They keep the values the scripts set; nothing is drawn,
// played or simulated (physics is the engine's: collisions are never sent by the stand-in).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public class Material : Object
    {
        readonly Dictionary<string, Color> colors = new Dictionary<string, Color>();
        public void SetColor(string property, Color color) { colors[property] = color; }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        bool playing;
        public AudioClip clip;
        public bool loop;
        public bool mute;
        public float volume = 1f;
        /// <summary>A blank clip ends at once unless it loops.</summary>
        public bool isPlaying { get { return playing && loop; } }
        public void Play() { playing = true; }
        public void Stop() { playing = false; }
    }

    public struct AnimatorStateInfo
    {
        /// <summary>
        /// Unity gives the state's real length, and IsName is true for the state's own name. Here
        /// length is always 1 and IsName is always false.
        /// </summary>
        public float length { get { return 1f; } }
        public bool IsName(string name) { return false; }
    }

    public class Animator : Behaviour
    {
        public readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        public readonly List<string> triggers = new List<string>();
        public float speed = 1f;
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetTrigger(string name) { triggers.Add(name); }
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo(); }
    }

    public class ParticleSystem : Component
    {
        /// <summary>
        /// With no Stop here, isPlaying stays true after Play. In Unity it turns false when a
        /// non-looping system ends.
        /// </summary>
        public bool isPlaying { get; private set; }
        public void Play() { isPlaying = true; }
    }

    [Flags]
    public enum RigidbodyConstraints { None = 0, FreezePosition = 14, FreezeRotation = 112 }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        public bool useGravity = true;
        public RigidbodyConstraints constraints;
        public Vector3 lastForce;
        /// <summary>
        /// Forces are only recorded here. Unity adds them to the body's motion, and
        /// AddForceAtPosition also adds torque from the position, which is ignored here.
        /// </summary>
        public void AddForce(Vector3 force) { lastForce = force; }
        public void AddForceAtPosition(Vector3 force, Vector3 position) { lastForce = force; }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }
    public class BoxCollider : Collider { }

    public struct ContactPoint
    {
        public Vector3 point;
    }

    /// <summary>What the physics engine hands OnCollisionEnter; a test playing the engine's part builds one.</summary>
    public class Collision
    {
        public GameObject gameObject { get; }
        public Transform transform { get { return gameObject.transform; } }
        public ContactPoint[] contacts { get; }
        public Collision(GameObject other)
        {
            gameObject = other;
            contacts = new[] { new ContactPoint { point = other.transform.position } };
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy) return go.GetComponent<Camera>();
                return null;
            }
        }
    }

    public class Renderer : Component
    {
        public Material material;
    }
    public class MeshRenderer : Renderer { }
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
    }

    public class Texture2D : Object
    {
        public int width { get; private set; }
        public int height { get; private set; }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Reads the size from a PNG or JPEG header.</summary>
        public bool LoadImage(byte[] data)
        {
            if (data.Length >= 24 && data[0] == 0x89 && data[1] == 'P')
            {
                width = BigEndian(data, 16);
                height = BigEndian(data, 20);
                return true;
            }
            for (int i = 2; i + 9 < data.Length && data.Length > 2 && data[0] == 0xFF && data[1] == 0xD8;)
            {
                byte marker = data[i + 1];
                int len = (data[i + 2] << 8) | data[i + 3];
                if (marker >= 0xC0 && marker <= 0xC2)
                {
                    height = (data[i + 5] << 8) | data[i + 6];
                    width = (data[i + 7] << 8) | data[i + 8];
                    return true;
                }
                i += 2 + len;
            }
            return false;
        }
        static int BigEndian(byte[] d, int i) { return (d[i] << 24) | (d[i + 1] << 16) | (d[i + 2] << 8) | d[i + 3]; }

        public void ReadPixels(Rect source, int destX, int destY) { }
        public void Apply() { }

        /// <summary>A real PNG of this size, all pixels blank (nothing is rendered).</summary>
        public byte[] EncodeToPNG()
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Fastest, true))
            {
                var row = new byte[1 + width * 3];
                for (int y = 0; y < height; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10 });
            var ihdr = new byte[13];
            WriteBigEndian(ihdr, 0, width);
            WriteBigEndian(ihdr, 4, height);
            ihdr[8] = 8;
            ihdr[9] = 2;
            Chunk(png, "IHDR", ihdr);
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static void WriteBigEndian(byte[] d, int i, int v) { d[i] = (byte)(v >> 24); d[i + 1] = (byte)(v >> 16); d[i + 2] = (byte)(v >> 8); d[i + 3] = (byte)v; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            var head = new byte[8];
            WriteBigEndian(head, 0, data.Length);
            for (int i = 0; i < 4; i++) head[4 + i] = (byte)type[i];
            s.Write(head, 0, 8);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= i < 8 ? head[i] : data[i - 8];
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            var c = new byte[4];
            WriteBigEndian(c, 0, (int)~crc);
            s.Write(c, 0, 4);
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100f)
        {
            // Pivot and pixelsPerUnit are dropped here. Unity keeps both on the sprite.
            return new Sprite { texture = texture, rect = rect };
        }
    }

    /// <summary>
    /// Android bridge: AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic("currentActivity")
    /// gives the activity the host registered with SetStatic; Call/Call&lt;T&gt; reach its method of that name.
    /// </summary>
    public class AndroidJavaObject : IDisposable
    {
        readonly object target;
        /// <summary>Stand-in only: wraps the host's object that plays the Java side.</summary>
        public AndroidJavaObject(object target) { this.target = target; }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(methodName, args); }

        object Invoke(string methodName, object[] args)
        {
            // Unity matches the Java method by its argument types and throws AndroidJavaException.
            // Here the first method with that name and argument count wins, and a plain Exception
            // is thrown.
            foreach (var m in target.GetType().GetMethods())
                if (m.Name == methodName && m.GetParameters().Length == args.Length) return m.Invoke(target, args);
            throw new Exception("java.lang.NoSuchMethodError: no method with name='" + methodName + "'");
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        static readonly Dictionary<string, object> statics = new Dictionary<string, object>();
        readonly string className;
        public AndroidJavaClass(string className) : base(null) { this.className = className; }
        public T GetStatic<T>(string fieldName)
        {
            if (!statics.TryGetValue(className + "." + fieldName, out object v))
                throw new Exception("java.lang.NoSuchFieldError: " + className + "." + fieldName);
            return (T)v;
        }
        public void SetStatic<T>(string fieldName, T value) { statics[className + "." + fieldName] = value; }
    }
}
