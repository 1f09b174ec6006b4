/*
 * Gives scroll content width as count times item width plus margin, e.g. 3 × (100 + 10) = 330.
 */
using UnityEngine;
using Newtonsoft.Json;

public class Scroller
{
    public static float getScollerWidth(float noOfItems, float width, float margen)
    {
        return noOfItems * (width + margen);
    }
}
