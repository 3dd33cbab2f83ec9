using UnityEngine;

/// <summary>
/// Mirror surface; owns the texture its reflection camera renders into.
/// </summary>
public class MirrorReflection : MonoBehaviour
{
	public static RenderTexture m_ReflectionTexture;
}
