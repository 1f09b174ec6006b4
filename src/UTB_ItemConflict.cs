using UnityEngine;

public class UTB_ItemConflict : MonoBehaviour
{

    public GameObject modelbase;

    public Color Red;
    public Color Green;
    public Renderer[] ColorModels;
    //Use this for initialization
    void Start()
    {
        // Start replaces the inspector array with every active renderer in this object and its
        // children.
        ColorModels = GetComponentsInChildren<Renderer>();

    }

    // Update is called once per frame
    void Update()
    {
    }
}
