using UnityEngine;

public class ReflectionCameraControl : MonoBehaviour
{
	//	flip the camera back so the reflection renders as expected
	private void OnPreRender()
	{
        // Applies only to this camera's render pass; OnPostRender turns it off again.
        GL.SetRevertBackfacing(true);
    }
                
	//once we hit the postrender stage revert the flipping of the camera so it's normal
	private void OnPostRender()
	{
        GetComponent<Camera>().targetTexture = MirrorReflection.m_ReflectionTexture;
		GL.SetRevertBackfacing(false);
    }

	private void OnDestroy()
	{
        // Resets the flag in case this object is destroyed between OnPreRender and OnPostRender,
        // so later cameras don't keep reversed culling.
        GL.SetRevertBackfacing(false);
    }    
}
