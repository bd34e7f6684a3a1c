/*
 * Defines two protobuf message classes, Head and ShortInfo, that turn typed values into the
 * protobuf binary wire format and back. Head holds two unsigned integers. ShortInfo holds many
 * scalar counters and flags, several lists of unsigned integers, and lists of ElementLevel and
 * MonsterKill messages. Each class follows one pattern: Parser builds an empty instance and fills
 * it through MergeFrom(CodedInputStream). WriteTo emits fields in ascending field-number order and
 * skips zero or false values, and CalculateSize must predict exactly the bytes WriteTo writes.
 * Tags the reader does not recognise are kept in _unknownFields and written back out, so a
 * parse-then-write round trip keeps them.
 */
#pragma warning disable 1591, 0612, 3021
#region Designer generated code

using pb = global::Google.Protobuf;
using pbc = global::Google.Protobuf.Collections;
using pbr = global::Google.Protobuf.Reflection;
using scg = global::System.Collections.Generic;
public sealed class Head : pb::IMessage<Head> {
  /// <summary>
  /// Stays null until MergeFrom(CodedInputStream) meets a tag it has no case for. It is then
  /// written after the known fields in WriteTo and counted in CalculateSize, Equals and
  /// GetHashCode.
  /// </summary>
  private pb::UnknownFieldSet _unknownFields;

  /// <summary>
  /// A wire tag is the field number shifted left by three, OR'd with the wire type. For this varint
  /// field that gives 1 &lt;&lt; 3 | 0 = 8, the value used in WriteTo and the reader's switch.
  /// </summary>
  public const int MsgTypeFieldNumber = 1;
  private uint msgType_;

  /// <summary>
  /// Wire tag for this varint field is 2 &lt;&lt; 3 | 0 = 16.
  /// </summary>
  public const int UserIdFieldNumber = 2;
  private uint userId_;

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Head() {
  }

