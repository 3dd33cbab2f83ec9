using UnityEngine;

/// <summary>
/// Mirror surface; owns the texture its reflection camera renders into, made when it is enabled.
/// </summary>
public class MirrorReflection : MonoBehaviour
{
	public static RenderTexture m_ReflectionTexture;

	void OnEnable()
	{
		m_ReflectionTexture = new RenderTexture(256, 256, 16);
	}
}
