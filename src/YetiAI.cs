/*
 * Runs a yeti's per-frame loop. With a target and a FindSkill result, it attacks inside the scaled
 * skill range or calls MoveTo outside it, and in every other case it idles.
 */
using System.Collections;
using UnityEngine;

public class YetiAI : AIBase
{
    protected override IEnumerator StartAI()
    {
        while (!actor.isDestroy)
        {
            while (IsLock())
            {
                yield return null;
            }

            if(FindTarget())
            {
                if(FindSkill())
                {
                    float distance = CommonUtil.Distance(actor, actor.targetObject);
                    float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                    if (distance < shotRangge)
                    {
                        Attack();
                        // The extra yield lets a frame pass before hasCreateMagic and magicBase
                        // are checked, and the loop resumes only when both are clear.
                        yield return null;
                        while (actor.hasCreateMagic || actor.magicBase != null)
                        {
                            yield return null;
                        }

                    }
                    else
                    {
                        MoveTo();
                    }

                }
                else 
                {
                    Idle();
                }
            }
            else
            {
                Idle();
            }

            yield return null;
        }
    }
}
