// Stand-in of Unity's Application: levels through Engine's scene builders; OpenURL and Quit printed and recorded.
namespace UnityEngine
{
	public enum RuntimePlatform { Android = 11 }

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; } = "";
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static int targetFrameRate { get; set; } = -1;
		public static void LoadLevel(int index) { Engine.LoadLevel(index); }
		public static void LoadLevel(string name) { Engine.LoadLevel(name); }
		public static void OpenURL(string url) { Engine.Print("OpenURL " + url); }
		public static void Quit()
		{
			Engine.Print("Quit");
			Engine.QuitRequested = true;
		}
	}
}
