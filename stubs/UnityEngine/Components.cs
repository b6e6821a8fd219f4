// Stand-ins for Unity's built-in components and render assets. Nothing is drawn, played or
// animated: each keeps what the scripts tell it, for a test or a host to read.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        static readonly Dictionary<string, int> hashes = new Dictionary<string, int>();
        readonly Dictionary<int, bool> bools = new Dictionary<int, bool>();
        readonly HashSet<int> triggers = new HashSet<int>();

        /// <summary>
        /// Ids count up from 1 in the order names are first used. Unity's hash depends on the name
        /// alone.
        /// </summary>
        public static int StringToHash(string name)
        {
            int hash;
            if (!hashes.TryGetValue(name, out hash)) hashes[name] = hash = hashes.Count + 1;
            return hash;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public void SetTrigger(string name) { SetTrigger(StringToHash(name)); }
        public void SetTrigger(int id) { triggers.Add(id); }

        // A bool's value, or whether a trigger of that name has been set.
        public bool GetBool(string name)
        {
            bool value;
            int id = StringToHash(name);
            return bools.TryGetValue(id, out value) ? value : triggers.Contains(id);
        }
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying;

        /// <summary>
        /// In this stub, isPlaying stays true from here on. In Unity, it turns false when playback
        /// ends.
        /// </summary>
        public void Play() { isPlaying = true; }
    }

    public class Light : Behaviour
    {
        public Color color = Color.white;
    }

    public class Camera : Behaviour { }

    public class Renderer : Behaviour
    {
        Material[] list = new Material[0];

        public Material[] materials { get { return list; } set { list = (Material[])value.Clone(); } }

        public Material material
        {
            // This returns the stored material itself. Unity's getter gives the renderer its own
            // copy.
            get { return list.Length > 0 ? list[0] : null; }
            set
            {
                if (list.Length == 0) list = new Material[1];
                list[0] = value;
            }
        }
    }

    public class LineRenderer : Renderer
    {
        Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;

        public int positionCount { get { return positions.Length; } }

        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetVertexCount(int count) { System.Array.Resize(ref positions, count); }
        public void SetPosition(int index, Vector3 position) { positions[index] = position; }
        public Vector3 GetPosition(int index) { return positions[index]; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
        static readonly Shader unlitColor = new Shader { name = "Unlit/Color" };

        // Only the built-in shader the scripts use is known.
        public static Shader Find(string name) { return name == unlitColor.name ? unlitColor : null; }

        public static int PropertyToID(string name)
        {
            int id;
            if (!ids.TryGetValue(name, out id)) ids[name] = id = ids.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Color color = Color.white;
        public Shader shader;

        public Material(Shader shader) { this.shader = shader; }

        public void SetFloat(int nameID, float value) { floats[nameID] = value; }

        public float GetFloat(int nameID)
        {
            float value;
            return floats.TryGetValue(nameID, out value) ? value : 0f;
        }
    }
}
