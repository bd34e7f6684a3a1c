/*
 * After each hit, sets anger once inherited cumulationDamage exceeds a quarter of max HP, then
 * resets that counter.
 */
using UnityEngine;
/// <summary>
/// 技能BOSS
/// </summary>
public class YetiMadman : Monster
{
    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        base.ReduceHp_(caster, damageValue);
        if ((float)cumulationDamage / (float)actorData.maxHp > 0.25f)
        {
            isAnger = true;
            cumulationDamage = 0;
        }
    }
}
