/*
 * Sends gameplay statistics as named events through WGPlatform.WGReportEvent, always passing true
 * as the third argument. Every method builds a fresh string dictionary, so no state is shared
 * between reports. Single-value reports put their value's ToString under key "B1". The accessory
 * report instead numbers its keys from B1 upward, one per equipped accessory read from
 * NetProxy.shortInfo.
 */
using Msdk;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tdr 数据上报
/// </summary>
public class ReportManager
{

    /// <summary>
    /// 新手完成时间
    /// </summary>
    public static void ReportGuideTime(float time)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // float.ToString uses the current culture, so the decimal separator in the reported text
        // can vary by device.
        parameter.Add("B1", time.ToString());
        WGPlatform.Instance.WGReportEvent("GuideTime", parameter, true);
    }

    /// <summary>
    /// 世界通关时间
    /// </summary>
    public static void ReportWorldTime(uint time)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        parameter.Add("B1", time.ToString());
        WGPlatform.Instance.WGReportEvent("WorldTime", parameter, true);
    }

    /// <summary>
    /// 死亡次数
    /// </summary>
    public static void ReportDie(int count = 1)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // A plain call reports a count of 1 because of the default argument.
        parameter.Add("B1", count.ToString());
        WGPlatform.Instance.WGReportEvent("PlayerDie", parameter, true);
    }

    /// <summary>
    /// 复活次数
    /// </summary>
    public static void ReportRevive(uint cost)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // The value sent is the cost passed in; the event itself marks one revive.
        parameter.Add("B1", cost.ToString());
        WGPlatform.Instance.WGReportEvent("PlayerRevive", parameter, true);
    }

    /// <summary>
    /// 穿戴饰品
    /// </summary>
    public static void ReportAccessoryEquip()
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // Keys follow list order: accessories [5, 9] give B1="5" and B2="9". An empty list still
        // sends the event, with no parameters.
        for (int i = 0; i < NetProxy.shortInfo.Accessorys.Count; i++)
        {
            parameter.Add("B" + (i + 1).ToString(), NetProxy.shortInfo.Accessorys[i].ToString());
        }
        WGPlatform.Instance.WGReportEvent("AccessoryEquip", parameter, true);
    }

    /// <summary>
    /// 解锁饰品
    /// </summary>
    public static void ReportAccessoryUnlock(uint cost)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // The unlock cost is the only value sent.
        parameter.Add("B1", cost.ToString());
        WGPlatform.Instance.WGReportEvent("AccessoryUnlock", parameter, true);
    }


    /// <summary>
    /// 解锁饰品栏
    /// </summary>
    public static void ReportUnlockEquipSlot(uint cost)
    {
        Dictionary<string, string> parameter = new Dictionary<string, string>();
        // Sends the slot unlock cost under B1, the same shape as the accessory unlock report.
        parameter.Add("B1", cost.ToString());
        WGPlatform.Instance.WGReportEvent("UnlockEquipSlot", parameter, true);
    }
}
