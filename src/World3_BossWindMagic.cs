/*
 * Drives a boss whirlwind that bounces between walls. After a one-second ready animation it turns
 * off the caster's obstacle collider and raycasts 20 wall stops ahead of time. The first ray goes
 * toward the target, and each later ray starts from the previous hit along a direction blended
 * from the incoming ray and the wall normal. Speed is tweened up, held and tweened down, and the
 * object is destroyed when that ends or when the stops run out. Each frame the caster moves toward
 * the current stop, and actors are damaged every Interval. OnDestroy turns the collider back on.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using static SkillCFG;
using System.Collections;
using static ActorCFG;

public class World3_BossWindMagic : MagicBase
{
    /// <summary>
    /// The number of wall stops computed up front.
    /// </summary>
    private int transCount;
    private WindPath currWindPath;
    private float speed;
    private bool readyAttack;
    List<WindPath> pathList = new List<WindPath>();
    protected override void StartMagic()
    {
        base.StartMagic();
        transCount = 20;
        StartCoroutine(StartAttack());
    }

    IEnumerator StartAttack()
    {
        caster.animationManager.Play(AnimationName.RotatingAttackReady);
        yield return new WaitForSeconds(1);
        Instantiate(magicRes["MainEffect"], transform);
        caster.animationManager.Play(AnimationName.RotatingAttack);
        readyAttack = true;
        caster.obstacleCollider.enabled = false;
        attackDirect = (caster.targetObject.transform.position - caster.transform.position).normalized;
        for (int i = 0; i < transCount; i++)
        {
            Vector2 caculDir = Vector2.zero;
            Vector2 caculPoint = Vector2.zero;

            if (pathList.Count == 0)
            {
                caculDir = attackDirect;
                caculPoint = caster.transform.position;
            }
            else
            {
                // Each later ray starts at the previous stop and follows the outgoing direction
                // that stop stored in its normal field.
                caculDir = pathList[i - 1].normal;
                caculPoint = pathList[i - 1].point;
            }
            RaycastHit2D hit = Physics2D.Raycast(caculPoint, caculDir, 10, LayerUtil.WallMasks());
            // The stop is pulled back 0.05 units so the next ray starts off the wall surface. For
            // an incoming direction of (1,0) and a wall normal of (−1,0), the outgoing direction
            // is (1,0) + (−2,0) = (−1,0), straight back. For (0.707,−0.707) against a floor with
            // normal (0,1), it is (0.707,1.293), which normalizes to about (0.48,0.88).
            pathList.Add(new WindPath(hit.point - caculDir.normalized * 0.05f, caculDir, (caculDir.normalized + hit.normal * 2).normalized));
        }
        // The first stop becomes the current goal and is taken off the queue.
        currWindPath = pathList[0];
        pathList.RemoveAt(0);

        // The getter returns a constant, so each tween starts from that fixed value and not from
        // the current speed.
        DOTween.To(() => { return 0.0f; }, (float x) =>
        {
            speed = x;
        }, 0.03f, 1.5f).onComplete = () =>
        {
            DOTween.To(() => { return 0.03f; }, (float x) =>
            {
                speed = x;
            }, 0.0f, 1.5f).SetDelay(skillVo.Duration - 3).onComplete = () =>
            {
                Destroy(gameObject);
            };
        };
    }

    protected override void UpdateMagic()
    {
        if (readyAttack)
        {
            float distance = Vector3.Distance(currWindPath.point, caster.transform.position);
            // The per-frame step is at most 0.03, which is smaller than this 0.04 window, so the
            // caster cannot pass a stop without landing inside the window.
            if (distance < 0.04f)
            {
                if (pathList.Count > 0)
                {
                    currWindPath = pathList[0];
                    pathList.RemoveAt(0);
                    uint bossElementId = (caster as World3Boss).bossElementId;
                    if (bossElementId != 0)
                    {
                        Destroy(Instantiate(magicRes["SubEffect"], caster.currPos, Quaternion.identity), 2f);
                        // Only a single-player game or the host starts the follow-up skill.
                        if (!NetProxy.isMultPlayer || NetProxy.isHosting)
                        {
                            // Elements 1 to 5 map to parameter keys 5 to 9, and any other nonzero
                            // element maps to 10.
                            uint subBossElementId = (uint)(bossElementId == 1 ? 5 : (bossElementId == 2 ? 6 : (bossElementId == 3 ? 7 :
                                (bossElementId == 4 ? 8    : (bossElementId == 5 ? 9 : 10)))));
                            SkillManager.UseMagic(caster, SkillLevelCFG.items[ParameterCFG.items[subBossElementId.ToString()].Value]);
                        }
                    }
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
            }

            // The caster moves speed units per frame toward the current stop.
            caster.transform.position += ((Vector3)currWindPath.point - caster.transform.position).normalized * speed;
            transform.position = caster.currPos;
            // damageTime is pushed forward by Interval each time damage is dealt.
            if (Time.time > damageTime)
            {
                damageTime = Time.time + skillVo.Interval;
                DoDamage();
            }
        }
    }

    private void DoDamage()
    {
        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.DamageRange * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            actorList[i].ReduceHp(caster, skillVo, (actorList[i].transform.position - caster.currPos).normalized);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.obstacleCollider.enabled = true;
    }
}

/// <summary>
/// Describes one wall stop: point is where the caster heads, direct is the incoming ray direction,
/// and normal is the outgoing direction used for the next ray.
/// </summary>
public class WindPath
{
    public Vector2 point;
    public Vector2 direct;
    public Vector2 normal;
    public WindPath(Vector2 point_, Vector2 direct_, Vector2 normal_)
    {
        point = point_;
        direct = direct_;
        normal = normal_;
    }
}
