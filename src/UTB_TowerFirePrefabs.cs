using UnityEngine;

public class UTB_TowerFirePrefabs : MonoBehaviour {

	/// <summary>
	/// Rocket is held as a ConstantForce component, unlike the GameObject fields below.
	/// </summary>
	public ConstantForce Rocket;
	public GameObject RocketsPodFire;
	public GameObject TeslaFire;
	public GameObject LaserFire;
	public GameObject MiniRocket;
	public GameObject StunGunFire;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
