/*
 * Applies the skill to the caster as a buff, shows the main effect on the caster for Duration and
 * removes the skill object at once.
 */
using UnityEngine;

public class Skill_Buff : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        caster.AddBuff(caster, skillVo);
        if (magicRes.ContainsKey("MainEffect"))
        {
            Destroy(Instantiate(magicRes["MainEffect"], caster.transform), skillVo.Duration);
        }
        Destroy(gameObject);
    }
}
