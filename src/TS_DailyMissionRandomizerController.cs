/*
 * Keeps one daily-mission controller alive across scene loads and fetches the day's mission from
 * the server. It then decides whether the mission is a numbered regular level or a randomized one.
 * JSON saved in preferences (TS_DMData) carries that choice between sessions and is matched by
 * mission id against each server reply. DailyMissionsResponseHandling sets description and
 * rewards, stores the response and starts the countdown that Update runs down and the StartTimerUI
 * coroutines display. OpenDM loads the matching scene through LoadingScene, and after a scene load
 * a recorded completion pays the reward and destroys the controller.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Plain record saved as JSON in preferences; enum values are stored as ints and cast back in
/// MapDMDataToObject.
/// </summary>
public class TS_DMData
{
	public int DMID;
	public int PlayerTankID;
	public int EnvironmentID;
	public int EnvironmentMode;
	public int EnemyCount;
	public List<int> Enemies;
	public List<Vector3> EnemiesPositions;
	public int IsRandomized;
	public int dm_level;
}

public class TS_DMRandomizerController : MonoBehaviour {

	public TS_DailyMissionResponseGO DailyMission;

	public TS_DMRandomizerData DMData;

	public GameObject Env1PositionsParent;
	public GameObject Env2PositionsParent;
	public GameObject Env3PositionsParent;

	/// <summary>
	/// Static singleton reference. Unity's bool check treats a destroyed controller as false, so a
	/// new one can take over after OnDMComplete destroys this one.
	/// </summary>
	static TS_DMRandomizerController Instance;

	public float RemainingTime;
	public bool IsTimerStart = false;
	/// <summary>
	/// Callback stored by StartTimerUI(Text, Action) and run once by Update when the countdown
	/// reaches zero.
	/// </summary>
	private Action OnDMTimerFinish;
	public bool IsRandomizerMission = false;
	public int RandomLevelNo = 1;
	
	void Awake()
	{
		// A second controller arriving with a later scene is removed at once, so only the first
		// keeps the timer and mission data.
		if(Instance) 
		{
			DestroyImmediate(gameObject);
		}
		else 
		{
			DontDestroyOnLoad(gameObject);
			Instance = this;
			
			if(GetMainMenuScript() != null)
				GetMainMenuScript().DisableDailyMission();
			
			GetDailyMissionFromServer();
		}
	}

	void Update()
	{
		if (IsTimerStart)
		{
			// Counts down in frame time. On reaching zero it clamps to 0, stops, hides the menu's
			// daily-mission entry and fires the stored callback once.
			RemainingTime -= Time.deltaTime;
			if (RemainingTime <= 0)
			{
				RemainingTime = 0;
				IsTimerStart = false;
				if(GetMainMenuScript() != null)
					GetMainMenuScript().DisableDailyMission();

				if(OnDMTimerFinish != null)
					OnDMTimerFinish();
			}
		}
	}

	public TS_DMRandomizerData GetDMRandomizerData()
	{
	    return DMData;
	}
	
	public IEnumerator StartTimerUI(TextMesh textTimer)
	{
		// Refreshes the label once a second while time remains; the countdown itself runs in
		// Update.
		while (RemainingTime > 0)
		{
			textTimer.text = UTB_CommonMethods.GetTimeFromSecends(RemainingTime);
			yield return new WaitForSeconds(1);
		}
	}

	public IEnumerator StartTimerUI(Text text, Action OnTimerFinish)
	{
		// Only the latest callback is kept; a new call replaces the previous one.
		OnDMTimerFinish = OnTimerFinish;
		while (RemainingTime > 0)
		{
			text.text = UTB_CommonMethods.GetTimeFromSecends(RemainingTime);
			yield return new WaitForSeconds(1);
		}
	}

	public void GetDailyMissionFromServer()
	{
		UTB_ServerCallsController.GetDailyMission(this, (code, message, responseGO) => {

			switch(code)
			{
			case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
				if(responseGO != null)
				{
					//Check if daily mission available already for the same player
					//and if it is,then show values from that only but not from server

					if(!UTB_PreferneceManager.getDMandomizedData().Equals(string.Empty))
					{
						// The saved mission has the same id as the server's: if it is already
						// completed the method returns without showing anything, otherwise the
						// saved choice is reused instead of picking a new one.
						TS_DMData savedData = UTB_JsonController.GetValueFromJSON<TS_DMData>(UTB_PreferneceManager.getDMandomizedData());

						if(savedData.DMID == responseGO.dm_id)
						{
							if(UTB_PreferneceManager.IsDMComplete() == 1) return;

							if(savedData.IsRandomized == 0)
							{
								IsRandomizerMission = false;
								// Regular levels follow the completion count; for example, 4
								// completed missions give level 5 and scene DMScene5.
								RandomLevelNo = UTB_PreferneceManager.getDMCompleteCount()+1;
								DMData = new TS_DMRandomizerData();
								DMData.IsRandomized = 0;
								DailyMissionsResponseHandling(responseGO, DMData);
							}
							else
							{
								IsRandomizerMission = true;
								DMData = MapDMDataToObject(savedData);
								DailyMissionsResponseHandling(responseGO, DMData);
							}
						}
						else
						{
							// A new mission id resets the completed flag and the saved session,
							// then picks afresh.
							if(UTB_PreferneceManager.IsDMComplete() == 1)
								UTB_PreferneceManager.setDMComplete(0);
								
							UTB_PreferneceManager.setDMRandomizedData(string.Empty);
							DailyMissionsResponseHandling(responseGO, null);
						}
					}
					else
					{
						DailyMissionsResponseHandling(responseGO, null);
					}
				}
				break;

			case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
				break;
			case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
			   // On failure the saved session is cleared, so the next successful reply is handled
			   // as a new mission.
			   UTB_PreferneceManager.setDMRandomizedData(string.Empty);
				break;
			
			}

		});
	}

	public void DailyMissionsResponseHandling(TS_DailyMissionResponseGO res, TS_DMRandomizerData DMrandomizedData)
	{
		if(DMrandomizedData == null)
		{
			// Up to 10 completions give regular levels 1 to 11 (count + 1). From 11 completions
			// on, missions are randomized and use the generic level 12 description.
			if(UTB_PreferneceManager.getDMCompleteCount() <= 10)
			{
				UTB_GAController.DesignEvent("DailyMission:Type:Regular");
				int levelNo = UTB_PreferneceManager.getDMCompleteCount()+1;
				res.dm_description = GetDescriptionOfLevel(levelNo);
				RandomLevelNo = levelNo;
				
				// Saves the id and level with IsRandomized 0, so a restart on the same mission id
				// takes the regular branch again.
				string DMsessionJSON = UTB_JsonController.GetJSONFromObject(GetObjectFromData(res.dm_id, levelNo));

				UTB_PreferneceManager.setDMRandomizedData(DMsessionJSON);
			}
			else
			{
				UTB_GAController.DesignEvent("DailyMission:Type:Random");
				// TS_DMRandomizerData saves its choice itself, so the id check above restores it.
				DMData = GetSetRandomizerData(res);
				res.dm_description = GetDescriptionOfLevel(12);

				IsRandomizerMission = true;	
			}

		}
		else
		{
			res.dm_description = GetDescriptionOfLevel(IsRandomizerMission ? 12 : RandomLevelNo);

			DMData = DMrandomizedData;
		}
		
		// Server rewards are replaced by fixed values of 1 gold and 2000 silver, which
		// OnDMComplete pays out.
		res.reward_gold   =  1;
		res.reward_silver = 2000;
		
		SetDailyMissionInfo(res);

		// The countdown and the menu entry only start when the server reports time left; otherwise
		// the timer stays stopped at 0.
		if(GetDailyMissionInfo().dm_remaining_time > 0)
		{
			UTB_GAController.DesignEvent("DailyMission:Available");

			IsTimerStart = true;
			RemainingTime = GetDailyMissionInfo().dm_remaining_time;

			if(GetMainMenuScript())
				GetMainMenuScript().EnableDailyMissionsUI(this);
		}
		else
		{
			IsTimerStart = false;
			RemainingTime = 0;
		}
	}

	/// <summary>
	/// Levels 1 to 10 have their own text; any other number, including 11 and the 12 used for
	/// randomized missions, gets the generic text.
	/// </summary>
	private string GetDescriptionOfLevel(int levelNo)
	{
		string descText = string.Empty;

		if(levelNo == 1) descText = "Destory all Enemies within given time to complete this exciting daily mission and get exciting reward. Lets GO!";
		else if(levelNo == 2) descText = "Destroy Headquarter to complete this daily mission and get exciting reward. Lets GO!";
		else if(levelNo == 3) descText = "Challenge ! Complete this exciting daily mission to get reward. Lets GO and complete this mission.";
		else if(levelNo == 4) descText = "Challenge ! Complete this exciting daily mission to get reward. Lets GO and complete this mission.";
		else if(levelNo == 5) descText = "Challenge ! Complete this exciting daily mission to get reward. Lets GO and complete this mission.";
		else if(levelNo == 6) descText = "Reach the safe area by avoiding enemies to complete this daily mission and get exciting reward. Lets GO!";
		else if(levelNo == 7) descText = "Destory all Enemies within given time to complete this exciting daily mission and get exciting reward. Lets GO!";
		else if(levelNo == 8) descText = "Destory all Enemies within given time to complete this exciting daily mission and get exciting reward. Lets GO!";
		else if(levelNo == 9) descText = "Challenge ! Complete this exciting daily mission to get reward. Lets GO and complete this mission.";
		else if(levelNo == 10) descText = "Destroy Headquarter and then reach safe area to complete this daily mission and get exciting reward. Lets GO!";
		else descText = "New Challenge ! Complete this exciting daily mission to get reward. Lets GO to complete this mission.";

		return descText;
	}

	private TS_DMRandomizerData GetSetRandomizerData(TS_DailyMissionResponseGO res)
	{
		List<Transform> EPositions1 = new List<Transform>();
		// Enumerating a Transform visits only its direct children, so each spawn point must be a
		// direct child of its environment parent.
		foreach(Transform t in Env1PositionsParent.transform)
		{
			EPositions1.Add(t);
		}

		List<Transform> EPositions2 = new List<Transform>();
		foreach(Transform t in Env2PositionsParent.transform)
		{
			EPositions2.Add(t);
		}

		List<Transform> EPositions3 = new List<Transform>();
		foreach(Transform t in Env3PositionsParent.transform)
		{
			EPositions3.Add(t);
		}

		return new TS_DMRandomizerData(res.dm_id, EPositions1, EPositions2, EPositions3);
	}

	public void OpenDM()
	{
		if(IsRandomizerMission)
		{
			// An environment outside the three known values falls back to the first randomizer
			// scene.
			if(DMData.EnvironmentID == TS_DMRandomizerData.EnvironmentType.Env1)
				SwitchScreenScript.Target = "DMRandomizerE1";
			else if(DMData.EnvironmentID == TS_DMRandomizerData.EnvironmentType.Env2)
				SwitchScreenScript.Target = "DMRandomizerE2";
			else if(DMData.EnvironmentID == TS_DMRandomizerData.EnvironmentType.Env3)
				SwitchScreenScript.Target = "DMRandomizerE3";
			else
				SwitchScreenScript.Target = "DMRandomizerE1";
			
			// The destination is stored on SwitchScreenScript.Target before LoadingScene loads.
			Application.LoadLevel("LoadingScene");
		}
		else
		{	
			SwitchScreenScript.Target = "DMScene" + RandomLevelNo;
			Application.LoadLevel("LoadingScene");
		}
	}

	//setter for data
	public void SetDailyMissionInfo(TS_DailyMissionResponseGO dm)
	{
		DailyMission = dm;
	}

	//getter for data
	public TS_DailyMissionResponseGO GetDailyMissionInfo()
	{
		return DailyMission;
	}

	public MainMenu GetMainMenuScript()
	{
		return FindObjectOfType<MainMenu>();
	}

	public TS_DMRandomizerData MapDMDataToObject(TS_DMData info)
	{
		TS_DMRandomizerData data = new TS_DMRandomizerData();

		data.id = info.DMID;
		data.PlayerTankID = info.PlayerTankID;
		data.EnvironmentID = (TS_DMRandomizerData.EnvironmentType)info.EnvironmentID;
		data.EnvironmentMode = (TS_DMRandomizerData.EnvironmentModes)info.EnvironmentMode;
		data.EnemyCount = info.EnemyCount;
		data.Enemies = new List<TS_DMRandomizerData.EnemyTypes>();
		for (int i = 0; i < info.Enemies.Count; i++)
		{
			// info.Enemies must be non-null; each int is cast back to its enemy type in the same
			// order.
			data.Enemies.Insert(i, (TS_DMRandomizerData.EnemyTypes)info.Enemies[i]);
		}
		// The position list is shared by reference, not copied.
		data.EnemiesPositions = info.EnemiesPositions;

		return data;
	}

	private TS_DMData GetObjectFromData(int id, int dm_level)
	{
		// Only the id, the level and the regular flag are set; the other fields keep their default
		// zero or null values.
		TS_DMData dm = new TS_DMData();

		dm.DMID = id;
		dm.IsRandomized = 0;
		dm.dm_level = dm_level;

		return dm;
	}

	// A daily-mission level won (HudScript) is recorded at once; back in the menu the congratulations
	// show and the mission completes with its reward.
	void OnLevelWasLoaded(int level)
	{
		// Acts only when the timer is still running, the mission is flagged complete and the main
		// menu is present; any other scene load does nothing.
		if (IsTimerStart && UTB_PreferneceManager.IsDMComplete() == 1 && GetMainMenuScript() != null)
		{
			GetMainMenuScript().DialogController.DMRandomizerDialog.OpenCongratsDialog(this);
			OnDMComplete();
		}
	}

	public void OnDMComplete()
	{
		IsTimerStart = false;
		RemainingTime = 0;
		// Rewards are read from DailyMission before the controller destroys itself, so this order
		// must stay.
		UTB_PreferneceManager.setDMCompleteCount(UTB_PreferneceManager.getDMCompleteCount() + 1);
		ServerPreference.AddCash(GetDailyMissionInfo().reward_silver);
		ServerPreference.AddGold(GetDailyMissionInfo().reward_gold);
		DestroyImmediate(gameObject);
	}
}
