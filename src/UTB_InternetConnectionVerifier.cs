/*
 * Holds an internet-availability flag that nothing here ever changes, so it always reads true, and
 * persists across scene loads; its check method likewise always returns true.
 */
using UnityEngine;
using System.Collections;

public class UTB_InternetConnectionVerifier :MonoBehaviour {

	private bool IsAvailable = true;
	
	public bool IsInternetAvailable {
		get {
			return IsAvailable;
		}
	}
	
	// Use this for initialization
	void Start () {
		DontDestroyOnLoad(this.gameObject);
	}
	
	IEnumerator CheckConnection(){
		while(true){
				CheckForInternetConnection();
				yield return new WaitForSeconds(2);
		}
	}
	
	public bool CheckForInternetConnection()
	{
		return true;

	}
}
