using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Every unit on the map: player, monster, boss, summon. Holds the stats (actorData), the room lists it
/// belongs to, the hp and energy path, buffs and the death sequence: ReduceHp → ReduceHp_ → DamageDie →
/// Die → Over. AIBase, Movement and AnimationManager sit on the same object.
/// </summary>
public class Actor : SceneBase
{
    public delegate void ExecuteAttack();

    public ActorData actorData;
    public Actor targetObject;
    public Actor master;
    public Actor beHitObject;
    public List<Actor> pets = new List<Actor>();
    public CampType campType;
    public MapRoom mapRoom;
    public HeadBar headBar;
    public MapTerrainBuff mapTerrainBuff;
    [HideInInspector]
    public AnimationManager animationManager;
    [HideInInspector]
    public Movement movement;
    [HideInInspector]
    public MagicBase magicBase;
    public List<MagicBase> magicList = new List<MagicBase>();
    public SkillData currSkillData;
    public ExecuteAttack executeAttack;

    public Transform attackPos;
    public Transform dizzyPos;
    public Collider2D obstacleCollider;
    public Collider2D triggerCollider;
    public CircleCollider2D circleCollider2D;
    public SpriteRenderer bodyRender;

    public Vector2 attackDirect;
    public Vector3 destination;
    public float beHitTime;
    public float attackInterval;    // absolute time of the next AI attack
    public float damageAdd = 1;
    public float speed = 1;
    public float attackSpeed = 1;
    public float scale = 1;
    public uint cumulationDamage;

    public bool isAI;
    public bool isDead;
    public bool isImmune;
    public bool isForbid;
    public bool isFly;
    public bool hasCreateMagic;
    public bool isCallAcotr;
    public bool isAnger;
    public bool isRise;
    public bool isBlind;
    public bool isDizzy;
    public bool isFrozen;
    public bool isStay;
    public bool isHiding;
    public bool isPlayerReviving;
    public bool isVisible = true;
    public bool showdamage;

    public Dictionary<uint, Buff> buffList = new Dictionary<uint, Buff>();
    private Dictionary<int, float> reduceSpeeds = new Dictionary<int, float>();
    private float figureTime;
    private bool isDrop;
    protected Vector3 standPos;     // last position on solid ground

    /// <summary>
    /// Locked by a buff (frozen, stunned, asleep) or dead: the AI only waits.
    /// </summary>
    public bool isLock
    {
        get { return isFrozen || isDizzy || isDead; }
    }

    /// <summary>
    /// Owned by another client: another player's hero, or in a match on a guest anything but a hero (the host's).
    /// </summary>
    protected bool isRemote
    {
        get { return this is Player ? uid != NetProxy.userId : NetProxy.isMultPlayer && !NetProxy.isHosting; }
    }

    public Vector3 currPos
    {
        get { return transform.position; }
    }

    protected override void Awake()
    {
        base.Awake();
        animationManager = GetComponent<AnimationManager>();
        movement = GetComponent<Movement>();
        if (attackPos == null)
        {
            attackPos = transform;
        }
    }

