/*
 * Slowing field that follows the caster. A static trigger circle of DamageRange tiles slows any
 * actor that CommonUtil.CanDamage accepts, under key 90001. Actors leaving the circle lose the
 * slow. When the object expires after Duration seconds, OnDestroy lifts the slow from every actor
 * still tracked.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_EarthQuake_ReduceSpeed : MagicBase
{
	List<Actor> actorList =new List<Actor>();
	protected override void StartMagic ()
	{
		base.StartMagic ();
		Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D>();
		// Static body so the trigger circle reports entering and leaving actors.
		rigidbody.bodyType = RigidbodyType2D.Static;

		CircleCollider2D collider = gameObject.AddComponent<CircleCollider2D>();
		collider.isTrigger = true;
		collider.radius = skillVo.DamageRange * MapManager.textSize;
		transform.position = caster.transform.position;
		Destroy (gameObject, skillVo.Duration);


		// The main effect is parented to this object and shares the same lifetime.
		Destroy (Object.Instantiate(magicRes["MainEffect"], transform), skillVo.Duration);
	}

	protected override void UpdateMagic()
	{
		base.UpdateMagic();
		// Moved every frame so the slowing circle stays centred on the caster.
		transform.position = caster.transform.position;
	}
	
	void OnTriggerEnter2D(Collider2D collision)
	{
		Actor actor = collision.GetComponent<Actor>();
		if (CommonUtil.CanDamage(caster, actor, skillVo))
		{
			actor.ReduceSpeed(90001, skillVo.SkillValue1);
			actorList.Add(actor);
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		Actor actor = collision.GetComponent<Actor>();

		if (actor != null)
		{
			actor.RemoveReduceSpeed(90001);
			// Uses the same key 90001, so only the slow from this skill is removed.
			actorList.Remove(actor);
		}
	}


	protected override void OnDestroy()
	{
		base.OnDestroy();
		for(int index = 0; index < actorList.Count; index ++)
		{
			// Every tracked actor has its slow lifted so none stays slowed after the field ends.
			actorList[index].RemoveReduceSpeed(90001);
		}

		actorList.Clear();
	}
}
