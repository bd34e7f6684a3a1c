/*
 * Earthquake built on Skill_Capacity. ExecuteAttack places the quake at the caster, spawns its
 * effects and sets isReady. From then on, UpdateMagic damages everything within DamageRange every
 * Interval and heals the caster by AddHp times the health removed. For player casters,
 * MagicDestory fires ExecuteAttack itself, so the quake starts when that method runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_EarthQuake : Skill_Capacity
{
	protected override void UpdateMagic()
	{
		base.UpdateMagic();

		if (isReady)
		{
			if (Time.time > damageTime)
			{
				damageTime = Time.time + skillVo.Interval;
				DoDamage();
			}
		}
	}

	public override void MagicDestory()
	{
		base.MagicDestory();

		if (!caster.isAI)
		{
			ExecuteAttack();
		}
	}

	protected override void ExecuteAttack()
	{
		// Does nothing until the skill's assets have loaded, so isReady stays false and no damage
		// is dealt.
		if (!isLoadAllAssets)
		{
			return;
		}
		isReady = true;
		transform.position = caster.transform.position;
		if (magicRes.ContainsKey("CastEffect"))
		{
			// The cast effect is parented to this object and removed after 2 seconds.
			Destroy(Object.Instantiate(magicRes["CastEffect"], transform), 2);
		}
		Instantiate (magicRes ["MainEffect"], transform);
	}

	protected void DoDamage()
	{
		uint totalDamage = 0;
		List<Actor> list = CommonUtil.DamageList(caster, skillVo, transform.position, skillVo.DamageRange * MapManager.textSize);
		for (int index = list.Count - 1; index > -1; index--)
		{
			if (magicRes.ContainsKey("HitEffect"))
			{
				Destroy(Object.Instantiate(magicRes["HitEffect"], list[index].transform.position, Quaternion.identity), 2);
			}
			uint temp = list[index].actorData.currHp;
			list[index].ReduceHp(caster, skillVo, Vector2.zero, 0);
			// The heal counts only the health each target actually lost.
			totalDamage += temp - list[index].actorData.currHp;
		}

		caster.AddHp ((uint)(skillVo.AddHp * totalDamage));
	}
}
