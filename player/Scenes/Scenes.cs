// The scenes of the build, in build order: "menu" at 0, the episodes at 1..6.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.ClearScenes();
			Engine.RegisterScene(0, "menu", Menu);
			RegisterEpisodes();
		}
	}
}
