/*
 * Picks the enemy nearest the caster within the shot range when the skill object is destroyed,
 * then runs a coroutine that hides the caster, plays a departure effect and, after 0.2 seconds,
 * shows it again at a random spot near that enemy. With a target, it then turns the caster toward
 * the enemy, plays the attack animation and, after another 0.2 seconds, spawns a hit effect on the
 * enemy and applies damage. With no target, the caster only reappears near its own old position.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static SkillCFG;
public class Skill_Trans_Slash : Skill_Capacity
{
    public override void MagicDestory()
    {
        base.MagicDestory();
        ExecuteAttack();
    }

    protected override void ExecuteAttack()
    {
        // The search radius is ShotRange in tiles times MapManager.textSize, so the distances
        // compared below are in the same world units.
        List<Actor> damageActors = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        // Starting at float.MaxValue lets the first candidate always win. An empty list leaves
        // target null, and DamageTarget then only teleports.
        float distanceVo = float.MaxValue;
        Actor target = null;
        for (int i = 0; i < damageActors.Count; i++)
        {
            float distance = Vector2.Distance(caster.transform.position, damageActors[i].transform.position);
            // The comparison is strict, so when two actors are equally close the earlier one in
            // the list is kept.
            if (distance < distanceVo)
            {
                distanceVo = distance;
                target = damageActors[i];
            }
        }
        StartCoroutine(DamageTarget(target));
    }
    IEnumerator DamageTarget(Actor actor)
    {
        if (actor != null)
        {
            caster.SetVisible(false);
            GameObject.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            // Both range arguments are in tiles scaled by textSize, and the random value comes
            // from the Magic random stream.
            caster.transform.position = MapManager.FindPosByRange((Vector2)actor.transform.position, 2 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            caster.SetVisible(true);
            
            // A 180 degree turn around Y mirrors the caster, so it faces left when it lands to the
            // right of the target.
            if (caster.transform.position.x > actor.transform.position.x)
            {
                caster.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                caster.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            GameObject.Instantiate(magicRes["SubEffect"], caster.transform.position, Quaternion.identity);
            caster.animationManager.Play(AnimationName.Skill_Attack1);
            yield return new WaitForSeconds(0.2f);
            // Parenting the hit effect to the target makes it follow the target as it moves.
            GameObject.Instantiate(magicRes["HitEffect"], actor.transform);
            actor.ReduceHp(caster, skillVo);
        }
        else
        {
            caster.SetVisible(false);
            GameObject.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            caster.transform.position = MapManager.FindPosByRange((Vector2)caster.transform.position, 2 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            caster.SetVisible(true);
            GameObject.Instantiate(magicRes["SubEffect"], caster.transform.position, Quaternion.identity);
        }
    }
}
