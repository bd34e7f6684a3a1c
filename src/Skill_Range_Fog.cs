/*
 * Releases a fog that damages the area once and then blinds actors inside it. ExecuteAttack
 * damages around the caster, adds a trigger circle of radius DamageRange × textSize and sends
 * nearby grid cells to SceneManager.EnvirProcess. The trigger callbacks set and clear isBlind and
 * track who is inside. OnDestroy clears blindness for everyone still tracked.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Range_Fog : Skill_Range
{
    /// <summary>
    /// Actors currently inside the fog, kept without duplicates.
    /// </summary>
    List<Actor> actorList = new List<Actor>();
    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        Destroy(preEffect);
        targetPos = caster.transform.position;
        DoDamage();
        transform.position = caster.transform.position;
        Instantiate(magicRes["MainEffect"], transform);


        Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = skillVo.DamageRange * MapManager.textSize;

        Vector2 cp = MapManager.GetGrid(caster.transform.position);
        // Scans the 19 × 19 cells around the caster's cell, so only cells within 9 steps are
        // considered, even when the radius reaches further.
        for (int j = -9; j < 10; j++)
        {
            for (int k = -9; k < 10; k++)
            {
                Vector2 data = MapManager.GetPos((int)cp.x + j, (int)cp.y + k);
                if (Vector2.Distance(caster.transform.position, data) < skillVo.DamageRange * MapManager.textSize)
                    SceneManager.EnvirProcess(data, skillVo.Display);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null)
        {
            actor.isBlind = true;
            // isBlind is set on every entry, but an actor is listed only once.
            if (!actorList.Contains(actor))
            {
                actorList.Add(actor);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null)
        {
            actor.isBlind = false;
            actorList.Remove(actor);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < actorList.Count; i++)
        {
            actorList[i].isBlind = false;
        }
        actorList.Clear();
    }
}
