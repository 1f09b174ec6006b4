using UnityEngine;
using UnityEngine.UI;
public class UTB_MsgPanelUI : MonoBehaviour {
    public Text Name, Timee , Msg; 
    public Image Rank;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    /// <summary>
    /// Copies heading, date_time and description as given, with no formatting.
    /// </summary>
    public void SetPanelInfo(UTB_NewsMessageBO news)
    {
        Name.text = news.heading;
        Timee.text = news.date_time;
        Msg.text = news.description;
    }
}
