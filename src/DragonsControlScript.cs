using UnityEngine;

// The player's scope in a dragon scene; the scene takes it out of zoom to show the result.
public class DragonsControlScript : MonoBehaviour
{
    public bool isZoomed;
}
