// Stand-in of the laser-beam effect script: holds the beam's damage, hit effect and length; draws nothing.
using UnityEngine;

public class csLaser2 : MonoBehaviour
{
    public float damage;
    public GameObject LaserHitEffect;
    public float NowLength;
}
