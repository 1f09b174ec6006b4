using UnityEngine;
using System;
using System.Collections;
using System.Net;

public class ReachabiltyVarifier : MonoBehaviour {

	private string pingAddress = new Uri(UTB_ServerConstants.CONNECTION_CHECK_URL).Host;
	private string ipAdress = string.Empty;
	private const bool allowCarrierDataNetwork = true;
	private const float waitingTime = 4.0f;
	
	public Vector3 showPosition;
	public Vector3 hidePosition;
	
	public TextMesh statusText;
	public GameObject statusConnected;
	public GameObject statusDisconnected;
	
	private Ping ping = null;
	private Coroutine checking;
	private float pingStartTime = 0.0f;
	private bool pingsuccess = false;
	private int PingCount = 0;

	private bool isconected=false;

	IEnumerator Start()
	{
		// Reduces the address to a bare host for the DNS lookup by stripping the scheme and known
		// path segments.
		pingAddress = pingAddress.Replace ("http://","");
		pingAddress = pingAddress.Replace ("/realfantasy_localhost/","");
		pingAddress = pingAddress.Replace ("/realfantasy_d/","");
		pingAddress = pingAddress.Replace ("/realfantasy/","");

		try {
						// A lookup failure, or an empty result, is caught and only logged, which
						// leaves ipAdress empty.
						IPAddress[] hostAddresses = Dns.GetHostAddresses (pingAddress);
						Debug.Log(hostAddresses);
						ipAdress = hostAddresses [0].ToString ();
				} catch (Exception ex) {

			Debug.Log(ex.ToString());
				}
		
		// Waits 2 seconds before the first check.
		yield return new WaitForSeconds(2);
		checkInternet();
		
	}
	
	
	
	public void checkInternet()
	{	
		try {
				checking = StartCoroutine(CheckConnection());
		
		}catch(Exception e)
		{
			StopCoroutine (checking);
			checking = StartCoroutine(CheckConnection());
		}
		
	}
	
	
	/// <summary>
	/// Checks the ip.
	/// </summary>
	/// <param name="IP">IP.</param>
	public void checkIP(string IP)
	{
		ping = new Ping(IP);
		pingStartTime = Time.time;
		
	}

	
	
	private IEnumerator CheckConnection()
	{
		//pinging frequently to check connectivity 
        float startTime = Time.timeSinceLevelLoad;
		ping = new Ping(ipAdress);
        while (true)
        {
            
            
            if (Application.internetReachability == NetworkReachability.NotReachable)
            {
                ShowConnectivityStatus("WIFI Disconnected.", false);
            }
            else if(Application.internetReachability == NetworkReachability.ReachableViaCarrierDataNetwork || Application.internetReachability == NetworkReachability.ReachableViaLocalAreaNetwork)
            {
                // A finished ping with time -1 means no reply. The ping is always destroyed and
                // recreated, and the timeout clock restarts.
                if (ping.isDone)
                {
                    // If not default value, then ping has finished
                    if (ping.time > -1)
                    {
                        // received an answer
                        if (isconected==false) 
	                    {
				            // Shown only on the change from offline to online, so the banner is
				            // not re-animated on every ping.
				            ShowConnectivityStatus("You are online.", true);
					      

	                    }
                    }
                    else
                    {
                        // connection failed, or something wrong with link
                        ShowConnectivityStatus("You are offline.",false);
                      
                    }
                    // Always destroy Ping objects, even after it has completed
                    ping.DestroyPing(); ping = new Ping(ipAdress);
                    startTime = Time.timeSinceLevelLoad;
                }
                // assume ping is taking too long if theres no answer for 10 seconds or more
                if (Time.timeSinceLevelLoad - startTime > 10)
                {
					ShowConnectivityStatus("You are offline.",false);
                    // erased the hung Ping object, and send a new ping request
                    ping.DestroyPing(); ping = new Ping(ipAdress);
                    startTime = Time.timeSinceLevelLoad;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

   


	//on game quit
	public void OnApplicationQuit()
	{
	}

	// The outstanding ping goes with the checking coroutine.
	void OnDestroy()
	{
		if (ping != null)
			ping.DestroyPing();
	}







	
	private void OnApplicationPause(bool pauseStatus)
	{
	}



	
	private void ShowConnectivityStatus(string message, bool isConnected)
	{

		// Hiding only follows a connected status. Going offline after that moves the banner back
		// to showPosition.
		if (isconected && !isConnected)
			LeanTween.move(gameObject, showPosition, 1);
		isconected=isConnected;
		statusConnected.SetActive(isConnected);
		statusDisconnected.SetActive(!isConnected);

		statusText.text = message;
		
		
		if (isConnected) 
		{
			hideConnectivityStatus ();
		}
		
	}



	
	private void hideConnectivityStatus()
	{
        StartCoroutine(hideConnectivityStatusAfterDelay());
	}

    IEnumerator hideConnectivityStatusAfterDelay()
    {
        yield return new WaitForSeconds(2);
        // Slides the banner to hidePosition over 1 second.
        LeanTween.move(gameObject, hidePosition, 1);
    }
	
	
	
	
	
	
}
