/*
 * Makes the caster leap at its target after a ready animation and deal area damage when its attack
 * callback fires. StartMagic registers ExecuteAttack on the caster and schedules Attack after
 * ReadyTime. Attack fixes the jump direction, adds a trigger collider and sets isReady, which lets
 * UpdateMagic move the caster on each update. OnTriggerEnter2D stops the jump on contact with
 * anything damageable outside the caster's camp. ExecuteAttack ends the skill with the effect, the
 * damage and self-destruction.
 */
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// 技能-蜥蜴跳跃 
/// </summary>
public class Skill_Lizard_Jump : MagicBase
{
    /// <summary>
    /// The step per moving update. It starts at 0 and grows by 0.003 each time, so steps run 0,
    /// 0.003, 0.006 and so on, giving an accelerating jump.
    /// </summary>
    float speed;
    Vector2 jumpDirect;
    protected override void Awake()
    {
        base.Awake();

    }

    protected override void StartMagic()
    {
        base.StartMagic();
        caster.executeAttack = ExecuteAttack;

        caster.animationManager.Play(AnimationName.Skill_Loop_Attack1_Ready);
        Invoke("Attack", skillVo.ReadyTime);
    }

    void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
            return;
        }

        if (caster.targetObject == null || caster.targetObject.isDead || caster.isLock)
        {
            caster.animationManager.Play(AnimationName.Idle);
            Destroy(gameObject);
            return;
        }

        position = caster.targetObject.transform.position;
        attackDirect = caster.targetObject.transform.position - caster.transform.position;
        jumpDirect = attackDirect;
        caster.UpdateDirect(attackDirect);

        // A kinematic body plus a trigger with the size and offset of the caster's obstacle
        // collider lets this object, which tracks the caster, receive contacts where the caster's
        // body is.
        Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        // Requires the caster's obstacle collider to be a CircleCollider2D.
        collider2D.radius = (caster.obstacleCollider as CircleCollider2D).radius;
        collider2D.offset = caster.obstacleCollider.offset;

        transform.position = caster.transform.position;
        caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
        isReady = true;


    }
    protected override void UpdateMagic()
    {
        if (caster.isDead) return;
        

        if (caster.isAI)
        {

            AutoLockTarget();
            if (!caster.isLock || !caster.hasCreateMagic)
            {
                if (actorDirect.x > 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else if (actorDirect.x < 0)
                {
                    caster.transform.eulerAngles = new Vector3(0, 180, 0);
                }
            }
        }
        else if (aimEffect != null)
        {
            // The aim marker sits 0.1 units past attackPos along the aim. A Y rotation of 180
            // mirrors it when aiming right.
            aimEffect.transform.position = caster.attackPos.position + (Vector3)attackDirect.normalized * 0.1f;

            if (attackDirect.x > 0)
            {
                aimEffect.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
            else
            {
                aimEffect.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(attackDirect.normalized, Vector2.up));
            }
        }
        UpdateAttackDirect();


        // A locked caster stops moving.
        if (caster.isLock)
        {
            isReady = false;
        }

        if (isReady)
        {
            caster.transform.position += (Vector3)(jumpDirect.normalized) * speed;

            transform.position = caster.transform.position;

            speed += 0.003f;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {


        if (LayerUtil.IsDamageLayer(collision.gameObject.layer) && collision.gameObject != caster.gameObject)
        {
            Actor actor = collision.GetComponent<Actor>();

            // Same-camp actors do not stop the jump; any other object on a damage layer does.
            if (actor != null && actor.campType == caster.campType)
            {
                isReady = true;
                return;

            }
            else
            {
                isReady = false;
            }
        }



        // Every contact except a same-camp actor, including objects off damage layers, schedules
        // removal of this object 2 seconds later.
        Destroy(gameObject, 2f);

    }


    void ExecuteAttack()
    {
        // Movement stops before the damage, so the blast centres on the caster's current position.
        isReady = false;

        Destroy(GameObject.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2f);
        EffectActor();
    }



    void EffectActor()
    {
        //伤害范围内的角色
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, caster.transform.position, skillVo.DamageRange * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {

            actorList[i].ReduceHp(caster, skillVo, (actorList[i].transform.position - caster.transform.position).normalized);

        }

        Destroy(gameObject);
    }
}
