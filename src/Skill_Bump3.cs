/*
 * Charges the caster at its current target with growing speed; touching something on a damage
 * layer makes the caster jump and deal area damage around itself. Attack runs after ReadyTime,
 * adds a kinematic body and a trigger circle the size of the caster's obstacle collider, and sets
 * isReady. UpdateMagic then moves the caster and this object together. OnTriggerEnter2D stops the
 * charge and hands ExecuteAttack to caster.executeAttack; ExecuteAttack runs DoDamage and destroys
 * the object.
 */
using UnityEngine;
using System.Collections.Generic;

/*
* 冲撞，撞到后跳起造成范围伤害
*/
public class Skill_Bump3 : MagicBase
{
    private float speed;
    private Vector2 bumpDirect;

    protected override void StartMagic()
    {
        base.StartMagic();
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
            if (caster.targetObject == null || caster.targetObject.isDead)
            {
                caster.animationManager.Play(AnimationName.Idle);
                Destroy(gameObject);
                return;
            }
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
            position = caster.targetObject.transform.position;
            attackDirect = (Vector2)(caster.targetObject.transform.position - caster.transform.position);
            bumpDirect = attackDirect;
            caster.UpdateDirect(attackDirect);
            gameObject.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
            CircleCollider2D circle = gameObject.AddComponent<CircleCollider2D>();
            circle.isTrigger = true;
            // The explicit cast needs the caster's obstacleCollider to be a CircleCollider2D; any
            // other collider type throws InvalidCastException here.
            circle.radius = ((CircleCollider2D)caster.obstacleCollider).radius;
            circle.offset = caster.obstacleCollider.offset;
            transform.position = caster.transform.position;
            isReady = true;
        }
    }
    protected override void UpdateMagic()
    {
        base.UpdateMagic();
        if (isReady)
        {
            caster.transform.position += (Vector3)bumpDirect.normalized * speed;
            transform.position = caster.transform.position;
            // speed starts at 0, so the first update moves nothing and the nth moves 0.001*(n-1);
            // after 10 updates the caster has gone 0.045.
            speed += 0.001f;
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (LayerUtil.IsDamageLayer(collision.gameObject.layer))
        {
            Actor actor = collision.gameObject.GetComponent<Actor>();
            if (actor != null)
            {
                if (CommonUtil.CanDamage(caster, actor, skillVo))
                {
                    isReady = false;
                    caster.executeAttack = ExecuteAttack;
                    caster.animationManager.Play(AnimationName.Jump);
                    // Fallback end: if executeAttack is not invoked within 2 seconds, the object
                    // goes away without dealing damage.
                    Destroy(gameObject, 2f);
                }
            }
            else
            {
                // A damage-layer object with no Actor stops the charge the same way, without the
                // CanDamage check.
                isReady = false;
                caster.executeAttack = ExecuteAttack;
                caster.animationManager.Play(AnimationName.Jump);
                Destroy(gameObject, 2f);
            }
        }
    }
    private void ExecuteAttack()
    {
        DoDamage();
        Destroy(gameObject);
    }
    private void DoDamage()
    {
        Destroy(Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2f);
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            actorList[i].ReduceHp(caster, skillVo, (Vector2)(actorList[i].transform.position - caster.transform.position).normalized, 0f);
        }
    }
}
