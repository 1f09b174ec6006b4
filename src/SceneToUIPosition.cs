using UnityEngine;

public class SceneToUIPosition : MonoBehaviour {

    Camera mainCam;

    [SerializeField]
    bool isPointer;

    [SerializeField]
    float magnitude = 5;
	// Use this for initialization
	void Start () {
        mainCam = Camera.main;
		if(isPointer)
		{
			// Bobs the pointer up and down by magnitude from its start height, each way taking
			// half a second, endlessly.
			LeanTween.moveLocalY(gameObject,transform.localPosition.y+magnitude,0.5f).setEase(LeanTweenType.easeInOutSine).setLoopPingPong();
		}
	}
	
	// Update is called once per frame
	void Update () {

	}
}
