/*
 * Pairs one unit's id, type and sub-type with the largest count allowed for it.
 */
using UnityEngine;
using Newtonsoft.Json;

public class UTB_ItemsMaxCountBO
{

    public int unit_id;
    public int unit_type_id;
    public int unit_sub_type_id;

    public int unit_max_count;

}
