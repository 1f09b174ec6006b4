using UnityEngine;

public class TagetPointController : MonoBehaviour {
	public bool isHQDestroyedLevel;
	public bool IsHQDestroyed;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	void OnTriggerEnter(Collider other){

		// You Win
		
		if(other.gameObject.tag=="PlayerTank"){
			// On HQ levels, entering completes only if IsHQDestroyed is already set; an early
			// entry does nothing until re-entered.
			if (isHQDestroyedLevel) {
				if(IsHQDestroyed){
					GameObject.FindObjectOfType<HudScript>().lvlComplete();
				}
			}
			else{
				GameObject.FindObjectOfType<HudScript>().lvlComplete();
			}
		}
	}
}