  /// <summary>
  /// Copies both values and takes a clone of the unknown-field set rather than its reference, so
  /// changes to the copy do not reach the source through that set.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Head(Head other) : this() {
    msgType_ = other.msgType_;
    userId_ = other.userId_;
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  /// <summary>
  /// The factory hands the parser a fresh empty Head, which is then filled from the input bytes
  /// through MergeFrom(CodedInputStream).
  /// </summary>
  private static readonly pb::MessageParser<Head> _parser = new pb::MessageParser<Head>(() => new Head());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<Head> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 0 is this message's position in the MsgInfoReflection descriptor's type list. If that
    // order changes, this getter returns another message's schema.
    get { return global::MsgInfoReflection.Descriptor.MessageTypes[0]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public Head Clone() {
    return new Head(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint MsgType {
    get { return msgType_; }
    set {
      msgType_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint UserId {
    get { return userId_; }
    set {
      userId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as Head);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(Head other) {
    // A null argument is never equal. The same reference short-circuits to true before any field
    // is compared.
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    if (MsgType != other.MsgType) return false;
    if (UserId != other.UserId) return false;
    // Unknown fields take part in equality, so two messages with the same MsgType and UserId can
    // still differ if one parsed extra tags.
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    // Zero fields are skipped, matching how WriteTo treats zero as absent. XOR lets equal values
    // cancel out: MsgType 5 and UserId 5 give hash 1, the same as an empty Head, so equal hashes
    // do not imply equal messages.
    int hash = 1;
    if (MsgType != 0) hash ^= MsgType.GetHashCode();
    if (UserId != 0) hash ^= UserId.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    // Zero is the default and is not written, so a Head with both values 0 and no unknown fields
    // serialises to zero bytes.
    if (MsgType != 0) {
      // Tag 8 is field 1 with varint wire type, written as one byte before the value.
      output.WriteRawTag(8);
      output.WriteUInt32(MsgType);
    }
    if (UserId != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(UserId);
    }
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Each set field costs one tag byte plus its varint length. For example, MsgType 300 needs two
    // varint bytes, so the field adds 1 + 2 = 3. This must stay in step with WriteTo or
    // length-prefixed output will be wrong.
    int size = 0;
    if (MsgType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(MsgType);
    }
    if (UserId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(UserId);
    }
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(Head other) {
    // A null source is ignored rather than throwing.
    if (other == null) {
      return;
    }
    // Only non-zero source values overwrite, so merging cannot reset a field back to 0.
    if (other.MsgType != 0) {
      MsgType = other.MsgType;
    }
    if (other.UserId != 0) {
      UserId = other.UserId;
    }
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // ReadTag yields 0 when the input is exhausted, which ends the loop. A field that appears
    // several times keeps its last value.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          // Any tag without a case below, including a known field number sent with an unexpected
          // wire type, is stored rather than dropped.
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          MsgType = input.ReadUInt32();
          break;
        }
        case 16: {
          UserId = input.ReadUInt32();
          break;
        }
      }
    }
  }

}

/// <summary>
/// Protobuf message with eleven scalar fields, five unsigned-integer lists and three message lists.
/// The lists use FieldCodec instances to read and write, and reading accepts both packed and
/// unpacked integer encodings.
/// </summary>
public sealed class ShortInfo : pb::IMessage<ShortInfo> {
  private pb::UnknownFieldSet _unknownFields;

  public const int GoldCoinFieldNumber = 1;
  private uint goldCoin_;

  public const int FenchengFieldNumber = 2;
  private uint fencheng_;

  public const int RoleHpFieldNumber = 3;
  private uint roleHp_;

  public const int SurviveTimeFieldNumber = 4;
  private uint surviveTime_;

  public const int ReviveByAdsFieldNumber = 5;
  private uint reviveByAds_;

  public const int ReviveByDiamondFieldNumber = 6;
  private uint reviveByDiamond_;

  public const int IsEnrageBlackFieldNumber = 7;
  private bool isEnrageBlack_;

  public const int WorldBossAppearRateFieldNumber = 8;
  private uint worldBossAppearRate_;

  public const int LevelFieldNumber = 9;
  private uint level_;

  public const int WorldLevelFieldNumber = 10;
  private uint worldLevel_;

  public const int WorldFieldNumber = 11;
  private uint world_;

  public const int WorldsFieldNumber = 12;
  /// <summary>
  /// Tag 98 is field 12 with wire type 2 (length-delimited): 12 &lt;&lt; 3 | 2 = 98. The codec
  /// therefore writes the list packed, as one tag, a byte length, then the varints.
  /// </summary>
  private static readonly pb::FieldCodec<uint> _repeated_worlds_codec
      = pb::FieldCodec.ForUInt32(98);
  /// <summary>
  /// Read-only with no setter. Callers add and remove entries on this one list instance, and the
  /// copy constructor is the only place that replaces it.
  /// </summary>
  private readonly pbc::RepeatedField<uint> worlds_ = new pbc::RepeatedField<uint>();

  public const int CurrLevelTypeFieldNumber = 13;
  private uint currLevelType_;

  public const int LevelTypeFieldNumber = 14;
  private static readonly pb::FieldCodec<uint> _repeated_levelType_codec
      = pb::FieldCodec.ForUInt32(114);
  private readonly pbc::RepeatedField<uint> levelType_ = new pbc::RepeatedField<uint>();

  public const int ItemIdFieldNumber = 15;
  private uint itemId_;

  public const int ItemNumFieldNumber = 16;
  private uint itemNum_;

  public const int AccessorysFieldNumber = 17;
  private static readonly pb::FieldCodec<uint> _repeated_accessorys_codec
      = pb::FieldCodec.ForUInt32(138);
  private readonly pbc::RepeatedField<uint> accessorys_ = new pbc::RepeatedField<uint>();

  public const int LockItemsFieldNumber = 18;
  private static readonly pb::FieldCodec<uint> _repeated_lockItems_codec
      = pb::FieldCodec.ForUInt32(146);
  private readonly pbc::RepeatedField<uint> lockItems_ = new pbc::RepeatedField<uint>();

  public const int ElementsFieldNumber = 19;
  private static readonly pb::FieldCodec<uint> _repeated_elements_codec
      = pb::FieldCodec.ForUInt32(154);
  private readonly pbc::RepeatedField<uint> elements_ = new pbc::RepeatedField<uint>();

  public const int ElementLevelsFieldNumber = 20;
  private static readonly pb::FieldCodec<global::ElementLevel> _repeated_elementLevels_codec
      = pb::FieldCodec.ForMessage(162, global::ElementLevel.Parser);
  private readonly pbc::RepeatedField<global::ElementLevel> elementLevels_ = new pbc::RepeatedField<global::ElementLevel>();

  public const int MonsterKillsFieldNumber = 21;
  private static readonly pb::FieldCodec<global::MonsterKill> _repeated_monsterKills_codec
      = pb::FieldCodec.ForMessage(170, global::MonsterKill.Parser);
  private readonly pbc::RepeatedField<global::MonsterKill> monsterKills_ = new pbc::RepeatedField<global::MonsterKill>();

  public const int MonsterKillsLevelFieldNumber = 22;
  private static readonly pb::FieldCodec<global::MonsterKill> _repeated_monsterKillsLevel_codec
      = pb::FieldCodec.ForMessage(178, global::MonsterKill.Parser);
  private readonly pbc::RepeatedField<global::MonsterKill> monsterKillsLevel_ = new pbc::RepeatedField<global::MonsterKill>();

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ShortInfo() {
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ShortInfo(ShortInfo other) : this() {
    goldCoin_ = other.goldCoin_;
    fencheng_ = other.fencheng_;
    roleHp_ = other.roleHp_;
    surviveTime_ = other.surviveTime_;
    reviveByAds_ = other.reviveByAds_;
    reviveByDiamond_ = other.reviveByDiamond_;
    isEnrageBlack_ = other.isEnrageBlack_;
    worldBossAppearRate_ = other.worldBossAppearRate_;
    level_ = other.level_;
    worldLevel_ = other.worldLevel_;
    world_ = other.world_;
    // Each list is cloned into a new RepeatedField, so adding to or removing from the copy's lists
    // leaves the source's lists unchanged.
    worlds_ = other.worlds_.Clone();
    currLevelType_ = other.currLevelType_;
    levelType_ = other.levelType_.Clone();
    itemId_ = other.itemId_;
    itemNum_ = other.itemNum_;
    accessorys_ = other.accessorys_.Clone();
    lockItems_ = other.lockItems_.Clone();
    elements_ = other.elements_.Clone();
    elementLevels_ = other.elementLevels_.Clone();
    monsterKills_ = other.monsterKills_.Clone();
    monsterKillsLevel_ = other.monsterKillsLevel_.Clone();
    _unknownFields = pb::UnknownFieldSet.Clone(other._unknownFields);
  }

  private static readonly pb::MessageParser<ShortInfo> _parser = new pb::MessageParser<ShortInfo>(() => new ShortInfo());
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pb::MessageParser<ShortInfo> Parser { get { return _parser; } }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public static pbr::MessageDescriptor Descriptor {
    // Index 1 ties this class to the second message type in the MsgInfoReflection descriptor.
    // Reordering that list breaks the mapping.
    get { return global::MsgInfoReflection.Descriptor.MessageTypes[1]; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  pbr::MessageDescriptor pb::IMessage.Descriptor {
    get { return Descriptor; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public ShortInfo Clone() {
    return new ShortInfo(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint GoldCoin {
    get { return goldCoin_; }
    set {
      goldCoin_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint Fencheng {
    get { return fencheng_; }
    set {
      fencheng_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint RoleHp {
    get { return roleHp_; }
    set {
      roleHp_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint SurviveTime {
    get { return surviveTime_; }
    set {
      surviveTime_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ReviveByAds {
    get { return reviveByAds_; }
    set {
      reviveByAds_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ReviveByDiamond {
    get { return reviveByDiamond_; }
    set {
      reviveByDiamond_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool IsEnrageBlack {
    get { return isEnrageBlack_; }
    set {
      isEnrageBlack_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint WorldBossAppearRate {
    get { return worldBossAppearRate_; }
    set {
      worldBossAppearRate_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint Level {
    get { return level_; }
    set {
      level_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint WorldLevel {
    get { return worldLevel_; }
    set {
      worldLevel_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint World {
    get { return world_; }
    set {
      world_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<uint> Worlds {
    get { return worlds_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint CurrLevelType {
    get { return currLevelType_; }
    set {
      currLevelType_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<uint> LevelType {
    get { return levelType_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ItemId {
    get { return itemId_; }
    set {
      itemId_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public uint ItemNum {
    get { return itemNum_; }
    set {
      itemNum_ = value;
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<uint> Accessorys {
    get { return accessorys_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<uint> LockItems {
    get { return lockItems_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<uint> Elements {
    get { return elements_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::ElementLevel> ElementLevels {
    get { return elementLevels_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::MonsterKill> MonsterKills {
    get { return monsterKills_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public pbc::RepeatedField<global::MonsterKill> MonsterKillsLevel {
    get { return monsterKillsLevel_; }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override bool Equals(object other) {
    return Equals(other as ShortInfo);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public bool Equals(ShortInfo other) {
    if (ReferenceEquals(other, null)) {
      return false;
    }
    if (ReferenceEquals(other, this)) {
      return true;
    }
    // Fields are compared in declaration order and the first difference returns false.
    if (GoldCoin != other.GoldCoin) return false;
    if (Fencheng != other.Fencheng) return false;
    if (RoleHp != other.RoleHp) return false;
    if (SurviveTime != other.SurviveTime) return false;
    if (ReviveByAds != other.ReviveByAds) return false;
    if (ReviveByDiamond != other.ReviveByDiamond) return false;
    if (IsEnrageBlack != other.IsEnrageBlack) return false;
    if (WorldBossAppearRate != other.WorldBossAppearRate) return false;
    if (Level != other.Level) return false;
    if (WorldLevel != other.WorldLevel) return false;
    if (World != other.World) return false;
    // List equality compares counts and elements in order, so the same values in a different order
    // are not equal.
    if(!worlds_.Equals(other.worlds_)) return false;
    if (CurrLevelType != other.CurrLevelType) return false;
    if(!levelType_.Equals(other.levelType_)) return false;
    if (ItemId != other.ItemId) return false;
    if (ItemNum != other.ItemNum) return false;
    if(!accessorys_.Equals(other.accessorys_)) return false;
    if(!lockItems_.Equals(other.lockItems_)) return false;
    if(!elements_.Equals(other.elements_)) return false;
    if(!elementLevels_.Equals(other.elementLevels_)) return false;
    if(!monsterKills_.Equals(other.monsterKills_)) return false;
    if(!monsterKillsLevel_.Equals(other.monsterKillsLevel_)) return false;
    return Equals(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override int GetHashCode() {
    int hash = 1;
    if (GoldCoin != 0) hash ^= GoldCoin.GetHashCode();
    if (Fencheng != 0) hash ^= Fencheng.GetHashCode();
    if (RoleHp != 0) hash ^= RoleHp.GetHashCode();
    if (SurviveTime != 0) hash ^= SurviveTime.GetHashCode();
    if (ReviveByAds != 0) hash ^= ReviveByAds.GetHashCode();
    if (ReviveByDiamond != 0) hash ^= ReviveByDiamond.GetHashCode();
    // Only true changes the hash, matching WriteTo, which omits false.
    if (IsEnrageBlack != false) hash ^= IsEnrageBlack.GetHashCode();
    if (WorldBossAppearRate != 0) hash ^= WorldBossAppearRate.GetHashCode();
    if (Level != 0) hash ^= Level.GetHashCode();
    if (WorldLevel != 0) hash ^= WorldLevel.GetHashCode();
    if (World != 0) hash ^= World.GetHashCode();
    // Lists are hashed even when empty, unlike scalars, which are skipped at zero.
    hash ^= worlds_.GetHashCode();
    if (CurrLevelType != 0) hash ^= CurrLevelType.GetHashCode();
    hash ^= levelType_.GetHashCode();
    if (ItemId != 0) hash ^= ItemId.GetHashCode();
    if (ItemNum != 0) hash ^= ItemNum.GetHashCode();
    hash ^= accessorys_.GetHashCode();
    hash ^= lockItems_.GetHashCode();
    hash ^= elements_.GetHashCode();
    hash ^= elementLevels_.GetHashCode();
    hash ^= monsterKills_.GetHashCode();
    hash ^= monsterKillsLevel_.GetHashCode();
    if (_unknownFields != null) {
      hash ^= _unknownFields.GetHashCode();
    }
    return hash;
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public override string ToString() {
    return pb::JsonFormatter.ToDiagnosticString(this);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void WriteTo(pb::CodedOutputStream output) {
    if (GoldCoin != 0) {
      output.WriteRawTag(8);
      output.WriteUInt32(GoldCoin);
    }
    if (Fencheng != 0) {
      output.WriteRawTag(16);
      output.WriteUInt32(Fencheng);
    }
    if (RoleHp != 0) {
      output.WriteRawTag(24);
      output.WriteUInt32(RoleHp);
    }
    if (SurviveTime != 0) {
      output.WriteRawTag(32);
      output.WriteUInt32(SurviveTime);
    }
    if (ReviveByAds != 0) {
      output.WriteRawTag(40);
      output.WriteUInt32(ReviveByAds);
    }
    if (ReviveByDiamond != 0) {
      output.WriteRawTag(48);
      output.WriteUInt32(ReviveByDiamond);
    }
    // A bool is written only when true, since false is the default.
    if (IsEnrageBlack != false) {
      output.WriteRawTag(56);
      output.WriteBool(IsEnrageBlack);
    }
    if (WorldBossAppearRate != 0) {
      output.WriteRawTag(64);
      output.WriteUInt32(WorldBossAppearRate);
    }
    if (Level != 0) {
      output.WriteRawTag(72);
      output.WriteUInt32(Level);
    }
    if (WorldLevel != 0) {
      output.WriteRawTag(80);
      output.WriteUInt32(WorldLevel);
    }
    if (World != 0) {
      output.WriteRawTag(88);
      output.WriteUInt32(World);
    }
    // Empty lists write nothing. Otherwise the packed codec writes tag 98, the payload length,
    // then each value as a varint.
    worlds_.WriteTo(output, _repeated_worlds_codec);
    if (CurrLevelType != 0) {
      output.WriteRawTag(104);
      output.WriteUInt32(CurrLevelType);
    }
    levelType_.WriteTo(output, _repeated_levelType_codec);
    if (ItemId != 0) {
      output.WriteRawTag(120);
      output.WriteUInt32(ItemId);
    }
    if (ItemNum != 0) {
      // Field 16's tag is 16 << 3 | 0 = 128. As a varint that value needs two bytes, 0x80 then
      // 0x01, so both are written raw here.
      output.WriteRawTag(128, 1);
      output.WriteUInt32(ItemNum);
    }
    // Lists are written after ItemNum in field-number order 17 through 22. Message lists are
    // written as one tagged entry per element.
    accessorys_.WriteTo(output, _repeated_accessorys_codec);
    lockItems_.WriteTo(output, _repeated_lockItems_codec);
    elements_.WriteTo(output, _repeated_elements_codec);
    elementLevels_.WriteTo(output, _repeated_elementLevels_codec);
    monsterKills_.WriteTo(output, _repeated_monsterKills_codec);
    monsterKillsLevel_.WriteTo(output, _repeated_monsterKillsLevel_codec);
    if (_unknownFields != null) {
      _unknownFields.WriteTo(output);
    }
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public int CalculateSize() {
    // Every branch mirrors one step in WriteTo. Adding a field requires a matching term both here
    // and there.
    int size = 0;
    if (GoldCoin != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(GoldCoin);
    }
    if (Fencheng != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Fencheng);
    }
    if (RoleHp != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(RoleHp);
    }
    if (SurviveTime != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(SurviveTime);
    }
    if (ReviveByAds != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ReviveByAds);
    }
    if (ReviveByDiamond != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ReviveByDiamond);
    }
    if (IsEnrageBlack != false) {
      // One tag byte plus a one-byte bool value.
      size += 1 + 1;
    }
    if (WorldBossAppearRate != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(WorldBossAppearRate);
    }
    if (Level != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(Level);
    }
    if (WorldLevel != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(WorldLevel);
    }
    if (World != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(World);
    }
    size += worlds_.CalculateSize(_repeated_worlds_codec);
    if (CurrLevelType != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(CurrLevelType);
    }
    size += levelType_.CalculateSize(_repeated_levelType_codec);
    if (ItemId != 0) {
      size += 1 + pb::CodedOutputStream.ComputeUInt32Size(ItemId);
    }
    if (ItemNum != 0) {
      // The 2 is the two-byte tag for field 16. For example, ItemNum 1 costs 2 + 1 = 3 bytes.
      size += 2 + pb::CodedOutputStream.ComputeUInt32Size(ItemNum);
    }
    // CalculateSize on a list includes its tags and, for packed lists, the length prefix, and
    // returns 0 for an empty list.
    size += accessorys_.CalculateSize(_repeated_accessorys_codec);
    size += lockItems_.CalculateSize(_repeated_lockItems_codec);
    size += elements_.CalculateSize(_repeated_elements_codec);
    size += elementLevels_.CalculateSize(_repeated_elementLevels_codec);
    size += monsterKills_.CalculateSize(_repeated_monsterKills_codec);
    size += monsterKillsLevel_.CalculateSize(_repeated_monsterKillsLevel_codec);
    if (_unknownFields != null) {
      size += _unknownFields.CalculateSize();
    }
    return size;
  }

  /// <summary>
  /// Scalars follow the same rule as in Head: only non-zero or true values from the source replace
  /// local values. Lists are not replaced.
  /// </summary>
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(ShortInfo other) {
    if (other == null) {
      return;
    }
    if (other.GoldCoin != 0) {
      GoldCoin = other.GoldCoin;
    }
    if (other.Fencheng != 0) {
      Fencheng = other.Fencheng;
    }
    if (other.RoleHp != 0) {
      RoleHp = other.RoleHp;
    }
    if (other.SurviveTime != 0) {
      SurviveTime = other.SurviveTime;
    }
    if (other.ReviveByAds != 0) {
      ReviveByAds = other.ReviveByAds;
    }
    if (other.ReviveByDiamond != 0) {
      ReviveByDiamond = other.ReviveByDiamond;
    }
    if (other.IsEnrageBlack != false) {
      IsEnrageBlack = other.IsEnrageBlack;
    }
    if (other.WorldBossAppearRate != 0) {
      WorldBossAppearRate = other.WorldBossAppearRate;
    }
    if (other.Level != 0) {
      Level = other.Level;
    }
    if (other.WorldLevel != 0) {
      WorldLevel = other.WorldLevel;
    }
    if (other.World != 0) {
      World = other.World;
    }
    // Lists are appended, not replaced. Merging a source whose Worlds is [1,2] into a target
    // holding [3] gives [3,1,2].
    worlds_.Add(other.worlds_);
    if (other.CurrLevelType != 0) {
      CurrLevelType = other.CurrLevelType;
    }
    levelType_.Add(other.levelType_);
    if (other.ItemId != 0) {
      ItemId = other.ItemId;
    }
    if (other.ItemNum != 0) {
      ItemNum = other.ItemNum;
    }
    accessorys_.Add(other.accessorys_);
    lockItems_.Add(other.lockItems_);
    elements_.Add(other.elements_);
    // Message lists append the source's element objects, so both messages then hold those
    // elements.
    elementLevels_.Add(other.elementLevels_);
    monsterKills_.Add(other.monsterKills_);
    monsterKillsLevel_.Add(other.monsterKillsLevel_);
    _unknownFields = pb::UnknownFieldSet.MergeFrom(_unknownFields, other._unknownFields);
  }

  [global::System.Diagnostics.DebuggerNonUserCodeAttribute]
  public void MergeFrom(pb::CodedInputStream input) {
    uint tag;
    // Each iteration reads one tag and dispatches on its full value, field number and wire type
    // together.
    while ((tag = input.ReadTag()) != 0) {
      switch(tag) {
        default:
          _unknownFields = pb::UnknownFieldSet.MergeFieldFrom(_unknownFields, input);
          break;
        case 8: {
          GoldCoin = input.ReadUInt32();
          break;
        }
        case 16: {
          Fencheng = input.ReadUInt32();
          break;
        }
        case 24: {
          RoleHp = input.ReadUInt32();
          break;
        }
        case 32: {
          SurviveTime = input.ReadUInt32();
          break;
        }
        case 40: {
          ReviveByAds = input.ReadUInt32();
          break;
        }
        case 48: {
          ReviveByDiamond = input.ReadUInt32();
          break;
        }
        case 56: {
          // ReadBool treats any non-zero varint as true.
          IsEnrageBlack = input.ReadBool();
          break;
        }
        case 64: {
          WorldBossAppearRate = input.ReadUInt32();
          break;
        }
        case 72: {
          Level = input.ReadUInt32();
          break;
        }
        case 80: {
          WorldLevel = input.ReadUInt32();
          break;
        }
        case 88: {
          World = input.ReadUInt32();
          break;
        }
        // 98 is the packed form and 96 (12 << 3 | 0) is a single unpacked varint. Accepting both
        // lets either encoding parse, and each read appends to the list.
        case 98:
        case 96: {
          worlds_.AddEntriesFrom(input, _repeated_worlds_codec);
          break;
        }
        case 104: {
          CurrLevelType = input.ReadUInt32();
          break;
        }
        case 114:
        case 112: {
          levelType_.AddEntriesFrom(input, _repeated_levelType_codec);
          break;
        }
        case 120: {
          ItemId = input.ReadUInt32();
          break;
        }
        // ReadTag returns the decoded tag value, so the two-byte tag written as 0x80 0x01 arrives
        // here as 128.
        case 128: {
          ItemNum = input.ReadUInt32();
          break;
        }
        // 138 is packed and 136 (17 << 3 | 0) is one unpacked value for the Accessorys list. Both
        // append.
        case 138:
        case 136: {
          accessorys_.AddEntriesFrom(input, _repeated_accessorys_codec);
          break;
        }
        case 146:
        case 144: {
          lockItems_.AddEntriesFrom(input, _repeated_lockItems_codec);
          break;
        }
        case 154:
        case 152: {
          elements_.AddEntriesFrom(input, _repeated_elements_codec);
          break;
        }
        // Message lists have only the length-delimited tag. Each occurrence parses one
        // ElementLevel through its Parser and appends it.
        case 162: {
          elementLevels_.AddEntriesFrom(input, _repeated_elementLevels_codec);
          break;
        }
        case 170: {
          monsterKills_.AddEntriesFrom(input, _repeated_monsterKills_codec);
          break;
        }
        // Field 22 uses the same MonsterKill codec shape as field 21 but fills the separate
        // MonsterKillsLevel list.
        case 178: {
          monsterKillsLevel_.AddEntriesFrom(input, _repeated_monsterKillsLevel_codec);
          break;
        }
      }
    }
  }

}

#endregion Designer generated code
