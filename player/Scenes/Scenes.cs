// The scenes of the build, in build order: "menu" at 0, the episodes at 1..6.
using UnityEngine;

namespace Player
{
	public static partial class Scenes
	{
		public static void Register()
		{
			Engine.ClearScenes();
			// The project's script execution order: these wake before the scripts that read what their Awake fills.
			Engine.ExecutionOrder[typeof(Assets.Scripts.GUI.InGame.ScoringLabel)] = -100;
			Engine.ExecutionOrder[typeof(Breakable)] = -100;
			Engine.RegisterScene(0, "menu", Menu);
			RegisterEpisodes();
		}
	}
}
