/*
 * Wraps PlayerPrefs in static getters and setters for the DM counters, an email, the game close
 * time, an energy value and a list of seen news ids. Getters fall back to defaults when a key is
 * missing: 0 for the counters, 1 for energy and DateTime.MinValue for the close time.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class UTB_PreferneceManager
{
    const string DailyMissionKey = "dmkey";
    const string DailyMissionComplete = "dmRandomizerkey";
    const string DailyMissionRandomizerDataKey = "dmRandomizerDATAKEY";
    const string DailyMissionCompleteCountKey = "dmcompleteKEY";
    public const string Email_key = "email_key";
    private const string GAME_CLOSE_TIME = "gameclosetime";
    const string Fuel_VALUE_TAG = "adrenalineValue";
    const string NewsId_TAG = "NewsID";

    public static void setDMCount(int value)
    {
        PlayerPrefs.SetInt(DailyMissionKey, value);
    }

    public static int getDMCount()
    {
        return PlayerPrefs.GetInt(DailyMissionKey, 0);

    }

    public static void setDMComplete(int value)
    {
        PlayerPrefs.SetInt(DailyMissionComplete, value);
    }

    public static int IsDMComplete()
    {
        return PlayerPrefs.GetInt(DailyMissionComplete, 0);

    }

    public static void setDMRandomizedData(string value)
    {
        PlayerPrefs.SetString(DailyMissionRandomizerDataKey, value);
    }

    public static string getDMandomizedData()
    {
        return PlayerPrefs.GetString(DailyMissionRandomizerDataKey, string.Empty);

    }

    public static void setDMCompleteCount(int value)
    {
        PlayerPrefs.SetInt(DailyMissionCompleteCountKey, value);
    }

    public static int getDMCompleteCount()
    {
        return PlayerPrefs.GetInt(DailyMissionCompleteCountKey, 0);
    }

    public static void SetEmailToPref(string email)
    {

        // Null or blank input leaves any stored email unchanged.
        if (email != null && email.Trim() != string.Empty && email.Length > 0)
        {
            PlayerPrefs.SetString(Email_key, email);
        }
    }

    public static string GetEmailFromPref()
    {
        // With no stored email this returns an empty string.
        return PlayerPrefs.GetString(Email_key);
    }

    public static void setGameCloseTime()
    { 
        // Stored as text in the current culture's format, which Parse reads back in
        // getGameCloseTime.
        PlayerPrefs.SetString(GAME_CLOSE_TIME, System.DateTime.Now.ToString());
    }

    public static System.DateTime getGameCloseTime()
    {
        string Result = PlayerPrefs.GetString(GAME_CLOSE_TIME, string.Empty);

        if(Result == string.Empty)
        {
            return System.DateTime.MinValue;
        } 

        return System.DateTime.Parse(Result);
    }

    public static void setEnergyValue(float value)
    {
        PlayerPrefs.SetFloat(Fuel_VALUE_TAG, value);

    }

    public static float getEnergyValue()
    {
        return PlayerPrefs.GetFloat(Fuel_VALUE_TAG, 1);
    }

    public static void setNewsID(int value)
    {
        string oldValues = PlayerPrefs.GetString(NewsId_TAG);
        // Ids are appended with a leading comma and without a duplicate check: starting empty, 5
        // then 9 give ",5,9".
        oldValues += "," + value;
        PlayerPrefs.SetString(NewsId_TAG, oldValues);
    }

    public static bool checkNewsID(int value)
    {
        string oldValues = PlayerPrefs.GetString(NewsId_TAG);
        // Splitting ",5,9" gives a blank first entry, "5" and "9"; matching is by whole entry, so
        // 5 does not match 15.
        List<string> retreivedValues = new List<string>(oldValues.Split(','));

        if (retreivedValues.Contains("" + value))
        {
            return true;
        }
        return false;
    }

    public static void MaintainListLength(List<int> value)
    {
        //check list is less than server list then remove from player pref

        string oldValues = PlayerPrefs.GetString(NewsId_TAG);

        // Keeps only stored ids the server still lists: stored ",5,9" with server ids 9 and 12
        // becomes ",9", and the blank entry from the leading comma is dropped too.
        List<string> retreivedValues = new List<string>(oldValues.Split(','));

        List<string> serverValues = value.ConvertAll(v => "" + v);
        // Walks backwards so RemoveAt does not shift entries still to be checked.
        for (int i = retreivedValues.Count - 1; i >= 0; i--)
        {
            if (!serverValues.Contains(retreivedValues[i]))
            {
                retreivedValues.RemoveAt(i);
            }
        }

        string newValue = string.Empty;
        // Rebuilds the string in the same leading-comma format that setNewsID writes.
        for(int i =0; i< retreivedValues.Count;i++)
        {
            newValue = newValue + "," + retreivedValues[i];
        }
        PlayerPrefs.SetString(NewsId_TAG, newValue);

    }
}
