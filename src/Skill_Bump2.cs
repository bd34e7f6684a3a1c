/*
 * Charges the caster along a fixed line toward an enemy found within ShotRange, carries along the
 * enemies it runs into, and damages them when the charge ends. StartMagic sizes this object's
 * trigger circle to the caster's and schedules Attack after ReadyTime. Attack fixes the target and
 * bumpDirect, StartAttack moves the caster, and UpdateMagic keeps this object on the caster while
 * pushing captured actors by the same step. OnTriggerEnter2D fills actorObjs; BumpOver damages and
 * releases them at full range or at a wall, and OnDestroy releases any still held.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/*
* 冲撞，推动撞到的敌人
*/
public class Skill_Bump2 : MagicBase
{
    public CircleCollider2D circleCollider;
    private float speed;
    private Vector3 bumpDirect;
    /// <summary>
    /// Actors caught by the charge; each has isForbid set while listed, and each way out (trigger
    /// exit, BumpOver, OnDestroy) clears it again.
    /// </summary>
    private List<Actor> actorObjs = new List<Actor>();

    protected override void StartMagic()
    {
        base.StartMagic();
        circleCollider.radius = caster.circleCollider2D.radius;
        circleCollider.offset = caster.circleCollider2D.offset;
        caster.animationManager.Play(AnimationName.Skill_Loop_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);
    }
    private void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            target = CommonUtil.FindEnemy(caster, caster.transform.position, skillVo.ShotRange * MapManager.textSize, null);
            if (target == null || target.isDead)
            {
                caster.animationManager.Play(AnimationName.Idle);
                Destroy(gameObject);
                return;
            }
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
            caster.UpdateDirect((Vector2)(target.transform.position - caster.transform.position));
            // Fixed once here, so the charge keeps a straight line even if the target moves
            // afterwards.
            bumpDirect = target.currPos - caster.currPos;
            StartCoroutine(StartAttack());
        }
    }
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        transform.position = caster.transform.position;
        for (int i = 0; i < actorObjs.Count; i++)
        {
            // Uses the caster's current step size, so captured actors travel with the caster; once
            // BumpOver sets speed to 0 they stop.
            actorObjs[i].transform.position += bumpDirect.normalized * speed;
        }
    }
    private IEnumerator StartAttack()
    {
        circleCollider.enabled = true;
        Vector2 grid = MapManager.GetGrid((Vector2)target.transform.position);
        // The charge runs only when the target's grid cell is in mapPathData; otherwise the effect
        // ends without moving.
        if (MapManager.mapPathData.ContainsKey(grid))
        {
            float longPath = skillVo.ShotRange * MapManager.textSize;
            speed = 0.01f;
            while (true)
            {
                yield return null;
                caster.transform.position += bumpDirect.normalized * speed;
                longPath -= speed;
                // Speed grows 0.001 per frame, giving steps of 0.01, 0.011, 0.012 and so on, so a
                // range of 1 unit is used up on the 37th frame (0.99 after 36).
                speed += 0.001f;
                if (longPath <= 0f)
                {
                    BumpOver();
                    yield return new WaitForSeconds(0.5f);
                    Destroy(gameObject);
                    yield break;
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (LayerUtil.IsWall(collision.gameObject.layer))
        {
            BumpOver();
            Destroy(gameObject);
        }
        else
        {
            Actor actor = collision.GetComponent<Actor>();
            if (actor != null && !actor.isDead && !actor.isImmune && !CommonUtil.IsFriend(actor, caster) && actor.actorData.cfgVo.Type != 3 && !actorObjs.Contains(actor))
            {
                // The Contains check keeps a re-entering actor from being listed twice, which
                // would push it twice per update.
                actorObjs.Add(actor);
                actor.isForbid = true;
                actor.ClearMagic();
            }
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null)
        {
            actor.isForbid = false;
            actorObjs.Remove(actor);
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        for (int i = 0; i < actorObjs.Count; i++)
        {
            actorObjs[i].isForbid = false;
        }
        actorObjs.Clear();
    }
    private void BumpOver()
    {
        speed = 0f;
        for (int i = 0; i < actorObjs.Count; i++)
        {
            actorObjs[i].isForbid = false;
            actorObjs[i].ReduceHp(caster, skillVo, (Vector2)bumpDirect.normalized, 0f);
        }
        actorObjs.Clear();
        circleCollider.enabled = false;
        caster.animationManager.Play(AnimationName.Idle);
    }
}
