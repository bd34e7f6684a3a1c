using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A hero. The local one (GameData.myself) is driven by PlayerInput through MoveState/MoveDirect and
/// AttackState/AttackDirect and sends its state to the room; remote ones follow the synced states and
/// positions. PlayerGhost holds the same input code in small.
/// </summary>
public class Player : Actor
{
    [HideInInspector]
    public bool attackStatus;
    [HideInInspector]
    public bool moveStatus;
    [HideInInspector]
    public Vector2 moveDirect;
    [HideInInspector]
    public bool isForbidOprate;
    [HideInInspector]
    public bool isGhost;
    [HideInInspector]
    public PlayerGhost playerGhost;
    public Rigidbody2D rigidbody2d;
    [HideInInspector]
    public HeadSkill headSkill;
    [HideInInspector]
    public Actor deadTarget;
    [HideInInspector]
    public Vector3 diePos;

    private float energyTime;

    protected override void Awake()
    {
        base.Awake();
        if (rigidbody2d == null)
        {
            rigidbody2d = GetComponent<Rigidbody2D>();
        }
    }

    protected override void Update()
    {
        base.Update();
        if (isDead)
        {
            return;
        }
        Vector3 pos = transform.position;
        if (uid != NetProxy.userId)
        {
            // Remote heroes ease toward the last synced position.
            if (NetProxy.isMultPlayer)
            {
                transform.position = Vector3.Lerp(destination, pos, 0.85f);
            }
            return;
        }
        if (moveStatus)
        {
            Vector3 dir = (Vector3)moveDirect.normalized * (moveDirect.magnitude / 50f);
            // 0.018 a frame at 60 frames a second, on scaled time (a pause stops it).
            pos += dir * 0.018f * 60f * Time.deltaTime * actorData.cfgVo.MoveSpeed * speed * attackSpeed * actorData.moveSpeed;
            transform.position = pos;
        }
        if (GameData.frameCount % 4 == 0)
        {
            NetSend.TransformSyn(uid, Singleton<MapManager>.Instance.currWorldLevel, pos, transform.eulerAngles);
        }
        // Energy comes back by reSpValue each second.
        if (Time.time > energyTime)
        {
            energyTime = Time.time + 1;
            if (actorData.reSpValue > 0 && actorData.currSpValue < actorData.maxSpValue)
            {
                AddEnergy(actorData.reSpValue);
            }
        }
    }

    public void MoveState(bool value)
    {
        moveStatus = value;
        NetSend.MoveStatus(uid, moveStatus);
        UpdateAnimation();
    }

    public void MoveDirect(Vector2 value)
    {
        if (moveStatus)
        {
            moveDirect = value;
            if (!attackStatus)
            {
                UpdateDirect(moveDirect);
            }
        }
    }

    public void UpdateAnimation()
    {
        if (attackStatus)
        {
            animationManager.Play(moveStatus ? AnimationName.HeroSkillAttackMove : AnimationName.HeroSkillAttackStand);
        }
        else
        {
            animationManager.Play(moveStatus ? AnimationName.Run : AnimationName.Idle);
        }
    }

    public void UpdateMagicDirect(Vector2 direct)
    {
        if (magicBase != null)
        {
            magicBase.UpdateDirect(direct);
            UpdateDirect(attackDirect);
        }
    }

    /// <summary>
    /// Press: casts the selected combo (or the plain attack with no element selected) when it is off
    /// cooldown and the energy pays its SpCost steps, and gives the caster the skill's SelfBuff. Release:
    /// ends the magic and resets the combo.
    /// </summary>
    public void AttackState(bool value)
    {
        if (attackStatus == value)
        {
            return;
        }
        attackStatus = value;
        int elementCount = GameData.elements.Count;
        if (attackStatus)
        {
            if (elementCount == 0)
            {
                currSkillData = actorData.skills.Count > 0 ? actorData.skills[0] : null;
            }
            bool success = false;
            if (currSkillData != null && Time.time > currSkillData.cdTime)
            {
                uint cost = EnergyCost(currSkillData.skillVo.SpCost);
                if (actorData.currSpValue >= cost)
                {
                    success = true;
                    currSkillData.cdTime = Time.time + currSkillData.skillVo.CD;
                    if (cost > 0)
                    {
                        actorData.currSpValue -= cost;
                        UpdateEnergy();
                        NetSend.UpdateEnergy(uid, actorData.currSpValue);
                    }
                    NetSend.UseMagic(this, currSkillData.skillVo);
                    // The cast's own buff lands on its caster (water wets it, which puts out a burn).
                    if (!string.IsNullOrEmpty(currSkillData.skillVo.SelfBuff))
                    {
                        NetSend.AddBuff(uid, currSkillData.skillVo.SelfBuff, "0");
                    }
                    TriggerElements(TriggerSkillType.Press);
                    EventSystem.DispatchEvent(EventType.UseMagic, null);
                }
                else if (headBar != null)
                {
                    headBar.ShowNoEnergy(currSkillData.skillVo.SpCost);
                }
            }
            if (elementCount > 0)
            {
                EventSystem.DispatchEvent(EventType.UseSkill, success);
                if (success)
                {
                    EventSystem.DispatchEvent(EventType.UseSkill_Guide, (uint)elementCount);
                }
            }
        }
        else
        {
            NetSend.ClearMagic(uid);
            TriggerElements(TriggerSkillType.Release);
            currSkillData = null;
        }
        NetSend.AttckStatus(uid, attackStatus);
        if (elementCount > 0)
        {
            GameData.elements.Clear();
            EventSystem.DispatchEvent(EventType.ClearElement, null);
        }
        UpdateAnimation();
    }

