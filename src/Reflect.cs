/*
 * Launches a projectile that bounces between walls along a path worked out once in SetData,
 * damaging each non-caster actor it passes through. SetData casts one ray per bounce and stores
 * each wall hit as a ReflectPath. Update steps toward the current point each frame, takes the next
 * point when close and ends after the last. The trigger grows through a tween, and OnDestroy
 * always leaves the explosion effect.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;

public class Reflect : MagicEffectBase
{
    public GameObject explosionEffect;
    public CircleCollider2D circleCollider;

    float speed;
    private int transCount;
    List<ReflectPath> pathList = new List<ReflectPath>();
    private ReflectPath currRock;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        // SkillValue1 sets the number of path points and must be at least 1, since pathList[0] is
        // read after the loop.
        transCount = (int)skillVo.SkillValue1;

        // Charging lengthens the life: Duration 2, ChargeTime 1 and addPower 0.5 give 2.5 seconds,
        // during which the trigger radius grows from 0.12 to 0.22.
        float duration = skillVo.Duration + (skillVo.ChargeTime * addPower);

        DOTween.To(() => 0.12f, x => circleCollider.radius = x, 0.22f, duration);

        Destroy(gameObject, duration);

        // This is a step per frame: BulletSpeed 10 moves the projectile 0.35 units each Update.
        speed = skillVo.BulletSpeed * 0.035f;
        for (int i = 0; i < transCount; i++)
        {
            Vector2 targetPos = Vector2.zero;
            Vector2 direct = Vector2.zero;
            if (pathList.Count == 0)
            {
                direct = direct_;
                targetPos = transform.position;
            }
            else
            {
                // Later rays start at the previous hit point and follow the previous bounce
                // direction; pathList holds i entries here, so i-1 is the newest.
                direct = pathList[i - 1].normal;
                targetPos = pathList[i - 1].point;
            }
            RaycastHit2D hit2D = Physics2D.Raycast(targetPos, direct, 10, LayerUtil.WallMasks());
            // The point is pulled back 0.05 along the ray so the next ray starts off the wall. The
            // next direction is the normalized sum of the incoming direction and twice the wall
            // normal: a head-on hit moving (1,0) against normal (-1,0) turns back to (-1,0).
            pathList.Add(new ReflectPath(hit2D.point - (direct.normalized * 0.05f), direct, (direct.normalized + hit2D.normal * 2).normalized));
        }

        currRock = pathList[0];
        pathList.RemoveAt(0);
    }

    protected void Update()
    {
        float distance = Vector3.Distance(currRock.point, transform.position);
        // Within 0.04 of the current point, the projectile switches to the next point or, after
        // the last one, destroys itself.
        if (distance < 0.04f)
        {
            if (pathList.Count > 0)
            {
                currRock = pathList[0];
                pathList.RemoveAt(0);
            }
            else
            {
                Destroy(gameObject);
                return;
            }
        }
        transform.position += ((Vector3)currRock.point - transform.transform.position).normalized * speed;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.gameObject.layer.IsWall())
        {
            Actor target = collision.gameObject.GetComponent<Actor>();
            if (target != null && target != caster && !target.isDead && !target.isImmune)
            {
                target.ReduceHp(caster, skillVo, (target.currPos - transform.position).normalized, addPower);
            }
        }
    }

    protected void OnDestroy()
    {
        Destroy(Instantiate(explosionEffect, transform.position, Quaternion.identity), 2.0f);
    }
}

/// <summary>
/// One leg of the bounce path: point is where the projectile turns, direct is the ray direction
/// that reached it, and normal holds the outgoing direction of the next leg.
/// </summary>
public class ReflectPath
{
    public Vector2 point;
    public Vector2 direct;
    public Vector2 normal;

    public ReflectPath(Vector2 point_, Vector2 direct_, Vector2 normal_)
    {
        point = point_;
        direct = direct_;
        normal = normal_;
    }
}
