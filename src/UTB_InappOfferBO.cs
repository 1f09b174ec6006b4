/*
 * Holds one in-app product's identifiers, name, price as text, count, type and discount as plain
 * fields.
 */
using UnityEngine;

public class UTB_InappOfferBO
{
    public string product_id;
    public string product_sku;
    public string product_name;
    public string product_price;
    public int count;
    public int type;//  1 for gold,2 for gem
    public float product_discount;
}
