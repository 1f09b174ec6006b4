/*
 * Holds a reference to the rockets pod smoke object.
 */
using UnityEngine;

public class UTB_TowerSmokePrefabs : MonoBehaviour {

	public GameObject RocketsPodSmoke;
    }
