// Stand-in for Unity's engine: textures, materials, meshes, renderers, colliders, audio, GUI and settings.
// Nothing is drawn or heard; what would be is kept for the host to read.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        readonly Color[] pixels;

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        public Color GetPixel(int x, int y) { return pixels[y * width + x]; }
        public void SetPixel(int x, int y, Color color) { pixels[y * width + x] = color; }
        public void Apply() { }
    }

    public class RenderTexture : Texture { }

    public class Shader : Object { }

    public class Material : Object
    {
        public Color color = Color.white;
        public Texture mainTexture;
        Dictionary<string, float> floats = new Dictionary<string, float>();
        Dictionary<string, Texture> textures = new Dictionary<string, Texture>();

        public Material(Shader shader)
        {
            if (shader == null) throw new System.ArgumentNullException(nameof(shader));
        }

        public Material(Material source)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            floats = new Dictionary<string, float>(source.floats);
            textures = new Dictionary<string, Texture>(source.textures);
        }

        public void SetFloat(string name, float value) { floats[name] = value; }
        public float GetFloat(string name) { return floats.GetValueOrDefault(name); }
        public void SetTexture(string name, Texture value) { textures[name] = value; }
        public Texture GetTexture(string name) { return textures.GetValueOrDefault(name); }
    }

    public static class Graphics
    {
        // The material of the last blit, for the host; null when the image was only copied.
        public static Material lastMaterial;

        public static void Blit(Texture source, RenderTexture dest) { lastMaterial = null; }
        public static void Blit(Texture source, RenderTexture dest, Material mat) { lastMaterial = mat; }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices;
        public int[] triangles;
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
    }

    public class LineRenderer : Component
    {
        public Color startColor, endColor;
        public int positionCount;
        Vector3[] positions;

        public void SetPositions(Vector3[] positions) { this.positions = positions; }
    }

    public class Camera : Behaviour
    {
        public static Camera main
        {
            get { return GameObject.FindGameObjectsWithTag("MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(); }
        }
    }

    // Triggers meet when their bounding circles in world space overlap.
    public class Collider2D : Behaviour
    {
        internal virtual float reach { get { return 0f; } }
    }

    public class PolygonCollider2D : Collider2D
    {
        Vector2[] path = new Vector2[0];

        public void SetPath(int index, Vector2[] points) { path = points; }
        public int GetTotalPointCount() { return path.Length; }

        internal override float reach { get { return path.Select(p => ((Vector3)p).magnitude).DefaultIfEmpty(0f).Max(); } }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;

        internal override float reach { get { return radius; } }
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1f;
        public bool isPlaying;
        // One-shots played so far, for the host.
        public List<AudioClip> oneShots = new List<AudioClip>();

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { oneShots.Add(clip); }
    }

    public enum TextAnchor { UpperLeft }

    public struct Rect
    {
        public Rect(float x, float y, float width, float height) { }
    }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { Engine.Labels.Add(text); }
    }

    public static class Screen
    {
        public static int width = 1920, height = 1080;
    }

    public static class SystemInfo
    {
        public static bool supportsImageEffects { get { return true; } }
    }

    public static class QualitySettings
    {
        public static string[] names = { "Low", "Medium", "High" };
        static int level = 2;

        public static int GetQualityLevel() { return level; }
        public static void SetQualityLevel(int index) { level = index; }
    }
}
