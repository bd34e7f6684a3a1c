/// <summary>
/// Integer-coded enums name the game's actors, buffs, decorations, rooms, doors, traps, items,
/// scenes and boss stages. They hold no logic, only the number each name stands for. Values are
/// fixed explicitly, and several enums leave gaps, start at 1 instead of 0, or reuse a member name
/// under another number. A stored or sent integer therefore has to be cast back to exactly the enum
/// it came from. When adding or reordering entries, the member's number matters, not its position.
/// </summary>
public enum ActorRace
{
    None = 0,
    Slime = 1,
    Goblin = 2,
    Trap = 99,
}

public enum ActorType
{
    None = 0,
    Player = 1,
    Boss = 2,
    Stand = 3,
}

/// <summary>
/// No member is 0, so an unassigned AttackType holds a value with no name; the same holds for
/// CampType, CastType, CreateType, DoorType and ItemPlaceType.
/// </summary>
public enum AttackType
{
    WeakBullet = 1,
    StrongBullet = 2,
    WeakBlast = 3,
    StrongBlast = 4,
}

/// <summary>
/// Values are grouped by hundreds (101–118, 151–175, 201–204, 301–305, 401–412, 501–511, 601)
/// rather than running on, so a new member needs a free number in its group; casting an unlisted
/// number such as 119 gives an unnamed value, not an error.
/// </summary>
public enum BuffType
{
    None = 0,
    Fire = 101,
    Wet = 102,
    Cold = 103,
    Frozen = 104,
    Petrified = 105,
    Sleep = 106,
    Shock = 107,
    Dizzy = 108,
    Pause = 109,
    Stay = 110,
    Poison = 111,
    Chaos = 112,
    Muddy = 113,
    ReduceSpeed = 114,
    AddSpeed = 115,
    Blind = 116,
    Fear = 117,
    Scare = 118,
    AttackVampire = 151,
    DeepFreeze = 152,
    HpReduce = 153,
    FrezonRelife = 154,
    TriggerBuff = 155,
    ImmuneBuff = 156,
    /// <summary>
    /// 157 through 168 are unused; numbering resumes at 169.
    /// </summary>
    DamageReEnergy = 169,
    BecomeBigOrSmall = 170,
    BuffEndAddBuff = 171,
    HidingBuff = 172,
    ChangeToAttr = 173,
    HpReduceByNum = 174,
    HpChangeToValue = 175,
    HitBack = 201,
    HitBreak = 202,
    HitMud = 203,
    HitIce = 204,
    Steam = 301,
    BreakIce = 302,
    DeFrozen = 303,
    DeDeepFrozen = 304,
    DeFrezonRelife = 305,
    DamageAdd = 401,
    DamageAttrAdd = 402,
    DefendDamage = 403,
    DefendDamagePer = 404,
    DefendAttrDamage = 405,
    DefendAttrDamagePer = 406,
    DefendDamage_And_DamageAttrAddPer = 407,
    DefendDamage_And_DamageRelife = 408,
    DefendDamage_And_AntiInjury = 409,
    DefendAttrDamage_And_ImmuneBuff = 410,
    AddDamageToSelf = 411,
    AddAttarDamagePerToSelf = 412,
    PlayFire = 501,
    Radiation = 502,
    FireDamageAdd = 503,
    DarkStormDash = 504,
    DarkExplosion = 505,
    Samuri_Flag = 506,
    Samuri_ReEnergy = 507,
    ReEnergy = 508,
    ReHp = 509,
    Arena = 510,
    ReHpByNum = 511,
    PlayBlind = 601,
}

public enum CampType
{
    Friend = 1,
    Enemy = 2,
    Neutral = 3,
}

public enum CastType
{
    LineNormal = 1,
    LineSplit = 2,
    LineMulti = 3,
    LineBig = 4,
    LineSprite = 5,
    LineElectric = 6,
    LinePhoenix = 7,
    LinedPondFire = 8,
    LinedPondArea = 9,
    LinedMultStar = 10,
    FollowNormal = 11,
    FollowBouncy = 12,
    FollowMulti = 13,
    LineFog = 14,
}

public enum CreateType
{
    Actor = 1,
    EventNpc = 2,
    Altar = 3,
    Drop = 4,
    DropBox = 5,
    DropItem = 6,
}

