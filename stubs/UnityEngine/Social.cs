// Stand-in of Unity's Social API: a sign-in service that answers as not signed in.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		void Authenticate(Action<bool> callback);
	}

	internal class LocalUser : ILocalUser
	{
		public bool authenticated { get { return false; } }
		public string userName { get { return ""; } }
		/// <summary>
		/// It always reports false and stays signed out, whereas Unity's service can authenticate
		/// the user and report successfully.
		/// </summary>
		public void Authenticate(Action<bool> callback) { Engine.Print("Social Authenticate"); if (callback != null) callback(false); }
	}
}

namespace UnityEngine
{
	public static class Social
	{
		private static readonly ILocalUser _localUser = new LocalUser();

		public static ILocalUser localUser { get { return _localUser; } }

		public static void ShowLeaderboardUI() { Engine.Print("Social ShowLeaderboardUI"); }

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			Engine.Print("Social ReportScore " + board + " " + score);
			if (callback != null) callback(false);
		}

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			Engine.Print("Social ReportProgress " + achievementID + " " + progress.ToString(System.Globalization.CultureInfo.InvariantCulture));
			if (callback != null) callback(false);
		}
	}
}
