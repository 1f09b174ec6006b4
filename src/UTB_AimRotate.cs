/*
 * Holds a public Speed, 5 by default; Start and Update do nothing.
 */
using UnityEngine;

public class UTB_AimRotate : MonoBehaviour {
	public float Speed = 5;
	void Start () {
	
	}
	void Update () {
	}
}
