/*
 * Cycles through LoadingImages one at a time, stepping every 0.1 seconds while IsLoading is true.
 */
using UnityEngine;
using UnityEngine.UI;

public class UTB_LoadingScript : MonoBehaviour {


    public Text loading;
    public GameObject[] LoadingImages;

    public bool IsLoading;
    private int LoadingIndex = 0;
    public float time = 0.1f;

    // Use this for initialization
	void Start () {
	}

	// Update is called once per frame
	void Update () {
        if (time >= 0)
        {
            time -= Time.deltaTime;
            return;
        }
        else
        {
            if (IsLoading)
            {
                // The index wraps by modulo: with three images, index 2 hides image 2 and then
                // shows image 0; an empty array would divide by zero.
                LoadingImages[LoadingIndex % LoadingImages.Length].SetActive(false);
                LoadingIndex++;
                LoadingImages[LoadingIndex % LoadingImages.Length].SetActive(true);
                time = 0.1f;
            }
        }
	
	}
}
