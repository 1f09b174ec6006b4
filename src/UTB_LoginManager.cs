/*
 * Signs the player in with Google, waits for the account email, then sends a login request built
 * from this object's fields and device info to the server. On success the reply is copied into the
 * player controller and game data, and the Menu scene opens. The object is kept across scene
 * loads. The static IsGooglePopupInFront flag is raised while Google sign-in is pending. It is
 * cleared five seconds after sign-in reports a result, or at once if starting sign-in throws.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System;

/// <summary>
/// Login manager.
/// </summary>
public class UTB_LoginManager : MonoBehaviour
{
    /// <summary>
    /// The request.
    /// </summary>
    private UTB_LoginReqBO REQUEST;
    /// <summary>
    /// The longitude.
    /// </summary>
    private double longitude;
    /// <summary>
    /// The latitude.
    /// </summary>
    private double latitude;

    /// <summary>
    /// Default values for the request. name and email are overwritten by Google data in
    /// GetEmailFromGoogle.
    /// </summary>
    private string
    name = "User",
    email = "player@mail.example",
    password = string.Empty,
    social_id = "1",
    access_token = "2",
    device_token = "1234",
    device_token_ios = "1234",
    unique_id = "00000000000",
    device_model = "LG_G3",
    os_version = "4.4";
    private int gender = 1;


    public UTB_ForceUpdateDialog forceupdate;
    public Text version;
    public string Version = string.Empty;
    /// <summary>
    /// Static so other code can check whether the Google sign-in popup may still be showing,
    /// without a reference to this manager.
    /// </summary>
    public static bool IsGooglePopupInFront = false;

	// Use this for initialization
	void Start ()
    {
        // Keeps this manager alive when Login later opens the Menu scene through the loading
        // scene.
        DontDestroyOnLoad(gameObject);
        version.text = "Version: "+Version;
    }

    public void LoginWithGPlus()
    {
        try
        {
            UTB_GAController.DesignEvent("GameLaunch:Splash:LoginGPlus");
            IsGooglePopupInFront = true;
            // The callback runs when Google sign-in finishes. Only a successful result starts the
            // email polling that leads to Login.
            UTB_GPGSManager.SignIn((bool status) =>
            {
                if (status)
                {
                    // The flag is cleared after a five-second delay in both branches, not at the
                    // moment the result arrives.
                    Invoke("StatusUpdatedForPopup", 5f);
                    StartCoroutine(GetEmailFromGoogle());
                    UTB_GAController.DesignEvent("GameLaunch:Splash:LoginGPlus:Success");
                }
                else
                {
                    Invoke("StatusUpdatedForPopup", 5f);
                    UTB_GAController.DesignEvent("GameLaunch:Splash:LoginGPlus:Failure");
                }
            });
        }
        catch (Exception)
        {
            // If SignIn throws, no delayed clear was scheduled, so the flag is cleared here
            // instead.
            IsGooglePopupInFront = false;
        }
	}

    void StatusUpdatedForPopup()
    {
        IsGooglePopupInFront = false;
    }

    IEnumerator GetEmailFromGoogle()
    {
       // Takes the Google name and email at once. The loop then polls GetEmail every half second,
       // with no limit, until the value is non-empty and contains "@". It then calls Login once
       // and stops.
       name = UTB_GPGSManager.PlayerName;
       email = UTB_GPGSManager.PlayerEmail;
       while (true)
       {
            yield return new WaitForSeconds(0.5f);
            email = UTB_GPGSManager.GetEmail();
            if (!email.Equals(string.Empty) && email.Contains("@"))
            {
                Login();
                break;
            }
        }
    }

    public void LogoutFromGPlus()
    {
        UTB_GPGSManager.signOut();
    }

	//this is just login button function
    public void Login()
    {
        UTB_GAController.DesignEvent("GameLaunch:Splash:Login");
        REQUEST = getLoginReguest();
        // The server answers through OnLoginResponse on this object.
        UTB_ServerCallsController.Login(this, REQUEST, OnLoginResponse);
    }

    // The reply fills what the game keeps about the player, then the menu opens.
    void OnLoginResponse(UTB_ServerConstants.ResponceStatusCodes code, string message, UTB_LoginResponseBO response)
    {
        // Only a FAILURE code opens the force-update dialog with the server's message. Other
        // non-success codes are only logged, and the player stays on this screen.
        if (code != UTB_ServerConstants.ResponceStatusCodes.SUCCESS)
        {
            UTB_CommonMethods.PrintError(message);
            if (code == UTB_ServerConstants.ResponceStatusCodes.FAILURE)
            {
                forceupdate.OpenDialog(message);
            }
            return;
        }
        UTB_PlayerController.setPlayerInfo(response.player_info);
        UTB_PlayerController.setHQInfo(response.hq_info);
        UTB_PlayerController.SetStoreItemList(response.store_items);
        UTB_PlayerController.SetStoreItemsMaxCountList(response.items_max_count);
        UTB_PlayerController.SetOffenseNews(response.news_offensive);
        UTB_PlayerController.SetDefenseNews(response.news_defensive);
        UTB_PlayerController.SetMsgsNews(response.news_messages);
        UTB_GameData.INAPP_OFFERS = response.inapp_offers;
        UTB_GameData.GAME_OFFERS = response.game_offers;
        UTB_GameData.ACHIEVEMENTS = response.achievements;
        UTB_GameData.DAILYGIFT_INFO = response.daily_gift;
        UTB_GameData.GAME_SETTINGS = response.game_settings;
        // The tutorial step is seeded from the server's is_tutorial_completed value.
        UTB_Constants.Tutorial_Num = response.player_info.is_tutorial_completed;
        UTB_SceneManager.OpenScene("Menu");
    }

	/// <summary>
	/// Opens the menu without contacting the server, so none of the player data that
	/// OnLoginResponse sets is filled by this path.
	/// </summary>
	public void LoginLocal()
    {
		UTB_SceneManager.OpenScene ("Menu");
    }

	//make a new login request object and returns it . just for creating code neatness
	private UTB_LoginReqBO getLoginReguest()
    {
        UTB_LoginReqBO request = new UTB_LoginReqBO();
        request.social_type = (int)UTB_Constants.SocialType.GOOGLE;
        request.social_id = social_id;
        request.social_access_token = access_token;
        request.device_token_and = device_token;
        request.device_token_ios = device_token_ios;
        request.unique_identifier = SystemInfo.deviceUniqueIdentifier + string.Empty;
        request.plateform_type = (int)UTB_Constants.CurrentPlateformType;
        request.device_model = SystemInfo.deviceModel;
        request.os_version = SystemInfo.operatingSystem;
        request.build_number = 1;
        // A name containing "User" gets a random suffix from 100000 to 999999, for example "User"
        // becomes "User482913". The default name is "User", so this applies whenever Google
        // supplied no other name.
        if (name.Contains("User"))
        {
            request.name = name + UnityEngine.Random.Range(100000, 999999);
        }
        else
        {
            request.name = name;
        }
        request.gender = gender;
        request.image_url = "sample image url";


        string PrefrenceEmail = UTB_PreferneceManager.GetEmailFromPref();
        // An email saved in prefs takes priority over the one read from Google. Only a Google email
        // containing "@" is saved; the placeholder is sent but never kept as the player's.
        if ( PrefrenceEmail!= null && PrefrenceEmail.Trim() != string.Empty && PrefrenceEmail.Length>0)
        {
            request.email = PrefrenceEmail;
        }
        else
        {
            // The Google email is saved only if it also matches what GetEmail returns right now.
            // It is sent in the request whether or not it was saved.
            if(email != null && email.Trim() != string.Empty && email.Contains("@") && email == UTB_GPGSManager.GetEmail())
            {
                UTB_PreferneceManager.SetEmailToPref(email);
            }
            request.email = email;
        }
        request.password = password;
        request.longitude = longitude;
        request.latitude = latitude;
        return request;
    }

	//gets the device id in andriod
    private string getAndroidID()
    {
        // Returns an empty string if any of the Java calls throw, after logging the error.
        string id = string.Empty;
        try
        {
            AndroidJavaClass UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject currentActivity = UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject contentResolver = currentActivity.Call<AndroidJavaObject>("getContentResolver");
            AndroidJavaClass Secure = new AndroidJavaClass("android.provider.Settings$Secure");
            id = Secure.CallStatic<string>("getString", contentResolver, "android_id");
        }
        catch (Exception ex)
        {
            UTB_CommonMethods.PrintError(ex.Message);
        }
        return id;
    }

	//gets the device id in ios 
    private string getUniqueID()
    {
        return SystemInfo.deviceUniqueIdentifier;
    }
}
