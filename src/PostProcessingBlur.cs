/*
 * Blurs the camera image in two passes per iteration: pass 0 into a temporary texture, then pass 1
 * back out. With numberOfIterations 2 the data goes source, rt, source, rt, destination.
 */
using UnityEngine;

public class PostProcessingBlur : MonoBehaviour {
    public Material blurMat;
    public int numberOfIterations = 1;

    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        var rt = RenderTexture.GetTemporary(source.width, source.height, 0, source.format);
        for (int i = 0; i < numberOfIterations; i++)
        {
            Graphics.Blit(source, rt, blurMat, 0);
            source.DiscardContents();
            if (i == numberOfIterations - 1)
            {
                Graphics.Blit(rt, destination, blurMat, 1);
            }
            else
            {
                // Between iterations source serves as the second ping-pong buffer. DiscardContents
                // marks the old contents as not needed.
                Graphics.Blit(rt, source, blurMat, 1);
                rt.DiscardContents();
            }
        }
        RenderTexture.ReleaseTemporary(rt);
    }
}
