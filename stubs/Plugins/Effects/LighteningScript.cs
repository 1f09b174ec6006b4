// Stand-in of the lightning-bolt effect script: holds the object the bolt strikes; draws nothing.
using UnityEngine;

public class LighteningScript : MonoBehaviour
{
    public GameObject target;
}