    protected override void Start()
    {
        base.Start();
        if (actorData != null)
        {
            isFly = actorData.cfgVo.Fly == 1;
        }
        standPos = transform.position;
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
        if (isDead || actorData == null)
        {
            return;
        }
        UpdateBuff();
        // Holes and deep water swallow walkers that stand on no trap; the owner of the actor decides.
        if (isFly || mapRoom == null || isOnFallTrap || isOnFloatIceTrap || isOnMoveGridTrap)
        {
            return;
        }
        if (isRemote)
        {
            return;
        }
        if (Singleton<MapManager>.Instance.TerrainIsFall(transform.position))
        {
            DropDie(transform.position);
        }
        else
        {
            standPos = transform.position;
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        if (headBar != null)
        {
            Destroy(headBar.gameObject);
        }
        if (master != null)
        {
            master.pets.Remove(this);
        }
        if (mapRoom != null)
        {
            LeaveRoom(mapRoom);
        }
    }

    #region hp and energy

    /// <summary>
    /// A skill hit: BaseDamage (scaled by the charge addPower) times the caster's damage boosts, in the
    /// skill's main element, with the skill's buffs.
    /// </summary>
    public void ReduceHp(Actor caster, SkillLevelVo skillVo, Vector2 direct = default(Vector2), float addPower = 0)
    {
        if (isDead || isImmune)
        {
            return;
        }
        float rate = 1;
        if (caster != null)
        {
            rate = caster.damageAdd * (1 + caster.BuffValue(BuffType.DamageAdd));
            DecorationVo attr = ItemUtil.IsHaveDecorationType(DecorationType.AttackAttrDamage, caster);
            if (attr != null && uint.Parse(attr.Parameter1) == skillVo.MianElement)
            {
                rate *= 1 + float.Parse(attr.Parameter2);
            }
            DecorationVo all = ItemUtil.IsHaveDecorationType(DecorationType.AllAttrDamage, caster);
            if (all != null)
            {
                rate *= 1 + float.Parse(all.Parameter1);
            }
            if (skillVo.SpGet > 0)
            {
                caster.AddEnergy(skillVo.SpGet);
            }
        }
        Dictionary<int, uint> damages = new Dictionary<int, uint>();
        damages.Add((int)skillVo.MianElement, (uint)(CommonUtil.GetDamage(skillVo.BaseDamage, addPower) * rate));
        ReduceHp(caster, damages, skillVo.MianElement, skillVo.Buff, skillVo.BuffFigure, direct);
    }

    /// <summary>
    /// Damage from the map (traps, bombs, terrain): a BaseDamage string with no caster.
    /// </summary>
    public void ReduceHp(string damage, uint mainElement, float addPower = 0, string buffs = "", string buffFigures = "")
    {
        ReduceHp(CommonUtil.GetDamage(damage, addPower), mainElement, buffs, buffFigures);
    }

    public void ReduceHp(uint damage, uint mainElement = 0, string buffs = "", string buffFigures = "")
    {
        Dictionary<int, uint> damages = new Dictionary<int, uint>();
        damages.Add((int)mainElement, damage);
        ReduceHp(null, damages, mainElement, buffs, buffFigures, Vector2.zero);
    }

    /// <summary>
    /// Damages keyed by element: each is cancelled by the target's immunities and scaled by the element
    /// conflicts with the target's attributes, then the buffs land and the sum comes off the hp.
    /// </summary>
    protected virtual void ReduceHp(Actor caster, Dictionary<int, uint> damages, uint mainElement, string buffs, string buffFigures, Vector2 direct, bool isMainSkill = true)
    {
        if (isDead || isImmune)
        {
            return;
        }
        DecorationVo immuneAttr = ItemUtil.IsHaveDecorationType(DecorationType.ImmuneAttrDamage, this);
        DecorationVo immuneRate = ItemUtil.IsHaveDecorationType(DecorationType.ImmuneDamageRate, this);
        List<uint> attributes = Elements(actorData.cfgVo.WeaknessAttribute);
        foreach (BuffAttributeVo attr in BuffAttributeCFG.items.Values)
        {
            if (attr.BuffId.Split('|').Any(id => id != "" && buffList.ContainsKey(uint.Parse(id))))
            {
                attributes.Add(attr.Attr);
            }
        }
        float total = 0;
        foreach (KeyValuePair<int, uint> damage in damages)
        {
            uint element = (uint)damage.Key;
            if (Elements(actorData.cfgVo.ImmuneAttribute).Contains(element) || (immuneAttr != null && uint.Parse(immuneAttr.Parameter1) == element))
            {
                continue;
            }
            float rate = 1;
            foreach (AttributeConflictVo conflict in AttributeConflictCFG.items.Values)
            {
                if (conflict.Atribute1 == element && attributes.Contains(conflict.Atribute2))
                {
                    rate *= conflict.DamageBonus;
                }
            }
            total += damage.Value * rate;
        }
        total *= (1 - BuffValue(BuffType.DefendDamagePer)) * (1 + BuffValue(BuffType.AddDamageToSelf));
        if (immuneRate != null)
        {
            total *= 1 - float.Parse(immuneRate.Parameter1);
        }
        AddBuff(caster, buffs, buffFigures);
        ReduceHp_(caster, (uint)Mathf.Max(total, 0));
    }

    /// <summary>
    /// Takes the damage off the hp; at 0 the actor dies (the death is sent to the room first).
    /// </summary>
    protected virtual void ReduceHp_(Actor caster, uint damageValue)
    {
        if (isDead || damageValue == 0)
        {
            return;
        }
        // In a match every client plays each hit, but only the actor's owner (its player, else the host) takes the
        // hp off and sends the new total; counted on each client, one hit would come off twice.
        if (NetProxy.isMultPlayer && isRemote)
        {
            return;
        }
        cumulationDamage += damageValue;
        actorData.currHp = damageValue >= actorData.currHp ? 0 : actorData.currHp - damageValue;
        UpdateHp();
        if (actorData.currHp > 0)
        {
            NetSend.UpdateReduceHp(uid, actorData.currHp);
            return;
        }
        if (NetProxy.isMultPlayer)
        {
            NetSend.DamageDie(uid, transform.position);
        }
        DamageDie();
    }

    public virtual void AddHp(uint value)
    {
        if (isDead)
        {
            return;
        }
        actorData.currHp = (uint)System.Math.Min((ulong)actorData.currHp + value, actorData.maxHp);
        UpdateHp();
        NetSend.UpdateAddHp(uid, actorData.currHp);
    }

    /// <summary>
    /// Heal from a red bead; the RedBeadRelifeAdd accessory adds its Parameter1 share.
    /// </summary>
    public virtual void AddHpByRedBead(uint value)
    {
        DecorationVo decoration = ItemUtil.IsHaveDecorationType(DecorationType.RedBeadRelifeAdd, this);
        AddHp(decoration == null ? value : (uint)(value * (1 + float.Parse(decoration.Parameter1))));
    }

    public virtual void AddEnergy(uint value, bool showEffect = false)
    {
        if (isDead)
        {
            return;
        }
        actorData.currSpValue = (uint)System.Math.Min((ulong)actorData.currSpValue + value, actorData.maxSpValue);
        UpdateEnergy();
        NetSend.UpdateEnergy(uid, actorData.currSpValue);
    }

    public void UpdateHp()
    {
        if (headBar != null)
        {
            headBar.UpdateHp(actorData.currHp, actorData.maxHp);
        }
    }

    public virtual void UpdateEnergy()
    {
        if (headBar != null)
        {
            headBar.UpdateEnergy(actorData.currSpValue, actorData.maxSpValue, actorData.spEnergy);
        }
    }

    #endregion

    #region death and revive

    public virtual void DamageDie()
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        actorData.currHp = 0;
        animationManager.Play(AnimationName.Death);
        Die();
    }