public enum DecorationType
{
    None = 0,
    KillTargetAddBlood = 1,
    RedBeadRelifeAdd = 2,
    AddMaxHp = 3,
    ImmuneBuff = 4,
    AttackAttrDamage = 5,
    AddBuffDamage = 6,
    AddBuffTime = 7,
    ImmuneAttrDamage = 8,
    ReEnergy = 9,
    AddEnergyGrid = 10,
    IceGround = 11,
    Use23SkillAddEnergy = 12,
    GetMoneyAddHp = 13,
    ImmuneDamageRate = 14,
    AllAttrDamage = 15,
    AddMoney = 16,
    AddFenCheng = 17,
    AddEnergyByFenCheng = 18,
    Dicount = 19,
    AddMoveSpeed = 20,
    AddOneElementSkillDamage = 21,
    AddEnergyByOneElementSkill = 22,
    PressSkillNoEnergy = 23,
    UseSkillReduceCostEnenry = 24,
    DoubleEdgedSword = 25,
    ReverseBladeSword = 26,
    BlueBeadRelifeAdd = 27,
    BeHitAddAllEnergy = 28,
    BeHitAddCold = 29,
    LowHPAddReEnergy = 30,
    LowHPAddAttackAndAddBlood = 31,
    LowHPReleseSkillWithNoEnergy = 32,
    LowHPAddAttack = 33,
    KillTargetAddSpeed = 34,
    KillTargetAddWater = 35,
    AddWeaknessAttrsDamage = 36,
    AddDamageByCageEnemyCount = 37,
    EnterCageRoomAddHP = 38,
    EnterBossRoomAddHP = 39,
    CancelSkillDeSpeed = 40,
    FenCengDiscount = 41,
    AttackFriendAddHP = 42,
    ReviveAddDamageAndReEnergy = 43,
    DropReduceHP = 44,
}

public enum DinasStatus
{
    Dry = 0,
    Moist = 1,
    ChangeToDry = 2,
}

public enum DirectType
{
    Up = 1,
    Down = 2,
    Left = 3,
    Right = 4,
}

/// <summary>
/// Fire and Water share numbers with ElementType, but Cold is 3 here and 5 there, so casting
/// ElementType.Cold gives an unnamed DisplayType 5.
/// </summary>
public enum DisplayType
{
    None = 0,
    Fire = 1,
    Water = 2,
    Cold = 3,
}

public enum DoorConditionType
{
    None = 0,
    AllMonsterNum = 1,
    RaceMonsterNum = 2,
    FamilyMonsterNum = 3,
    ColorRaceMonsterNum = 4,
    ColorFamilyMonsterNum = 5,
    ImmuneBuffMonsterNumAndElement = 6,
    TrapNumAndElement = 7,
}

/// <summary>
/// Starts at 0 while DirectType starts at 1, so casting DirectType.Up (1) to this enum yields Down.
/// </summary>
public enum DoorDirectType
{
    Up = 0,
    Down = 1,
    Side = 2,
    Boss = 3,
}

/// <summary>
/// Values 1–5 match DoorConditionType name for name (AllMonsterNum 1 and KillAllMonster 1, through
/// ColorFamily 5), but 6 and 7 name different things in the two enums and TriggerTrap is 9 here
/// against TrapNumAndElement 7, so only 1–5 keep their meaning across a cast.
/// </summary>
public enum DoorType
{
    KillAllMonster = 1,
    KillRaceMonster = 2,
    KillFamilyMonster = 3,
    KillColorRaceMonster = 4,
    KillColorFamilyMonster = 5,
    GetItem = 6,
    FindAllRoom = 7,
    AttackMonsterByBuff = 8,
    TriggerTrap = 9,
}

public enum ElectricType
{
    None = 0,
    SubElectric = 1,
}

public enum ElementType
{
    None = 0,
    Fire = 1,
    Water = 2,
    Ground = 3,
    Lightning = 4,
    Cold = 5,
    Dark = 6,
}

/// <summary>
/// Same names and numbers as FloatIceTrapStatus, so a cast between the two keeps the member name.
/// </summary>
public enum FallTrapStatus
{
    CanStand = 0,
    LittleBreak = 1,
    WillBreak = 2,
    AllBreak = 3,
}

public enum Flag
{
    GuideAccessory = 1,
    GuideAccessoryViewEquip = 2,
    GuideAccessoryViewUnlock = 3,
}

public enum FloatIceTrapStatus
{
    CanStand = 0,
    LittleBreak = 1,
    WillBreak = 2,
    AllBreak = 3,
}

public enum GiftType
{
    Little = 0,
    Middle = 1,
    Big = 2,
}

public enum GuideStepEnum
{
    None = 0,
    KillOverWall = 1,
    PickUpWaterWall = 2,
    FireTrap = 3,
    DeleteFireBuff = 4,
    PickUpEarthWall = 5,
    FireTrigger = 6,
    FireWall = 7,
    PassFire = 8,
    DoorTrigger = 9,
    OpenDoor = 10,
    LockDoor = 11,
    GuideEnd = 12,
}

public enum HotsurfaceStatus
{
    Fire = 0,
    Cooling = 1,
    Cooled = 2,
}

public enum HurtingWordType
{
    AddHp = 0,
    Normal = 1,
    Critical = 2,
    Immune = 3,
    Absorb = 4,
}

public enum IceGrassStatus
{
    Grass = 0,
    Ice = 1,
    Water = 2,
}

public enum ItemPlaceType
{
    HuntingTrap = 1,
    WaterMachine = 2,
    ThornSeed = 3,
    PureMachine = 4,
    SpiderTrap = 5,
    DummyTaunt = 6,
}

/// <summary>
/// Money is 1 here and in ItemType; that is the only value the two agree on.
/// </summary>
public enum ItemSubType
{
    Money = 1,
    Producer = 2,
    Gift = 3,
    Trans = 4,
    ReSpEnergyGird = 5,
    UseSkill = 6,
    UseBuff = 7,
}

