/*
 * Snowman monster that survives its first lethal hit: it drops to zero HP, becomes immobile and
 * immune with a trigger obstacle collider, plays broken then revive animations, and returns to
 * full HP.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Yeti : Monster
{
    //雪人的复活 
    private int reviveCount = 1;

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        if (isForbid)
            return;

        //受伤后，复活
        if (damageValue >= actorData.currHp && reviveCount > 0)
        {
            actorData.currHp = 0;
            reviveCount -= 1;
            isStay = true;
            isImmune = true;
            obstacleCollider.isTrigger = true;
            ClearMagic();
            StartCoroutine(Relife());
        }
        else
        {
            base.ReduceHp_(caster, damageValue);
        }
    }

    IEnumerator Relife()
    {
        animationManager.Play(AnimationName.Broken);
        // Downtime is about 6.5 seconds plus one frame before stats and collider are restored.
        yield return new WaitForSeconds(6);
        animationManager.Play(AnimationName.Revive);
        yield return null;
        yield return new WaitForSeconds(0.5f);
        isStay = false;
        isImmune = false;
        actorData.currHp = actorData.maxHp;
        obstacleCollider.isTrigger = false;
    }
}
