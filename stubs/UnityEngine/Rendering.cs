// Unity engine stand-in: renderers, materials, textures and lights (state only).
namespace UnityEngine
{
	public class Renderer : Component { }
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }
	public class LineRenderer : Renderer { }
	public class ParticleSystemRenderer : Renderer { }
	public class Material : Object { }
	public class Shader : Object { }
	public class Texture : Object { }
	public class Texture2D : Texture { }
	public class RenderTexture : Texture { }
	public enum TextureFormat { ARGB32, RGB24 }
	public class Light : Behaviour { }
	public class ParticleSystem : Component { }
	public class GUITexture : Behaviour { }
	public static class GL { }
	public static class RenderSettings { }
	public class ScriptableObject : Object { }
}
