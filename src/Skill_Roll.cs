/*
 * Rolls the charged caster along a precomputed path that bounces off walls, damaging actors it
 * touches. MagicDestory turns hold time into addPower. ExecuteAttack hides the caster, then
 * raycasts transCount legs into pathList as Rock waypoints with falling speed. UpdateMagic moves
 * the caster toward currRock and takes the next waypoint on arrival, destroying the magic when
 * none remain. OnDestroy restores the caster.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 技能-滚动 蓄力滚动，沿墙面反弹的路径移动，碰到角色造成伤害
/// </summary>
public class Skill_Roll : Skill_Capacity
{
    Rock currRock;
    int transCount;

    List<Rock> pathList = new List<Rock>();
    protected override void StartMagic()
    {
        base.StartMagic();
        Rigidbody2D rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;
        CircleCollider2D collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.04f;
        //法术出现的位置
        transform.position = caster.transform.position;

        // The number of path legs. ExecuteAttack reads pathList[0], so this must be at least 1.
        transCount = (int)skillVo.SkillValue1; // 转折次数

    }

    protected override void UpdateMagic()
    {
        base.UpdateMagic();

        if (isReady)
        {
            float length = Vector3.Distance(currRock.point, caster.transform.position);
            // Coming within 0.04 of the waypoint counts as arrival.
            if (length<0.04f)
            {   // 距离小，则目标轨迹点更新到下一个点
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

            // currRock.speed is the distance moved per update toward the waypoint.
            caster.transform.position = Vector3.MoveTowards(caster.transform.position, (Vector3)currRock.point, currRock.speed);

            transform.position = caster.transform.position;
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!LayerUtil.IsWall(collision.gameObject.layer))
        {
            Actor actor = collision.gameObject.GetComponent<Actor>();

            if (CommonUtil.CanDamage(caster, actor, skillVo))
            {
                if (magicRes.ContainsKey("HitEffect"))
                {
                    Destroy(Instantiate(magicRes["HitEffect"], transform.position, Quaternion.identity), 2f);
                }
                // The direction passed points from the actor toward the roller.
                actor.ReduceHp(caster, skillVo, (transform.position - actor.currPos).normalized);
            }

        }
    }


    public override void MagicDestory()
    {
        // The charge fraction is capped at 1. With ChargeTime 2, holding for 1 second gives 0.5
        // and holding for 3 gives 1. destroyTime then grows by ChargeTime × addPower.
        addPower = Mathf.Min((Time.time - pressTime) / skillVo.ChargeTime, 1);
        destroyTime = skillVo.Duration + skillVo.ChargeTime * addPower;
        base.MagicDestory();
        if (!caster.isAI)
        {
            ExecuteAttack();
        }
    }


    protected override void ExecuteAttack()
    {
        if (!isLoadAllAssets) return;
        isReady = true;
        caster.isForbid = true;

        caster.obstacleCollider.enabled = false;
        caster.bodyRender.gameObject.SetActive(false);

        transform.position = caster.transform.position;

        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"], transform);
        }
  

        // The per-update step of the first leg; each later leg takes 0.7 of the previous one. For
        // example, BulletSpeed 10 and addPower 0.5 give 0.525, then 0.3675.
        float speed = skillVo.BulletSpeed * (1+addPower) * 0.035f;
        for (int i = 0; i < transCount; i++)
        {
            Vector2 startPos = Vector2.zero, dir = Vector2.zero;

            if (pathList.Count == 0)
            {
                dir = attackDirect;
                startPos = transform.position;
            }
            else
            {
                // Later legs start at the previous waypoint and head along its stored outgoing
                // direction.
                dir = pathList[i - 1].normal;
                startPos = pathList[i - 1].point;

                speed = pathList[i - 1].speed*0.7f;
            }
            RaycastHit2D hit2D = Physics2D.Raycast(startPos, dir, 10, LayerUtil.WallMasks());

            // When no wall lies within 10 units, the leg ends 10 units ahead, and the zero normal
            // leaves the direction unchanged.
            Vector2 hitPoint = hit2D.collider != null ? hit2D.point : startPos + dir.normalized * 10;
            Vector2 hitNormal = hit2D.collider != null ? hit2D.normal : Vector2.zero;
            // The waypoint is pulled back 0.05 from the wall. The outgoing direction adds twice
            // the wall normal, so a head-on hit along (1,0) on normal (-1,0) gives (-1,0) and the
            // roll goes straight back.
            pathList.Add(new Rock(speed, hitPoint - dir.normalized*0.05f, dir, (dir.normalized + hitNormal * 2).normalized));


        }
        currRock = pathList[0];
        pathList.RemoveAt(0);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        caster.isForbid = false;
        caster.obstacleCollider.enabled = true;
        caster.bodyRender.gameObject.SetActive(true);

        if (magicRes.ContainsKey("SubEffect"))
        {
            Destroy(GameObject.Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity), 2f);
        }
    }
}

/// <summary>
/// One roll waypoint. speed is the MoveTowards step used toward point, direct is the leg's incoming
/// direction, and normal is the outgoing direction the next leg starts along.
/// </summary>
[System.Serializable]
public class Rock
{
    public float speed = 1;
    
    public Vector2 point;
    public Vector2 direct;
    public Vector2 normal;

    public Rock(float speed_, Vector2 point_, Vector2 direct_, Vector2 normal_)
    {
        speed = speed_;
        point = point_;
        direct = direct_;
        normal = normal_;
    }
}
