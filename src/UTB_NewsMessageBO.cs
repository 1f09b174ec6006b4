/*
 * Holds one news message with heading, type codes, text and a string date_time.
 */
using UnityEngine;

public class UTB_NewsMessageBO
{
    public int id;
    public string heading;
    public int navigation_type;
    public int news_type;
    public string description;
    public string date_time;
}
