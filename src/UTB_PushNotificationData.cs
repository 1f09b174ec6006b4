using System.Collections.Generic;
using UnityEngine;

// Reminders for the timers still running when the game goes to the background: one entry per HQ or
// item timer, kept in prefs, where the push plug-in's service reads them when the app exits.
public class UTB_PushNotificationData
{
    public const string NotificationsKey = "ItemNotifications";

    public static void UpdateNotificationTimes()
    {
        List<ItemNotificationInfo> list = new List<ItemNotificationInfo>();
        UTB_HQInfoBO hq = UTB_PlayerController.getHQInfo();
        if (hq != null && PreferenceManager.getNotificationStatus())
        {
            UTB_HQController hqUnit = Object.FindObjectOfType<UTB_HQController>();
            int hqLeft = hqUnit != null ? (int)hqUnit.getPlacementTimer().GetCurrentTimerValue() : hq.remaining_time;
            if (hqLeft > 0)
            {
                Add(list, hqLeft, UTB_Strings.PushMsgs.HQupgraded + hq.hq_name);
            }
            if (hq.cash_gain_timer > 0)
            {
                Add(list, (int)hq.cash_gain_timer, UTB_Strings.PushMsgs.HQcash);
            }
            foreach (UTB_ItemInfoBO item in hq.user_items)
            {
                int left = TimeLeft(item);
                if (left > 0)
                {
                    Add(list, left, GetMessage(item) + item.name);
                }
            }
        }
        PlayerPrefs.SetString(NotificationsKey, UTB_JsonController.GetJSONFromObject(list));
        PlayerPrefs.Save();
    }

    // The time left on the item's running timer (on the map or in the warehouse), or the server's time
    // when no unit of it is shown (away from the home scene).
    static int TimeLeft(UTB_ItemInfoBO item)
    {
        float left = -1f;
        foreach (UTB_ItemController unit in Object.FindObjectsOfType<UTB_ItemController>())
        {
            if (unit.GetItemInfo() != null && unit.GetItemInfo().item_id == item.item_id)
            {
                left = Mathf.Max(left, unit.IsWareHouse ? unit.GetComponent<UTB_WareHouseShowTimer>().GetCurrentTimerValue() : unit.getCurrentTimer().GetCurrentTimerValue());
            }
        }
        return left < 0f ? item.remaining_time : (int)left;
    }

    static string GetMessage(UTB_ItemInfoBO item)
    {
        bool tank = item.item_type == (int)UTB_Constants.ITEM_TYPE.TANK;
        switch ((UTB_Constants.TIMER_TYPE)item.timer_type)
        {
            case UTB_Constants.TIMER_TYPE.Placement:
                return UTB_Strings.PushMsgs.DefenseBuildPlaced;
            case UTB_Constants.TIMER_TYPE.Recovery:
                return UTB_Strings.PushMsgs.tankRecovered;
        }
        return tank ? UTB_Strings.PushMsgs.TankUpgraded : UTB_Strings.PushMsgs.TowerUpgraded;
    }

    static void Add(List<ItemNotificationInfo> list, int seconds, string message)
    {
        ItemNotificationInfo info = new ItemNotificationInfo();
        info.id = list.Count + 1;
        info.remaining_time = seconds;
        info.message = message;
        list.Add(info);
    }
}
