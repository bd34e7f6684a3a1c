/*
 * The spell pulls the farthest actor within ShotRange next to the caster. It hides the actor,
 * waits 0.2 s, moves it to a spot FindPosByRange finds around the caster, shows it again and turns
 * the caster toward it. After another 0.2 s it damages the actor. With no target the caster blinks
 * instead, to a spot found around itself. Copies cast by AI are destroyed after Duration.
 */
using System.Collections;
using UnityEngine;

public class Skill_Trans : MagicBase
{
    protected override void StartMagic()
    {
        base.StartMagic();
        ExecuteAttack();
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }

    protected void ExecuteAttack()
    {
        Actor a = null;
        // Starting from float.MinValue makes the first candidate always win. An empty list leaves
        // a null, which selects the blink branch.
        float maxDis = float.MinValue;
        var list = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.ShotRange * MapManager.textSize);
        for (int i = 0; i < list.Count; i++)
        {
            float disc = Vector2.Distance(caster.transform.position, list[i].transform.position);
            // The strict comparison keeps the earliest of several equally distant actors.
            if (disc > maxDis)
            {
                a = list[i];
                maxDis = disc;
            }
        }
        StartCoroutine(DamageTarget(a));
    }

    private IEnumerator DamageTarget(Actor actor)
    {
        if (null != actor)
        {
            // 设置角色的状态
            actor.SetVisible(false);
            Instantiate(this.magicRes["MainEffect"], actor.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            actor.transform.position = MapManager.FindPosByRange(caster.transform.position, 2 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            actor.SetVisible(true);
            // The caster gets a Y rotation of 180 when the moved actor lies to its left, meaning a
            // smaller x, and 0 otherwise.
            if (caster.transform.position.x > actor.transform.position.x)
            {
                caster.transform.eulerAngles = new Vector3(0, 180, 0);
            }
            else
            {
                caster.transform.eulerAngles = new Vector3(0, 0, 0);
            }
            Instantiate(this.magicRes["SubEffect"], actor.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            // The hit effect is parented to the actor and is not destroyed by this code.
            Instantiate(this.magicRes["HitEffect"], actor.transform);
            actor.ReduceHp(caster, skillVo, Vector2.zero);
        }
        else
        {
            // 设置角色的状态
            caster.SetVisible(false);
            Instantiate(this.magicRes["MainEffect"], caster.transform.position, Quaternion.identity);
            yield return new WaitForSeconds(0.2f);
            caster.transform.position = MapManager.FindPosByRange(caster.transform.position, 2 * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
            caster.SetVisible(true);
            Instantiate(this.magicRes["SubEffect"], caster.transform.position, Quaternion.identity);
        }
    }
}
