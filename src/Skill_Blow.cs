/*
 * Sustained cone blow. AI casters wait ReadyTime on a ready animation before Attack sets isReady,
 * picks endDirect and shows the effect; other casters show the effect at once. Every active update
 * runs Blow, which applies environment processing to grid cells inside the cone. It also runs
 * ExecuteAttack, which re-aims the effect and, once per Interval, damages a shield struck by the
 * centre ray and each actor in the cone with no wall between. OnDestroy stops the particles
 * looping and removes the effect two seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class Skill_Blow : MagicBase
{
    /// <summary>
    /// Child particle systems of mainEffect, kept so their rotation and looping can be changed
    /// later.
    /// </summary>
    protected ParticleSystem[] particles;
    protected override void StartMagic()
    {
        base.StartMagic();
        if (caster.isAI)
        {
            Destroy(gameObject, skillVo.Duration);
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack1_Ready);
            Invoke("Attack", skillVo.ReadyTime);
        }
        else
        {
            base.StartMagic();
            ShowEffect();
        }
    }
    protected virtual void Attack()
    {
        if (caster.isDead)
        {
            Destroy(gameObject);
        }
        else
        {
            isReady = true;
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
            FindNearEnemy();
            if (target != null)
            {
                endDirect = target.currPos - caster.attackPos.position;
            }
            else
            {
                // Without a target, aims along the facing: euler Y of 0 means facing right.
                endDirect = caster.transform.eulerAngles.y == 0 ? Vector2.right : Vector2.left;
            }
            ShowEffect();
        }
    }
    protected void ShowEffect()
    {
        mainEffect = Instantiate(magicRes["MainEffect"]);
        particles = mainEffect.GetComponentsInChildren<ParticleSystem>();
        // Places the effect 0.04 units ahead of attackPos along the aim.
        mainEffect.transform.position = caster.attackPos.position + (Vector3)attackDirect.normalized * 0.04f;
        if (attackDirect.x > 0)
        {
            // Z angle is the unsigned angle from up, 0 to 180; aiming right also flips the effect
            // 180 degrees about Y.
            mainEffect.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(attackDirect.normalized, Vector2.up));
        }
        else
        {
            mainEffect.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(attackDirect.normalized, Vector2.up));
        }
    }
    protected override void UpdateMagic()
    {
        if (caster.isAI)
        {
            if (isReady)
            {
                base.UpdateMagic();
                Blow();
                ExecuteAttack();
            }
        }
        else
        {
            base.UpdateMagic();
            Blow();
            ExecuteAttack();
        }
    }
    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (particles != null)
        {
            for (int i = 0; i < particles.Length; i++)
            {
                if (particles[i] != null)
                {
                    var temptMain = particles[i].main;
                    temptMain.loop = false;
                }
            }
            // Cleared so a later pass does not touch these particle systems again.
            particles = null;
        }
        // The two-second delay lets non-looping particles finish before the effect is removed.
        Destroy(mainEffect, 2);
    }
    protected virtual void Blow()
    {
        List<SceneItem> items = new List<SceneItem>();
        Vector2 currGrid = MapManager.GetGrid(caster.transform.position);
        // Scans a 9 by 9 block of cells around the caster, offsets -4 to 4, so cells beyond four
        // cells away are never processed whatever ShotRange is.
        for (int i = -4; i < 5; i++)
        {
            for (int j = -4; j < 5; j++)
            {
                Vector2 temptGrid = new Vector2((int)currGrid.x + i, (int)currGrid.y + j);
                Vector2 temptPos = MapManager.GetPos(temptGrid);
                Vector2 dicrect = temptPos - (Vector2)caster.currPos;
                float dis = dicrect.magnitude;
                if (dis < skillVo.ShotRange * MapManager.textSize)
                {
                    // Angle in degrees between aim and cell; the equality test keeps exactly
                    // aligned cells, where rounding can push the dot product past 1 and make Acos
                    // return NaN.
                    float angle = Mathf.Acos(Vector3.Dot(attackDirect.normalized, dicrect.normalized)) * Mathf.Rad2Deg;
                    // E.g. Angle 60 accepts cells within 30 degrees of the aim.
                    if (angle < skillVo.Angle / 2f || attackDirect.normalized == dicrect.normalized)
                    {
                        // Clear line: the cell is processed. If a SceneItem blocks it, that item
                        // is processed once, tracked through items.
                        RaycastHit2D hit = Physics2D.Raycast(caster.currPos, dicrect, dicrect.magnitude, LayerUtil.WallMasks());

                        if (hit.collider == null)
                        {
                            SceneManager.EnvirProcess(temptPos, skillVo.Display);
                        }
                        else
                        {
                            SceneItem sceneItem = hit.collider.GetComponent<SceneItem>();
                            if (sceneItem != null && !items.Contains(sceneItem))
                            {
                                items.Add(sceneItem);
                                SceneManager.EnvirProcess(temptPos, skillVo.Display, sceneItem);
                            }
                        }
                    }
                }
            }
        }
        items.Clear();
    }
    private void ExecuteAttack()
    {
        if (attackDirect.x > 0)
        {
            mainEffect.transform.eulerAngles = new Vector3(0, 180, Vector2.Angle(attackDirect.normalized, Vector2.up));
        }
        else
        {
            mainEffect.transform.eulerAngles = new Vector3(0, 0, Vector2.Angle(attackDirect.normalized, Vector2.up));
        }
        for (int i = 0; i < particles.Length; i++)
        {

            var temptMain = particles[i].main;
            // Start rotation in radians: the angle from left, negated when aiming downward.
            temptMain.startRotation = Mathf.Deg2Rad * (attackDirect.y < 0 ? -Vector2.Angle(attackDirect, Vector2.left) : Vector2.Angle(attackDirect, Vector2.left));


        }
        mainEffect.transform.position = caster.attackPos.position + (Vector3)attackDirect.normalized * 0.04f;
        // Damage and shield hits happen at most once per Interval.
        if(Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;

            RaycastHit2D hit = Physics2D.Raycast(caster.currPos, attackDirect, skillVo.ShotRange * MapManager.textSize, LayerUtil.WallMasks());
            if (hit.collider != null)
            {
                ShieldBase shield = hit.collider.GetComponent<ShieldBase>();
                if (shield != null)
                {
                    shield.ReduceHp(CommonUtil.GetDamage(skillVo.BaseDamage));
                }
            }
            List<Actor> actors = CommonUtil.DamageList(caster, skillVo, caster.currPos, skillVo.ShotRange * MapManager.textSize);
            // Same cone and wall test as Blow, applied to each damageable actor in range.
            for (int k = actors.Count - 1; k > -1; k--)
            {
                Vector3 start = caster.currPos;
                Vector3 end = actors[k].currPos;
                Vector3 offset = end - start;
                float temptAngle = Mathf.Acos(Vector3.Dot(attackDirect.normalized, offset.normalized)) * Mathf.Rad2Deg;
                if (temptAngle < skillVo.Angle / 2f || attackDirect.normalized == (Vector2)offset.normalized)
                {
                    hit = Physics2D.Raycast(caster.currPos, end - start, offset.magnitude, LayerUtil.WallMasks());
                    if (hit.collider == null)
                    {
                        if (magicRes.ContainsKey("HitEffect"))
                            Destroy(Instantiate(magicRes["HitEffect"], actors[k].transform), 1.5f);
                        // Passes the raw offset, not normalized, as the hit direction.
                        actors[k].ReduceHp(caster, skillVo, offset);
                    }
                }
            }
        }
    }
}
