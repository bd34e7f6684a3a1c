/*
 * Boss that alternates between two attack loops chosen by its HP share, and only runs them in
 * single player or on the host. Start shows the appearance view after short delays and then
 * launches the HPUp loop. Each hit rechecks the HP band and, when it changes, stops all coroutines
 * and starts the other loop; death stops everything and plays the death animation instead. Each
 * loop moves, casts random skills and counts casts with a target. After enough casts it uses
 * skills[2], waits for that magic to end, and enters a weak phase that swaps configured buffs for
 * a set time. AddBuff accepts only those configured buffs, and Die removes every other enemy in
 * the room.
 */
using UnityEngine;
using System.Collections;


public class World4Boss : Monster
{
    enum BossStatus
    {
        None,
        HPUp,
        HPDown,
    }

    /// <summary>
    /// Counts casts that found a target in the current cycle; reaching the configured limit
    /// triggers the skills[2] cast and the weak phase.
    /// </summary>
    int releaseNum = 0;
    BossStatus currStatus;

    #region Unity回调
    protected override void Awake()
    {
        base.Awake();
        isAI = true;
        // Starting in HPUp means hits above half HP do not restart the loop that ShowBossAppear
        // launches.
        currStatus = BossStatus.HPUp;
    }

    protected override void Start() {
        base.Start();
        StartCoroutine("ShowBossAppear");
    }
    #endregion

