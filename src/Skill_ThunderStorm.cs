/*
 * A charged lightning spell: the object destroys itself after Duration. When the charge ends for a
 * non-AI caster, ExecuteAttack records the caster's position. A coroutine then strikes one random
 * actor within ShotRange of that point once per Interval, SkillValue1 times. The last strike heals
 * the caster and damages every actor within DamageRange of the final target. OnDestroy removes the
 * spell from caster.magicList.
 */
using System.Collections;
using UnityEngine;

public class Skill_ThunderStorm : Skill_Capacity
{
    private Vector3 targetPoint;

    protected override void Start()
    {
        base.Start();
        Destroy(this.gameObject, skillVo.Duration);
    }

    public override void MagicDestory()
    {
        base.MagicDestory();
        if (caster.isAI == false)
        {
            ExecuteAttack();
        }
    }

    protected override void ExecuteAttack()
    {
        if (false == isLoadAllAssets)
        {
            return;
        }
        if (this.magicRes.ContainsKey("CastEffect"))
        {
            Destroy(GameObject.Instantiate(this.magicRes["CastEffect"], caster.currPos, Quaternion.identity), 2.0f);
        }
        targetPoint = caster.transform.position;
        // isDestory comes from the base class. If it is already set, no strikes start.
        if (isDestory == false)
        {
            StartCoroutine(DamageTarget((int)skillVo.SkillValue1));
        }
    }

    private IEnumerator DamageTarget(int count)
    {
        // 获取伤害列表，随机选择单个目标输出
        var list = CommonUtil.DamageList(caster, skillVo, targetPoint, MapManager.textSize * skillVo.ShotRange);
        if (list.Count > 0)
        {
            Actor actor = list[MathUtil.Range(0, list.Count, MathRandomEnum.Magic)];
            Destroy(GameObject.Instantiate(this.magicRes["MainEffect"], actor.transform.position, Quaternion.identity), 2.0f);
            actor.ReduceHp(caster, skillVo, Vector2.zero, addPower);
            count--;
            // With SkillValue1 = 3, strikes land at 0, Interval and 2 * Interval, and the third
            // strike triggers DoDamage.
            if (count == 0)
            {
                DoDamage(actor);
            }
            else
            {
                yield return new WaitForSeconds(skillVo.Interval);
                StartCoroutine(DamageTarget(count));
            }
        }
    }

    protected void DoDamage(Actor targetActor)
    {
        // The heal is a fraction of maxHp, truncated by the uint cast. For example, AddHp 0.1 with
        // maxHp 500 heals 50.
        caster.AddHp((uint)((float)skillVo.AddHp * caster.actorData.maxHp));
        Destroy(GameObject.Instantiate(this.magicRes["SubEffect"], targetActor.transform.position, Quaternion.identity), 2.0f);
        // 范围伤害
        var list = CommonUtil.DamageList(caster, skillVo, targetActor.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = list.Count - 1; i >= 0; i--)
        {
            if (this.magicRes.ContainsKey("HitEffect"))
            {
                Destroy(Instantiate(this.magicRes["HitEffect"], list[i].transform.position, Quaternion.identity), 2.0f);
            }
            list[i].ReduceHp(caster, skillVo, Vector2.zero, addPower);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.magicList.Remove(this);
    }
}
