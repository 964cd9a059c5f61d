// Stand-in for the Unity engine (UnityEngine, UnityEngine.Rendering): renderers, sprites, materials, meshes, TextMesh and Light; nothing is drawn.
namespace UnityEngine.Rendering
{
    /// <summary>Whether a renderer casts shadows.</summary>
    public enum ShadowCastingMode { Off, On }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    /// <summary>Shows its object when enabled; holds materials and the shadow mode.</summary>
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled { get; set; } = true;
        public ShadowCastingMode shadowCastingMode { get; set; } = ShadowCastingMode.On;

        /// <summary>A copy of the material array; setting stores a copy.</summary>
        public Material[] materials
        {
            get => (Material[])shared.Clone();
            set => shared = (Material[])value.Clone();
        }
    }

    /// <summary>Renders a mesh.</summary>
    public class MeshRenderer : Renderer
    {
    }

    /// <summary>Renders a sprite.</summary>
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
    }

    /// <summary>A blank image, known by name.</summary>
    public class Sprite : Object
    {
    }

    /// <summary>A blank material, known by name.</summary>
    public class Material : Object
    {
    }

    /// <summary>A mesh, only its bounds.</summary>
    public class Mesh : Object
    {
        public Bounds bounds { get; set; }
    }

    /// <summary>Holds the object's mesh.</summary>
    public class MeshFilter : Component
    {
        public Mesh mesh { get; set; }
    }

    /// <summary>3D text.</summary>
    public class TextMesh : Component
    {
        public string text { get; set; } = "";
    }

    /// <summary>A light; nothing is lit.</summary>
    public class Light : Behaviour
    {
    }
}
