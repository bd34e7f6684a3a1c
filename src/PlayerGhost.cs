/*
 * The ghost form of a player Actor, which collects souls to revive. Start links the ghost to its
 * owning Player, marks that player as a ghost and makes the ghost immune. For the local owner,
 * Start also sets the UI icons, camera target and skill. Update moves remote ghosts toward the
 * network destination. For the local ghost, Update moves by moveDirect and sends the transform
 * every fourth frame. MoveState, MoveDirect, AttackState and AttackDirect take input and send it
 * over the network. GetSoul sends a revive request at five souls. Revive hides the ghost, and one
 * second later Revive_ sends a revive for the owner, hands the camera back and destroys the ghost.
 * The hp, buff, energy, damage and death overrides are empty, so the ghost ignores those effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerGhost : Actor
{
    [HideInInspector]
    public Player player;

    /// <summary>
    /// 已经结了的怪数量
    /// </summary>
    [HideInInspector]
    public int monsterSoulNum;

    /// <summary>
    /// 攻击状态
    /// </summary>
    [HideInInspector]
    public bool attackStatus;

    /// <summary>
    /// 攻击方向
    /// </summary>
    [HideInInspector]
    public Vector2 attackDirect;

    /// <summary>
    /// 移动状态
    /// </summary>
    [HideInInspector]
    public bool moveStatus;

    /// <summary>
    /// 移动方向
    /// </summary>
    [HideInInspector]
    public Vector2 moveDirect;

    /// <summary>
    /// 技能数据
    /// </summary>
    [HideInInspector]
    public SkillData ghostSkillData;

    [HideInInspector]
    public int skillIndex;

    /// <summary>
    /// Set only when an attack actually cast magic, so releasing the attack restarts the cooldown
    /// only in that case.
    /// </summary>
    [HideInInspector]
    public bool useMagic;

    /// <summary>
    /// Makes sure NetSend.Revive from GetSoul is sent only once.
    /// </summary>
    private bool isRevive = false;

    protected override void Start()
    {
        // The owner must be a Player. If the as-cast yields null, the next line throws.
        player = Find(ownerId) as Player;
        player.playerGhost = this;
        player.isGhost = true;
        isImmune = true;
        if (ownerId == NetProxy.userId)
        {
            // ParameterValue must hold at least two '|'-separated entries, one for each icon.
            string[] two_skills = actorData.cfgVo.ParameterValue.Split('|');
            Singleton<MainUI>.Instance.GhostHideIcon(two_skills[0], two_skills[1]);
            Singleton<CameraManager>.Instance.SetTarget(transform);
            // The local ghost starts with its obstacle collider off. The wall trigger handlers
            // switch it on and off.
            obstacleCollider.enabled = false;
            ghostSkillData = actorData.skills[0];

            animationManager.Play(AnimationName.Rise);
            // The tip shows the configured total in parameter 36 minus the souls collected so far.
            EventSystem.DispatchEvent(EventType.GhostTip, new object[] { StringUtil.replace(LanguageManager.GetText("210244"), (int.Parse(ParameterCFG.items["36"].Value) - monsterSoulNum).ToString()), true });
        }
        // base.Start runs after the owner link and the local setup.
        base.Start();
    }

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    protected override void OnDisable()
    {
        base.OnDisable();
    }

    protected override void Update()
    {
        Vector3 pos = transform.position;
        if (ownerId != NetProxy.userId)
        {
            // Lerp(destination, pos, 0.85) keeps 85% of the current position. For example, at x 0
            // with destination 10 the ghost moves to 1.5, closing 15% of the gap each frame.
            pos = Vector3.Lerp(destination, pos, 0.85f);
            // A remote ghost faces right when moving right. Otherwise it flips only if its synced
            // attack direction points left.
            if (destination.x > pos.x)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else
            {
                if (attackDirect.x < 0)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                }
            }

            transform.position = pos;
        }
        else
        {
            if (moveStatus)
            {
                // The joystick vector is rescaled so that a magnitude of 50 gives a unit length,
                // and smaller deflections move proportionally slower.
                Vector3 dir = (Vector3)moveDirect.normalized * (moveDirect.magnitude / 50f);
                // The step is applied once per frame with no deltaTime factor, multiplied by the
                // configured, current and attack speed factors.
                Vector3 currPos = dir * 0.018f * actorData.cfgVo.MoveSpeed * speed * attackSpeed * actorData.moveSpeed;
                pos = transform.position + currPos;
                transform.position = pos;
            }

            // Sends the position only on every fourth frame to limit network traffic.
            if (GameData.frameCount % 4 == 0)
            {
                NetSend.TransformSyn(uid, NetProxy.shortInfo.WorldLevel, pos, transform.eulerAngles);
            }
        }
    }

    public void GetSoul()
    {
        if (NetProxy.userId == ownerId)
        {
            monsterSoulNum++;
            EventSystem.DispatchEvent(EventType.GhostTip, new object[] { StringUtil.replace(LanguageManager.GetText("210244"), (int.Parse(ParameterCFG.items["36"].Value) - monsterSoulNum).ToString()), true });
            // The threshold of 5 matches the GhostSoul gate, which stops pickups once five souls
            // are held.
            if (monsterSoulNum >= 5 && !isRevive)
            {
                isRevive = true;
                NetSend.Revive(uid, transform.position);
            }
        }
    }

    /// <summary>
    /// 移动状态
    /// </summary>
    /// <param name="value"></param>
    public void MoveState(bool value)
    {
        moveStatus = value;
        NetSend.MoveStatus(uid, moveStatus);
        // Besides the network send, refreshing the animation here keeps the Run/Idle pose in step
        // with moveStatus.
        UpdateAnimation();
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

    /// <summary>
    /// 魔法方向
    /// </summary>
    /// <param name="direct"></param>
    public void UpdateMagicDirect(Vector2 direct)
    {
        if (magicBase != null)
        {
            magicBase.UpdateDirect(direct);

            // Facing follows the stored attackDirect, not the direct argument.
            if (attackDirect.x > 0)
            {
                transform.eulerAngles = new Vector3(0, 0, 0);
            }
            else if (attackDirect.x < 0)
            {
                transform.eulerAngles = new Vector3(0, 180, 0);
            }
        }
    }

    /// <summary>
    /// 移动方向
    /// </summary>
    /// <param name="value"></param>
    public void MoveDirect(Vector2 value)
    {
        // Direction input is ignored while not moving. While attacking, the facing stays with the
        // attack.
        if (moveStatus)
        {
            moveDirect = value;

            //非攻击状态需要调整方向
            if (!attackStatus)
            {
                UpdateDirect(moveDirect);
            }
        }
    }

    /// <summary>
    /// 攻击状态
    /// </summary>
    /// <param name="value"></param>
    public void AttackState(bool value)
    {
        // Returns when the state is unchanged, so the network sends and the cooldown logic run
        // only on real transitions.
        if ((attackStatus && value == true) || (!attackStatus && value == false))
        {
            return;
        }

        attackStatus = value;

        // The ghost always casts its own skill, ghostSkillData, never another one.
        currSkillData = ghostSkillData;

        if (attackStatus)
        {
            // cdTime is an absolute time. A cast is allowed only after it, and each cast pushes it
            // 0.5 seconds ahead.
            if (currSkillData != null && Time.time > currSkillData.cdTime)
            {
                useMagic = true;
                currSkillData.cdTime = Time.time + 0.5f;
                NetSend.UseMagic(this, currSkillData.skillVo);
                EventSystem.DispatchEvent(EventType.UseMagic, null);
            }
        }
        else
        {
            NetSend.ClearMagic(uid);
            // On release the 0.5 second cooldown restarts only if this press actually cast magic.
            if (useMagic)
            {
                useMagic = false;
                if (currSkillData != null)
                {
                    currSkillData.cdTime = Time.time + 0.5f;
                }
            }
        }

        NetSend.AttckStatus(ownerId, attackStatus);
        // Clears the shared GameData.elements collection on each attack state change.
        GameData.elements.Clear();
        UpdateAnimation();
    }

    /// <summary>
    /// 攻击方向
    /// </summary>
    /// <param name="value"></param>
    public void AttackDirect(Vector2 value)
    {
        // The raw input is scaled by 0.035 before it is stored and sent.
        attackDirect = value * 0.035f;
        NetSend.AttackDirect(ownerId, attackDirect);
    }

    public override void Revive(Vector3 pos)
    {
        Invoke("Revive_", 1f);
        gameObject.SetActive(false);
        Singleton<ResourceManager>.Instance.LoadEffect("Ghost_Revive", (effect) =>
        {
            Destroy(Instantiate(effect, transform.position, Quaternion.identity), 1);
        });
    }

    /// <summary>
    /// Runs one second after Revive. Only the owning client sends the owner's revive and returns
    /// the camera to the player. Every client destroys its ghost copy.
    /// </summary>
    private void Revive_()
    {
        if (NetProxy.userId == ownerId)
        {
            NetSend.Revive(ownerId, transform.position);

            Singleton<CameraManager>.Instance.SetTarget(player.transform);
        }

        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The obstacle collider is on only while the ghost overlaps a wall-only layer. Enter and
        // Stay switch it on, and Exit switches it off.
        if (LayerUtil.IsOnlyWall(collision.gameObject.layer))
        {
            obstacleCollider.enabled = true;
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        if (LayerUtil.IsOnlyWall(collision.gameObject.layer))
        {
            obstacleCollider.enabled = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (LayerUtil.IsOnlyWall(collision.gameObject.layer))
        {
            obstacleCollider.enabled = false;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (ownerId == NetProxy.userId)
        {
            Singleton<MainUI>.Instance.GhostOverShowIcon();
        }
    }

    /// <summary>
    /// This override and the ones below are empty, so none of the base damage, healing, buff,
    /// energy or death behaviour runs for a ghost.
    /// </summary>
    public override void AddHp(uint value)
    {
    }

    public override void AddBuff(Actor caster, uint damageBuffId, uint buffFigure)
    {
    }

    public override void AddEnergy(uint value, bool showEffect = false)
    {
    }

    public override void AddHpByRedBead(uint value)
    {
    }

    public override void CancelAction()
    {
    }

    public override void DamageDie()
    {
    }

    protected override void Die()
    {
    }

    public override void DropDie(Vector3 pos)
    {
    }

    protected override void Over(bool drop = false)
    {
    }

    public override void UpdateEnergy()
    {
    }

    protected override void ReduceHp(Actor caster, Dictionary<int, uint> damages, uint mainElement, string buffs, string buffFigures, Vector2 direct, bool isMainSkill = true)
    {
    }

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
    }

    /// <summary>
    /// Resets the attack state, destroys any active magic and restores attackSpeed to 1. A non-AI
    /// ghost then re-sends its current move state.
    /// </summary>
    public override void ClearMagic()
    {
        attackStatus = false;
        if (magicBase != null)
        {
            magicBase.MagicDestory();
            magicBase = null;
        }

        attackSpeed = 1;
        hasCreateMagic = false;
        if (!isAI)
        {
            MoveState(moveStatus);
        }

        UpdateAnimation();
    }
}
