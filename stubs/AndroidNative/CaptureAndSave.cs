// Capture-and-save plug-in stand-in (the device gallery is not rebuilt): CaptureAndSave logs the saved picture.
using UnityEngine;

public class CaptureAndSave : MonoBehaviour
{
	public void SaveTextureToGallery(Texture2D texture) { Debug.Log("Saved to gallery: " + texture.width + "x" + texture.height); }
}
