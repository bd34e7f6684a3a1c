/*
 * Detonates at the caster once and then removes itself. It damages every valid target within
 * DamageRange tiles, pushing each one away from the caster. It then applies the skill's Display
 * effect to each map cell in that same radius.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_DeathExplosion : MagicBase
{
	protected override void StartMagic()
	{
		base.StartMagic();

        caster.animationManager.Play(AnimationName.DeathExplosion);

        if (magicRes.ContainsKey("MainEffect"))
		{
			Destroy(Object.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2);
		}

		DoDamage();

		Destroy(gameObject);
	}

	protected virtual void DoDamage()
	{
		List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
		for (int index = list.Count - 1; index > -1; index--)
		{
			if (magicRes.ContainsKey("HitEffect"))
			{
				Destroy(Object.Instantiate(magicRes["HitEffect"], caster.transform.position, Quaternion.identity), 2);
			}
			// The knockback direction is the unit vector from the caster to the target.
			list[index].ReduceHp(caster, skillVo, (Vector2)(list[index].transform.position - caster.transform.position).normalized, 0);
		}

		Vector2 pos = MapManager.GetGrid (caster.transform.position);
		// Scans a 19×19 block of cells centred on the caster's cell. Only cells whose position
		// falls inside DamageRange are processed, so the reach is capped at 9 cells in each
		// direction.
		for (int indexX = -9; indexX < 10; indexX++) 
		{
			for (int indexY = -9; indexY < 10; indexY++) 
			{
				Vector2 temp = MapManager.GetPos ((int)pos.x + indexX, (int)pos.y + indexY);
				if (Vector2.Distance (caster.transform.position, temp) < skillVo.DamageRange * MapManager.textSize) 
				{
					SceneManager.EnvirProcess (temp, skillVo.Display);
				}
			}
		}
	}
}
