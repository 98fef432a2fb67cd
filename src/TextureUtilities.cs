/*
 * Copies a render texture into a new Texture2D. ReadPixels reads the active render target, so the
 * texture is made active briefly and the previous target is restored.
 */
using UnityEngine;

public static class TextureUtilities
{
    public static Texture2D ExtractTexture2DFromRenderTexture(RenderTexture renderTexture)
    {
        RenderTexture currentActiveRT = RenderTexture.active;
        RenderTexture.active = renderTexture;

        Texture2D texture2D = new Texture2D(renderTexture.width, renderTexture.height);
        texture2D.ReadPixels(new Rect(0, 0, renderTexture.width, renderTexture.height), 0, 0);
        texture2D.Apply();

        RenderTexture.active = currentActiveRT;
        return texture2D;
    }
}
