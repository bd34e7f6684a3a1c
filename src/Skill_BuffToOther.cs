/*
 * Plays the attack animation and gives skillVo.Buff to actors in the caster's room enemys list
 * that pass a distance, family and race check. It then shows the effect for Duration and removes
 * the skill object at once.
 */
using UnityEngine;

public class Skill_BuffToOther : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.animationManager.Play(AnimationName.Skill_Attack1);
        AddBuffToTarget();
        if(magicRes.ContainsKey("MainEffect"))
        {
            Destroy(Instantiate(magicRes["MainEffect"], caster.transform), skillVo.Duration);
        }
        Destroy(gameObject);
    }
    private void AddBuffToTarget()
    {
        for(int i = 0; i < caster.mapRoom.enemys.Count; i++)
        {
            // Eligible actors are within DamageRange scaled by textSize, of a different Family,
            // and of a Race equal to SkillValue1.
            if (Vector2.Distance(caster.transform.position, caster.mapRoom.enemys[i].transform.position) < skillVo.DamageRange * MapManager.textSize &&
                caster.mapRoom.enemys[i].actorData.cfgVo.Family != caster.actorData.cfgVo.Family &&
                caster.mapRoom.enemys[i].actorData.cfgVo.Race == skillVo.SkillValue1)
            {
                caster.mapRoom.enemys[i].AddBuff(caster, skillVo.Buff);
            }
        }
    }
}
