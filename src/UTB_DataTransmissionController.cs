/*
 * Sends form-encoded POST requests with WWW and returns the responses through callbacks, with a
 * shared 15-second timeout display for foreground calls. SendCallToServer XORs the parameters,
 * prefixes the controller URL, adds the device-id header and starts WaitForRequest on the caller.
 * That coroutine starts a timeout watcher unless the call is background, tracks pending calls,
 * hides the timeout UI when none remain, and passes the decoded text or the error to onComplete.
 * Awake must run before any call, since it sets the static instance and timeout list, and on
 * Android it fills in the device identifier.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

public class UTB_DataTransmissionController : MonoBehaviour
{
    public const String VerificationKeyAlias = "VerificationKey";
    public const String SessionIDAlias = "deviceid";

    static UTB_DataTransmissionController instance;

    // timeout will become visible only if no server response come within this time
    public static Action ShowTimeoutUI = () => { };
    public static Action HideTimeoutUI = () => { };

    public static List<AbortableEnumerator> timeoutList;


    static bool isRestarting = false; // to check that the call is initiate by app itself or not.
    // user may need proper information in case of 
    // APP need to be closed and restarted again.

    public static bool IsRestarting
    {
        get
        {
            // Reading returns the flag and clears it, so only the first read after it is set sees
            // true.
            bool temp = isRestarting;
            isRestarting = false;
            return temp;
        }
        set
        {
            isRestarting = value;
        }
    }

    static int callCounter = 0; // number of calls still waiting for a response

    void Start()
    {
        Caching.CleanCache();
        UTB_ServerConstants.UNIQUE_ID = SystemInfo.deviceUniqueIdentifier + "";
    }
    void Awake()
    {
        instance = this;
        DontDestroyOnLoad(gameObject);
        timeoutList = new List<AbortableEnumerator>();
        if (Application.platform == RuntimePlatform.Android)
        {
            try
            {
                AndroidJavaObject telephonyManager = new AndroidJavaObject("android.telephony.TelephonyManager");
                // Any exception leaves the value null, which sends control to the Android ID
                // lookup below.
                UTB_ServerConstants.IMEI_VALUE = telephonyManager.Call<string>("getDeviceId");
            }
            catch (Exception ex)
            {
                UTB_CommonMethods.PrintMessageInLog("EXCEPTION: " + ex.ToString());
                UTB_ServerConstants.IMEI_VALUE = null;
            }

            if (UTB_ServerConstants.IMEI_VALUE == null)
            {

                UTB_CommonMethods.PrintMessageInLog("*IMEI* Not found, getting android id");

                AndroidJavaClass actUnity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
                AndroidJavaObject actUobj = actUnity.GetStatic<AndroidJavaObject>("currentActivity");

                AndroidJavaObject contRes = actUobj.Call<AndroidJavaObject>("getContentResolver");
                AndroidJavaClass secureSettings = new AndroidJavaClass("android.provider.Settings$Secure");

                // Reads the Settings.Secure android_id value through the current activity's
                // content resolver.
                UTB_ServerConstants.IMEI_VALUE = secureSettings.CallStatic<String>("getString", contRes, "android_id");

            }

            UTB_CommonMethods.PrintMessageInLog("*IMEI* is " + UTB_ServerConstants.IMEI_VALUE);
        }
    }

    public static WWW SendCallToServer(MonoBehaviour caller, String url, String paramsVal, Action<bool,string> onComplete, bool isBackgroundCall = false)
    {
        // The XOR step runs before form encoding, so the server receives the transformed text
        // URL-encoded in the field named data.
        paramsVal = GetEncryptedText(paramsVal);
        url = UTB_ServerConstants.CONTROLLER_URL + url;

        UTB_CommonMethods.PrintMessageInLog("Request is : \n" + paramsVal);

        WWWForm form = new WWWForm();
        form.AddField("data", paramsVal);

        UTB_CommonMethods.PrintMessageInLog("FinalRequest is : \n" + form.data);

        Dictionary<String, String> headerDic = new Dictionary<String, String>();
        headerDic.Add("Content-Type", "application/x-www-form-urlencoded");
        // SessionID is read at each call, so setting it later affects only later requests.
        headerDic.Add(SessionIDAlias, UTB_ServerConstants.SessionID);
        WWW www = new WWW(url, form.data, headerDic);
        // The coroutine runs on caller, so destroying or deactivating the caller stops it and
        // onComplete never runs.
        caller.StartCoroutine(WaitForRequest(www, onComplete, isBackgroundCall));

        return www;
    }

    static System.Collections.IEnumerator WaitForRequest(WWW www, Action<bool, string> onComplete, bool isBackgroundCall = false)
    {
        AbortableEnumerator timeoutCoroutine=null;

        if (!isBackgroundCall)
        {
            // Each foreground call gets a watcher that shows the timeout UI after 15 seconds
            // unless it is aborted when the response arrives.
            timeoutCoroutine = new AbortableEnumerator(WatingForResponseTimeout());
            instance.StartCoroutine(timeoutCoroutine);
            timeoutList.Add(timeoutCoroutine);
        }

        // Every call is counted during the wait, but only a finishing foreground call can hide the
        // UI, and only when no call is still pending.
        ++callCounter;
        yield return www;
        --callCounter;

        if (!isBackgroundCall)
        {
            if (timeoutCoroutine != null)
            {
                timeoutCoroutine.Abort();
                timeoutList.Remove(timeoutCoroutine);
            }

            if (callCounter <= 0)
            {
                HideTimeoutUI();
            }
        }


        // A null error means success: the body is decoded before onComplete, while a failure
        // passes the raw error text.
        if (www.error == null)
        {
            UTB_CommonMethods.PrintMessageInLog("Encypted Response is : \n" + www.text);
            onComplete(true, GetDecryptedText(www.text));
        }
        else
        {
            onComplete(false, www.error);
        }
    }

    static System.Collections.IEnumerator WatingForResponseTimeout()
    {
        yield return new WaitForSeconds(15);
        ShowTimeoutUI();
    }

    void OnLevelWasLoaded()
    {
        // A scene load aborts every pending watcher, so no timeout UI appears for earlier
        // requests; the requests themselves keep running.
        foreach (var timeout in timeoutList)
        {
            if (timeout != null)
            {
                timeout.Abort();
            }
        }
        timeoutList.Clear();
    }

    // For encryption XOR with the key characters in order,
    // for decryption XOR with the key characters in reverse order.


    public static String GetEncryptedText(String text)
    {
        // Function to encrypt a string .
        String sample = text;
        sample = text;

        // XOR order does not matter, so each character is XORed with one fixed value, the combined
        // XOR of all key characters; applying that value twice restores the text.
        System.Text.StringBuilder builder = new System.Text.StringBuilder(sample);
        System.Text.StringBuilder newBuilder = new System.Text.StringBuilder(sample.Length);
        {
            char temp;
            for (int i = 0; i < sample.Length; i++)
            {
                temp = builder[i];
                for (int j = 0; j < "XOR_KEY_PLACEHOLDER".Length; j++)
                {
                    temp = (char)(temp ^ "XOR_KEY_PLACEHOLDER"[j]);
                }
                newBuilder.Append(temp);
            }
        }
        return newBuilder.ToString();

    }


    public static string GetDecryptedText(string text)
    {

        // function to decrypt a string .
        String sample = text;

        sample = text;

        System.Text.StringBuilder builder = new System.Text.StringBuilder(sample);
        System.Text.StringBuilder newBuilder = new System.Text.StringBuilder(sample.Length);
        {
            char temp;
            for (int i = 0; i < sample.Length; i++)
            {
                temp = builder[i];
                // The reversed key order gives the same combined value as in GetEncryptedText, so
                // this exactly undoes it.
                for (int j = "XOR_KEY_PLACEHOLDER".Length - 1; j >= 0; j--)
                {
                    temp = (char)(temp ^ "XOR_KEY_PLACEHOLDER"[j]);
                }
                newBuilder.Append(temp);
            }
        }
        return newBuilder.ToString();

    }

}
