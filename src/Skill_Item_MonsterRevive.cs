/*
 * Revives dead enemy-camp units near the caster and switches them to the Friend camp. After
 * Duration, DestroyMonster kills them again and removes this object. AI casters wind up for
 * ReadyTime and fire through the caster's executeAttack callback. Other casters run ExecuteAttack
 * immediately. Each cast costs the caster SkillValue1 HP and revives at most SkillValue2 randomly
 * chosen corpses.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 魔法 - 怪物召唤
/// </summary>
public class Skill_Item_MonsterRevive : MagicBase
{
    /// <summary>
    /// Holds the units revived by this cast, so DestroyMonster can kill them again.
    /// </summary>
    private List<Actor> reviveMonsters = new List<Actor>();
    protected override void StartMagic()
    {
        base.StartMagic();

        // 判断AI还是玩家
        if(caster.isAI)
        {
            caster.animationManager.Play(AnimationName.Skill_Attack1_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
		else
		{
            ExecuteAttack();
		}
    }

    private void Attack()
    {
        if (caster.isDead)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        caster.animationManager.Play(AnimationName.Skill_Attack1);

        caster.executeAttack = new Actor.ExecuteAttack(ExecuteAttack);
        // Scheduled here as well, so this object is cleaned up even if the callback never runs.
        // ExecuteAttack restarts the timer when it does run.
        Invoke("DestroyMonster", skillVo.Duration);
    }

    private void ExecuteAttack()
    {
        // The HP cost is paid before revival, even when no corpse is in range.
        caster.ReduceHp((uint)skillVo.SkillValue1);      // 血量伤害

        if (magicRes.ContainsKey("MainEffect"))
        {
            GameObject.Destroy(GameObject.Instantiate(magicRes["MainEffect"], transform.position, Quaternion.identity), 1);
        }

        List<Actor> monsterLt = new List<Actor>();
        for (int j = 0; j < Singleton<MapManager>.Instance.currRoom.allDeadUnits.Count; j++)
        {
            // A corpse qualifies only if it is still dead, strictly closer than DamageRange, in
            // the Enemy camp, and its cfgVo.Type is not 2.
            if (Singleton<MapManager>.Instance.currRoom.allDeadUnits[j].isDead
                && Vector2.Distance(Singleton<MapManager>.Instance.currRoom.allDeadUnits[j].transform.position, caster.transform.position) < skillVo.DamageRange * MapManager.textSize
                && Singleton<MapManager>.Instance.currRoom.allDeadUnits[j].campType == CampType.Enemy
                && Singleton<MapManager>.Instance.currRoom.allDeadUnits[j].actorData.cfgVo.Type != 2)// 排除玩家
            {
                monsterLt.Add(Singleton<MapManager>.Instance.currRoom.allDeadUnits[j]);
            }
        }

        // The revive count is min(SkillValue2, candidates). With 5 corpses and SkillValue2 of 3,
        // three are revived. With 2 corpses, both are.
        float revivenum = monsterLt.Count >= skillVo.SkillValue2 ? skillVo.SkillValue2 : monsterLt.Count;
        for (int i = 0; i < revivenum; i++)
        {
            // Picks at random among the remaining candidates. Removing the pick below keeps the
            // same corpse from being revived twice.
            int index = UnityEngine.Random.Range(0, monsterLt.Count);
            monsterLt[index].Revive(monsterLt[index].transform.position);
            if (magicRes.ContainsKey("SubEffect"))
            {
                GameObject.Destroy(GameObject.Instantiate(magicRes["SubEffect"], monsterLt[index].transform.position, Quaternion.identity), 1);
            }
            // Switched to the Friend camp after Revive.
            monsterLt[index].campType = CampType.Friend;

            reviveMonsters.Add(monsterLt[index]);
            monsterLt.Remove(monsterLt[index]);
        }

        // Cancelling and rescheduling makes Duration count from the revival and keeps only one
        // DestroyMonster pending. This also covers the player path, where nothing was scheduled
        // yet.
        CancelInvoke("DestroyMonster");
        Invoke("DestroyMonster", skillVo.Duration);
    }

    private void DestroyMonster()
    {
        for (int index = 0; index < reviveMonsters.Count; index++)
        {
            reviveMonsters[index].DamageDie();
        }
        GameObject.Destroy(this.gameObject);
    }
}
