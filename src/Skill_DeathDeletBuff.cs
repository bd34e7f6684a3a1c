/*
 * Removes the buff named by skillVo.Buff from every enemy in the caster's room that has that buff,
 * that belongs to race SkillValue1 and that has a different config id from the caster. It then
 * plays an effect for Duration seconds and destroys itself.
 */
using UnityEngine;

public class Skill_DeathDeletBuff : MagicBase
{
	protected override void StartMagic()
	{
		base.StartMagic();
		for (int index = 0; index < caster.mapRoom.enemys.Count; index ++)
		{
			if (caster.mapRoom.enemys[index].actorData.cfgId != caster.actorData.cfgId && caster.mapRoom.enemys[index].actorData.cfgVo.Race == skillVo.SkillValue1
				&& caster.mapRoom.enemys[index].buffList.ContainsKey(uint.Parse(skillVo.Buff) ))
			{
				caster.mapRoom.enemys[index].DeleteBuff(uint.Parse(skillVo.Buff));
			}
		}
		if (magicRes.ContainsKey("MainEffect"))
		{
			Destroy(Object.Instantiate(magicRes["MainEffect"], caster.transform), skillVo.Duration);
		}
		Destroy (gameObject);
	}
}
