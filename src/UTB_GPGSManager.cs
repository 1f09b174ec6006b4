using UnityEngine;
using System;

/// <summary>
/// Static wrapper around Google Play Games sign-in, leaderboards and achievements.
/// </summary>
public class UTB_GPGSManager 
{
	public static string PlayerName = string.Empty;
	public static string PlayerEmail = string.Empty;
	public static string PlayerGender = string.Empty;
	public static string Auth_Token = string.Empty;

	public static void InitGPGS() 
	{
		GooglePlayGames.BasicApi.PlayGamesClientConfiguration config = new

			GooglePlayGames.BasicApi.PlayGamesClientConfiguration.Builder()
			.RequireGooglePlus()
			.Build();

		// InitializeInstance must come before Activate, otherwise the platform uses the default
		// configuration.
		GooglePlayGames.PlayGamesPlatform.InitializeInstance(config);

		// recommended for debugging:

		GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;

		// Activate the Google Play Games platform

		GooglePlayGames.PlayGamesPlatform.Activate();
	}
	/// <summary>
	/// Gets the email address.
	/// </summary>
	/// <returns>The email.</returns>
	public static string GetEmail()
	{
		return PlayerEmail;
	}

    /// <summary>
    /// Signs the in.
    /// </summary>
    /// <param name="playerCheckStatusCallback">Player check status callback.</param>
    public static void SignIn(Action<bool> playerCheckStatusCallback)
    {
        // A UnityException counts as a failed sign-in.
        try
        {
			if (!GooglePlayGames.PlayGamesPlatform.Instance.localUser.authenticated) 
			{
				GooglePlayGames.PlayGamesPlatform.Instance.localUser.Authenticate((bool success) => 
					{
						if (success) {
							// Casting Social.localUser assumes Play Games is the active social
							// platform, which Activate sets.
							PlayerName = ((GooglePlayGames.PlayGamesLocalUser)UnityEngine.Social.localUser).userName;
							PlayerEmail = ((GooglePlayGames.PlayGamesLocalUser)UnityEngine.Social.localUser).email;
							playerCheckStatusCallback(true);
						} else {
							playerCheckStatusCallback(false);
						}
					});
			} else 
			{
				playerCheckStatusCallback(true);	
			}}
        catch (UnityException)
        {
            playerCheckStatusCallback(false);
        }

    }
	//Access saved state of player (signed in or not)
	public static bool isSignedIN()
	{	            
		if (!UnityEngine.Social.localUser.authenticated)
		{
			return false;   
		}
		return true;
	}
	public static void signOut() 
	{		  
		GooglePlayGames.PlayGamesPlatform.Instance.SignOut();
	}

	//Access Leaderbaord Page
	public static void ShowLeaderboard()
	{
		if (!UnityEngine.Social.localUser.authenticated)
		{
			// The leaderboard opens once the sign-in succeeds.
			SignIn (OnLoginResponse);
		}
		else 
		{
			UnityEngine.Social.ShowLeaderboardUI();
		}
	}

	static void OnLoginResponse(bool success)
	{
		if (success) {
			UnityEngine.Social.ShowLeaderboardUI();
		}
	}

	public static void AddMedals (int count)
	{
		// The result callback is ignored, so a failed score report is not retried.
		UnityEngine.Social.ReportScore(count, "LEADERBOARD_ID_PLACEHOLDER", (bool success) => {
		});
	}

	//Access Achievements Page
	public static void ShowAchievement()
	{
		UnityEngine.Social.ShowAchievementsUI();
	}
}
