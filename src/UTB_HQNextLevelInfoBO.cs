/*
 * Holds six float figures for the next headquarters level, referenced from
 * UTB_HQInfoBO.next_hq_info.
 */
using UnityEngine;

public class UTB_HQNextLevelInfoBO
{
   public float max_cash_capacity;
   public float income_per_hour;
   public float max_energy_capacity;
   public float upgrade_time;
   public float upgrade_cost;
   public float upgrade_xp;

}
