/*
 * Builds a randomized daily-mission level on Awake from the TS_DMRandomizerData supplied by the
 * scene's TS_DMRandomizerController. SetDMAccordingToData switches on the matching lighting object
 * and player tank. It then spawns each enemy by turning its enum value into a name, mapping that
 * name to a prefab slot and parenting the clone under the object named "Units". Each clone gets
 * its health slider and, for SAM units, the warning disc. Array order matters: EnvironmentModes
 * and PlayerTanks are indexed by id minus one, and EnemyPrefebs follows enum order.
 */
using UnityEngine;

public class TS_DMRandomizerManager : MonoBehaviour
{
    public TS_DMRandomizerData DMData;
    public UTB_TankController[] PlayerTanks;
    public GameObject[] EnemyPrefebs;
    public GameObject[] SlidersList;
    public GameObject SAMTurretWarningDisc;
    public GameObject Tank;
    // The level's lighting for Day, Night, Dusk and Dawn, in the order of TS_DMRandomizerData.EnvironmentModes.
    public GameObject[] EnvironmentModes;

    void Awake()
    {
        // Needs a TS_DMRandomizerController in the scene when this Awake runs.
        DMData = FindObjectOfType<TS_DMRandomizerController>().GetDMRandomizerData();
        SetDMAccordingToData();
    }

    void SetDMAccordingToData()
    {
        ActivateEnvironmentMode();
        ActivatePlayerTank();
        EnableEnemiesWithTypeOnPositions();
    }

    void ActivateEnvironmentMode()
    {
        for (int i = 0; i < EnvironmentModes.Length; i++)
        {
            // Modes start at 1, so Night (2) enables index 1 and disables every other entry.
            EnvironmentModes[i].SetActive(i == (int)DMData.EnvironmentMode - 1);
        }
    }

    void ActivatePlayerTank()
    {
        for (int i = 0; i < PlayerTanks.Length; i++)
        {
            // Tank ids start at 1, so id 3 activates PlayerTanks[2], and Tank keeps a reference to
            // it.
            if (i == DMData.PlayerTankID - 1)
            {
                PlayerTanks[i].gameObject.SetActive(true);
                Tank = PlayerTanks[i].gameObject;
            }
            else
            {
                PlayerTanks[i].gameObject.SetActive(false);
            }
        }
    }

    void EnableEnemiesWithTypeOnPositions()
    {
        for (int i = 0; i < DMData.EnemyCount; i++)
        {
            // Enemies, EnemiesPositions and SlidersList are read at the same index, so each needs
            // at least EnemyCount entries.
            InstantiatEnemy(DMData.Enemies[i].ToString(), DMData.EnemiesPositions[i], i);
        }
    }

    void InstantiatEnemy(string typeName, Vector3 pos, int index)
    {
        // GetEnemyFromPrefebName returns null when EnemyPrefebs has fewer than 8 entries, and
        // Instantiate then throws.
        GameObject clone = Instantiate(GetEnemyFromPrefebName(typeName), pos, Quaternion.identity);
        // With worldPositionStays false the clone keeps its values as local ones, so it ends up at
        // pos relative to Units.
        clone.transform.SetParent(GameObject.Find("Units").transform, false);
        // Every enemy prefab needs a HealthController, and enemy i gets slider i.
        clone.GetComponent<HealthController>().HealthBarSlider = SlidersList[index];
        // Only units with a Tank3DSAMController in their hierarchy get the shared warning disc,
        // set on each of their cannons.
        if (clone.GetComponentInChildren<Tank3DSAMController>() != null)
        {
            Tank3DSAMCannon[] cannons = clone.GetComponentsInChildren<Tank3DSAMCannon>();
            foreach (Tank3DSAMCannon cannon in cannons)
            {
                cannon.WarningDisc = SAMTurretWarningDisc.transform;
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void GetDailyMissionFromServer()
    {
        UTB_ServerCallsController.GetDailyMission(
            this,
            (code, message, responseGO) =>
            {
                switch (code)
                {
                    case UTB_ServerConstants.ResponceStatusCodes.SUCCESS:
                        if (responseGO != null)
                        {
                        }
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.NO_RESPONSE:
                        break;
                    case UTB_ServerConstants.ResponceStatusCodes.FAILURE:
                        break;
                }
            }
        );
    }

    GameObject GetEnemyFromPrefebName(string name)
    {
        GameObject[] list = EnemyPrefebs;
        // All eight slots are required, one for each EnemyTypes value in enum order.
        if (list == null || list.Length < 8)
        {
            return null;
        }
        // Names are compared with the enum's own ToString output, so Tank1 maps to slot 0 and
        // Tower to slot 7.
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Tank1.ToString()))
        {
            return list[0];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Tank2.ToString()))
        {
            return list[1];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Tank3.ToString()))
        {
            return list[2];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Tank4.ToString()))
        {
            return list[3];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.SAMTurret.ToString()))
        {
            return list[4];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Jeep.ToString()))
        {
            return list[5];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Boss.ToString()))
        {
            return list[6];
        }
        if (name.Equals(TS_DMRandomizerData.EnemyTypes.Tower.ToString()))
        {
            return list[7];
        }
        // Any unmatched name falls back to the first prefab.
        return list[0];
    }

    public MainMenu GetMainMenuScript()
    {
        return FindObjectOfType<MainMenu>();
    }
}
