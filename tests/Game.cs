using System.Diagnostics;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Game
	{
		public static void Start(bool lite = false)
		{
			Engine.Output = null;
			GameMgr.Instance.CheatOn = false;
			Program.Start(lite, null);
		}

		public static void Run(params string[] commands)
		{
			foreach (var command in commands) Commands.Run(command);
		}

		public static GameObject Obj(string name)
		{
			return Engine.Find(name);
		}

		public static bool Active(string name)
		{
			return Engine.Find(name).activeInHierarchy;
		}

		public static string Text(string name)
		{
			return Engine.Find(name).GetComponent<UILabel>().text;
		}

		/// Runs the player program itself in a folder of its own (its playerprefs.txt lasts between runs there).
		public static string Play(string folder, string args, params string[] commands)
		{
			Directory.CreateDirectory(folder);
			var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" " + args)
			{
				WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
			};
			using (var process = Process.Start(info))
			{
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		public static string NewFolder()
		{
			return Path.Combine(Path.GetTempPath(), "player-" + Path.GetRandomFileName());
		}

		public static bool Logged(string part)
		{
			return Engine.Log.Any(l => l.Contains(part));
		}
	}
}
