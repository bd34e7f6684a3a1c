/*
 * Builds a list of monster ids on Awake, then sends a ShowMonsterKill request. For each kill-total
 * entry, it finds the ActorCFG entry with that id and the highest LevelUp that the kill count
 * reaches. It does the same for the count from DataManager.GetMonsterDieCount. The id is kept when
 * the first match exists and either the second is missing or the first has the higher Level.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 怪物死亡记录柜
/// </summary>
public class NpcDeath : MonoBehaviour {
    /// <summary>
    /// 通过判断死亡怪物id，变成武器
    /// </summary>
    List<uint> actorIds = new List<uint>();
    private void Awake()
    {
        UpdateData();
        NetSend.ShowMonsterKill();
    }

    void UpdateData()
    {
        for (int i = NetProxy.gameInfo.MonsterKillsTotal.Count - 1; i > -1; --i)
        {
            uint cfgId = NetProxy.gameInfo.MonsterKillsTotal[i].ActorId;
            //杀过的总数
            uint count1 = NetProxy.gameInfo.MonsterKillsTotal[i].KillNum;
            //死亡数量
            uint count2 = DataManager.GetMonsterDieCount();
            ActorVo actorVo1 = null;
            ActorVo actorVo2 = null;
            // Each search scans every config entry. For example, with LevelUp values 10 and 50 and
            // a count of 30, the entry with 10 is chosen.
            ActorCFG.items.Foreach(vo =>
            {
                if (vo.Value.Id == cfgId && count1 >= vo.Value.LevelUp)
                {
                    if (actorVo1 == null || vo.Value.LevelUp > actorVo1.LevelUp)
                    {
                        actorVo1 = vo.Value;
                    }
                }
                if (vo.Value.Id == cfgId && count2 >= vo.Value.LevelUp)
                {
                    if (actorVo2 == null || vo.Value.LevelUp > actorVo2.LevelUp)
                    {
                        actorVo2 = vo.Value;
                    }
                }
            });
            if(actorVo1 != null && (actorVo2 == null || actorVo1.Level > actorVo2.Level))
            {
                actorIds.Add(cfgId);
            }
        }
    }
}
