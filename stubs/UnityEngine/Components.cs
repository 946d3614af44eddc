// Stand-in for Unity's engine (UnityEngine): the built-in components and assets the game uses
// (camera, renderers, meshes, materials, textures, text, audio, particles, colliders). Nothing is drawn.

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// Unity's default orthographic size is 5, but this stub starts every camera at 240.
        /// </summary>
        public float orthographicSize = 240;
        /// <summary>The viewport rect, 0-1 of the screen.</summary>
        public Rect rect = new Rect(0, 0, 1, 1);

        public static Camera main
        {
            get
            {
                Camera first = null;
                foreach (var o in Engine.SceneObjects)
                {
                    if (!o.activeInHierarchy) continue;
                    Camera c = o.GetComponent<Camera>();
                    if (c == null || !c.enabled) continue;
                    if (o.tag == "MainCamera") return c;
                    first = first ?? c;
                }
                // When no enabled camera is tagged MainCamera, this stub returns the first enabled
                // camera it finds, whereas Unity gives null.
                return first;
            }
        }

        public float aspect { get { return (Screen.width * rect.width) / (Screen.height * rect.height); } }
        public float pixelWidth { get { return Screen.width * rect.width; } }
        public float pixelHeight { get { return Screen.height * rect.height; } }

        public Vector3 ScreenToWorldPoint(Vector3 p)
        {
            float vx = (p.x - rect.x * Screen.width) / pixelWidth * 2 - 1;
            float vy = (p.y - rect.y * Screen.height) / pixelHeight * 2 - 1;
            Vector3 c = transform.position;
            return new Vector3(c.x + vx * orthographicSize * aspect, c.y + vy * orthographicSize, c.z + p.z);
        }

        public Vector3 WorldToScreenPoint(Vector3 w)
        {
            Vector3 c = transform.position;
            float vx = (w.x - c.x) / (orthographicSize * aspect);
            float vy = (w.y - c.y) / orthographicSize;
            return new Vector3(rect.x * Screen.width + (vx + 1) / 2 * pixelWidth, rect.y * Screen.height + (vy + 1) / 2 * pixelHeight, w.z - c.z);
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1;
    }

    public class Shader : Object
    {
        /// <summary>
        /// This stub gives a new shader for any name, even one that does not exist, whereas Unity
        /// returns null for a shader it cannot find.
        /// </summary>
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Texture : Object
    {
        public int width, height;
        public FilterMode filterMode;
    }

    public enum TextureFormat { ARGB32 }
    public enum FilterMode { Point }

    /// <summary>A texture whose pixels are held for real.</summary>
    public class Texture2D : Texture
    {
        Color[] pixels;
        public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, false) { }
        public Texture2D(int width, int height, TextureFormat format, bool mipmap)
        {
            this.width = width; this.height = height; pixels = new Color[width * height];
        }
        public void Resize(int w, int h) { width = w; height = h; pixels = new Color[w * h]; }
        public void SetPixel(int x, int y, Color c) { if (x >= 0 && y >= 0 && x < width && y < height) pixels[y * width + x] = c; }
        public Color GetPixel(int x, int y) { return pixels[Mathf.Clamp(y, 0, height - 1) * width + Mathf.Clamp(x, 0, width - 1)]; }
        public void Apply() { }
    }

    public class Material : Object
    {
        public Texture mainTexture;
        public int renderQueue;
        public Material(Shader shader) { name = shader?.name; }
        public Material(Material source) { mainTexture = source.mainTexture; name = source.name; }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;
        bool ownMaterial;
        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector2[] uv = new Vector2[0];
        public int[] triangles = new int[0];
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class TextAsset : Object
    {
        public string text { get; private set; }
        public TextAsset(string text) { this.text = text; }
    }

    public class TextMesh : Component
    {
        public string text = "";
    }

    public class GUIText : Behaviour { }

    public class AudioClip : Object { public float length; }

    /// <summary>Plays nothing, but keeps the playing state the game reads; a non-looping sound ends after its clip's length.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float startedAt = -1;
        public bool isPlaying { get { return startedAt >= 0 && (loop || clip == null || Time.time - startedAt < clip.length); } }
        public void Play() { startedAt = Time.time; }
        public void Stop() { startedAt = -1; }
    }

    public class ParticleSystem : Component
    {
        public Color startColor = Color.white;
    }

    public class BoxCollider : Component { }
}
