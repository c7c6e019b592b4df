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

		public static bool Logged(string part)
		{
			return Engine.Log.Any(l => l.Contains(part));
		}
	}
}
