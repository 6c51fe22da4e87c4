// Stand-in for the Unity engine's assets and their components: Resources, text assets, textures, materials,
// renderers, particle systems, animation curves, the Animator and the Camera. Nothing is drawn.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace UnityEngine
{
    /// <summary>
    /// Resources.Load looks first at prefabs registered with Player, then at text files in a
    /// Resources folder beside the program, caching each text asset by its path, and last makes
    /// blank objects. Textures keep their raw PNG bytes, and renderers copy the shared material on
    /// first use. The Animator keeps a time per layer that Tick advances, firing events through
    /// SendMessage. The camera maps screen and world points with orthographic math over Screen's
    /// size.
    /// </summary>
    public static class Resources
    {
        static readonly Dictionary<string, TextAsset> Texts = new Dictionary<string, TextAsset>();

        /// <summary>A registered prefab; else Resources/&lt;path&gt;.txt|.json|.bytes beside the program as a TextAsset;
        /// else a blank placeholder of the asked type.</summary>
        public static Object Load(string path) { return Load(path, typeof(Object)); }
        public static Object Load(string path, Type systemTypeInstance)
        {
            Object prefab = Player.LoadResource(path, systemTypeInstance);
            if (prefab != null) return prefab;
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(TextAsset))
            {
                TextAsset text = Text(path);
                if (text != null) return text;
            }
            // A missing path yields a blank object here, unlike Unity, where Resources.Load gives
            // null.
            if (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)) return Player.BlankTemplate(path);
            if (systemTypeInstance.IsAbstract || systemTypeInstance.GetConstructor(Type.EmptyTypes) == null) return null;
            var blank = (Object)Activator.CreateInstance(systemTypeInstance);
            blank.name = Path.GetFileName(path);
            return blank;
        }

        /// <summary>
        /// Nothing is unloaded, and the operation is already done when it is returned, unlike
        /// Unity, which unloads in the background.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

        static TextAsset Text(string path)
        {
            if (Texts.TryGetValue(path, out TextAsset cached)) return cached;
            foreach (string ext in new[] { ".txt", ".json", ".bytes" })
            {
                string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ext);
                if (File.Exists(file))
                    return Texts[path] = new TextAsset(File.ReadAllBytes(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }
    }

    public class TextAsset : Object
    {
        readonly byte[] _bytes;
        public TextAsset() : this(new byte[0]) { }
        internal TextAsset(byte[] bytes) { _bytes = bytes; }
        public byte[] bytes { get { return _bytes; } }
        public string text { get { return new UTF8Encoding(false).GetString(_bytes).TrimStart('\uFEFF'); } }
    }

    public class Texture : Object
    {
        public int width { get; protected set; } = 1;
        public int height { get; protected set; } = 1;
    }

    public sealed class Texture2D : Texture
    {
        byte[] _png;
        public Texture2D() { }
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
        internal Texture2D(byte[] png) { LoadImage(png); }

        /// <summary>Takes the image's bytes and its size from a PNG header; false when the bytes are no PNG.</summary>
        public bool LoadImage(byte[] png)
        {
            _png = png;
            // Only the PNG header is read for the size, and no pixels are decoded; Unity also
            // decodes JPG, which here gives false.
            if (png != null && png.Length > 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G')
            {
                width = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19];
                height = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23];
                return true;
            }
            return false;
        }

        /// <summary>The image as PNG: the bytes it was loaded from, or a blank (transparent) image of its size.</summary>
        public byte[] EncodeToPNG() { return _png ?? (_png = BlankPng(width, height)); }

        static byte[] BlankPng(int w, int h)
        {
            var raw = new MemoryStream();
            using (var z = new ZLibStream(raw, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + w * 4];
                for (int y = 0; y < h; y++) z.Write(row, 0, row.Length);
            }
            var png = new MemoryStream();
            png.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            Chunk(png, "IHDR", Be(w).Concat(Be(h)).Concat(new byte[] { 8, 6, 0, 0, 0 }).ToArray());
            Chunk(png, "IDAT", raw.ToArray());
            Chunk(png, "IEND", new byte[0]);
            return png.ToArray();
        }

        static byte[] Be(int v) { return new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v }; }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] t = Encoding.ASCII.GetBytes(type);
            s.Write(Be(data.Length), 0, 4);
            s.Write(t, 0, 4);
            s.Write(data, 0, data.Length);
            uint crc = 0xFFFFFFFF;
            foreach (byte b in t.Concat(data))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++) crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
            }
            s.Write(Be((int)~crc), 0, 4);
        }
    }

    public sealed class AudioClip : Object { }

    public class Material : Object
    {
        readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        public Texture mainTexture { get; set; }
        public int renderQueue { get; set; } = 3000;
        public Color color { get; set; } = Color.white;
        public void SetFloat(string propertyName, float value) { _floats[propertyName] = value; }
    }

    public class Renderer : Component
    {
        Material _material, _shared;
        public bool enabled { get; set; } = true;
        /// <summary>This renderer's own material: a copy of the shared one, made on first use.</summary>
        public Material material
        {
            get
            {
                if (_material == null)
                {
                    _material = new Material { name = sharedMaterial.name + " (Instance)", mainTexture = sharedMaterial.mainTexture, renderQueue = sharedMaterial.renderQueue, color = sharedMaterial.color };
                    _shared = _material;
                }
                return _material;
            }
            set { _material = value; _shared = value; }
        }
        public Material sharedMaterial { get { return _shared ?? (_shared = new Material { name = "Default-Material" }); } set { _shared = value; } }
    }

    public class MeshRenderer : Renderer { }

    public sealed class ParticleSystem : Component { }

    public struct Keyframe
    {
        public float time, value;
        public Keyframe(float time, float value) { this.time = time; this.value = value; }
    }

    public sealed class AnimationCurve
    {
        public Keyframe[] keys;
        public AnimationCurve(params Keyframe[] keys) { this.keys = keys ?? new Keyframe[0]; }
        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }
        /// <summary>The value at the time, linear between keys and held beyond the first and last.</summary>
        public float Evaluate(float time)
        {
            // Keys carry no tangents, so this is straight-line interpolation, unlike Unity, which
            // curves between keys along their tangents.
            if (keys.Length == 0) return 0f;
            if (time <= keys[0].time) return keys[0].value;
            for (int i = 1; i < keys.Length; i++)
                if (time <= keys[i].time)
                {
                    Keyframe a = keys[i - 1], b = keys[i];
                    return b.time == a.time ? b.value : a.value + (b.value - a.value) * (time - a.time) / (b.time - a.time);
                }
            return keys[keys.Length - 1].value;
        }
    }

    public struct AnimatorStateInfo
    {
        public int nameHash { get; internal set; }
        public float normalizedTime { get; internal set; }
        public float length { get; internal set; }
    }

    /// <summary>States by name with a length (1 s unless a builder gives another), their normalized time advancing
    /// with the frame loop and speed, parameters, and the animation events that a builder attaches to a state.</summary>
    public sealed class Animator : Behaviour
    {
        class Clip { public float length = 1f; public bool loop; public List<KeyValuePair<float, string>> events = new List<KeyValuePair<float, string>>(); }
        class Layer { public int state; public float time; public float weight = 1f; }

        readonly Dictionary<int, Clip> _clips = new Dictionary<int, Clip>();
        [NonSerialized] readonly Dictionary<string, object> _params = new Dictionary<string, object>();
        [NonSerialized] readonly List<Layer> _layers = new List<Layer> { new Layer() };

        public float speed { get; set; } = 1f;
        public int layerCount { get { return _layers.Count; } }

        public static int StringToHash(string name)
        {
            unchecked
            {
                uint h = 2166136261;
                foreach (char c in name ?? "") { h ^= c; h *= 16777619; }
                return (int)h;
            }
        }

        /// <summary>Gives a state its clip length and whether it loops (what the controller asset held).</summary>
        public void AddState(string stateName, float length, bool loop)
        {
            Clip c = ClipOf(StringToHash(stateName));
            c.length = length;
            c.loop = loop;
        }

        /// <summary>Attaches an animation event: at the normalized time the method is called on the object's scripts.</summary>
        public void AddEvent(string stateName, float normalizedTime, string method)
        {
            ClipOf(StringToHash(stateName)).events.Add(new KeyValuePair<float, string>(normalizedTime, method));
        }

        /// <summary>Sets the number of layers (what the controller asset held).</summary>
        public void SetLayerCount(int count) { while (_layers.Count < count) _layers.Add(new Layer()); }

        Clip ClipOf(int hash)
        {
            if (!_clips.TryGetValue(hash, out Clip c)) _clips[hash] = c = new Clip();
            return c;
        }

        public void Play(string stateName) { Play(StringToHash(stateName), 0, 0f); }
        public void Play(int stateNameHash, int layer, float normalizedTime)
        {
            SetLayerCount(layer + 1);
            Layer l = _layers[Math.Max(layer, 0)];
            l.state = stateNameHash;
            l.time = (float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime) * ClipOf(stateNameHash).length;
        }
        /// <summary>
        /// The transition duration is ignored and the state starts at once, unlike Unity, which
        /// blends over that time.
        /// </summary>
        public void CrossFade(int stateNameHash, float transitionDuration, int layer) { Play(stateNameHash, layer, 0f); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            Layer l = _layers[Math.Min(Math.Max(layerIndex, 0), _layers.Count - 1)];
            Clip c = ClipOf(l.state);
            return new AnimatorStateInfo { nameHash = l.state, length = c.length, normalizedTime = c.length > 0 ? l.time / c.length : 1f };
        }

        public void SetLayerWeight(int layerIndex, float weight) { SetLayerCount(layerIndex + 1); _layers[layerIndex].weight = weight; }
        /// <summary>
        /// Parameters are only stored here and never drive a transition, unlike Unity's state
        /// machine.
        /// </summary>
        public void SetBool(string name, bool value) { _params[name] = value; }

        internal void Tick(float dt)
        {
            foreach (Layer l in _layers)
            {
                Clip c = ClipOf(l.state);
                float before = l.time;
                l.time += dt * speed;
                if (c.length <= 0f) continue;
                float n0 = before / c.length, n1 = l.time / c.length;
                foreach (var e in c.events)
                {
                    bool crossed = c.loop
                        ? Math.Floor(n1 - e.Key) > Math.Floor(n0 - e.Key)
                        : n0 < e.Key && n1 >= e.Key;
                    if (crossed && !destroyed) gameObject.SendMessage(e.Value, null, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get { return Player.Live<Camera>().FirstOrDefault(c => c.isActiveAndEnabled && c.CompareTag("MainCamera")); }
        }

        float Aspect { get { return (float)Screen.width / Screen.height; } }

        /// <summary>
        /// Rotation and perspective are ignored and the mapping is always orthographic, so the ray
        /// below always points along world forward, unlike Unity, which uses the camera's own
        /// projection and direction.
        /// </summary>
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(p.x + (position.x / Screen.width - 0.5f) * 2f * orthographicSize * Aspect,
                p.y + (position.y / Screen.height - 0.5f) * 2f * orthographicSize, p.z + position.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = transform.position;
            return new Vector3(((position.x - p.x) / (2f * orthographicSize * Aspect) + 0.5f) * Screen.width,
                ((position.y - p.y) / (2f * orthographicSize) + 0.5f) * Screen.height, position.z - p.z);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 o = ScreenToWorldPoint(new Vector3(position.x, position.y, 0f));
            return new Ray(o, Vector3.forward);
        }
    }
}

namespace UnityEngine
{
    public class ScriptableObject : Object { }
}
