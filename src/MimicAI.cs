/*
 * Keeps a mimic immune, doing nothing but FindTarget until it has a target, then reveals it once
 * and makes it flee. With a target, StartAI sends SetImmune and RemoveMinic through NetSend, plays
 * Up for 0.5 s, then calls MoveAway every frame. A RemoveMinic event carrying this actor's uid
 * starts Remove, which ends the actor after the ParameterValue delay.
 */
using System.Collections;
using UnityEngine;

public class MimicAI : AIBase
{
    Actor target;
    bool isRemove;
    bool isImmune;
    /// <summary>
    /// isSetImmune, isRemove and isUp each guard a one-time step, since StartAI re-enters that
    /// branch every frame.
    /// </summary>
    bool isSetImmune;
    bool isUp;
    protected override void Awake()
    {
        base.Awake();
        moveAwayIntevalTime = 0.5f;
    }

    void OnEnable()
    {
        EventSystem.AddEvent(EventType.RemoveMinic, RemoveMinic);
    }

    void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.RemoveMinic, RemoveMinic);
    }

    protected override IEnumerator StartAI()
    {
        actor.isImmune = true;
        while (!actor.isDestroy)
        {
            while (IsLock())
            {
                yield return null;
            }

            // Only Remove sets isImmune, and after that the loop just yields until the object is
            // destroyed.
            if(!isImmune)
            {
                if (target != null)
                {
                    if (!isSetImmune)
                    {
                        isSetImmune = true;
                        NetSend.SetImmune(actor.uid, false); 
                    }
                    if (!isRemove)
                    { 
                        isRemove = true;
                        NetSend.RemoveMinic(actor.uid);
                    }

                    if(!isUp)
                    {
                        isUp = true;
                        actor.animationManager.Play(AnimationName.Up);
                        yield return new WaitForSeconds(0.5f);
                    }

                    MoveAway();
                    
                }
                else
                {
                    FindTarget();
                    target = actor.targetObject;

                }
               
            }

            yield return null;
        }
    }

    public void RemoveMinic(EventData data)
    {
        // Each enabled MimicAI is subscribed, so this uid check picks out the one the event is
        // for.
        if ((uint)data.data == actor.uid)
        {
            StartCoroutine(Remove());
        }
    }

    IEnumerator Remove()
    {
        yield return new WaitForSeconds(float.Parse(actor.actorData.cfgVo.ParameterValue));
        if (!actor.isDead)
        {
            isImmune = true;
            actor.isImmune = true;
            actor.movement.Stop();
            actor.animationManager.Play(AnimationName.Disappear);
            yield return new WaitForSeconds(0.92f);
            Destroy(gameObject);
        }
    }
}
