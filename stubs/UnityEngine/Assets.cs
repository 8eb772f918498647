// Stands in for the engine's assets and what shows them: textures, materials, renderers, text
// meshes, audio, and Resources.Load over the resources folder (PLAYER_RESOURCES).
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
    }

    public class Texture2D : Texture
    {
        internal Texture2D(int width, int height) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; false when the data is not a PNG.</summary>
        internal bool LoadImage(byte[] data)
        {
            if (data == null || data.Length < 24 || data[0] != 0x89 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = BigEndian(data, 16);
            height = BigEndian(data, 20);
            return true;
        }

        private static int BigEndian(byte[] d, int at)
        {
            return (d[at] << 24) | (d[at + 1] << 16) | (d[at + 2] << 8) | d[at + 3];
        }
    }

    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        public Texture mainTexture;

        public Material(Shader shader) { }
    }

    /// <summary>An object with an enabled renderer, active in the hierarchy, is listed on the screen.</summary>
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material material;
    }

    public class MeshRenderer : Renderer { }

    public enum TextAlignment { Left, Center, Right }

    /// <summary>Its text is printed beside its object's name (or its parent's) on the screen.</summary>
    public class TextMesh : Component
    {
        public string text = "";
        public float characterSize = 1f;
        public Color color = Color.white;
        public TextAnchor anchor;
        public TextAlignment alignment;
    }

    public class TextAsset : Object
    {
        private byte[] m_bytes;
        internal TextAsset(byte[] bytes) { m_bytes = bytes; }
        public string text { get { return Encoding.UTF8.GetString(m_bytes); } }
    }

    public class AudioClip : Object
    {
        /// <summary>Seconds, from a WAV header (0 for other formats).</summary>
        internal float length;

        internal static AudioClip FromBytes(string name, byte[] d)
        {
            AudioClip clip = new AudioClip { name = name };
            if (d.Length < 12 || Encoding.ASCII.GetString(d, 0, 4) != "RIFF") return clip;
            int byteRate = 0;
            for (int i = 12; i + 8 <= d.Length; i += 8 + BitConverter.ToInt32(d, i + 4))
            {
                string id = Encoding.ASCII.GetString(d, i, 4);
                if (id == "fmt " && i + 16 <= d.Length) byteRate = BitConverter.ToInt32(d, i + 16);
                if (id == "data" && byteRate > 0) { clip.length = (float)BitConverter.ToInt32(d, i + 4) / byteRate; break; }
            }
            return clip;
        }
    }

    /// <summary>Plays silently; isPlaying holds for the clip's length (or until Stop when looping).</summary>
    public class AudioSource : Behaviour
    {
        private bool m_playing;
        private double m_start;
        public AudioClip clip;
        public bool loop, playOnAwake = true;

        public bool isPlaying
        {
            get { return m_playing && (loop || clip == null || Time.s_time - m_start < clip.length); }
        }

        public void Play() { m_playing = true; m_start = Time.s_time; }
        public void Stop() { m_playing = false; }
    }

    /// <summary>Loads files of the resources folder by path without extension.</summary>
    public static class Resources
    {
        internal static string s_folder;

        public static Object Load(string path) { return Load(path, typeof(Object)); }

        public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

        /// <summary>Texture2D from .png, AudioClip from .wav/.ogg/.mp3, TextAsset from any other file; null when missing.</summary>
        private static Object Load(string path, Type type)
        {
            string full = Path.Combine(s_folder, path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir)) return null;
            string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (Path.GetFileNameWithoutExtension(file) != Path.GetFileName(full)) continue;
                Object obj = FromFile(file);
                if (type.IsInstanceOfType(obj)) return obj;
            }
            return null;
        }

        private static Object FromFile(string file)
        {
            byte[] data = File.ReadAllBytes(file);
            string name = Path.GetFileNameWithoutExtension(file);
            switch (Path.GetExtension(file).ToLowerInvariant())
            {
                case ".png":
                    Texture2D tex = new Texture2D(0, 0) { name = name };
                    tex.LoadImage(data);
                    return tex;
                case ".wav": case ".ogg": case ".mp3":
                    return AudioClip.FromBytes(name, data);
                default:
                    return new TextAsset(data) { name = name };
            }
        }
    }
}