    /// <summary>
    /// Death by falling into a hole or deep water: the body sinks away.
    /// </summary>
    public virtual void DropDie(Vector3 pos)
    {
        if (isDead)
        {
            return;
        }
        isDead = true;
        isDrop = true;
        actorData.currHp = 0;
        UpdateHp();
        transform.position = pos;
        transform.DOScale(Vector3.zero, 0.5f);
        Die();
    }

    /// <summary>
    /// Leaves the room's living lists for its dead, stops casting, counts an enemy's kill and lets the
    /// level check its end.
    /// </summary>
    protected virtual void Die()
    {
        isDead = true;
        if (campType == CampType.Enemy)
        {
            DataManager.KillMonster(actorData.cfgVo.Id);
        }
        if (movement != null)
        {
            movement.Stop();
        }
        ClearMagic();
        if (obstacleCollider != null)
        {
            obstacleCollider.enabled = false;
        }
        if (mapRoom != null)
        {
            LeaveRoom(mapRoom);
            mapRoom.allDeadUnits.Add(this);
            Singleton<MapManager>.Instance.CheckLevel();
        }
        Over(isDrop);
    }

    /// <summary>
    /// End of the death sequence; a fallen body is hidden.
    /// </summary>
    protected virtual void Over(bool drop = false)
    {
        if (drop)
        {
            SetVisible(false);
        }
    }

