/*
 * Runs a boss fight with two stages. In the second stage the boss absorbs an element and becomes
 * immune. Its damage then goes into a kernel pool, and emptying that pool breaks the element and
 * stuns the boss. When multiplayer is on, only the host runs the StartAI loop, kernel damage and
 * bomb waves. Each AI step is sent through a NetSend call, and the public Boss* methods, whose
 * names match those messages, apply that phase's animation, effects and immunity. Once an element
 * is held, Update spawns a wave of four bombs and gives the new bomb visuals that element. A break
 * restarts the loop through Capture.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class World3Boss : Monster
{
    public GameObject dizzyEffect;
    public GameObject bossKernel;
    public GameObject w3boos_shout;
    public GameObject w3boss_absorbElement;
    public GameObject w3boss_generateOrb;
    public GameObject w3boss_orbdistory;
    public GameObject w3boss_immune;
    public GameObject w3boss_immuneBroken;
    public GameObject w3boss_disappear;
    public GameObject w3boss_die;
    public GameObject w3boss_elementOrb_fire;
    public GameObject w3boss_elementOrb_water;
    public GameObject w3boss_elementOrb_cold;
    public GameObject w3boss_elementOrb_earth;
    public GameObject w3boss_elementOrb_lighting;
    public GameObject w3boss_elementOrb_dark;
    public uint bossElementId;
    /// <summary>
    /// Stage chosen by StartAI from the HP ratio; a change triggers a roar.
    /// </summary>
    private World3BossStatus bossStatus;
    /// <summary>
    /// Hit points of the element kernel, separate from actor HP; only used while bossElementId is
    /// non-zero.
    /// </summary>
    private uint kernelHp;
    /// <summary>
    /// canPlaneBomb starts a 2 second countdown to planeTime, and hasPlaneBomb keeps that countdown
    /// to a single wave.
    /// </summary>
    private bool hasPlaneBomb;
    private bool canPlaneBomb;
    private float planeTime;
    private float findTime;
    /// <summary>
    /// Static and capped at 5 by PlaneBomb; every break resets it to 0.
    /// </summary>
    public static int bombLevel;

    protected override void Start()
    {
        base.Start();
        isAI = true;
        bossKernel.SetActive(false);
        StartCoroutine(ShowBossAppear());
    }

    private IEnumerator ShowBossAppear()
    {
        yield return new WaitForSeconds(0.5f);
        Singleton<UIManager>.Instance.OpenView("World3BossAppear");
        yield return new WaitForSeconds(3f);
        // Non-host clients show the intro but never start the AI loop.
        if (NetProxy.isMultPlayer && !NetProxy.isHosting)
        {
            yield break;
        }
        StartCoroutine(StartAI());
    }

    protected override void Update()
    {
        base.Update();
        if (NetProxy.isMultPlayer && !NetProxy.isHosting)
        {
            return;
        }
        // With no element, or while any pet is alive, the countdown is cancelled. A new 2 second
        // countdown starts on the first frame where an element is held and no pets exist. When it
        // expires, exactly one wave spawns, and no further wave comes until the countdown is
        // cancelled and rearmed.
        if (bossElementId == 0 || pets.Count != 0)
        {
            canPlaneBomb = false;
            return;
        }
        if (canPlaneBomb)
        {
            if (Time.time > planeTime && !hasPlaneBomb)
            {
                hasPlaneBomb = true;
                PlaneBomb();
            }
            return;
        }
        hasPlaneBomb = false;
        canPlaneBomb = true;
        planeTime = Time.time + 2f;
    }

    /// <summary>
    /// Left empty, so no buff can be applied to this boss.
    /// </summary>
    public override void AddBuff(Actor caster, uint damageBuffId, uint buffFigure)
    {
    }

    /// <summary>
    /// With no element, damage goes to normal HP. While an element is held, only the kernel pool
    /// drops. For example, with kernelHp 100, hits of 60 and then 50 leave 40 and then break the
    /// element.
    /// </summary>
    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        if (bossElementId == 0)
        {
            base.ReduceHp_(caster, damageValue);
            return;
        }
        // Tints the body red once per 0.3 seconds; clients show the flash even though only the
        // host applies kernel damage.
        if (!showdamage)
        {
            showdamage = true;
            bodyRender.color = Color.red;
            Invoke("ShowDamageEffect", 0.3f);
        }
        if (NetProxy.isMultPlayer && !NetProxy.isHosting)
        {
            return;
        }
        // The >= check runs before subtracting, so the unsigned kernelHp never wraps below zero.
        if (damageValue >= kernelHp)
        {
            kernelHp = 0;
            bombLevel = 0;
            bossElementId = 0;
            NetSend.BossBreak(uid);
            // Stops the running StartAI loop so that Capture can restart it from the top after the
            // stun.
            StopAllCoroutines();
            StartCoroutine(Capture());
            return;
        }
        kernelHp -= damageValue;
    }

    protected override void Die()
    {
        base.Die();
        StopAllCoroutines();
        Object.Destroy(Object.Instantiate(w3boss_die, currPos, Quaternion.identity), 2f);
        // Pets are destroyed along with the boss.
        for (int i = 0; i < pets.Count; i++)
        {
            Object.Destroy(pets[i].gameObject);
        }
        pets.Clear();
    }

    private IEnumerator StartAI()
    {
        while (true)
        {
            // Below half HP the boss is in Stage2, otherwise in Stage1. A roar and a 2 second
            // pause happen only when the stage changes.
            if ((float)actorData.currHp / (float)actorData.maxHp < 0.5f)
            {
                if (bossStatus != World3BossStatus.Stage2)
                {
                    NetSend.BossRoar(uid, transform.position, transform.eulerAngles.y);
                    bossStatus = World3BossStatus.Stage2;
                    yield return new WaitForSeconds(2f);
                }
            }
            else if (bossStatus != World3BossStatus.Stage1)
            {
                NetSend.BossRoar(uid, transform.position, transform.eulerAngles.y);
                bossStatus = World3BossStatus.Stage1;
                yield return new WaitForSeconds(2f);
            }
            // In Stage2 the boss regains an element each time a break has cleared it.
            if (bossStatus == World3BossStatus.Stage2 && bossElementId == 0)
            {
                NetSend.BossGainElement(uid, transform.position, transform.eulerAngles.y);
                yield return new WaitForSeconds(5f);
            }
            // Polls once per frame until an enemy is within 10 units; the loop waits here for as
            // long as no one is in range.
            do
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                yield return null;
            } while (targetObject == null);
            NetSend.AIUseMagic(uid, string.Concat(actorData.skills[0].skillVo.Id, "_", actorData.skills[0].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
            yield return new WaitForSeconds(1f);
            // The next step waits until the cast has finished and the boss is unlocked.
            while (hasCreateMagic || magicBase != null || isLock)
            {
                yield return null;
            }
            // Holding an element skips the 5 second stun that an unarmoured boss suffers after its
            // first cast.
            isImmune = bossElementId != 0;
            NetSend.SetImmune(uid, isImmune);
            if (!isImmune)
            {
                NetSend.BossDizzy(uid, transform.position, transform.eulerAngles.y);
                yield return new WaitForSeconds(5f);
            }
            NetSend.BossReadyFourAttack(uid, transform.position, transform.eulerAngles.y);
            // Covers BossReadyFourAttack_'s idle wait of AttackInterval plus a margin before the
            // four-attack sequence begins.
            yield return new WaitForSeconds(actorData.cfgVo.AttackInterval + 1.5f);
            do
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                yield return null;
            } while (targetObject == null);
            // The second skill is cast three times, each cast followed by a vanish lasting
            // AttackInterval. The third skill then closes the cycle.
            NetSend.AIUseMagic(uid, string.Concat(actorData.skills[1].skillVo.Id, "_", actorData.skills[1].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
            yield return new WaitForSeconds(2f);
            while (hasCreateMagic || magicBase != null || isLock)
            {
                yield return null;
            }
            NetSend.BossDisappear(uid, transform.position, transform.eulerAngles.y);
            yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
            do
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                yield return null;
            } while (targetObject == null);
            NetSend.AIUseMagic(uid, string.Concat(actorData.skills[1].skillVo.Id, "_", actorData.skills[1].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
            yield return new WaitForSeconds(2f);
            while (hasCreateMagic || magicBase != null || isLock)
            {
                yield return null;
            }
            NetSend.BossDisappear(uid, transform.position, transform.eulerAngles.y);
            yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
            do
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                yield return null;
            } while (targetObject == null);
            NetSend.AIUseMagic(uid, string.Concat(actorData.skills[1].skillVo.Id, "_", actorData.skills[1].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
            yield return new WaitForSeconds(2f);
            while (hasCreateMagic || magicBase != null || isLock)
            {
                yield return null;
            }
            NetSend.BossDisappear(uid, transform.position, transform.eulerAngles.y);
            yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
            do
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
                yield return null;
            } while (targetObject == null);
            NetSend.AIUseMagic(uid, string.Concat(actorData.skills[2].skillVo.Id, "_", actorData.skills[2].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
            yield return new WaitForSeconds(2f);
            while (hasCreateMagic || magicBase != null || isLock)
            {
                yield return null;
            }
            NetSend.BossTurnOver(uid, transform.position, transform.eulerAngles.y);
            // The 5.5 second wait outlasts BossTurnOver_'s 5 seconds of kernel exposure before the
            // loop repeats.
            yield return new WaitForSeconds(5.5f);
        }
    }

    private IEnumerator Capture()
    {
        // Waits one frame so the break handling in ReduceHp_ completes first. Then the boss drops
        // immunity and turns solid for a 3 second stun.
        yield return null;
        isImmune = false;
        obstacleCollider.enabled = true;
        w3boss_immune.SetActive(false);
        animationManager.Play(AnimationName.Dizzy);
        yield return new WaitForSeconds(3f);
        // The counter-cast waits until every status effect that blocks actions has ended.
        while (isForbid || isFrozen || isDizzy)
        {
            yield return null;
        }
        do
        {
            targetObject = CommonUtil.FindEnemy(this, transform.position, 10f);
            yield return null;
        } while (targetObject == null);
        NetSend.AIUseMagic(uid, string.Concat(actorData.skills[0].skillVo.Id, "_", actorData.skills[0].skillVo.Level), targetObject.uid, Vector2.zero, transform.position, false);
        yield return new WaitForSeconds(1f);
        while (hasCreateMagic || magicBase != null || isLock)
        {
            yield return null;
        }
        yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
        // Resumes the full loop, which re-checks the stage and, in Stage2, gains a new element.
        StartCoroutine(StartAI());
    }

    private void Disappear()
    {
        // The boss becomes invisible, immune and non-blocking. BossDisappear_ restores only the
        // shield visual, after AttackInterval.
        isImmune = true;
        bodyRender.enabled = false;
        w3boss_immune.SetActive(false);
        obstacleCollider.enabled = false;
        animationManager.Play(AnimationName.Disappear);
        Object.Destroy(Object.Instantiate(w3boss_disappear, base.transform.position, Quaternion.identity), 2f);
    }

    public void BossRoar()
    {
        animationManager.Play(AnimationName.Roar);
        Object.Destroy(Object.Instantiate(w3boos_shout, base.transform), 2f);
    }

    public void BossGainElement()
    {
        // The kernel pool comes from the config's ParameterValue, which must parse as an unsigned
        // integer.
        kernelHp = uint.Parse(actorData.cfgVo.ParameterValue);
        isImmune = true;
        w3boss_immune.SetActive(true);
        animationManager.Play(AnimationName.Learn);
        if (NetProxy.isMultPlayer)
        {
            // Online, the element is drawn from 1 upward with upper bound 7 (the random helper's
            // upper bound is also passed as the list count when indexing); offline, it is picked
            // from the local player's own elements.
            bossElementId = (uint)MathUtil.Range(1, 7, MathRandomEnum.Boss);
        }
        else
        {
            bossElementId = GameData.myData.elements[MathUtil.Range(0, GameData.myData.elements.Count, MathRandomEnum.Private)];
        }
        // Bombs created after this point read this static to choose their visual.
        World3BossBomb.element = bossElementId;
        GameObject absorbElement = Object.Instantiate(w3boss_absorbElement, base.transform);
        GameObject elementEffect = Object.Instantiate(GetEffect());
        // The orb effect flies from the local player to the kernel over 2 seconds. On arrival, the
        // absorb and orb effects are replaced by the generate-orb burst.
        Vector3 initPos = GameData.myself.transform.position;
        Vector3 position = bossKernel.transform.position;
        DOTween.To(() => initPos, delegate (Vector3 x)
        {
            elementEffect.transform.position = x;
        }, position, 2f).onComplete = delegate ()
        {
            Object.Destroy(absorbElement);
            Object.Destroy(elementEffect);
            Object.Destroy(Object.Instantiate(w3boss_generateOrb, base.transform), 2f);
        };
    }

    public void BossDizzy()
    {
        Object.Destroy(Object.Instantiate(dizzyEffect, dizzyPos), 5f);
        animationManager.Play(AnimationName.Dizzy);
    }

    public void BossBreak()
    {
        // Mirrors the state reset that ReduceHp_ performs when the kernel empties. It also hides
        // the kernel and shield and clears active magic.
        kernelHp = 0;
        bombLevel = 0;
        bossElementId = 0;
        Object.Destroy(Object.Instantiate(w3boss_generateOrb, bossKernel.transform.position, Quaternion.identity), 2f);
        Object.Destroy(Object.Instantiate(w3boss_immuneBroken, bossKernel.transform.position, Quaternion.identity), 2f);
        w3boss_immune.SetActive(false);
        bossKernel.SetActive(false);
        ClearMagic();
    }

    public void BossReadyFourAttack()
    {
        StartCoroutine(BossReadyFourAttack_());
    }

    private IEnumerator BossReadyFourAttack_()
    {
        animationManager.Play(AnimationName.Idle);
        yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
        animationManager.Play(AnimationName.AttackReady);
    }

    public void BossDisappear()
    {
        StartCoroutine(BossDisappear_());
    }

    private IEnumerator BossDisappear_()
    {
        Disappear();
        yield return new WaitForSeconds(actorData.cfgVo.AttackInterval);
        w3boss_immune.SetActive(bossElementId != 0);
    }

    public void BossTurnOver()
    {
        StartCoroutine(BossTurnOver_());
    }

    private IEnumerator BossTurnOver_()
    {
        isImmune = false;
        // The kernel is shown and the boss is hittable for 5 seconds, which is the window in which
        // ReduceHp_ can drain kernelHp. After that, immunity and the shield return if the element
        // survived.
        bossKernel.SetActive(bossElementId != 0);
        w3boss_immune.SetActive(false);
        animationManager.Play(AnimationName.Pull);
        yield return new WaitForSeconds(5f);
        animationManager.Play(AnimationName.Idle);
        bossKernel.SetActive(false);
        isImmune = bossElementId != 0;
        w3boss_immune.SetActive(bossElementId != 0);
    }

    private GameObject GetEffect()
    {
        // Maps 1 fire, 2 water, 3 earth, 4 lightning and 5 cold; every other value falls back to
        // the dark orb.
        if (bossElementId == 1)
        {
            return w3boss_elementOrb_fire;
        }
        if (bossElementId == 2)
        {
            return w3boss_elementOrb_water;
        }
        if (bossElementId == 3)
        {
            return w3boss_elementOrb_earth;
        }
        if (bossElementId == 4)
        {
            return w3boss_elementOrb_lighting;
        }
        if (bossElementId == 5)
        {
            return w3boss_elementOrb_cold;
        }
        return w3boss_elementOrb_dark;
    }

    private void PlaneBomb()
    {
        // Raises bombLevel by one per wave, up to 5.
        bombLevel++;
        bombLevel = Mathf.Min(5, bombLevel);
        int mapSizeX = Singleton<MapManager>.Instance.currRoom.mapSizeX;
        int mapSizeY = Singleton<MapManager>.Instance.currRoom.mapSizeY;
        int offsetX = Singleton<MapManager>.Instance.currRoom.offsetX;
        int offsetY = Singleton<MapManager>.Instance.currRoom.offsetY;
        // The bombs go at the quarter and three-quarter points of the room on each axis. For a
        // 20x16 room with offset (0,0), that gives grids (5,4), (15,4), (5,12) and (15,12).
        int x = (int)((float)mapSizeX * 0.25f) + offsetX;
        int y = (int)((float)mapSizeY * 0.25f) + offsetY;
        CreateBomb(new Vector2(x, y));
        x = (int)((float)mapSizeX * 0.75f) + offsetX;
        y = (int)((float)mapSizeY * 0.25f) + offsetY;
        CreateBomb(new Vector2(x, y));
        x = (int)((float)mapSizeX * 0.25f) + offsetX;
        y = (int)((float)mapSizeY * 0.75f) + offsetY;
        CreateBomb(new Vector2(x, y));
        x = (int)((float)mapSizeX * 0.75f) + offsetX;
        y = (int)((float)mapSizeY * 0.75f) + offsetY;
        CreateBomb(new Vector2(x, y));
    }

    private void CreateBomb(Vector2 grid)
    {
        // Spawns the actor whose config Id follows the boss's, as an enemy in this room. Its
        // position is a grid found within range 2 of the target point using a random seed.
        Singleton<MapManager>.Instance.CreateActor(actorData.cfgVo.Id + 1, MapManager.GetPos(MapManager.FindGridByRange(MapManager.GetPos(grid), 2, 0, MathUtil.GetRand(MathRandomEnum.Private))), CampType.Enemy, mapRoom.roomId, uid, uid, 0f, true);
    }
}
