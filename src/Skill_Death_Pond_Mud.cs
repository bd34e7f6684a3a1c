/*
 * Extends the pond with a 0.6×0.6 static trigger box placed at position. Actors entering it are
 * slowed under key 90000, and leaving removes that slow. Every actor still tracked when the object
 * is destroyed has its slow removed.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_Death_Pond_Mud : Skill_Death_Pond 
{
	List<Actor> actorList = new List<Actor>();
	protected override void StartMagic ()
	{
		base.StartMagic ();
		transform.position = position;
		Rigidbody2D rigidbody = gameObject.AddComponent<Rigidbody2D> ();
		rigidbody.bodyType = RigidbodyType2D.Static;

		BoxCollider2D collider = gameObject.AddComponent<BoxCollider2D> ();
		collider.isTrigger = true;
		collider.size = Vector2.one *0.6f;
	}
	void OnTriggerEnter2D(Collider2D collision)
	{
		Actor actor = collision.GetComponent<Actor>();

		if (actor != null)
		{
			// The slow is reapplied on every entry, while the list stays free of duplicates so
			// OnDestroy clears each actor once.
			actor.ReduceSpeed(90000, skillVo.SkillValue1);
			if (!actorList.Contains(actor))
			{
				actorList.Add(actor);
			}
		}
	}

	void OnTriggerExit2D(Collider2D collision)
	{
		Actor actor = collision.GetComponent<Actor>();

		if (actor != null)
		{
			actor.RemoveReduceSpeed(90000);
			actorList.Remove(actor);
		}
	}
	protected override void OnDestroy()
	{
		base.OnDestroy();
		// Skips entries whose actor object has already been destroyed.
		for(int index = 0; index < actorList.Count; index ++)
		{
			if (actorList[index] != null)
			{
				actorList[index].RemoveReduceSpeed(90000);
			}
		}

		actorList.Clear();
	}
}