    public virtual void Revive(Vector3 pos)
    {
        isDead = false;
        isDrop = false;
        transform.position = pos;
        transform.localScale = Vector3.one * scale;
        actorData.currHp = actorData.maxHp;
        UpdateHp();
        SetVisible(true);
        if (obstacleCollider != null)
        {
            obstacleCollider.enabled = true;
        }
        if (mapRoom != null)
        {
            mapRoom.allDeadUnits.Remove(this);
            JoinRoom(mapRoom);
        }
        animationManager.Play(AnimationName.Idle);
    }

    #endregion

    #region room, state

    public void EnterRoom(MapRoom room)
    {
        if (mapRoom != null)
        {
            LeaveRoom(mapRoom);
        }
        mapRoom = room;
        JoinRoom(room);
    }

    private void JoinRoom(MapRoom room)
    {
        List<Actor> list = campType == CampType.Friend ? room.friends : campType == CampType.Enemy ? room.enemys : room.neutrals;
        if (!list.Contains(this)) list.Add(this);
        if (campType == CampType.Enemy && actorData.cfgVo.Type == 2 && !room.boss.Contains(this)) room.boss.Add(this);
        if (!room.allUnits.Contains(this)) room.allUnits.Add(this);
    }

    private void LeaveRoom(MapRoom room)
    {
        room.boss.Remove(this);
        room.enemys.Remove(this);
        room.friends.Remove(this);
        room.neutrals.Remove(this);
        room.allUnits.Remove(this);
    }

    public virtual void ClearMagic()
    {
        if (magicBase != null)
        {
            magicBase.MagicDestory();
            magicBase = null;
        }
        hasCreateMagic = false;
        attackSpeed = 1;
    }

    public void SetVisible(bool visible)
    {
        isVisible = visible;
        foreach (Renderer render in GetComponentsInChildren<Renderer>())
        {
            render.enabled = visible;
        }
        if (headBar != null)
        {
            headBar.gameObject.SetActive(visible && !isDead);
        }
    }

    /// <summary>
    /// Faces right for a positive x, left for a negative one.
    /// </summary>
    public void UpdateDirect(Vector2 direct)
    {
        if (direct.x > 0)
        {
            transform.eulerAngles = new Vector3(0, 0, 0);
        }
        else if (direct.x < 0)
        {
            transform.eulerAngles = new Vector3(0, 180, 0);
        }
    }

    public void SetAttackTarget(Actor target)
    {
        targetObject = target;
        attackDirect = target.transform.position - attackPos.position;
        UpdateDirect(attackDirect);
    }

    public void SetScale(float scale_)
    {
        scale = scale_;
        transform.localScale = Vector3.one * scale;
    }

    /// <summary>
    /// Keyed slow-downs (a SpeedType or a buff id); value is the share of speed taken away.
    /// </summary>
    public void ReduceSpeed(int id, float value)
    {
        reduceSpeeds[id] = value;
        UpdateSpeed();
    }

    public void RemoveReduceSpeed(int id)
    {
        reduceSpeeds.Remove(id);
        UpdateSpeed();
    }

    public void UpdateSpeed()
    {
        speed = 1;
        foreach (float value in reduceSpeeds.Values)
        {
            speed *= 1 - value;
        }
        speed = Mathf.Max(speed, 0);
    }

    #endregion

    #region buffs

