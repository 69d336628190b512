// Stand-in for Unity's assets and media components: textures and sprites (PNG size only), silent audio clips
// and a clock-driven AudioSource, an Animator holding parameters and host-set clip events, an orthographic
// Camera, box colliders with RaycastAll, and renderers that only hold what the scripts set.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; protected set; }
        public virtual int height { get; protected set; }
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        /// <summary>Nothing is rendered here: what is read stays blank.</summary>
        public void ReadPixels(Rect source, int destX, int destY, bool recalculateMipMaps = true) { }
        public void Apply() { }
        /// <summary>Takes the size from a PNG's header.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only part of the PNG signature is checked, and only the IHDR width and height are
            // read; JPEG data gives false here, while Unity decodes JPEG too.
            if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
        /// <summary>A blank grey PNG of the texture's size.</summary>
        public byte[] EncodeToPNG()
        {
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
            var header = new MemoryStream();
            header.Write(BigEndian(width)); header.Write(BigEndian(height)); header.Write(new byte[] { 8, 0, 0, 0, 0 });
            Chunk(png, "IHDR", header.ToArray());
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                for (int y = 0; y < height; y++) { z.WriteByte(0); z.Write(Enumerable.Repeat((byte)128, width).ToArray()); }
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }
        static byte[] BigEndian(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }
        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] body = System.Text.Encoding.ASCII.GetBytes(type).Concat(data).ToArray();
            uint crc = 0xFFFFFFFF;
            foreach (byte b in body) { crc ^= b; for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xEDB88320 & (uint)-(int)(crc & 1)); }
            s.Write(BigEndian(data.Length)); s.Write(body); s.Write(BigEndian((int)~crc));
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public Rect rect { get; private set; }
        public Vector2 pivot { get; private set; }
        /// <summary>
        /// pixelsPerUnit is ignored and not kept, unlike Unity, where it sets the sprite's world
        /// size.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit = 100) { return new Sprite { texture = texture, rect = rect, pivot = pivot }; }
    }

    /// <summary>A silent clip: length = samples / frequency.</summary>
    public class AudioClip : Object
    {
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length { get { return frequency == 0 ? 0 : (float)samples / frequency; } }
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) { return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency }; }
        public bool GetData(float[] data, int offsetSamples) { Array.Clear(data, 0, data.Length); return true; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        public bool loop;
        [NonSerialized] bool playing;
        [NonSerialized] float position;
        public bool isPlaying { get { return playing; } }
        public float time { get { return position; } set { position = value; } }
        public void Play() { playing = clip != null; }
        public void Stop() { playing = false; position = 0; }
        /// <summary>
        /// Always fills zeros, while Unity returns the playing audio's spectrum; channel and window
        /// are ignored.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }
        /// <summary>
        /// Unity's audio system moves time by itself; here only host calls move it. At the end a
        /// looping clip wraps (length 2, time 1.5, step 1 gives 0.5), and others stop at 0.
        /// </summary>
        internal void Advance(float step)
        {
            if (!playing || clip == null) return;
            position += step;
            if (position < clip.length) return;
            if (loop) position -= clip.length; else { playing = false; position = 0; }
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1;
        public static bool pause { get; set; }
    }

    /// <summary>Holds parameters; the clip events the host set go out after their (state, seconds / speed).</summary>
    public class Animator : Behaviour
    {
        public float speed = 1;
        public AnimatorUpdateMode updateMode;
        [NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        internal List<(string state, float seconds, string method)> events = new List<(string, float, string)>();

        public void SetBool(string name, bool value) { parameters[name] = value; if (value) Begin(name); }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out object v) && v is bool b && b; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { return parameters.TryGetValue(name, out object v) && v is int i ? i : 0; }
        /// <summary>
        /// The trigger stays true here; no Unity transition consumes it.
        /// </summary>
        public void SetTrigger(string name) { parameters[name] = true; Begin(name); }

        internal override void Switched(bool on)
        {
            Engine.CancelLater(this);
            if (on) Begin("");
        }

        void Begin(string state)
        {
            if (!isActiveAndEnabled || speed <= 0) return;
            foreach (var e in events.Where(e => e.state == state))
                Engine.Later(this, e.seconds / speed, () => { if (isActiveAndEnabled) gameObject.SendMessage(e.method); }, updateMode == AnimatorUpdateMode.UnscaledTime);
        }
    }

    public enum AnimatorUpdateMode { Normal, UnscaledTime }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;
        /// <summary>An orthographic camera's ray through a screen point, along +z.</summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            // Camera rotation and projection mode are ignored here, unlike Unity.
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 c = transform.position;
            return new Ray(new Vector3(c.x + (p.x - Screen.width / 2f) * unit, c.y + (p.y - Screen.height / 2f) * unit, c.z), Vector3.forward);
        }
    }

    public class Collider : Component
    {
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
    }

    public static class Physics
    {
        /// <summary>Every enabled BoxCollider of an active object whose box a ray along +z crosses.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance, int layerMask) { return RaycastAll(new Ray(origin, direction), maxDistance, layerMask); }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = Mathf.Infinity, int layerMask = -1)
        {
            var hits = new List<RaycastHit>();
            // Only unrotated BoxColliders are tested, and the ray's direction is ignored, as if it
            // ran along +z; a ray starting inside a box hits it at its origin, while Unity skips
            // such colliders.
            foreach (BoxCollider b in Engine.Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<BoxCollider>())
            {
                if (!b.enabled || (layerMask & (1 << b.gameObject.layer)) == 0) continue;
                Vector3 s = b.transform.lossyScale, c = b.transform.position + b.center;
                Vector3 half = new Vector3(Math.Abs(b.size.x * s.x), Math.Abs(b.size.y * s.y), Math.Abs(b.size.z * s.z)) / 2;
                Vector3 o = ray.origin;
                if (Math.Abs(o.x - c.x) > half.x || Math.Abs(o.y - c.y) > half.y || c.z + half.z < o.z) continue;
                float d = Math.Max(0, c.z - half.z - o.z);
                if (d <= maxDistance) hits.Add(new RaycastHit { collider = b, point = new Vector3(o.x, o.y, o.z + d) });
            }
            return hits.ToArray();
        }
    }

    public class Material : Object { }

    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public class MeshRenderer : Renderer { }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}
