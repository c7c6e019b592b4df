/*
 * Fades this object's renderer from its current "_Lighteness" shader value down to
 * LightenessAfterMarked at 2 units per second, then swaps in MarkMaterial and removes itself.
 * Can.MarkAsHit adds it, and Can.OnEnable destroys any copy left over.
 */
using UnityEngine;

namespace Assets.Scripts.Minigames.Cans
{
    public class CanMarkShaderAnimation : MonoBehaviour
    {
        public Material MarkMaterial { get; set; }

        private float _lighteness;
		
		public float LightenessAfterMarked = 0.25f;

        void Start()
        {
			// Gives the mark material the final lightness first, so swapping it in at the end
			// shows no jump. For example, fading from 1.0 to 0.25 takes 0.375 s.
			MarkMaterial.SetFloat("_Lighteness", LightenessAfterMarked);
            _lighteness = renderer.sharedMaterial.GetFloat("_Lighteness");
        }

        void Update()
        {
            _lighteness -= 2f*Time.deltaTime;

            renderer.material.SetFloat("_Lighteness", _lighteness);

            if (_lighteness <= LightenessAfterMarked)
            {
				renderer.sharedMaterial = MarkMaterial;
				Destroy(this);
            }
        }
    }
}
