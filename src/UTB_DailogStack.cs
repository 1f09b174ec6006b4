using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UTB_DailogStack : MonoBehaviour {

	/// <summary>
	/// A shared stack of dialog objects that lasts across scenes.
	/// </summary>
	public static Stack<GameObject> ob = new Stack<GameObject>();

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
