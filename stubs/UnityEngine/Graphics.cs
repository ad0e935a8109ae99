// A stand-in for Unity: meshes, materials, textures, sprites, fonts, renderers, the camera and the
// animator, kept as data; nothing is rendered.
using System;
using System.Collections.Generic;
using System.Linq;
using StbImageSharp;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private int[] triangleIndices = new int[0];
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public int[] triangles
        {
            get { return triangleIndices; }
            set
            {
                // Unity logs an error and ignores such an array instead of throwing, and also
                // rejects indices past the vertex array, which this stub does not check.
                if (value.Length % 3 != 0) throw new ArgumentException("Triangle count must be a multiple of 3");
                triangleIndices = value;
            }
        }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; triangleIndices = new int[0]; }
        public void MarkDynamic() { }
        /// <summary>
        /// RecalculateNormals and RecalculateBounds do nothing; unlike Unity, the stub keeps no
        /// normals or bounds.
        /// </summary>
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
    }

    public class Shader : Object
    {
        /// <summary>
        /// Always returns a Shader, where Unity returns null for a name it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> floats = new Dictionary<string, float>();
        public Shader shader { get; set; }
        public Material(Shader shader) { this.shader = shader; }
        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.TryGetValue(name, out float v) ? v : 0f; }
    }

    public enum TextureFormat { Alpha8 = 1, ARGB32 = 5, RGB24 = 3, RGBA32 = 4 }
    public enum FilterMode { Point, Bilinear, Trilinear }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
    }

    public class Texture2D : Texture
    {
        private Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipChain)
        {
            this.width = width; this.height = height;
            pixels = new Color[width * height];
        }
        /// <summary>
        /// Out-of-range coordinates index the array directly, whereas Unity clamps or repeats them
        /// by the wrap mode.
        /// </summary>
        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = color; }
        public void SetPixels(Color[] colors) { if (colors.Length != pixels.Length) throw new ArgumentException("Array size must be at least width*height"); Array.Copy(colors, pixels, colors.Length); }
        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            Color[] block = new Color[blockWidth * blockHeight];
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) block[j * blockWidth + i] = GetPixel(x + i, y + j);
            return block;
        }
        public void SetPixels(int x, int y, int blockWidth, int blockHeight, Color[] colors)
        {
            for (int j = 0; j < blockHeight; j++) for (int i = 0; i < blockWidth; i++) SetPixel(x + i, y + j, colors[j * blockWidth + i]);
        }
        public void Apply() { }

        /// <summary>Decodes a PNG or JPEG and resizes the texture to it; rows bottom up, as in Unity.</summary>
        public bool LoadImage(byte[] data)
        {
            ImageResult img;
            try { img = ImageResult.FromMemory(data, ColorComponents.RedGreenBlueAlpha); }
            catch (Exception) { return false; }
            width = img.Width; height = img.Height;
            pixels = new Color[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                {
                    int i = ((height - 1 - y) * width + x) * 4;
                    pixels[y * width + x] = new Color32(img.Data[i], img.Data[i + 1], img.Data[i + 2], img.Data[i + 3]);
                }
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    public class Font : Object { }

    public class Renderer : Component
    {
        /// <summary>
        /// material and materials are independent here; in Unity material is the first of materials
        /// and reading it makes a copy for this renderer.
        /// </summary>
        public Material material { get; set; }
        public Material[] materials { get; set; } = new Material[0];
    }
    public class MeshRenderer : Renderer { }
    public class MeshFilter : Component { public Mesh mesh { get; set; } }

    public class CanvasRenderer : Component
    {
        public Mesh mesh { get; private set; }
        public void SetMesh(Mesh mesh) { this.mesh = mesh; }
        public void SetMaterial(Material material, Texture texture) { }
        public void Clear() { mesh = null; }
    }

    public class Camera : Behaviour
    {
        public Matrix4x4 projectionMatrix { get; set; }
    }

    public class AnimationClip : Object { public float length { get; set; } }
    public struct AnimatorClipInfo { public AnimationClip clip { get; set; } }
    public struct AnimatorStateInfo
    {
        public int shortNameHash { get; set; }
        public float normalizedTime { get; set; }
        public float length { get; set; }
    }

    public class AnimationEvent
    {
        public float floatParameter { get; set; }
        public string stringParameter { get; set; }
        public Object objectReferenceParameter { get; set; }
    }

    public abstract class StateMachineBehaviour : ScriptableObject
    {
        public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateUpdate(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
        public virtual void OnStateExit(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
    }

    /// <summary>Holds the states and behaviours that the host gives it; Play switches state.</summary>
    public class Animator : Behaviour
    {
        public class State { public string name; public AnimationClip clip; public List<StateMachineBehaviour> behaviours = new List<StateMachineBehaviour>(); }
        public List<State> States { get; } = new List<State>();
        private State current;
        private float stateTime;
        public float speed { get; set; } = 1f;
        public bool isInitialized { get { return States.Count > 0; } }

        /// <summary>
        /// This hash need not match Unity's; here "ab" gives 23*31+97 = 810, then 810*31+98 =
        /// 25208.
        /// </summary>
        public static int StringToHash(string name) { unchecked { int h = 23; foreach (char c in name) h = h * 31 + c; return h; } }
        public bool HasState(int layerIndex, int stateID) { return States.Any(s => StringToHash(s.name) == stateID); }
        public T[] GetBehaviours<T>() where T : StateMachineBehaviour { return States.SelectMany(s => s.behaviours).OfType<T>().ToArray(); }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            if (current == null) return new AnimatorStateInfo();
            float length = current.clip != null ? current.clip.length : 1f;
            return new AnimatorStateInfo { shortNameHash = StringToHash(current.name), length = length, normalizedTime = length > 0 ? stateTime / length : 0 };
        }
        public int GetCurrentAnimatorClipInfoCount(int layerIndex) { return current != null && current.clip != null ? 1 : 0; }
        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex)
        {
            return current != null && current.clip != null ? new[] { new AnimatorClipInfo { clip = current.clip } } : new AnimatorClipInfo[0];
        }

        public void Play(string stateName, int layer = -1, float normalizedTime = 0f)
        {
            State next = States.FirstOrDefault(s => s.name == stateName);
            if (next == null) return;
            // OnStateExit and OnStateEnter run at once inside Play, while Unity calls them during
            // its next animator update.
            if (current != null) foreach (StateMachineBehaviour b in current.behaviours) b.OnStateExit(this, GetCurrentAnimatorStateInfo(0), 0);
            current = next;
            stateTime = normalizedTime * (next.clip != null ? next.clip.length : 1f);
            foreach (StateMachineBehaviour b in current.behaviours) b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0);
        }

        private void Update()
        {
            if (current == null) return;
            stateTime += Time.deltaTime * speed;
            foreach (StateMachineBehaviour b in current.behaviours) b.OnStateUpdate(this, GetCurrentAnimatorStateInfo(0), 0);
        }
    }
}
