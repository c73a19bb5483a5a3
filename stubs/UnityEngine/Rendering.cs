// Stand-in for the Unity engine: materials, renderers, meshes, colliders, Camera, GL, Screen (plain holders).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Shader : Object
    {
        private Shader(string name) { this.name = name; }
        public static Shader Find(string name) { return new Shader(name); }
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
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }
        public Vector2 mainTextureScale { get { return GetTextureScale("_MainTex"); } set { SetTextureScale("_MainTex", value); } }

        private T Get<T>(string key, T fallback) { return m_props.TryGetValue(key, out var v) && v is T t ? t : fallback; }
        public void SetFloat(string name, float value) { m_props[name] = value; }
        public float GetFloat(string name) { return Get(name, 0f); }
        public void SetColor(string name, Color value) { m_props[name] = value; }
        public Color GetColor(string name) { return Get(name, Color.white); }
        public void SetTexture(string name, Texture value) { m_props[name] = value; }
        public Texture GetTexture(string name) { return Get<Texture>(name, null); }
        public void SetTextureOffset(string name, Vector2 value) { m_props[name + "_ST_offset"] = value; }
        public Vector2 GetTextureOffset(string name) { return Get(name + "_ST_offset", Vector2.zero); }
        public void SetTextureScale(string name, Vector2 value) { m_props[name + "_ST_scale"] = value; }
        public Vector2 GetTextureScale(string name) { return Get(name + "_ST_scale", Vector2.one); }
    }

    public class Renderer : Component
    {
        private Material[] m_shared = new Material[0];
        private bool m_instanced;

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

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }
    public sealed class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }
    public sealed class MeshCollider : Collider
    {
    }
    public struct RaycastHit
    {
        public Collider collider { get; set; }
        public Transform transform { get { return collider != null ? collider.transform : null; } }
    }

    public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }

    public sealed class Camera : Behaviour
    {
        public CameraClearFlags clearFlags { get; set; } = CameraClearFlags.Skybox;
        public Color backgroundColor { get; set; } = new Color(0.19f, 0.3f, 0.47f, 0f);
        public RenderTexture targetTexture { get; set; }
        public Rect rect { get; set; } = new Rect(0, 0, 1, 1);
        public Rect pixelRect
        {
            get { return targetTexture != null ? new Rect(0, 0, targetTexture.width, targetTexture.height) : new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height); }
            set { }
        }
        public void Render() { }
        public Ray ScreenPointToRay(Vector3 p) { return new Ray(transform.position, transform.forward); }
    }

    public static class GL
    {
        public static void IssuePluginEvent(IntPtr callback, int eventID) { }
        public static void InvalidateState() { }
    }

    public static class Screen
    {
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
    }
}
