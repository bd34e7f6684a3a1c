/*
 * Explodes like the base class and then also heals the caster's master by AddHp times the master's
 * maxHp, when there is one.
 */
using UnityEngine;

public class Skill_DeathExplosion_Relife : Skill_DeathExplosion
{
	protected override void StartMagic()
	{
		base.StartMagic();
		Destroy(gameObject);
	}
	protected override void DoDamage()
	{
		base.DoDamage();
		if (caster.master != null)
		{
			caster.master.AddHp((uint)(skillVo.AddHp * caster.master.actorData.maxHp));
		}
	}
}
