/*
 * Starts the game: after a connection check it either shows a message and quits in five seconds,
 * or initialises services, starts login and persists across scenes while running a periodic sync.
 * Sync results go to the last callback given to ForceSync, and pausing or quitting updates
 * notification times and signals the push handler.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UTB_GameState : MonoBehaviour {
    private UTB_LoginManager LoginManager;
	public Text msg;
	public bool ClearPreference;
	private UTB_InternetConnectionVerifier connection;

	private int SyncTimer=0;
	private Action<bool,string> CallbackMethod;
	// Use this for initialization
	void Start () {
		// Wipes all saved preferences before any other startup step runs.
		if (ClearPreference)
        {
            PlayerPrefs.DeleteAll();
        }
		GetInternetConnectionVerifier();
		Input.multiTouchEnabled = true;

		if(CheckForInternetConnection())
		{
		}else{
			if(msg!=null){
				msg.gameObject.SetActive(true);
			}
		
			// Without a connection the method stops here, so services, login, the sync loop and
			// DontDestroyOnLoad are all skipped.
			Invoke("QuitApp",5);
			return;
		}
		
		
		Init();
		
		StartLogin();
        // Keeps this object and its sync coroutine alive across scene loads.
        DontDestroyOnLoad(this.gameObject);
		StartCoroutine(SyncOnTimer());
               UTB_GAController.DesignEvent("GameLaunch:Splash");

	}
	
	public UTB_InternetConnectionVerifier GetInternetConnectionVerifier(){
		if(connection==null){
			connection = FindObjectOfType<UTB_InternetConnectionVerifier>();
		}
		return connection;
	}
	
	void QuitApp(){
		Application.Quit();
	}
	
	void StartLogin() {
		getLoginManager().Login();
	}
	
	void Init() {
		UTB_GCMManager.InitGCMandGPS();
		try{
			// Failures here are swallowed, so Start still goes on to login.
			UTB_GPGSManager.InitGPGS();
		}catch(Exception){
		}
	}

	// Update is called once per frame
	void Update () {

	}
	
    public UTB_LoginManager getLoginManager()
    {
        if (LoginManager == null)
        {
            LoginManager = (UTB_LoginManager)FindObjectOfType(typeof(UTB_LoginManager));
        }
        return LoginManager;
    }
    
    IEnumerator SyncOnTimer(){
    	// The first sync comes after about 2×SYNC_TIME−1 seconds: the initial wait, then SyncTimer
    	// counts one per second up to SYNC_TIME. Later syncs come every SYNC_TIME seconds.
    	yield return new  WaitForSeconds(UTB_Constants.SYNC_TIME);
    	while(true){
    		SyncTimer++;
    		if(SyncTimer>=UTB_Constants.SYNC_TIME){
    			SyncTimer=0;
    			UTB_SyncManager.SyncData(this,SyncResponse);
    		}
    		yield return new  WaitForSeconds(1f);
    	}
    }
    
    public void ForceSync(Action<bool,string> Callback){
    	// Resetting the counter puts the next timed sync a full interval away. The callback stays
    	// set, so later timed syncs report to it too.
    	SyncTimer=0;
		CallbackMethod = Callback;
		UTB_SyncManager.SyncData(this,SyncResponse);
	}
	
	void SyncResponse(bool success,string message){
		if(CallbackMethod!=null){
			CallbackMethod(success,message);
		}
	}
	
	
	 void OnApplicationPause(bool pauseStatus) { 
		 if(pauseStatus) 
         { 
         	 PushNotiFy();
         } 
         else 
         {
		 	FindObjectOfType<FuelPushServiceHandler>().AppResume();
         } 
 }
 
 	public bool CheckForInternetConnection()
	{
		try
		{
			using (var client = new WebClient())
			using (var stream = client.OpenRead(UTB_ServerConstants.CONNECTION_CHECK_URL))
			{
				return true;
			}
		}
		catch
		{
			return false;
		}
	}
 
  
 void OnApplicationQuit(){
 		PushNotiFy();
 }
 
 void PushNotiFy(){
 	
 	UTB_PushNotificationData.UpdateNotificationTimes();
	     FindObjectOfType<FuelPushServiceHandler>().AppExit(1000);
 }
}
