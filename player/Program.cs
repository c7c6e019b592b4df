// The start: does the Unity player's part. Builds the scenes in code, runs the frames and feeds typed commands.
using System;
using UnityEngine;

namespace Player
{
	public static class Program
	{
		public static void Main(string[] args)
		{
			Start(Array.IndexOf(args, "--lite") >= 0, "playerprefs.txt");
			string line;
			while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
				Commands.Run(line);
			Engine.Shutdown();
		}

		public static void Start(bool lite, string prefsFile)
		{
			Engine.Reset();
			Globals.LITE = lite;
			Engine.PrefsFile = prefsFile;
			Scenes.Register();
			Engine.LoadLevel(0);
			Engine.Step();
		}
	}
}
