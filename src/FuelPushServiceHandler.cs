/*
 * Bridges Unity lifecycle events to static methods of an Android Java class. When the app pauses
 * with notifications enabled, it calls appExit with a delay taken from the energy timer. On start
 * or resume, it calls StopService.
 */
using UnityEngine;

public class FuelPushServiceHandler : MonoBehaviour
{
	public static AndroidJavaObject fuelPushServiceApi ;


		    void Start()
    		{

		       DontDestroyOnLoad(gameObject);
		       AndroidJNI.AttachCurrentThread();
       	     // Start looks up the instance by the "FuelServiceManager" tag, so an object with that
       	     // tag and this component must exist.
       	     GameObject.FindGameObjectWithTag("FuelServiceManager").GetComponent<FuelPushServiceHandler>().AppResume();
    }
	
	// Update is called once per frame
	void Update ()
	{
	}

	public void AppExit (int timeToNotify)
	{
		 // Zero or negative delays are replaced with -2000 before being passed on.
		 if(timeToNotify<=0)
        {
            timeToNotify=-2000;

        }
         using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
                using (var act = actClass.GetStatic<AndroidJavaObject>("currentActivity")) {
                       AndroidJavaClass fuelPushMessageClass = new AndroidJavaClass("com.velmevo.fuelPushManager.MainActivity");

			  int PushTimeTwoDayLoadIsEnabled=-100;
                    // The fourth argument becomes 86400 instead of -100 only when XP is at least
                    // 3100.
                    if(ServerPreference.GetXP()>=3100)
                    {
                        PushTimeTwoDayLoadIsEnabled=86400;  


                    }

                   fuelPushMessageClass.CallStatic("appExit",timeToNotify,172800,-100,PushTimeTwoDayLoadIsEnabled,-100,-100); 
                   fuelPushMessageClass.Dispose();
				
				}
				}






		
	}

	public void AppResume ()
	{
		using (var actClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var act = actClass.GetStatic<AndroidJavaObject>("currentActivity")) {
				AndroidJavaClass fuelPushMessageClass = new AndroidJavaClass ("com.velmevo.fuelPushManager.MainActivity");
				fuelPushMessageClass.CallStatic ("StopService");
				fuelPushMessageClass.Dispose ();
			
            } 
        }
     }

    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
                if(PreferenceManager.getNotificationStatus())
                {
                    // Converts seconds to milliseconds; for example, 90.5 becomes 90500, with the
                    // cast truncating.
                    AppExit((int)(EnergyManager.RemainingSeconds*1000));
                }
        }

        else
        {
            print("OnApplicationResume");
            AppResume();
        }


    }
}
