/*
 * Draws a 10 × 10 square outline at z = 0 in world space after the camera renders: the two
 * horizontal sides in half-transparent white, then the two vertical sides in half-transparent
 * black.
 */
using UnityEngine;

public class GLTest : MonoBehaviour
{
    public Material lineMaterial;
    private void OnPostRender()
    {
        lineMaterial.SetPass(0);

        GL.Begin(GL.LINES);
        GL.Color(new Color(1, 1, 1, 0.5f));
        GL.Vertex3(0, 0, 0);
        GL.Vertex3(10, 0, 0);
        GL.Vertex3(0, 10, 0);
        GL.Vertex3(10, 10, 0);

        GL.Color(new Color(0, 0, 0, 0.5f));
        GL.Vertex3(0, 0, 0);
        GL.Vertex3(0, 10, 0);
        GL.Vertex3(10, 0, 0);
        GL.Vertex3(10, 10, 0);
        GL.End();
    }
}
