// Stand-in of Unity's ParticleSystem: play state kept, nothing drawn.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public float duration { get; set; } = 5f;
		public bool isPlaying { get; private set; }

		public void Play() { isPlaying = true; }
	}
}
