/*
 * An instant multi-slash: the caster hides and becomes immune, collects actors within ShotRange,
 * and sorts them nearest first. A coroutine then hits one actor per Interval. Once the list is
 * empty, it waits one more Interval, spawns SubEffect at showPos, moves the caster near that point
 * and destroys itself. OnDestroy restores the caster's visibility and vulnerability.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Skill_Slash_Instant : MagicBase
{
    private Vector2 showPos;

    protected override void StartMagic()
    {
        base.StartMagic();
        ExecuteAttack();
    }

    private void ExecuteAttack()
    {
        // 设置角色的状态
        caster.isImmune = true;
        caster.SetVisible(false);
        Instantiate(this.magicRes["MainEffect"], caster.transform.position, Quaternion.identity);
        List<Actor> listActor = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        listActor.Sort(DistanceSort);
        // 延时伤害
        // 最大时间为最远目标的时间+1次间隔时间
        // 如列表为空则等待一次时间间隔再移动
        // 最后一次伤害时间是0.2
        destroyTime = (1 + listActor.Count) * skillVo.Interval + 0.2f;
        // After the sort the last element is the farthest actor, and with no targets the caster's
        // own position is used.
        showPos = listActor.Count > 0 ? (Vector2)listActor[listActor.Count - 1].transform.position : (Vector2)caster.transform.position;
        StartCoroutine(DamageTarget(listActor));
    }

    private IEnumerator DamageTarget(List<Actor> damageList)
    {
        if (damageList.Count > 0)
        {
            Instantiate(this.magicRes["HitEffect"], damageList[0].transform);
            damageList[0].ReduceHp(caster, skillVo, Vector2.zero);
            // The shared list shrinks by one per step, and each step starts the next coroutine
            // with it, so the chain ends on the empty branch.
            damageList.RemoveAt(0);
            yield return new WaitForSeconds(skillVo.Interval);
            StartCoroutine(DamageTarget(damageList));
        }
        else
        {
            yield return new WaitForSeconds(skillVo.Interval);
            Instantiate(this.magicRes["SubEffect"], showPos, Quaternion.identity);
            caster.transform.position = MapManager.FindPosByRange(showPos, 2 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            Destroy(this.gameObject);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // 设置角色的状态
        caster.isImmune = false;
        caster.SetVisible(true);
    }

    // 排序方式
    private int DistanceSort(Actor a, Actor b)
    {
        // The comparator never returns 0, so equal distances are ordered by whichever element is
        // passed first.
        if (Vector2.Distance(a.transform.position, caster.transform.position) >
            Vector2.Distance(b.transform.position, caster.transform.position))
        {
            return 1;
        }
        else
        {
            return -1;
        }
    }
}
