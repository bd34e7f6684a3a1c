/*
 * Chains a lightning hit from the actor the beam strikes to nearby actors and draws a bolt between
 * each linked pair. DoDamage fills findTargets with the struck actor and then each next link that
 * GetTarget picks, and it damages those links. UpdateEffect reads the same list on every update to
 * place pooled particle bolts. Clear empties the list so no bolts are drawn, and MagicDestory
 * removes the pooled bolt objects.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 线性法术-电
/// </summary>
public class Skill_Line_Electric : Skill_Line
{
    /// <summary>
    /// The chain in hit order: index 0 is the actor the beam struck, and each later entry was found
    /// from the entry before it. GetTarget also reads it to skip actors that are already linked.
    /// </summary>
    protected List<Actor> findTargets = new List<Actor>();



    protected List<Vector2> linePosList = new List<Vector2>();
    protected List<ParticleSystem> lightnings = new List<ParticleSystem>();
    /// <summary>
    /// The gap length that a bolt at the base width covers; UpdateEffect divides each gap by it to
    /// stretch the bolt.
    /// </summary>
    float effectLenght = 0.8f;

    /// <summary>
    /// Draws one lightning segment per consecutive pair in findTargets, so N chained targets need
    /// N-1 segments. Segment objects are pooled in lightnings and reused across updates. The beam
    /// itself (its ray, which hits the first target and fills findTargets) is the base's.
    /// </summary>
    protected override void UpdateEffect()
    {
        base.UpdateEffect();
        int i = 0;
        if (findTargets.Count > 1)
        {
            for (i = 0; i < findTargets.Count - 1; i++)
            {
                if (i >= lightnings.Count)
                {
                    lightnings.Add(GameObject.Instantiate<GameObject>(magicRes["SubEffect"]).GetComponentInChildren<ParticleSystem>());
                }
                lightnings[i].gameObject.SetActive(true);
                Vector2 dir = findTargets[i + 1].currPos - findTargets[i].currPos;

                lightnings[i].transform.position = findTargets[i].currPos;

                if (magicRes.ContainsKey("HitEffect"))
                {
                    Destroy(GameObject.Instantiate(magicRes["HitEffect"], findTargets[i + 1].transform), 1);
                }

                // Example: a gap of 1.6 gives f = 2 and startSizeX = 3.6.
                float f = dir.magnitude / effectLenght;
                var main = lightnings[i].main;
                main.startSizeX = f * 1.8f;
                // The angle from Vector2.left only spans 0 to 180, so a downward gap takes 360
                // minus it. A gap of (0,-1) gives 90, mirrored to 270 degrees, then converted to
                // radians.
                main.startRotation = (Mathf.Deg2Rad) * (dir.y < 0 ? 360 - (Vector2.Angle(dir, Vector2.left)) : (Vector2.Angle(dir, Vector2.left)));


            }
        }

        // i resumes at the first unused bolt, or at 0 when the chain holds one actor or none. This
        // hides pooled bolts left over from an earlier, longer chain.
        for (; i < lightnings.Count; i++)
        {
            lightnings[i].gameObject.SetActive(false);
        }
    }


    protected override void Clear()
    {
        base.Clear();
        findTargets.Clear();
    }

    public override void MagicDestory()
    {
        base.MagicDestory();


        for (int i = 0; i < lightnings.Count; i++)
        {
            if (lightnings[i] != null)
            {
                GameObject.Destroy(lightnings[i].gameObject);
            }
        }
    }

    /// <summary>
    /// 造成伤害
    /// </summary>
    /// <param name="actorObject"></param>
    /// <param name="dir"></param>
    protected override void DoDamage(Actor actorObject, Vector2 dir)
    {

        base.DoDamage(actorObject, dir);


        findTargets.Clear();

        Vector2 tempPos = actorObject.currPos;
        findTargets.Add(actorObject);
        while (true)
        {
            Actor target = GetTarget(tempPos, dir);
            if (target == null)
            {
                break;
            }
            findTargets.Add(target);
            Vector2 accPos = target.currPos;
            // The next search heads along the step just taken, so the chain keeps a similar
            // heading. The loop ends when GetTarget finds nobody new, at the latest once every
            // candidate is already in findTargets.
            dir = accPos - tempPos;
            tempPos = accPos;

        }

        for (int i = 0; i < findTargets.Count; i++)
        {
            // The first actor is skipped here; it is the one passed to base.DoDamage.
            if (findTargets[i] == actorObject)
            {
                continue;
            }
            findTargets[i].ReduceHp(caster, skillVo, findTargets[i].currPos - caster.currPos);
        }
    }


    protected Actor GetTarget(Vector2 srcPos, Vector2 norVec)
    {
        Actor actor = null;
        float minDistance = float.MaxValue;


        List<Actor> actorList = CommonUtil.DamageList(caster, skillVo, srcPos, skillVo.SkillValue1 * MapManager.textSize);
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            if (findTargets.Contains(actorList[i]))
            {
                continue;
            }
            Vector2 biasPos = (Vector2)actorList[i].currPos - srcPos;
            float dis = biasPos.magnitude;

            if (dis < minDistance)
            {
                float angle = Mathf.Acos(Vector2.Dot(norVec.normalized, biasPos.normalized)) * Mathf.Rad2Deg;
                // Keeps candidates inside a cone of total width Angle around norVec. The equality
                // test also accepts a candidate lying exactly on that direction, where rounding
                // can push the dot product past 1 and make Acos return NaN.
                if (angle < skillVo.Angle / 2 || norVec.normalized == biasPos.normalized)
                {
                    // The nearest unblocked candidate wins. A wall between the link and the
                    // candidate rules it out without changing minDistance.
                    RaycastHit2D raycastHit = Physics2D.Raycast(srcPos, (Vector2)actorList[i].currPos - srcPos, dis, LayerUtil.WallMasks());
                    if (raycastHit.collider != null)
                    {
                        continue;
                    }

                    minDistance = dis;
                    actor = actorList[i];
                }
            }

        }



        return actor;
    }


}
