/*
 * Switches between a drone view and a binocular view; each public method turns one view object and
 * its controls on and the other pair off.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour
{
    public GameObject DroneViewObj;
    public GameObject BinocularViewObj;

    public GameObject DroneViewControls;
    public GameObject BinocularViewControls;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void BinocularView()
    {
        DroneViewObj.SetActive(false);
        BinocularViewObj.SetActive(true);

        DroneViewControls.SetActive(false);
        BinocularViewControls.SetActive(true);

    }

    /// <summary>
    /// Mirror of BinocularView, so after either call just one view and its controls are active.
    /// </summary>
    public void DroneView()
    {
        DroneViewObj.SetActive(true);
        BinocularViewObj.SetActive(false);

        DroneViewControls.SetActive(true);
        BinocularViewControls.SetActive(false);
    }
}
