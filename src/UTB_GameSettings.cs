/*
 * Holds a single settings value, optional_update_code, which starts at 0 until assigned.
 */
using UnityEngine;

public class UTB_GameSettings
{
    public int optional_update_code = 0;
}
