/*
 * Starts hidden and immune, then loops forever. Whenever something makes it visible and it is free
 * to act, it plays its disappear animation, leaves a two-second effect, and goes hidden and immune
 * again.
 */
using System.Collections;
using UnityEngine;

public class Shadow : Monster
{
    public GameObject disappearEffect;
    protected override void Start()
    {
        base.Start();
        isImmune = true;
        SetVisible(false);
        StartCoroutine(StartAI());
    }

    IEnumerator StartAI()
    {
        while (true)
        {
            yield return null;
            // Waits out any casting, forbid, freeze or stun, so the vanish never cuts into them.
            while (hasCreateMagic || magicBase != null || isForbid || isFrozen || isDizzy)
                yield return null;

            if (isVisible)
            {
                // isForbid is held for the length of the disappear clip, read one frame after
                // Play.
                isForbid = true;
                animationManager.Play(AnimationName.Disappear);
                yield return null;
                var currTime = animationManager.GetCurrTime();
                yield return new WaitForSeconds(currTime);
                Destroy(Instantiate(disappearEffect, currPos, Quaternion.identity), 2);
                isForbid = false;
                SetVisible(false);
                isImmune = true;
            }
        }
    }
}