    public void AttackDirect(Vector2 value)
    {
        attackDirect = value * 0.035f;
        NetSend.AttackDirect(uid, attackDirect);
    }

    /// <summary>
    /// Energy of the first count steps of the bar.
    /// </summary>
    private uint EnergyCost(uint count)
    {
        uint cost = 0;
        for (int i = 0; i < count && i < actorData.spEnergy.Count; i++)
        {
            cost += actorData.spEnergy[i];
        }
        return cost;
    }

    /// <summary>
    /// Each carried element casts its trigger skill of this kind, if it has been levelled up.
    /// </summary>
    private void TriggerElements(TriggerSkillType type)
    {
        if (uid != NetProxy.userId)
        {
            return;
        }
        foreach (uint element in actorData.elements)
        {
            NetSend.TriggerMagic(uid, element, (int)type);
        }
    }

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        if (caster != null)
        {
            deadTarget = caster;
        }
        base.ReduceHp_(caster, damageValue);
        if (damageValue > 0 && !isDead)
        {
            TriggerElements(TriggerSkillType.Damage);
        }
    }

    public override void DropDie(Vector3 pos)
    {
        if (!isDead && uid == NetProxy.userId)
        {
            NetSend.ShowDropDie(uid, pos);
        }
        base.DropDie(pos);
    }

    public void ShowDropDie(Vector3 pos)
    {
        DropDie(pos);
    }

    /// <summary>
    /// The local hero's death: the spot to revive at is kept and the server told (MainUI opens the
    /// revive window).
    /// </summary>
    protected override void Over(bool drop = false)
    {
        base.Over(drop);
        diePos = drop ? standPos : transform.position;
        if (uid != NetProxy.userId)
        {
            return;
        }
        moveStatus = false;
        attackStatus = false;
        NetSend.PlayerDie(true);
        ReportManager.ReportDie();
    }

    public override void Revive(Vector3 pos)
    {
        base.Revive(pos);
        isGhost = false;
        playerGhost = null;
        if (uid == NetProxy.userId)
        {
            actorData.currSpValue = actorData.maxSpValue;
            UpdateEnergy();
            NetSend.PlayerDie(false);
        }
        // Enemies leave a reviving hero alone for a moment.
        isPlayerReviving = true;
        animationManager.Play(AnimationName.Revive);
        Invoke("ReviveOver", 1f);
    }

    private void ReviveOver()
    {
        isPlayerReviving = false;
        UpdateAnimation();
    }

    public override void ClearMagic()
    {
        attackStatus = false;
        base.ClearMagic();
        if (!isAI && !isDead)
        {
            MoveState(moveStatus);
        }
    }

    protected override void TickBuff(Buff buff)
    {
        base.TickBuff(buff);
        // The arena star buff scores for its holder every tick.
        if (buff.vo.Type == (uint)BuffType.Arena && uid == NetProxy.userId)
        {
            actorData.arenaScore += (uint)buff.vo.ParamValue1;
            NetSend.UpdateArenaScore(uid, actorData.arenaScore);
        }
    }

    public void GainADecoration(uint cfgId)
    {
        actorData.accessory.Add(cfgId);
        actorData.UpdateData();
        UpdateHp();
        UpdateEnergy();
    }

    public void AbandonADecoration(uint cfgId)
    {
        actorData.accessory.Remove(cfgId);
        actorData.UpdateData();
        UpdateHp();
        UpdateEnergy();
    }
}
