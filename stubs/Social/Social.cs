// Stand-in for the sign-in and achievements service (the engine's Social API): signs the local user in, keeps the progress and scores reported to it in memory, prints its screens.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement
	{
		string id { get; set; }
		double percentCompleted { get; set; }
	}

	public interface ILocalUser
	{
		bool authenticated { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void ReportScore(long score, string board, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
		void ShowAchievementsUI();
		void ShowLeaderboardUI();
	}

	public static class Social
	{
		public static ISocialPlatform Active { get; set; }
		public static ILocalUser localUser { get { return Active.localUser; } }
		public static void LoadAchievements(Action<IAchievement[]> callback) { Active.LoadAchievements(callback); }
	}
}

namespace GooglePlayGames
{
	using UnityEngine.SocialPlatforms;

	public class PlayGamesPlatform : ISocialPlatform
	{
		class Achievement : IAchievement
		{
			public string id { get; set; }
			public double percentCompleted { get; set; }
		}

		class LocalUser : ILocalUser
		{
			public bool authenticated { get; set; }
			public void Authenticate(Action<bool> callback)
			{
				// Sign-in always succeeds and calls back before returning; the real service shows
				// its own sign-in and can fail.
				authenticated = true;
				Console.WriteLine("[play games] signed in");
				if (callback != null) callback(true);
			}
		}

		/// <summary>The achievement ids this game declares; the host tells them.</summary>
		public static string[] AchievementIds = new string[0];
		static PlayGamesPlatform _instance;
		readonly LocalUser _user = new LocalUser();
		public readonly Dictionary<string, double> Progress = new Dictionary<string, double>();
		/// <summary>Each board's scores in the order they were reported; the service, not this stand-in, would rank them.</summary>
		public readonly Dictionary<string, List<long>> Scores = new Dictionary<string, List<long>>();

		public static PlayGamesPlatform Instance { get { return _instance ?? (_instance = new PlayGamesPlatform()); } }
		public static PlayGamesPlatform Activate() { Social.Active = Instance; return Instance; }
		/// <summary>Forgets the signed-in user and everything reported, as a new install would.</summary>
		public static void Reset() { _instance = null; Social.Active = null; }

		public ILocalUser localUser { get { return _user; } }

		public void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			// Ids not listed in AchievementIds are not stored and answer false.
			bool known = AchievementIds.Contains(achievementID);
			if (known)
			{
				Progress[achievementID] = progress;
				Console.WriteLine("[play games] achievement " + achievementID + " " + progress.ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%");
			}
			if (callback != null) callback(known);
		}

		public void ReportScore(long score, string board, Action<bool> callback)
		{
			if (!Scores.ContainsKey(board)) Scores[board] = new List<long>();
			Scores[board].Add(score);
			Console.WriteLine("[play games] score " + score + " to " + board);
			if (callback != null) callback(true);
		}

		public void LoadAchievements(Action<IAchievement[]> callback)
		{
			double p;
			// Achievements never reported come back at 0 percent, and the callback runs before
			// this method returns.
			callback(AchievementIds.Select(id => (IAchievement)new Achievement { id = id, percentCompleted = Progress.TryGetValue(id, out p) ? p : 0 }).ToArray());
		}

		public void ShowAchievementsUI()
		{
			double p;
			Console.WriteLine("[play games] achievements screen: " + string.Join(", ", AchievementIds.Select(id => id + " " + (Progress.TryGetValue(id, out p) ? p : 0).ToString("0.#", System.Globalization.CultureInfo.InvariantCulture) + "%")));
		}

		public void ShowLeaderboardUI() { Console.WriteLine("[play games] leaderboards screen"); }

		public void ShowLeaderboardUI(string leaderboardId)
		{
			List<long> reported;
			Console.WriteLine("[play games] leaderboard screen " + leaderboardId + (Scores.TryGetValue(leaderboardId, out reported) ? ": scores reported " + string.Join(", ", reported) : ""));
		}
	}
}
