/*
 * Beam weapon. Every update it raycasts from the caster's attackPos along attackDirect and draws
 * one LineRenderer per segment. The beam grows by 0.2 each update up to ShotRange. Hitting an
 * object tagged IceWall reflects the beam, with at most two bounces. Actors and shields that are
 * hit take damage on separate Interval timers. AI casters wait ReadyTime before the beam starts,
 * while others start at once. Line renderers and hit effects are pooled by segment index, hidden
 * when unused, and destroyed in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 魔法 - 射线
/// </summary>
public class Skill_Line : MagicBase
{
    /// <summary>
    /// When set, all segments widen to 0.15 once the beam has lasted more than 2 seconds.
    /// </summary>
    public bool isBold = false;       // 加粗效果
    protected float maxBeamLength;    // 射击距离
    protected float currBeamLength;   // 当前射线距离
    /// <summary>
    /// Number of segments drawn in the current update. It is reset in UpdateEffect and used to hide
    /// leftover pooled segments.
    /// </summary>
    protected int showLine = 0;
    /// <summary>
    /// Start time of the magic, used by the isBold width change.
    /// </summary>
    protected float passTime;

    protected List<GameObject> hitEffects = new List<GameObject>();
    protected List<LineRenderer> lineRenderers = new List<LineRenderer>();
    /// <summary>
    /// Shield hits use a timer separate from damageTime, so shield damage and actor damage tick
    /// independently.
    /// </summary>
    protected float shieldDamageTime = 0;

    protected override void StartMagic()
	{
		base.StartMagic();

        // For caster config id 3005, the attack point is moved before the beam starts.
        if (caster.actorData.cfgVo.Id == 3005)
        {
            caster.attackPos.localPosition = new Vector3(0.171f, 0.238f, 0);
        }

        passTime = Time.time;

        maxBeamLength = skillVo.ShotRange * MapManager.textSize;

        if(caster.isAI)
        {
            lerpValue = 0.99f;
            caster.animationManager.Play(AnimationName.Skill_Loop_Attack1_Ready);
            Invoke("Attack",  skillVo.ReadyTime);
        }
        else
        {
            lerpValue = 0.99f;

            // Non-AI casters create the cast effect here, while AI casters create it in
            // ExecuteAttack after the wind-up.
            if (magicRes.ContainsKey("CastEffect"))
            {
                castEffect = GameObject.Instantiate(magicRes["CastEffect"]);
            }
        }

    }

    private void Attack()
    {
        if (caster.isDead)
        {
            GameObject.Destroy(this.gameObject);
            return;
        }

        caster.animationManager.Play(AnimationName.Skill_Loop_Attack1);
        ExecuteAttack();
    }



    private void ExecuteAttack()
    {
        // If assets are not loaded yet, isReady stays false and UpdateMagic skips the beam for AI
        // casters.
        if (!isLoadAllAssets)
        {
            return;
        }
        isReady = true;
        if (magicRes.ContainsKey("CastEffect"))
        {
            castEffect = GameObject.Instantiate(magicRes["CastEffect"]);
        }

    }

    protected override void UpdateMagic()
	{
        // Non-AI casters update from the first frame, while AI casters update only after
        // ExecuteAttack sets isReady.
        if (!caster.isAI || isReady)
        {
            base.UpdateMagic();

            if (castEffect != null)
            {
                // Offset 0.04 along the attack direction, the same start point the beam uses.
                castEffect.transform.position = (Vector2)caster.attackPos.position + (attackDirect.normalized * 0.04f);
            }
            UpdateEffect();
        }

    }

    protected virtual void UpdateEffect()
    {
        // 更新射线范围
        currBeamLength += 0.2f;
        // Growth is per update, not per second. For example, a maxBeamLength of 1.0 is reached
        // after 5 updates.
        currBeamLength = Mathf.Min(maxBeamLength, currBeamLength);

        if (isBold && Time.time - passTime > 2)
        {
            for (int i = 0; i < lineRenderers.Count; i++)
            {
                lineRenderers[i].startWidth = 0.15f;
                lineRenderers[i].endWidth = 0.15f;
            }
        }

        showLine = 0;
        // Segment 0 starts at the attack point, and the caster's own object is excluded from its
        // hits.
        ShowLine(0, (Vector2)caster.attackPos.position + (attackDirect.normalized * 0.04f), attackDirect, caster.gameObject);

        // 隐藏多余的射线
        for (int i = showLine; i < lineRenderers.Count; i++)
        {
            // Hides pooled segments that were not drawn this update, for example after the beam
            // stops bouncing.
            hitEffects[i].SetActive(false);
            lineRenderers[i].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Draws the segment to the nearest hit that is not the excluded object or a dead or immune
    /// actor. From there it reflects off IceWall or applies shield and actor damage. With no such
    /// hit, it draws the segment at full current length.
    /// </summary>
    private void ShowLine(int index, Vector2 originPos, Vector2 dir, GameObject casterObj)
    {
        bool isHit = false;
        // RaycastAll returns hits sorted by distance, so the first hit the loop accepts is the
        // nearest one.
        RaycastHit2D[] hitAll = Physics2D.RaycastAll(originPos, dir, currBeamLength, LayerUtil.DamageMasks());

        if (hitAll.Length > 0)
        {
            // 解决射线碰撞自身
            for (int i = 0; i < hitAll.Length; i++)
            {
                // The excluded object is the caster for segment 0 and the wall just bounced off
                // for reflected segments. This keeps a reflected ray from hitting its own starting
                // wall.
                if (hitAll[i].transform.gameObject == casterObj)
                {
                    continue;
                }

                Actor actor = hitAll[i].collider.GetComponent<Actor>();
                // Dead or immune actors let the beam pass through to whatever lies behind them.
                if (actor != null && (actor.isDead || actor.isImmune))
                {
                    continue;
                }

                isHit = true;
                ShowLine(index, originPos, hitAll[i].point);

                if (hitAll[i].collider.gameObject.tag == "IceWall")
                {
                    // Only segments 0 and 1 may reflect, so a beam has at most three segments.
                    if (index < 2)
                    {
                        index++;
                        // The new direction is 2*normal + dir. For example, dir (1,-1) against
                        // normal (-1,0) gives (-1,-1). The reflected ray again uses the full
                        // currBeamLength.
                        ShowLine(index, hitAll[i].point, 2 * hitAll[i].normal + dir, hitAll[i].transform.gameObject);
                    }
                    // Returns after a wall hit, so walls never trigger shield or actor damage for
                    // the segment.
                    Clear();
                    return;
                }

                ShieldBase targetObj = hitAll[i].collider.GetComponent<ShieldBase>();
                
                // A shield takes damage at most once per Interval, tracked by shieldDamageTime.
                if (targetObj != null && Time.time > shieldDamageTime)
                {
                    shieldDamageTime = Time.time + skillVo.Interval;
                    targetObj.ReduceHp(CommonUtil.GetDamage(skillVo.BaseDamage));
                }
                
                if (actor != null)
                {
                    // damageTime is shared by all segments, so actors hit on different bounces
                    // still get only one hit per Interval in total.
                    if (Time.time > damageTime)
                    {
                        damageTime = Time.time + skillVo.Interval;
                        // 伤害
                        DoDamage(actor, hitAll[i].point - originPos);
                    }
                }
                else
                {
                    // A hit on a non-actor calls the Clear hook, which does nothing in this class.
                    Clear();
                }

                // Only the nearest accepted hit is processed for this segment.
                break;
            }
        }

        if (!isHit)
        {
            // With no blocking hit, the segment is drawn to its full current length.
            ShowLine(index, originPos, originPos + (dir.normalized * currBeamLength));
        }
    }

    /// <summary>
    /// Draws segment index from startPos to endPos. It creates a LineRenderer and hit effect pair
    /// the first time an index is used, so both lists always have the same length.
    /// </summary>
    protected virtual void ShowLine(int index, Vector2 startPos, Vector2 endPos)
    {
        showLine++;
        if (index >= lineRenderers.Count)
        {
            LineRenderer lineRenderer = GameObject.Instantiate(magicRes["MainEffect"]).GetComponent<LineRenderer>();
            lineRenderer.sortingLayerID = SortingLayer.NameToID("Scene");
            // Sorting order falls as the caster's y rises. For example, y = 1.2 gives -1150.
            lineRenderer.sortingOrder = (int)((caster.transform.position.y * -1000)) + 50;
            lineRenderers.Add(lineRenderer);
            hitEffects.Add(GameObject.Instantiate(magicRes["HitEffect"]));
        }
        hitEffects[index].SetActive(true);
        hitEffects[index].transform.position = endPos;
        lineRenderers[index].gameObject.SetActive(true);
        lineRenderers[index].SetPosition(0, startPos);
        lineRenderers[index].SetPosition(1, endPos);
        // Texture tiling scales with segment length, 0.1 per unit. A segment of length 2 gets
        // scale 0.2.
        lineRenderers[index].materials[0].SetTextureScale("_MainTex", new Vector2((startPos - endPos).magnitude * 0.1f, 1));
        // The offset moves from 1 down toward 0 once per second, which scrolls the beam texture.
        lineRenderers[index].materials[0].SetTextureOffset("_MainTex", new Vector2(-1 * (Time.time % 1f) + 1, 0));
    }

    /// <summary>
    /// Override point for subclasses, called when the beam stops at a wall or non-actor.
    /// </summary>
    protected virtual void Clear()
    {

    }

    /// <summary>
    /// dir runs from the segment origin to the hit point, and ReduceHp receives it normalised.
    /// </summary>
    protected virtual void DoDamage(Actor actorObject, Vector2 dir)
    {
        actorObject.ReduceHp(caster, skillVo, dir.normalized, 0);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        for (int i = 0; i < lineRenderers.Count; i++)
        {
            GameObject.Destroy(hitEffects[i]);
            if (lineRenderers[i] != null)
            {
                GameObject.Destroy(lineRenderers[i].gameObject);
            }
        }
        // The lists are emptied after their objects are destroyed, so a later call finds nothing
        // left to destroy.
        hitEffects.Clear();
        lineRenderers.Clear();
    }
}
