using UnityEngine;

/// <summary>
/// GCM manager class contains all the GCM related methods
/// which is required to initialize GCM , show notifications and register callback related to GCM
/// </summary>
public class UTB_GCMManager : MonoBehaviour {

	#region AWAKE

	void OnEnable()
	{

	}
    /// <summary>
    /// Awake this instance.
    /// </summary>
    void Awake()
	{
	  //Set GameObject name to Class Name and Setting Persistent
		gameObject.name = GetType().Name;
		DontDestroyOnLoad(gameObject);
	}
	#endregion

	#region GCM_RELATED	
	/// <summary>
	/// Initializes GCM on Android.
	/// </summary>
	public static void InitGCMandGPS()
	{
		if (Application.platform == RuntimePlatform.Android )
		{
			UTB_CommonMethods.PrintMessageInLog (" GCM: Initializing GCM");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					// The plugin class is static, so jo is fetched but not passed to it.
					AndroidJavaClass pluginClass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity");

					pluginClass.CallStatic("InitGCM");
				}
			}
		}
		else
		{
			UTB_CommonMethods.PrintMessageInLog ("GCM: Platform is not Android. GCM will not initialize.");
		}
	}
	#endregion
		

	/// <summary>
    /// Registers the GCM with server.
    /// </summary>
    /// <param name="regID">Reg ID.</param>
    void RegisterGCM(string regID)
	{
		UTB_CommonMethods.PrintMessageInLog ( " GCM: Trying to reigster GCM on server with ID: " + regID);
    }

	/// <summary>
	/// Gcms the register success callback.
	/// </summary>
	void GCMRegisterSuccessCallback()
	{
		if (Application.platform == RuntimePlatform.Android )
		{
			UTB_CommonMethods.PrintMessageInLog ("Initializing GCM");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					AndroidJavaClass pluginClass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity");

					pluginClass.CallStatic("GCMRegisterSuccessfull");
				}
			}
		}
		else
		{
			UTB_CommonMethods.PrintMessageInLog ("Platform is not Android. GCM will not initialize.");
		}
	}

	/// <summary>
	/// Gcms the register failed callback.
	/// </summary>
	void GCMRegisterFailedCallback()
	{
		if (Application.platform == RuntimePlatform.Android )
		{
			UTB_CommonMethods.PrintMessageInLog ("Initializing GCM");
			using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					AndroidJavaClass pluginClass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity");

					pluginClass.CallStatic("GCMRegisterFailed");
				}
			}
		}
		else
		{
			UTB_CommonMethods.PrintMessageInLog ("Platform is not Android. GCM will not initialize.");
		}
	}
}
