/*
 * Holds one offer's id, type, text, value and price as plain public fields.
 */
using UnityEngine;

public class UTB_GameOfferBO
{

    public int offer_id;
    public int type;
    public string name;
    public string description;
    public int offer_value;
    public float offer_price;
}