    public virtual void AddBuff(Actor caster, uint buffId, uint buffFigure)
    {
        BuffVo vo;
        if (isDead || !BuffCFG.items.TryGetValue(buffId.ToString(), out vo))
        {
            return;
        }
        if (Elements(actorData.cfgVo.ImmuneBuff).Contains(vo.Type) || !ReachFigure(vo.Type, buffFigure))
        {
            return;
        }
        // A conflicting live buff is removed and its reaction buff (BuffId) applied; Type 1 means the
        // two cancel out, so the new buff does not land either.
        foreach (BuffConflictVo conflict in BuffConflictCFG.items)
        {
            Buff other = buffList.Values.FirstOrDefault(b => b.vo.Type == conflict.BuffType2);
            if (conflict.BuffType1 != vo.Type || other == null || other.vo == vo)
            {
                continue;
            }
            DeleteBuff(other.vo.Id);
            if (conflict.BuffId != 0)
            {
                AddBuff(caster, conflict.BuffId, uint.MaxValue);
            }
            if (conflict.Type == 1)
            {
                return;
            }
        }
        Buff buff;
        if (buffList.TryGetValue(buffId, out buff))
        {
            buff.Refresh();
            return;
        }
        buff = new Buff(vo, caster);
        buffList.Add(buffId, buff);
        if (!string.IsNullOrEmpty(vo.Display1))
        {
            Singleton<ResourceManager>.Instance.LoadEffect(vo.Display1, (GameObject effect) =>
            {
                if (buffList.ContainsKey(buffId) && buff.effect == null)
                {
                    buff.effect = Instantiate(effect, vo.Type == (uint)BuffType.Dizzy && dizzyPos != null ? dizzyPos : transform);
                }
            });
        }
        ApplyBuff(buff, true);
    }

    public void AddBuff(Actor caster, SkillLevelVo skillVo)
    {
        AddBuff(caster, skillVo.Buff, skillVo.BuffFigure);
    }

    /// <summary>
    /// '|'-separated buff ids with their figures in the same order; a missing figure counts as 0.
    /// </summary>
    public void AddBuff(Actor caster, string buffs, string buffFigures = "")
    {
        if (string.IsNullOrEmpty(buffs))
        {
            return;
        }
        string[] ids = buffs.Split('|');
        string[] figures = (buffFigures ?? "").Split('|');
        for (int i = 0; i < ids.Length; i++)
        {
            uint id;
            uint figure;
            if (uint.TryParse(ids[i], out id) && id != 0)
            {
                uint.TryParse(i < figures.Length ? figures[i] : "", out figure);
                AddBuff(caster, id, figure);
            }
        }
    }

    public void DeleteBuff(uint buffId)
    {
        Buff buff;
        if (!buffList.TryGetValue(buffId, out buff))
        {
            return;
        }
        buffList.Remove(buffId);
        if (buff.effect != null)
        {
            Destroy(buff.effect);
        }
        ApplyBuff(buff, false);
    }

    public void RemoveAllBuff()
    {
        foreach (uint id in buffList.Keys.ToList())
        {
            DeleteBuff(id);
        }
    }

    public bool HasBuffType(BuffType type)
    {
        return buffList.Values.Any(b => b.vo.Type == (uint)type);
    }

    /// <summary>
    /// Sum of ParamValue1 over the live buffs of a type (damage and defence modifiers).
    /// </summary>
    private float BuffValue(BuffType type)
    {
        return buffList.Values.Where(b => b.vo.Type == (uint)type).Sum(b => b.vo.ParamValue1);
    }

    /// <summary>
    /// Status types the actor resists (its BuffNNN column) build up from the figures of the hits and
    /// land once the sum reaches the column; the sum decays by BuffNNNReduce each second.
    /// </summary>
    private bool ReachFigure(uint type, uint figure)
    {
        uint[] resist = Resist(type);
        if (resist == null || resist[0] == 0)
        {
            return true;
        }
        string key = type.ToString();
        uint sum;
        actorData.buffFigures.TryGetValue(key, out sum);
        bool reach = (ulong)sum + figure >= resist[0];
        actorData.buffFigures[key] = reach ? 0 : sum + figure;
        return reach;
    }

    private uint[] Resist(uint type)
    {
        ActorVo vo = actorData.cfgVo;
        switch (type)
        {
            case 101: return new uint[] { vo.Buff101, vo.Buff101Reduce };
            case 102: return new uint[] { vo.Buff102, vo.Buff102Reduce };
            case 103: return new uint[] { vo.Buff103, vo.Buff103Reduce };
            case 107: return new uint[] { vo.Buff107, vo.Buff107Reduce };
            case 123: return new uint[] { vo.Buff123, vo.Buff123Reduce };
            case 411: return new uint[] { vo.Buff411, vo.Buff411Reduce };
            case 412: return new uint[] { vo.Buff412, vo.Buff412Reduce };
        }
        return null;
    }

