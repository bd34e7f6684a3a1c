/*
 * Keeps a damage aura on the caster and lets only one run at a time. On start, an older
 * Skill_DarkStorm in the caster's magicList is destroyed before this one registers itself. Every
 * Interval, the aura damages everything in DamageRange and heals the caster by AddHp times the
 * total health it removed.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;


public class Skill_DarkStorm : MagicBase
{
	protected override void StartMagic()
	{
		base.StartMagic();
		// SingleOrDefault throws if more than one element matches, so at most one storm is
		// expected in magicList at a time.
		MagicBase magic = caster.magicList.Where((m) => { return (m is Skill_DarkStorm); }).SingleOrDefault();

		if (magic != null)
		{
			Destroy(magic.gameObject);
		}

		caster.magicList.Add (this);

		Instantiate (magicRes ["MainEffect"], transform);
	}
	protected override void UpdateMagic ()
	{
		base.UpdateMagic ();
		transform.position = caster.transform.position;

		if (Time.time > damageTime) {
			damageTime = Time.time + skillVo.Interval;
			DoDamage ();
		}
	}

	void DoDamage()
	{
		uint totalDamage = 0;
		List<Actor> list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
		for (int index = list.Count - 1; index > -1; index--)
		{
			if (magicRes.ContainsKey("HitEffect"))
			{
				Destroy(Object.Instantiate(magicRes["HitEffect"], list[index].transform.position, Quaternion.identity), 2);
			}
			uint temp = list[index].actorData.currHp;
			list[index].ReduceHp(caster, skillVo, Vector2.zero, 0);
			// Damage is measured as the drop in currHp, so the heal reflects what each target
			// actually lost.
			totalDamage += temp - list[index].actorData.currHp;
		}

		caster.AddHp ((uint)(skillVo.AddHp * totalDamage));
	}

	protected override void OnDestroy ()
	{
		base.OnDestroy ();
		// Unregisters the aura so the next cast does not find and destroy an object that is
		// already gone.
		caster.magicList.Remove (this);
	}
}
