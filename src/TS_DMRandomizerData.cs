/*
 * Rolls a random daily-mission setup when built with a mission id and three spawn-point lists:
 * player tank, environment, lighting mode, enemy count, and each enemy's type and position. The
 * constructor keeps the lists and calls SetData, which picks an environment, takes that
 * environment's list and draws spawn points from it without repeats. GetObjectFromData then copies
 * the result into a TS_DMData, with enums turned into ints, and SetData stores that as JSON
 * through UTB_PreferneceManager.
 */
using System.Collections.Generic;
using UnityEngine;

public class TS_DMRandomizerData : ScriptableObject
{
    public enum EnemyTypes {
		Tank1 = 1,
		Tank2,
		Tank3,
		Tank4,
		SAMTurret,
		Jeep,
		Boss,
		Tower
	}

    public enum EnvironmentModes
	{
        Day = 1,
        Night,
        Dusk,
        Dawn
	}

    public enum EnvironmentType
	{
        Env1 = 1,
        Env2,
        Env3
	}

    public int id;
    public int IsRandomized;
    [Range(1, 5)]
    public int PlayerTankID;
    public EnvironmentModes EnvironmentMode = EnvironmentModes.Day;
    public EnvironmentType EnvironmentID;
    [Range(4, 10)]
    public int EnemyCount;
    public List<EnemyTypes> Enemies;
    public List<Vector3> EnemiesPositions;
    List<Transform> SpawnPointsE1, SpawnPointsE2, SpawnPointsE3, SelectedSpawnPoints;

    public TS_DMRandomizerData()
    {

    }
    
    /// <summary>
    /// The lists are kept by reference, and SetData removes each point it uses from the chosen one,
    /// so the caller's list shrinks by EnemyCount.
    /// </summary>
    public TS_DMRandomizerData(int dm_id, List<Transform> env1Points, List<Transform> env2Points, List<Transform> env3Points)
    {
        id = dm_id;
        SpawnPointsE1 = env1Points;
        SpawnPointsE2 = env2Points;
        SpawnPointsE3 = env3Points;
        SetData();
    }

    void SetData()
    {
        // The int overload of Random.Range excludes its upper bound, giving 1 to 5.
        PlayerTankID = UnityEngine.Random.Range(1, 6);

        // Env1 wins above 0.8 and at or below 0.2, so it comes up about 40% of the time, against
        // about 30% each for Env2 and Env3; a roll of 0.65 gives Env2.
        float environmentRoll = UnityEngine.Random.value;
        if (environmentRoll > 0.8f) 
        {
            EnvironmentID = EnvironmentType.Env1;
            SelectedSpawnPoints = SpawnPointsE1;
        }
        else if (environmentRoll > 0.5f) 
        {
            EnvironmentID = EnvironmentType.Env2;
            SelectedSpawnPoints = SpawnPointsE2;
        }
        else if (environmentRoll > 0.2f) 
        {
            EnvironmentID = EnvironmentType.Env3;
            SelectedSpawnPoints = SpawnPointsE3;
        }
        else 
        {
            EnvironmentID = EnvironmentType.Env1;
            SelectedSpawnPoints = SpawnPointsE1;
        }

        // Day takes rolls above 0.8 and at or below 0.2, about 40%, while Night, Dusk and Dawn get
        // about 20% each.
        float modeRoll = UnityEngine.Random.value;
        if (modeRoll > 0.8f) {
            EnvironmentMode = EnvironmentModes.Day;
        } else if (modeRoll > 0.6f)
        {
            EnvironmentMode = EnvironmentModes.Night;
        }else if (modeRoll > 0.4f)
        {
            EnvironmentMode = EnvironmentModes.Dusk;
        }else if (modeRoll > 0.2f)
        {
            EnvironmentMode = EnvironmentModes.Dawn;
        }else {
            EnvironmentMode = EnvironmentModes.Day;
        }

        // Gives 3 to 6 enemies, and the selected list needs at least that many points: once it is
        // empty, Range(0, 0) returns 0 and indexing the empty list throws.
        EnemyCount = UnityEngine.Random.Range(3, 7);

        int EnemyID = 0;
        int SpawnPointID = 0;
        Enemies = new List<EnemyTypes>();
        EnemiesPositions = new List<Vector3>();
        for (int i = 0; i < EnemyCount; i++)
        {
            // Yields 1 to 7, which is Tank1 through Boss in EnemyTypes.
            EnemyID = UnityEngine.Random.Range(1, 8);
            SpawnPointID = UnityEngine.Random.Range(0, SelectedSpawnPoints.Count);
            Enemies.Insert(i, (EnemyTypes)EnemyID);
            EnemiesPositions.Insert(i, SelectedSpawnPoints[SpawnPointID].position);
            // Removing the used point keeps two enemies off the same spot.
            SelectedSpawnPoints.Remove(SelectedSpawnPoints[SpawnPointID]);
        }
        UTB_PreferneceManager.setDMRandomizedData(UTB_JsonController.GetJSONFromObject(GetObjectFromData()));
    }

    TS_DMData GetObjectFromData()
    {
        TS_DMData dm = new TS_DMData();
        dm.DMID = id;
        dm.PlayerTankID = PlayerTankID;
        dm.EnvironmentID = (int)EnvironmentID;
        dm.EnvironmentMode = (int)EnvironmentMode;
        dm.EnemyCount = EnemyCount;
        dm.Enemies = new List<int>();
        for (int i = 0; i < Enemies.Count; i++)
        {
            dm.Enemies.Insert(i, (int)Enemies[i]);
        }
        // The position list is assigned by reference, so the snapshot and this object share it.
        dm.EnemiesPositions = EnemiesPositions;
        dm.IsRandomized = 1;
        return dm;
    }
}
