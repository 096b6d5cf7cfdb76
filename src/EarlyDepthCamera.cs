using UnityEngine;

/// <summary>
/// Runs in the editor as well, so the effect shows without play mode.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
public class EarlyDepthCamera : MonoBehaviour 
{
public Shader depthShader;
public Material Mat;

// Turn on the camera's depth-normals texture
void Start()
{
      GetComponent<Camera>().depthTextureMode |= DepthTextureMode.DepthNormals;
}

// Even though the depth texture will be available in OnRenderImage,
// you have to do this in OnPreRender instead, because OnRenderImage
// is not called if there's no camera attached to rendering something
void OnPreRender()
{
      GetComponent<Camera>().depthTextureMode |= DepthTextureMode.DepthNormals;
}

void OnRenderImage(RenderTexture source, RenderTexture destination)
{
      // Copies the frame through Mat, which can sample the depth-normals texture.
      Graphics.Blit(source, destination, Mat);

}
}