public enum ItemType
{
    NoDefind = 0,
    Money = 1,
    Element = 2,
    Item = 3,
    Accessory = 4,
    AutoPickUp = 5,
    Key = 6,
}

public enum LevelResultEnum
{
    Victory = 0,
    Fail = 1,
}

public enum LevelType
{
    None = 0,
    Battle = 1,
    Elite = 2,
    Puzzle = 3,
    Bonus = 4,
    Boss = 5,
}

/// <summary>
/// Values rise from Log (0) to LogException (6), so a test such as severity &gt;= LogWarning picks
/// out LogWarning, LogAssert, LogError and LogException.
/// </summary>
public enum LogSeverity
{
    Log = 0,
    LogDebug = 1,
    LogInfo = 2,
    LogWarning = 3,
    LogAssert = 4,
    LogError = 5,
    LogException = 6,
}

public enum LostType
{
    Lost = 0,
    Limit = 1,
}

public enum LurkerTrapStatusType
{
    Up = 0,
    Flat = 1,
    Down = 2,
}

public enum MapEditorItemType
{
    None = 0,
    Wall = 1,
    Water = 2,
    DeepWater = 3,
    Hole = 4,
    Edge = 5,
    StoneWall = 6,
    Lava = 7,
    Mud = 8,
    Deco = 9,
}

/// <summary>
/// Six layers 0–5; SortLayer reuses 0–3 under other names, so the two overlap only numerically.
/// </summary>
public enum MapEditorSortLayer
{
    Floor1 = 0,
    Floor2 = 1,
    Floor3 = 2,
    Floor4 = 3,
    Floor5 = 4,
    Floor6 = 5,
}

public enum MapWorldResource
{
    None = 0,
    World1 = 1,
    World2 = 2,
    World3 = 3,
    World4 = 4,
}

public enum MassType
{
    Low = 1,
    Middle = 2,
    High = 3,
}

public enum MoveGridTrapPlaceType
{
    None = 0,
    Gift = 1,
    Monster = 2,
}

public enum NpcEventType
{
    None = 0,
    UnLockAvatar = 1,
    UpgradeAvatar = 2,
    ItemView = 3,
    Monster = 4,
    MultPlayer = 5,
    BoardCast = 6,
    Shop = 7,
    Mail = 8,
    Newspaper = 9,
}

public enum PoisonGrassStatus
{
    Idle = 0,
    BePosion = 1,
    NoPosion = 2,
}

/// <summary>
/// Ordinary kinds use 1–8, Door and Boss sit at 98 and 99, and Challenge and Arena jump to 10001
/// and 10002, leaving 9–97 free.
/// </summary>
public enum RoomType
{
    None = 0,
    Birth = 1,
    Normal = 2,
    Cage = 3,
    Puzzle = 4,
    Shop = 5,
    Altar = 6,
    Talent = 7,
    Hide = 8,
    Door = 98,
    Boss = 99,
    Challenge = 10001,
    Arena = 10002,
}

public enum SceneEventType
{
    None = 0,
    PickUp = 1,
    NpcEvent = 2,
    EnterMap = 3,
    AltarEvent = 4,
    BlackShopBuy = 5,
    PickJingHua = 6,
    WorldKey = 7,
}

/// <summary>
/// Challenge is 4 and Arena 5 here, while RoomMode uses 2 and 3 and RoomType 10001 and 10002, so
/// converting among them needs explicit cases rather than a cast.
/// </summary>
public enum SceneType
{
    Login = 0,
    Home = 1,
    Level = 2,
    Boss = 3,
    Challenge = 4,
    Arena = 5,
}

public enum SedimenteStatus
{
    Dry = 0,
    Moist = 1,
}

/// <summary>
/// Each value equals the count of elements it names, 0 to 3.
/// </summary>
public enum SkillElement
{
    ZeroElement = 0,
    OneElement = 1,
    TwoElement = 2,
    ThreeElement = 3,
}

public enum SortLayer
{
    Ground = 0,
    Bottom = 1,
    Middle = 2,
    Top = 3,
}

public enum SpeedType
{
    Pond_Mud = 90000,
    EarthQuake = 90001,
    ThunderStorm = 90002,
    Skill_Immediate_Dark = 90003,
}

/// <summary>
/// Gift 0 and Monster 1 here but 1 and 2 in MoveGridTrapPlaceType, where 0 is None, so casting
/// SwitchTrapType.Gift to that enum gives None.
/// </summary>
public enum SwitchTrapType
{
    Gift = 0,
    Monster = 1,
}

public enum TriggerSkillType
{
    Damage = 1,
    Release = 2,
    Press = 3,
}

public enum WaveType
{
    Normal = 1,
    Stone = 2,
}

public enum World2BossHandStatus
{
    Move = 0,
    Attack = 1,
    Back = 2,
}

public enum World2BossStatus
{
    Stage1 = 0,
    Stage2 = 1,
    Stage3 = 2,
    Dead = 3,
}
