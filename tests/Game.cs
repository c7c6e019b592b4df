/*
 * Test helpers that drive the game in this process through text commands and read back its
 * objects, labels and log. Start resets the game's statics before each run, and Play builds on
 * Start, the cheat and clicks to reach a level. Tests run one at a time because all of them share
 * this static state. A second Play overload instead launches the player program as its own dotnet
 * process and feeds it commands on standard input.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Assets.Scripts.DependencyInjection;
using Assets.Scripts.Game.Score;
using Player;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Game
	{
		/// <summary>
		/// Six episode names plus ALL; each Start hands this list to a new Score.
		/// </summary>
		public static readonly List<string> ScoreNames = new List<string> {"EP01", "EP02", "EP03", "EP04", "EP05", "EP06", "ALL"};
		/// <summary>
		/// Read once when the class loads, so every Start puts back the same id even if a test
		/// changed it.
		/// </summary>
		public static readonly string Device = SystemInfo.deviceUniqueIdentifier;

		// A fresh game: what the game's own statics keep in the process between runs (scores, the cheat, the device id, its container) is forgotten.
		public static void Start(bool lite = false)
		{
			Engine.Output = null;
			Engine.Reset();
			SystemInfo.deviceUniqueIdentifier = Device;
			GameMgr.Instance.Score = new Score(ScoreNames);
			GameMgr.Instance.CheatOn = Globals.LEVEL_UNLOCK = false;
			typeof(Di).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
			// Called last, so the program starts on the statics cleared above.
			Program.Start(lite, null);
		}

		public static void Cheat()
		{
			// Eight clicks in this order: left three times, right twice, then left three times.
			Run("click CheatLeft", "click CheatLeft", "click CheatLeft", "click CheatRight", "click CheatRight", "click CheatLeft", "click CheatLeft", "click CheatLeft");
		}

		// A fresh game, then the episode, its First, Second or Third place and the level; later episodes, places and levels are opened by the cheat.
		public static void Play(int episode, string place, int level = 1, bool lite = false)
		{
			Start(lite);
			// Play(1, "First") skips the cheat, while Play(2, "First") or Play(1, "Second") needs
			// it.
			if (episode > 1 || level > 1 || place != "First") Cheat();
			Run("click ButtonEp0" + episode, "click " + place + "MinigameButton", "wait 3.1", "click NGUILevel" + level);
			// The tutorial is closed only for level 1.
			if (level == 1) Run("click CloseTutorial");
			Run("wait 0.2");
		}

		public static void Shoot()
		{
			Run("press PanelHud", "drag PanelHud 0 200", "release PanelHud", "wait 0.1");
		}

		public static void Goal()
		{
			Shoot();
			// Scores by entering the current place's main trigger by its object name.
			Run("enter " + PlaceSwitcher.Instance.CurrentPlace.MainTrigger.name, "wait 2.5");
		}

		public static void Miss()
		{
			Shoot();
			// Enters no trigger and only waits.
			Run("wait 10.5");
		}

		public static PlayerCharacter Character { get { return PlaceSwitcher.Instance.playerCharacter; } }

		public static object State { get { return Character.StateMachine.CurrentState; } }

		/// <summary>
		/// Gives the state's type name, so tests compare it as a string.
		/// </summary>
		public static string PanelState { get { return PlaceSwitcher.Instance.PanelMove.StateMachine.CurrentState.GetType().Name; } }

		public static float Points { get { return Character.LevelInfo.PointsMade; } }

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

		// Runs the player program itself in a folder of its own (its playerprefs.txt lasts between runs there).
		public static string Play(string folder, string args, params string[] commands)
		{
			Directory.CreateDirectory(folder);
			var info = new ProcessStartInfo("dotnet", "\"" + typeof(Program).Assembly.Location + "\" " + args)
			{
				WorkingDirectory = folder, RedirectStandardInput = true, RedirectStandardOutput = true, UseShellExecute = false
			};
			using (var process = Process.Start(info))
			{
				// Closing input after all the commands lets the program see the end of its input.
				process.StandardInput.Write(string.Join("\n", commands) + "\n");
				process.StandardInput.Close();
				// Output is read to the end before waiting, so a full output pipe cannot block the
				// child.
				var output = process.StandardOutput.ReadToEnd();
				process.WaitForExit();
				return output;
			}
		}

		public static string NewFolder()
		{
			// Only a random path under runs; the folder is created by Play.
			return Path.Combine(AppContext.BaseDirectory, "runs", Path.GetRandomFileName());
		}

		// What `show` or `show NAME` prints now.
		public static string Show(string name = null)
		{
			// The log count is taken first, so only the lines this show adds are returned.
			var from = Engine.Log.Count;
			Run(name == null ? "show" : "show " + name);
			return string.Join("\n", Engine.Log.Skip(from));
		}

		public static bool Logged(string part)
		{
			// Searches every line of the log, not just recent output.
			return Engine.Log.Any(l => l.Contains(part));
		}
	}
}
