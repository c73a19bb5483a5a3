// Stand-in for the Unity engine: materials, renderers, meshes, colliders, Camera, Light, GL, Screen, Physics (plain holders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private Shader(string name) { this.name = name; }
        public static Shader Find(string name) { return new Shader(name); }
        public static int PropertyToID(string name) { return name.GetHashCode(); }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, object> m_props = new Dictionary<string, object>();

        public Material(Shader shader) { this.shader = shader; }
        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            foreach (var p in source.m_props) m_props[p.Key] = p.Value;
        }
        public Shader shader { get; set; }
        public int renderQueue { get; set; } = 2000;
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureOffset { get { return GetTextureOffset("_MainTex"); } set { SetTextureOffset("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string key, T fallback) { return m_props.TryGetValue(key, out var v) && v is T t ? t : fallback; }
        public bool HasProperty(string name) { return m_props.ContainsKey(name); }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetInt(string name, int value) { m_props[name] = (float)value; }
        public int GetInt(string name) { return (int)GetFloat(name); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetVector(string name, Vector4 value) { m_props[name] = value; }
        public Vector4 GetVector(string name) { return Get(name, Vector4.zero); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST_offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST_scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
        public void SetMatrix(string name, Matrix4x4 value) { m_props[name] = value; }
        public void EnableKeyword(string keyword) { m_props["kw:" + keyword] = true; }
        public void DisableKeyword(string keyword) { m_props.Remove("kw:" + keyword); }
        public bool IsKeywordEnabled(string keyword) { return m_props.ContainsKey("kw:" + keyword); }
    }

    public class Renderer : Component
    {
        private Material[] m_shared = new Material[0];
        private bool m_instanced;

        public bool enabled { get; set; } = true;
        public bool isVisible { get { return enabled && gameObject.activeInHierarchy; } }
        public int sortingOrder { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
        public Material sharedMaterial { get { return m_shared.FirstOrDefault(); } set { m_shared = new[] { value }; m_instanced = false; } }
        public Material[] sharedMaterials { get { return (Material[])m_shared.Clone(); } set { m_shared = (Material[])value.Clone(); m_instanced = false; } }
        // As in Unity, reading material(s) gives this renderer its own copies.
        public Material material
        {
            get { Instance(); return m_shared.FirstOrDefault(); }
            set { m_shared = new[] { value }; m_instanced = true; }
        }
        public Material[] materials
        {
            get { Instance(); return (Material[])m_shared.Clone(); }
            set { m_shared = (Material[])value.Clone(); m_instanced = true; }
        }
        private void Instance()
        {
            if (m_instanced) return;
            m_shared = m_shared.Select(m => m == null ? null : new Material(m) { name = m.name + " (Instance)" }).ToArray();
            m_instanced = true;
        }
    }
    public class MeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public Vector2[] uv { get; set; } = new Vector2[0];
        public Vector3[] normals { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Color[] colors { get; set; } = new Color[0];
        public int vertexCount { get { return vertices.Length; } }
        public Bounds bounds { get; set; }
        public void Clear() { vertices = new Vector3[0]; uv = new Vector2[0]; normals = new Vector3[0]; triangles = new int[0]; }
        public void RecalculateNormals() { }
        public void RecalculateBounds() { }
        public void MarkDynamic() { }
    }
    public sealed class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
        public Mesh sharedMesh { get { return mesh; } set { mesh = value; } }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public Bounds bounds { get { return new Bounds(transform.position, transform.lossyScale); } }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public sealed class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
    }
    public sealed class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }
        public bool convex { get; set; }
    }
    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public struct LayerMask
    {
        private int m_mask;
        public int value { get { return m_mask; } set { m_mask = value; } }
        public static implicit operator int(LayerMask m) { return m.m_mask; }
        public static implicit operator LayerMask(int v) { return new LayerMask { m_mask = v }; }
        public static int GetMask(params string[] names) { return names.Aggregate(0, (m, n) => m | (1 << NameToLayer(n))); }
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(new[] { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" }, name);
            return i < 0 ? 0 : i;
        }
        public static string LayerToName(int layer) { return layer == 5 ? "UI" : layer == 0 ? "Default" : ""; }
    }

    public enum QueryTriggerInteraction { UseGlobal, Ignore, Collide }

    // No physics scene: rays hit nothing.
    public static class Physics
    {
        public static Vector3 gravity { get; set; } = new Vector3(0f, -9.81f, 0f);
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = float.PositiveInfinity, int layerMask = -1) { return false; }
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1) { return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = -1) { hitInfo = default; return false; }
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = -1) { return new RaycastHit[0]; }
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1) { return new Collider[0]; }
        public static void IgnoreCollision(Collider a, Collider b, bool ignore = true) { }
    }

    public enum CameraClearFlags { Skybox = 1, Color = 2, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public static Camera main
        {
            get
            {
                foreach (var go in EngineHost.Objects)
                    if (go.CompareTag("MainCamera") && go.activeInHierarchy && go.GetComponent<Camera>() is Camera c && c.enabled) return c;
                return null;
            }
        }
        public static Camera current { get { return main; } }
        public static Camera[] allCameras { get { return Object.FindObjectsOfType<Camera>(); } }
        public float fieldOfView { get; set; } = 60f;
        public float nearClipPlane { get; set; } = 0.3f;
        public float farClipPlane { get; set; } = 1000f;
        public float depth { get; set; }
        public float aspect { get { return pixelRect.height == 0 ? 1f : pixelRect.width / pixelRect.height; } set { } }
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public int cullingMask { get; set; } = -1;
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect
        {
            get { return targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { }
        }
        public int pixelWidth { get { return (int)pixelRect.width; } }
        public int pixelHeight { get { return (int)pixelRect.height; } }
        public Matrix4x4 worldToCameraMatrix { get { return transform.worldToLocalMatrix; } }
        public Matrix4x4 cameraToWorldMatrix { get { return transform.localToWorldMatrix; } }
        public void Render() { }
        public void ResetAspect() { }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
        public Vector3 WorldToScreenPoint(Vector3 p) { return Vector3.zero; }
        public Vector3 ScreenToWorldPoint(Vector3 p) { return transform.position; }
        public Vector3 WorldToViewportPoint(Vector3 p) { return Vector3.zero; }
    }

    public enum LightType { Spot, Directional, Point, Area }
    public sealed class Light : Behaviour
    {
        public LightType type { get; set; } = LightType.Point;
        public Color color { get; set; } = Color.white;
        public float intensity { get; set; } = 1f;
        public float range { get; set; } = 10f;
    }

    public static class GL
    {
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
        public static void InvalidateState() { }
        public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor, float depth = 1f) { }
        public static void Flush() { }
    }

    public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = 3 }
    public static class SleepTimeout { public const int NeverSleep = -1, SystemSetting = -2; }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static float dpi { get { return 96f; } }
        public static bool fullScreen { get; set; } = true;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.LandscapeLeft;
        public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }
        public static Matrix4x4 matrix { get; set; }
        public static void DrawLine(Vector3 from, Vector3 to) { }
        public static void DrawWireSphere(Vector3 center, float radius) { }
        public static void DrawWireCube(Vector3 center, Vector3 size) { }
        public static void DrawSphere(Vector3 center, float radius) { }
        public static void DrawCube(Vector3 center, Vector3 size) { }
    }
}