    /// <summary>
    /// Turns a buff's status on when it lands and off when it goes.
    /// </summary>
    private void ApplyBuff(Buff buff, bool on)
    {
        BuffType type = (BuffType)buff.vo.Type;
        switch (type)
        {
            case BuffType.Frozen:
            case BuffType.Petrified:
            case BuffType.DeepFreeze:
                isFrozen = on || HasBuffType(BuffType.Frozen) || HasBuffType(BuffType.Petrified) || HasBuffType(BuffType.DeepFreeze);
                break;
            case BuffType.Dizzy:
            case BuffType.Sleep:
            case BuffType.Pause:
                isDizzy = on || HasBuffType(BuffType.Dizzy) || HasBuffType(BuffType.Sleep) || HasBuffType(BuffType.Pause);
                break;
            case BuffType.Stay:
                isStay = on || HasBuffType(type);
                break;
            case BuffType.Blind:
                isBlind = on || HasBuffType(type);
                break;
            case BuffType.HidingBuff:
                isHiding = on || HasBuffType(type);
                break;
            case BuffType.Cold:
            case BuffType.Muddy:
            case BuffType.ReduceSpeed:
            case BuffType.AddSpeed:
                if (on)
                    ReduceSpeed((int)buff.vo.Id, type == BuffType.AddSpeed ? -buff.vo.ParamValue1 : buff.vo.ParamValue1);
                else
                    RemoveReduceSpeed((int)buff.vo.Id);
                break;
            case BuffType.BecomeBigOrSmall:
                SetScale(on ? buff.vo.ParamValue1 : 1);
                break;
            case BuffType.Arena:
                EventSystem.DispatchEvent(EventType.UpdateArenaBuff);
                break;
        }
        if (isLock && on)
        {
            ClearMagic();
        }
    }

    /// <summary>
    /// Buff ticks every Interval, expiry, and the decay of the built-up figures.
    /// </summary>
    private void UpdateBuff()
    {
        foreach (Buff buff in buffList.Values.ToList())
        {
            if (Time.time >= buff.endTime)
            {
                DeleteBuff(buff.vo.Id);
                continue;
            }
            if (buff.vo.Interval <= 0 || Time.time < buff.tickTime)
            {
                continue;
            }
            buff.tickTime = Time.time + buff.vo.Interval;
            TickBuff(buff);
            if (isDead)
            {
                return;
            }
        }
        if (Time.time < figureTime || actorData.buffFigures.Count == 0)
        {
            return;
        }
        figureTime = Time.time + 1;
        foreach (string key in actorData.buffFigures.Keys.ToList())
        {
            uint reduce = Resist(uint.Parse(key))[1];
            actorData.buffFigures[key] = actorData.buffFigures[key] > reduce ? actorData.buffFigures[key] - reduce : 0;
        }
    }

    protected virtual void TickBuff(Buff buff)
    {
        BuffVo vo = buff.vo;
        switch ((BuffType)vo.Type)
        {
            case BuffType.Fire:
            case BuffType.Poison:
            case BuffType.HpReduce:
            case BuffType.HpReduceByNum:
            case BuffType.Radiation:
            case BuffType.PlayFire:
                ReduceHp((uint)vo.ParamValue1, vo.DmgType);
                break;
            case BuffType.ReHp:
                AddHp((uint)(vo.ParamValue1 * actorData.maxHp));
                break;
            case BuffType.ReHpByNum:
                AddHp((uint)vo.ParamValue1);
                break;
            case BuffType.ReEnergy:
            case BuffType.Samuri_ReEnergy:
                AddEnergy((uint)vo.ParamValue1);
                break;
        }
    }

    /// <summary>
    /// Element ids of a config column ("1|3"); empty gives none.
    /// </summary>
    private static List<uint> Elements(string column)
    {
        List<uint> list = new List<uint>();
        foreach (string s in (column ?? "").Split('|'))
        {
            uint value;
            if (uint.TryParse(s, out value)) list.Add(value);
        }
        return list;
    }

    #endregion
}
