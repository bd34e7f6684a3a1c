/*
 * A dash stab: Start places this object and the caster 0.4 units short of the target, on the
 * caster-to-target line. It disables the caster's obstacle collider, copies the target's collider
 * shape onto this trigger and fixes an end point. After ReadyTime, Attack tweens this object to
 * that end point over 0.5 s with DOTween, and UpdateMagic pins the caster to it. Actors the
 * trigger touches take damage, and OnDestroy re-enables the obstacle collider.
 */
using DG.Tweening;
using UnityEngine;

public class Skill_Stab : MagicBase
{
    public CircleCollider2D circleCollider2D;
    private Vector3 targetPos;

    protected override void Start()
    {
        base.Start();
        // 设置角色的状态
        caster.SetVisible(true);
        caster.isImmune = false;
        caster.obstacleCollider.enabled = false;
        Vector3 distance = caster.targetObject.transform.position - caster.transform.position;
        // For example, with the caster at the origin and the target at (2,0), beginPos is (1.6,0).
        Vector3 beginPos = caster.targetObject.transform.position - distance.normalized * 0.4f;
        transform.position = beginPos;
        caster.transform.position = beginPos;
        caster.animationManager.Play(AnimationName.Skill_Attack2_Ready);
        Invoke("Attack", skillVo.ReadyTime);
        circleCollider2D.radius = caster.targetObject.circleCollider2D.radius;
        circleCollider2D.offset = caster.targetObject.circleCollider2D.offset;
        if (this.magicRes.ContainsKey("CastEffect"))
        {
            Destroy(GameObject.Instantiate(this.magicRes["CastEffect"], caster.currPos, Quaternion.identity), 2.0f);
        }
        RaycastHit2D hit = Physics2D.Raycast(beginPos, distance, skillVo.ShotRange * MapManager.textSize, LayerUtil.WallMasks());
        // A missed raycast leaves hit.point at zero, which selects the full-range point along the
        // line. Otherwise the stab stops at the wall hit.
        targetPos = hit.point.magnitude == 0 ? beginPos + distance.normalized * skillVo.ShotRange * MapManager.textSize : (Vector3)hit.point;
    }

    protected override void UpdateMagic()
    {
        // base.UpdateMagic is not called; the only job here is to drag the caster along with the
        // tween.
        caster.transform.position = transform.position;
    }

    private void Attack()
    {
        // If the caster died during the ready time, the object is removed without dashing.
        if (caster.isDead == true)
        {
            Destroy(gameObject);
        }
        else
        {
            caster.isImmune = true;
            caster.animationManager.Play(AnimationName.Skill_Attack2);
            transform.DOMove(targetPos, 0.5f, false).onComplete = () =>
            {
                Destroy(gameObject);
            };
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.gameObject.GetComponent<Actor>();
        // Dead actors, immune actors and the caster itself are skipped. The hit direction is the
        // unit vector from the caster to the actor.
        if (null != actor && !actor.isDead && !actor.isImmune && actor != caster)
        {
            if (this.magicRes.ContainsKey("HitEffect"))
            {
                Destroy(GameObject.Instantiate(this.magicRes["HitEffect"], actor.currPos, Quaternion.identity), 2.0f);
            }
            actor.ReduceHp(caster, skillVo, (actor.transform.position - caster.transform.position).normalized);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.obstacleCollider.enabled = true;
    }
}