    #region Fuction
    //显示BOSS出场动画
    IEnumerator ShowBossAppear()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<UIManager>.Instance.OpenView("World4BossAppear");
        yield return new WaitForSeconds(1f);
        // The AI loops start only in single player or on the host; other clients do not start them
        // here.
        if(!NetProxy.isMultPlayer || NetProxy.isHosting)
        StartCoroutine(HPUpFunction());
    }

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        base.ReduceHp_(caster, damageValue);
        if (!NetProxy.isMultPlayer || NetProxy.isHosting) {
            if (isDead)
            {
                // Setting None ends either loop's while condition, in addition to
                // StopAllCoroutines halting it.
                currStatus = BossStatus.None;
                StopAllCoroutines();
                if (animationManager != null)
                {
                    animationManager.SetSpeed(1);
                    animationManager.Play(AnimationName.Death);
                }
                if (headBar != null)
                    headBar.gameObject.SetActive(false);
            }
            else
            {
                // E.g. currHp 600 of maxHp 1000 gives 0.6, inside [0.5, 1], so HPUp; currHp 400
                // gives 0.4 and switches to HPDown.
                if (CurrHp(0.5f, 1f))
                {
                    // Only a band change restarts a loop; hits within the same band leave the
                    // running loop and its releaseNum alone.
                    if (currStatus != BossStatus.HPUp)
                    {
                        currStatus = BossStatus.HPUp;
                        StopAllCoroutines();
                        // Status is set before the coroutine starts so its while condition holds
                        // on the first check.
                        StartCoroutine("HPUpFunction");
                    }

                }
                else
                {
                    if (currStatus != BossStatus.HPDown)
                    {
                        currStatus = BossStatus.HPDown;
                        StopAllCoroutines();
                        StartCoroutine("HPDownFunction");
                    }
                }

            }

        }

    }
    IEnumerator HPUpFunction()
    {
        releaseNum = 0;
        // Buff "68" is held during the attack cycle; the weak phase removes it, applies "61" for
        // the time in key "65", and then puts it back.
        NetSend.AddBuff(uid, ParameterCFG.items["68"].Value,"0");
        while (currStatus == BossStatus.HPUp)
        {
            if (releaseNum < int.Parse(ParameterCFG.items["64"].Value))
            {
                QuickMove();
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["64"].Value));

                // Yields 0 or 1 since the upper bound is exclusive; both branches search for an
                // enemy within radius 10 and count a cast only if one is found.
                int skill = Random.Range(0, 2);
                if (skill == 0)
                {
                    targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                    if (targetObject != null)
                    {
                        NetSend.Stop(uid);
                        NetSend.UseMagic(this, actorData.skills[0].skillVo);
                        releaseNum++;
                    }
                }
                else if (skill == 1)
                {
                    targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                    if (targetObject != null)
                    {
                        NetSend.Stop(uid);
                        NetSend.UseMagic(this, actorData.skills[3].skillVo);
                        releaseNum++;
                    }
                }
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["64"].Value));
            }
            else
            {
                releaseNum = 0;
                // Counter is reset before the big cast so the next cycle starts over even if no
                // enemy is found.
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                if (targetObject != null)
                {
                    NetSend.Stop(uid);
                    NetSend.UseMagic(this, actorData.skills[2].skillVo);
                    yield return new WaitForSeconds(2f);
                    // Waits frame by frame while the cast's magic is pending or alive, so the weak
                    // phase starts only after it ends.
                    while (hasCreateMagic || magicBase != null)
                    {
                        yield return null;
                    }
                }
                else
                {
                    QuickMove();
                }
                NetSend.PlayerAnimation(uid, "Weak");
                NetSend.DeleteBuff(uid, uint.Parse(ParameterCFG.items["68"].Value));
                NetSend.AddBuff(uid, ParameterCFG.items["61"].Value,"0");
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["65"].Value));
                NetSend.AddBuff(uid, ParameterCFG.items["68"].Value,"0");
            }
        }

    }
    IEnumerator HPDownFunction()
    {
        releaseNum = 0;
        NetSend.AddBuff(uid, ParameterCFG.items["68"].Value,"0");
        while (currStatus == BossStatus.HPDown)
        {
            if (releaseNum < int.Parse(ParameterCFG.items["66"].Value))
            {
                QuickMove();
                yield return new WaitForSeconds(2f);

                // Picks 0, 1 or 2; unlike HPUp, this phase can also cast skills[4] and skills[1],
                // and it uses fixed waits of 2 and 4 seconds.
                int skill = Random.Range(0, 3);
                if (skill == 0)
                {
                    targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                    if (targetObject != null)
                    {
                        NetSend.Stop(uid);
                        NetSend.UseMagic(this, actorData.skills[0].skillVo);
                        releaseNum++;
                    }
                }
                else if (skill == 1)
                {
                    targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                    if (targetObject != null)
                    {
                        NetSend.Stop(uid);
                        NetSend.UseMagic(this, actorData.skills[4].skillVo);
                        releaseNum++;
                    }
                }
                else if (skill == 2)
                {
                    if(targetObject != null)
                    {
                        NetSend.Stop(uid);
                        NetSend.UseMagic(this, actorData.skills[1].skillVo);
                        releaseNum++;
                    }
                }

                yield return new WaitForSeconds(4f);
            }
            else
            {
                releaseNum = 0;
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                if (targetObject != null)
                {
                    NetSend.Stop(uid);
                    NetSend.UseMagic(this, actorData.skills[2].skillVo);
                    yield return new WaitForSeconds(2f);
                    while (hasCreateMagic || magicBase != null)
                    {
                        yield return null;
                    }
                }
                else
                {
                    QuickMove();
                }
                NetSend.PlayerAnimation(uid, "Weak");
                NetSend.DeleteBuff(uid, uint.Parse(ParameterCFG.items["68"].Value));
                // Same weak phase as HPUp, but with buff "62" and a duration from key "67".
                NetSend.AddBuff(uid, ParameterCFG.items["62"].Value,"0");
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["67"].Value));
                NetSend.AddBuff(uid, ParameterCFG.items["68"].Value,"0");
            }
        }
    }
    public override void AddBuff(Actor caster, uint damageBuffId, uint buffFigure)
    {
        // Only these three configured buff ids reach the base; every other buff is dropped.
        if(
            damageBuffId == uint.Parse(ParameterCFG.items["61"].Value)
            || damageBuffId == uint.Parse(ParameterCFG.items["62"].Value)
            || damageBuffId == uint.Parse(ParameterCFG.items["68"].Value))
        {
            base.AddBuff(caster, damageBuffId, buffFigure);
        }

    }
   protected bool CurrHp(float minHpPercent,float maxHpPercent)
    {
        // Ratio of current to max HP; both bounds are inclusive in the check below.
        float hpPercent = (float)actorData.currHp/(float)actorData.maxHp;
        if (hpPercent >= minHpPercent && hpPercent <= maxHpPercent)
            return true;
        else
            return false;
    }

    public override void DamageDie( )
    {
        base.DamageDie();
    }
    #endregion
    #region 内部逻辑
    protected override void Die()
    {
        base.Die();
        // On the boss's death, the host or single player destroys every other enemy in the room by
        // uid, skipping the boss itself.
        if (!NetProxy.isMultPlayer || NetProxy.isHosting) {
            for (int m = 0; m < mapRoom.enemys.Count; m++)
            {
                if (mapRoom.enemys[m] == this)
                    continue;
                NetSend.DestroyItem(mapRoom.enemys[m].uid);
            }
        }
    }
    void QuickMove()
    {
        // Chooses a position near the boss via FindPosByRange, with ranges 6 and 1 scaled by
        // MapManager.textSize; only single player or the host sends the move.
        Vector2 pos = MapManager.FindPosByRange((Vector2)transform.position, 6 * MapManager.textSize, 1 * MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Private));
        if (!NetProxy.isMultPlayer|| NetProxy.isHosting)
            NetSend.MoveTo(this.uid, pos);
    }
    #endregion
}
