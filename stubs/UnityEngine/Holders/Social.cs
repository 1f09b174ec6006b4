// Stand-in of Unity's Social API and its SocialPlatforms interfaces for running the scripts off-engine.
using System;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
	public interface ILocalUser
	{
		bool authenticated { get; }
		string userName { get; }
		string id { get; }
		void Authenticate(Action<bool> callback);
	}

	public interface IAchievement
	{
		string id { get; }
		double percentCompleted { get; }
		bool completed { get; }
	}

	public interface ISocialPlatform
	{
		ILocalUser localUser { get; }
		void ReportScore(long score, string board, Action<bool> callback);
		void ShowLeaderboardUI();
		void ShowAchievementsUI();
		void ReportProgress(string achievementID, double progress, Action<bool> callback);
		void LoadAchievements(Action<IAchievement[]> callback);
	}
}

namespace UnityEngine
{
	public static class Social
	{
		/// <summary>
		/// This is null by default, so calls report failure and the local user stays
		/// unauthenticated, whereas Unity supplies a default platform.
		/// </summary>
		public static ISocialPlatform Active { get; set; }

		public static ILocalUser localUser => Active != null ? Active.localUser : NoUser.Instance;

		public static void ReportScore(long score, string board, Action<bool> callback)
		{
			if (Active != null) Active.ReportScore(score, board, callback);
			else callback?.Invoke(false);
		}

		public static void ShowLeaderboardUI() => Active?.ShowLeaderboardUI();

		public static void ShowAchievementsUI() => Active?.ShowAchievementsUI();

		public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
		{
			if (Active != null) Active.ReportProgress(achievementID, progress, callback);
			else callback?.Invoke(false);
		}

		public static void LoadAchievements(Action<IAchievement[]> callback)
		{
			if (Active != null) Active.LoadAchievements(callback);
			else callback?.Invoke(new IAchievement[0]);
		}

		sealed class NoUser : ILocalUser
		{
			internal static readonly NoUser Instance = new NoUser();
			public bool authenticated => false;
			public string userName => "";
			public string id => "";
			public void Authenticate(Action<bool> callback) => callback?.Invoke(false);
		}
	}
}
