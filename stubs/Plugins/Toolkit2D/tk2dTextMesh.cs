// Stand-in of the 2D toolkit's tk2dTextMesh: holds the text it shows.
using UnityEngine;

public class tk2dTextMesh : MonoBehaviour
{
    public string text = "";
}
