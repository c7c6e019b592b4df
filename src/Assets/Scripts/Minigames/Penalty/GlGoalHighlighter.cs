/*
 * Draws a fading goal-frame outline with immediate-mode GL after the camera renders. The outline
 * is two upright bars and a crossbar, all in the plane of constant X. While RenderingEnabled is
 * set, alpha rises by 0.015 per rendered frame to 0.5, falls back, and the component disables
 * itself once alpha drops below 0. OnEnable resets alpha, so each enable plays one pulse of about
 * 69 frames.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.Penalty
{
	public class GlGoalHighlighter : MonoBehaviour
	{
        public Material HighlighterMaterial { get; set; }

        public bool RenderingEnabled { get; set; }

        public Vector3 LeftBarPosition { get; set; }
        public Vector3 RightBarPosition { get; set; }
        public float BarHeight { get; set; }
        public float LineWidth { get; set; }

        private float _alpha;
        private float _alphaDirection;

	    /// <summary>
	    /// Only the alpha of this color serves as the pulse peak; drawing replaces it with the
	    /// current alpha.
	    /// </summary>
	    private readonly Color _color = new Color(0.5f, 0.5f, 0.5f, 0.5f);

        void OnEnable()
        {
            _alpha = 0;
            _alphaDirection = 1;
        }

		void OnPostRender()
		{
            if (RenderingEnabled)
            {
                // Activates the material's first pass, which the GL quads below are drawn with.
                HighlighterMaterial.SetPass(0);

                DrawRectangle(LeftBarPosition, BarHeight, LineWidth, _alpha);
                DrawRectangle(RightBarPosition, BarHeight, LineWidth, _alpha);
                // The crossbar uses LineWidth as its vertical thickness, starting at the bars'
                // tops; its right end is offset by LineWidth in Z to cover the right bar's width.
                DrawRectangle(LeftBarPosition + new Vector3(0, BarHeight, 0), RightBarPosition + new Vector3(0, BarHeight, LineWidth), LineWidth, _alpha);

                _alpha += _alphaDirection * 0.015f;

                // Reverses only at the peak while rising, so the fall continues past 0.5 down to
                // the point where the component disables itself.
                if (_alpha >= _color.a && _alphaDirection > 0) _alphaDirection = -1;
                if (_alpha < 0) this.enabled = false;
            }
		}

        /// <summary>
        /// Draws an upright quad at fixed X, spanning width along Z and height along Y from the
        /// bottom corner.
        /// </summary>
        private void DrawRectangle(Vector3 bottom, float height, float width, float alpha)
        {
			GL.Begin(GL.QUADS);	
            GL.Color(new Color(_color.r, _color.g, _color.b, alpha));
            GL.Vertex3(bottom.x, bottom.y, bottom.z);
            GL.Vertex3(bottom.x, bottom.y, bottom.z + width);
            GL.Vertex3(bottom.x, bottom.y + height, bottom.z + width);
            GL.Vertex3(bottom.x, bottom.y + height, bottom.z);
			GL.End();
        }

        private void DrawRectangle(Vector3 left, Vector3 right, float height, float alpha)
        {
            GL.Begin(GL.QUADS);
            GL.Color(new Color(_color.r, _color.g, _color.b, alpha));
            GL.Vertex3(right.x, right.y, right.z);
            GL.Vertex3(right.x, right.y + height, right.z);
            GL.Vertex3(left.x, left.y + height, left.z);
            GL.Vertex3(left.x, left.y, left.z);
            GL.End();
        }
	}
}
