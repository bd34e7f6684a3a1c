/*
 * Builds the protobuf reflection descriptor for msg_info.proto once and exposes it through a
 * static property. The static constructor joins the embedded Base64 fragments, decodes them into
 * bytes and hands them to FileDescriptor.FromGeneratedCode together with a table that pairs each
 * enum and message in the descriptor with its C# type, parser and property names. The CLR runs
 * that constructor before the first access to Descriptor, so callers never see the field before it
 * is set. The static descriptor field is the only state, and the constructor is the only code
 * shown that writes it.
 */
using pbr = global::Google.Protobuf.Reflection;

/// <summary>Holder for reflection information generated from msg_info.proto</summary>
public static class MsgInfoReflection {
  #region Descriptor
  /// <summary>File descriptor for msg_info.proto</summary>
  public static pbr::FileDescriptor Descriptor {
    // Returns the cached descriptor without rebuilding it. The type initializer has already run by
    // the time this getter executes. If that initializer threw, for example on malformed Base64 or
    // a type table that does not fit the descriptor, this access and every later one raises
    // TypeInitializationException instead of returning null.
    get { return descriptor; }
  }
  /// <summary>
  /// Written once, by the static constructor, and read only through Descriptor. Every caller
  /// therefore shares one FileDescriptor instance for the life of the application domain.
  /// </summary>
  private static pbr::FileDescriptor descriptor;

  /// <summary>
  /// Static constructor that the CLR runs at most once and under its own lock, before any static
  /// member of this class is first used. All parsing and type binding happens here, so the cost and
  /// any failure fall on the first touch of Descriptor and not on later ones.
  /// </summary>
  static MsgInfoReflection() {
    // The fragments are joined in order into one Base64 string and decoded into the serialized
    // descriptor bytes that FromGeneratedCode parses below. Splitting the text across lines does
    // not change the bytes, but editing, reordering or dropping any fragment does.
    // FromBase64String throws FormatException on characters outside the Base64 alphabet or on a
    // bad length or padding, and that exception ends the type initializer.
    byte[] descriptorData = global::System.Convert.FromBase64String(
        string.Concat(
          "Cg5tc2dfaW5mby5wcm90byIpCgRIZWFkEhAKCG1zZ190eXBlGAEgASgNEg8K",
          "B3VzZXJfaWQYAiABKA0ihgQKCVNob3J0SW5mbxIRCglnb2xkX2NvaW4YASAB",
          "KA0SEAoIZmVuY2hlbmcYAiABKA0SDwoHcm9sZV9ocBgDIAEoDRIUCgxzdXJ2",
          "aXZlX3RpbWUYBCABKA0SFQoNcmV2aXZlX2J5X2FkcxgFIAEoDRIZChFyZXZp",
          "dmVfYnlfZGlhbW9uZBgGIAEoDRIXCg9pc19lbnJhZ2VfYmxhY2sYByABKAgS",
          "HgoWd29ybGRfYm9zc19hcHBlYXJfcmF0ZRgIIAEoDRINCgVsZXZlbBgJIAEo",
          "DRITCgt3b3JsZF9sZXZlbBgKIAEoDRINCgV3b3JsZBgLIAEoDRIOCgZ3b3Js",
          "ZHMYDCADKA0SFwoPY3Vycl9sZXZlbF90eXBlGA0gASgNEhIKCmxldmVsX3R5",
          "cGUYDiADKA0SDwoHaXRlbV9pZBgPIAEoDRIQCghpdGVtX051bRgQIAEoDRIS",
          "CgphY2Nlc3NvcnlzGBEgAygNEhIKCmxvY2tfaXRlbXMYEiADKA0SEAoIZWxl",
          "bWVudHMYEyADKA0SJQoOZWxlbWVudF9sZXZlbHMYFCADKAsyDS5FbGVtZW50",
          "TGV2ZWwSIwoNbW9uc3Rlcl9raWxscxgVIAMoCzIMLk1vbnN0ZXJLaWxsEikK",
          "E21vbnN0ZXJfa2lsbHNfbGV2ZWwYFiADKAsyDC5Nb25zdGVyS2lsbCKmBAoI",
          "R2FtZUluZm8SDwoHdXNlcl9pZBgBIAEoDRIPCgdyb2xlX2lkGAIgASgNEhEK",
          "CW5pY2tfbmFtZRgDIAEoCRITCgtzZXJ2ZXJfdGltZRgEIAEoDRIWCg5kaWFt",
          "b25kX2NoYXJnZRgFIAEoDRIWCg5kaWFtb25kX3Jld2FyZBgGIAEoDRIcChRs",
          "ZXZlbF9yZXdhcmRfZGlhbW9uZBgHIAEoDRIeCgpzaG9ydF9pbmZvGAggASgL",
          "MgouU2hvcnRJbmZvEg8KB2lzX2RlYWQYCSABKAgSEAoIaXNfZ3VpZGUYCiAB",
          "KAgSFQoNdW5sb2NrX2FjdG9ycxgLIAMoDRISCgpsb2NrX2l0ZW1zGAwgAygN",
          "EhQKDHVubG9ja19pdGVtcxgNIAMoDRIkCg91bmxvY2tpbmdfaXRlbXMYDiAD",
          "KAsyCy5VbmxvY2tJdGVtEhIKCndvcmxkX2tleXMYDyADKA0SFwoPdXNlZF93",
          "b3JsZF9rZXlzGBAgAygNEiAKC3dvcmxkTGV2ZWxzGBEgAygLMgsuV29ybGRM",
          "ZXZlbBIgCgthY3Rvcl9lcXVpcBgSIAMoCzILLkFjdG9yRXF1aXASKQoTbW9u",
          "c3Rlcl9raWxsc190b3RhbBgTIAMoCzIMLk1vbnN0ZXJLaWxsEi0KF21vbnN0",
          "ZXJfa2lsbHNfdG90YWxfcHJlGBQgAygLMgwuTW9uc3RlcktpbGwSDQoFZmxh",
          "Z3MYFSADKA0iJwoKV29ybGRMZXZlbBIKCgJpZBgBIAEoDRINCgVsZXZlbBgC",
          "IAEoDSI3CgxFbGVtZW50TGV2ZWwSCgoCaWQYASABKA0SDAoEdHlwZRgCIAEo",
          "DRINCgVsZXZlbBgDIAEoDSI9CgpBY3RvckVxdWlwEg8KB3JvbGVfaWQYASAB",
          "KA0SHgoKZXF1aXBfc2xvdBgCIAMoCzIKLkVxdWlwU2xvdCJICglFcXVpcFNs",
          "b3QSDAoEc2xvdBgBIAEoDRIPCgdpdGVtX2lkGAIgASgNEhwKCWxvY2tfdHlw",
          "ZRgDIAEoDjIJLkxvY2tUeXBlIj8KClVubG9ja0l0ZW0SDAoEc2xvdBgBIAEo",
          "DRIPCgdpdGVtX2lkGAIgASgNEhIKCnN0YXJ0X3RpbWUYAyABKA0iMQoLTW9u",
          "c3RlcktpbGwSEAoIYWN0b3JfaWQYASABKA0SEAoIa2lsbF9udW0YAiABKA0i",
          "LQoISXRlbUluZm8SDwoHaXRlbV9pZBgBIAEoDRIQCghpdGVtX251bRgCIAEo",
          "DSJZCglNYWlsVGl0bGUSDwoHbWFpbF9pZBgBIAEoDRISCgptYWlsX3RpdGxl",
          "GAIgASgJEhYKDm1haWxfc2VuZF90aW1lGAMgASgNEg8KB2lzX3JlYWQYBCAB",
          "KAgidQoITWFpbEluZm8SDwoHbWFpbF9pZBgBIAEoDRISCgptYWlsX3RpdGxl",
          "GAIgASgJEhQKDG1haWxfY29udGVudBgDIAEoCRIdCgptYWlsX2l0ZW1zGAQg",
          "AygLMgkuSXRlbUluZm8SDwoHaXNfcmVhZBgFIAEoCCIhCgpHZXREaWFtb25k",
          "EhMKC2RpYW1vbmRfbnVtGAEgASgNIhcKB0FkZEZsYWcSDAoEZmxhZxgBIAEo",
          "DSJDCgxMb2dpblJlcXVlc3QSIQoObG9naW5fcGxhdGZvcm0YASABKA4yCS5Q",
          "bGF0Zm9ybRIQCghsb2dpbl9pZBgCIAEoCSIwChBIZWFydEJlYXRSZXF1ZXN0",
          "EhwKBHBvbmcYASABKA4yDi5IZWFydEJlYXRUeXBlIhsKCUd1aWRlT3ZlchIO",
          "CgZpc092ZXIYASABKAgiJAoRVW5sb2NrUm9sZVJlcXVlc3QSDwoHcm9sZV9p",
          "ZBgBIAEoDSIkChFDaGFuZ2VSb2xlUmVxdWVzdBIPCgdyb2xlX2lkGAEgASgN",
          "IicKFFVubG9ja2luZ0l0ZW1SZXF1ZXN0Eg8KB2l0ZW1faWQYASABKA0iJgoT",
          "VW5sb2NrZWRJdGVtUmVxdWVzdBIPCgdpdGVtX2lkGAEgASgNIjcKFlVubG9j",
          "a0VxdWlwU2xvdFJlcXVlc3QSDwoHcm9sZV9pZBgBIAEoDRIMCgRzbG90GAIg",
          "ASgNIkIKEEVxdWlwSXRlbVJlcXVlc3QSDwoHcm9sZV9pZBgBIAEoDRIMCgRz",
          "bG90GAIgASgNEg8KB2l0ZW1faWQYAyABKA0iHwoNR2V0S2V5UmVxdWVzdBIO",
          "CgZrZXlfaWQYASABKA0iIAoNVXNlS2V5UmVxdWVzdBIPCgdpdGVtX2lkGAEg",
          "ASgNIj8KDkdldEl0ZW1SZXF1ZXN0Eg8KB2l0ZW1faWQYASABKA0SHAoJbG9j",
          "a190eXBlGAIgASgOMgkuTG9ja1R5cGUiPgoNUmV2aXZlUmVxdWVzdBIgCgty",
          "ZXZpdmVfdHlwZRgBIAEoDjILLlJldml2ZVR5cGUSCwoDdWlkGAIgASgNIjUK",
          "E1NldFNob3J0SW5mb1JlcXVlc3QSHgoKc2hvcnRfaW5mbxgBIAEoCzIKLlNo",
          "b3J0SW5mbyIbCghSZWFkTWFpbBIPCgdtYWlsX2lkGAEgASgNIhoKB0J1eUl0",
          "ZW0SDwoHc2hvcF9pZBgBIAEoDSIRCg9TaG93TW9uc3RlcktpbGwiGwoJUGxh",
          "eWVyRGllEg4KBmlzRGVhZBgBIAEoCCJkCg1Mb2dpblJlc3BvbnNlEhAKCHJl",
          "dF9jb2RlGAEgASgNEhwKCWdhbWVfaW5mbxgCIAEoCzIJLkdhbWVJbmZvEiMK",
          "D21haWxfdGl0bGVfbGlzdBgDIAMoCzIKLk1haWxUaXRsZSIxChFIZWFydEJl",
          "YXRSZXNwb25zZRIcCgRwaW5nGAEgASgOMg4uSGVhcnRCZWF0VHlwZSI3ChJV",
          "bmxvY2tSb2xlUmVzcG9uc2USEAoIcmV0X2NvZGUYASABKA0SDwoHcm9sZV9p",
          "ZBgCIAEoDSI3ChJDaGFuZ2VSb2xlUmVzcG9uc2USEAoIcmV0X2NvZGUYASAB",
          "KA0SDwoHcm9sZV9pZBgCIAEoDSJOChVVbmxvY2tpbmdJdGVtUmVzcG9uc2US",
          "EAoIcmV0X2NvZGUYASABKA0SIwoOdW5sb2NraW5nX2l0ZW0YAiABKAsyCy5V",
          "bmxvY2tJdGVtIjkKFFVubG9ja2VkSXRlbVJlc3BvbnNlEhAKCHJldF9jb2Rl",
          "GAEgASgNEg8KB2l0ZW1faWQYAiABKA0iSgoXVW5sb2NrRXF1aXBTbG90UmVz",
          "cG9uc2USEAoIcmV0X2NvZGUYASABKA0SDwoHcm9sZV9pZBgCIAEoDRIMCgRz",
          "bG90GAMgASgNIm4KEUVxdWlwSXRlbVJlc3BvbnNlEhAKCHJldF9jb2RlGAEg",
          "ASgNEg8KB3JvbGVfaWQYAiABKA0SDAoEc2xvdBgDIAEoDRIPCgdpdGVtX2lk",
          "GAQgASgNEhcKD3JlcGxhY2VfaXRlbV9pZBgFIAEoDSIyCg5HZXRLZXlSZXNw",
          "b25zZRIQCghyZXRfY29kZRgBIAEoDRIOCgZrZXlfaWQYAiABKA0iUgoPR2V0",
          "SXRlbVJlc3BvbnNlEhAKCHJldF9jb2RlGAEgASgNEg8KB2l0ZW1faWQYAiAB",
          "KA0SHAoJbG9ja190eXBlGAMgASgOMgkuTG9ja1R5cGUiUQoOUmV2aXZlUmVz",
          "cG9uc2USEAoIcmV0X2NvZGUYASABKA0SIAoLcmV2aXZlX3R5cGUYAiABKA4y",
          "Cy5SZXZpdmVUeXBlEgsKA3VpZBgDIAEoDSIzCg5Vc2VLZXlSZXNwb25zZRIQ",
          "CghyZXRfY29kZRgBIAEoDRIPCgdpdGVtX2lkGAIgASgNIjAKEFJlYWRNYWls",
          "UmVzcG9uc2USHAoJbWFpbF9pbmZvGAEgASgLMgkuTWFpbEluZm8iNAoPQnV5",
          "SXRlbVJlc3BvbnNlEhAKCHJldF9jb2RlGAEgASgNEg8KB3Nob3BfaWQYAiAB",
          "KA0iGQoXU2hvd01vbnN0ZXJLaWxsUmVzcG9uc2UiLwoNTWFpbE5ld05vdGlm",
          "eRIeCgptYWlsX3RpdGxlGAEgASgLMgouTWFpbFRpdGxlIj8KDURpYW1vbmRO",
          "b3RpZnkSFgoOZGlhbW9uZF9jaGFyZ2UYASABKA0SFgoOZGlhbW9uZF9yZXdh",
          "cmQYAiABKA0ifAoIUm9vbUluZm8SDwoHcm9vbV9pZBgBIAEoDRIRCglyb29t",
          "X2NvZGUYAiABKAkSHAoJcm9vbV9tb2RlGAMgASgOMgkuUm9vbU1vZGUSDwoH",
          "aG9zdF9pZBgEIAEoDRIdCgp1c2VyX2luZm9zGAUgAygLMgkuVXNlckluZm8i",
          "swEKCFVzZXJJbmZvEg8KB3VzZXJfaWQYASABKA0SDwoHcm9sZV9pZBgCIAEo",
          "DRIRCgluaWNrX25hbWUYAyABKAkSIAoLYWN0b3JfZXF1aXAYBCABKAsyCy5B",
          "Y3RvckVxdWlwEiEKDHdvcmxkX2xldmVscxgFIAMoCzILLldvcmxkTGV2ZWwS",
          "FwoPdXNlZF93b3JsZF9rZXlzGAYgAygNEhQKDHVubG9ja19pdGVtcxgHIAMo",
          "DSIxChFDcmVhdGVSb29tUmVxdWVzdBIcCglyb29tX21vZGUYASABKA4yCS5S",
          "b29tTW9kZSIjChBFbnRlclJvb21SZXF1ZXN0Eg8KB3Jvb21faWQYASABKA0i",
          "NAoURmFzdEVudGVyUm9vbVJlcXVlc3QSHAoJcm9vbV9tb2RlGAEgASgOMgku",
          "Um9vbU1vZGUiEgoQTGVhdmVSb29tUmVxdWVzdCIXChVHYW1lU3RhcnRSZWFk",
          "eVJlcXVlc3QiEAoOR2FtZUVuZFJlcXVlc3QiJwoSR2V0Um9vbUluZm9SZXF1",
          "ZXN0EhEKCXJvb21fY29kZRgBIAEoCSJFChNHZXRSb29tSW5mb1Jlc3BvbnNl",
          "EhAKCHJldF9jb2RlGAEgASgNEhwKCXJvb21faW5mbxgCIAEoCzIJLlJvb21J",
          "bmZvIi8KD0VudGVyUm9vbU5vdGlmeRIcCgl1c2VyX2luZm8YASABKAsyCS5V",
          "c2VySW5mbyIiCg9MZWF2ZVJvb21Ob3RpZnkSDwoHdXNlcl9pZBgBIAEoDSIW",
          "ChRHYW1lU3RhcnRSZWFkeU5vdGlmeSImCg9HYW1lU3RhcnROb3RpZnkSEwoL",
          "cmFuZG9tX2NvZGUYASABKA0iDwoNR2FtZUVuZE5vdGlmeSooCghQbGF0Zm9y",
          "bRIICgROb25lEAASBgoCUVEQARIKCgZXRUNIQVQQAioiCgpSZXZpdmVUeXBl",
          "EgcKA0FkcxAAEgsKB0RpYW1vbmQQASorCg1IZWFydEJlYXRUeXBlEgwKCFRv",
          "Q2xpZW50EAASDAoIVG9TZXJ2ZXIQASokCghMb2NrVHlwZRIKCgZMb2NrZWQQ",
          "ABIMCghVbmxvY2tlZBABKjkKCFJvb21Nb2RlEggKBE5PTkUQABIJCgVTVE9S",
          "WRABEg0KCUNIQUxMRU5HRRACEgkKBUFSRU5BEANiBnByb3RvMw=="));
    // FromGeneratedCode parses the bytes, links them against the dependency array, which is empty
    // here so the file resolves with no other descriptors, and binds CLR types by position. The
    // first array lists the five top-level enums and the second lists 64 messages, each in the
    // order the descriptor declares them. Inserting or reordering an entry shifts every later
    // pairing. Each property-name array must match that message's fields one for one, and messages
    // with no fields pass null. MailTitle_ carries an underscore because C# forbids a member from
    // having the same name as its enclosing type. The three trailing nulls on each message mean it
    // has no oneofs, nested enums or nested messages.
    descriptor = pbr::FileDescriptor.FromGeneratedCode(descriptorData,
        new pbr::FileDescriptor[] { },
        new pbr::GeneratedClrTypeInfo(new[] {typeof(global::Platform), typeof(global::ReviveType), typeof(global::HeartBeatType), typeof(global::LockType), typeof(global::RoomMode), }, new pbr::GeneratedClrTypeInfo[] {
          new pbr::GeneratedClrTypeInfo(typeof(global::Head), global::Head.Parser, new[]{ "MsgType", "UserId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ShortInfo), global::ShortInfo.Parser, new[]{ "GoldCoin", "Fencheng", "RoleHp", "SurviveTime", "ReviveByAds", "ReviveByDiamond", "IsEnrageBlack", "WorldBossAppearRate", "Level", "WorldLevel", "World", "Worlds", "CurrLevelType", "LevelType", "ItemId", "ItemNum", "Accessorys", "LockItems", "Elements", "ElementLevels", "MonsterKills", "MonsterKillsLevel" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameInfo), global::GameInfo.Parser, new[]{ "UserId", "RoleId", "NickName", "ServerTime", "DiamondCharge", "DiamondReward", "LevelRewardDiamond", "ShortInfo", "IsDead", "IsGuide", "UnlockActors", "LockItems", "UnlockItems", "UnlockingItems", "WorldKeys", "UsedWorldKeys", "WorldLevels", "ActorEquip", "MonsterKillsTotal", "MonsterKillsTotalPre", "Flags" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::WorldLevel), global::WorldLevel.Parser, new[]{ "Id", "Level" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ElementLevel), global::ElementLevel.Parser, new[]{ "Id", "Type", "Level" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ActorEquip), global::ActorEquip.Parser, new[]{ "RoleId", "EquipSlot" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EquipSlot), global::EquipSlot.Parser, new[]{ "Slot", "ItemId", "LockType" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockItem), global::UnlockItem.Parser, new[]{ "Slot", "ItemId", "StartTime" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::MonsterKill), global::MonsterKill.Parser, new[]{ "ActorId", "KillNum" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ItemInfo), global::ItemInfo.Parser, new[]{ "ItemId", "ItemNum" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::MailTitle), global::MailTitle.Parser, new[]{ "MailId", "MailTitle_", "MailSendTime", "IsRead" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::MailInfo), global::MailInfo.Parser, new[]{ "MailId", "MailTitle", "MailContent", "MailItems", "IsRead" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetDiamond), global::GetDiamond.Parser, new[]{ "DiamondNum" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::AddFlag), global::AddFlag.Parser, new[]{ "Flag" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::LoginRequest), global::LoginRequest.Parser, new[]{ "LoginPlatform", "LoginId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::HeartBeatRequest), global::HeartBeatRequest.Parser, new[]{ "Pong" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GuideOver), global::GuideOver.Parser, new[]{ "IsOver" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockRoleRequest), global::UnlockRoleRequest.Parser, new[]{ "RoleId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ChangeRoleRequest), global::ChangeRoleRequest.Parser, new[]{ "RoleId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockingItemRequest), global::UnlockingItemRequest.Parser, new[]{ "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockedItemRequest), global::UnlockedItemRequest.Parser, new[]{ "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockEquipSlotRequest), global::UnlockEquipSlotRequest.Parser, new[]{ "RoleId", "Slot" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EquipItemRequest), global::EquipItemRequest.Parser, new[]{ "RoleId", "Slot", "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetKeyRequest), global::GetKeyRequest.Parser, new[]{ "KeyId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UseKeyRequest), global::UseKeyRequest.Parser, new[]{ "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetItemRequest), global::GetItemRequest.Parser, new[]{ "ItemId", "LockType" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ReviveRequest), global::ReviveRequest.Parser, new[]{ "ReviveType", "Uid" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::SetShortInfoRequest), global::SetShortInfoRequest.Parser, new[]{ "ShortInfo" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ReadMail), global::ReadMail.Parser, new[]{ "MailId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::BuyItem), global::BuyItem.Parser, new[]{ "ShopId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ShowMonsterKill), global::ShowMonsterKill.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::PlayerDie), global::PlayerDie.Parser, new[]{ "IsDead" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::LoginResponse), global::LoginResponse.Parser, new[]{ "RetCode", "GameInfo", "MailTitleList" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::HeartBeatResponse), global::HeartBeatResponse.Parser, new[]{ "Ping" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockRoleResponse), global::UnlockRoleResponse.Parser, new[]{ "RetCode", "RoleId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ChangeRoleResponse), global::ChangeRoleResponse.Parser, new[]{ "RetCode", "RoleId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockingItemResponse), global::UnlockingItemResponse.Parser, new[]{ "RetCode", "UnlockingItem" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockedItemResponse), global::UnlockedItemResponse.Parser, new[]{ "RetCode", "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UnlockEquipSlotResponse), global::UnlockEquipSlotResponse.Parser, new[]{ "RetCode", "RoleId", "Slot" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EquipItemResponse), global::EquipItemResponse.Parser, new[]{ "RetCode", "RoleId", "Slot", "ItemId", "ReplaceItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetKeyResponse), global::GetKeyResponse.Parser, new[]{ "RetCode", "KeyId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetItemResponse), global::GetItemResponse.Parser, new[]{ "RetCode", "ItemId", "LockType" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ReviveResponse), global::ReviveResponse.Parser, new[]{ "RetCode", "ReviveType", "Uid" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UseKeyResponse), global::UseKeyResponse.Parser, new[]{ "RetCode", "ItemId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ReadMailResponse), global::ReadMailResponse.Parser, new[]{ "MailInfo" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::BuyItemResponse), global::BuyItemResponse.Parser, new[]{ "RetCode", "ShopId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::ShowMonsterKillResponse), global::ShowMonsterKillResponse.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::MailNewNotify), global::MailNewNotify.Parser, new[]{ "MailTitle" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::DiamondNotify), global::DiamondNotify.Parser, new[]{ "DiamondCharge", "DiamondReward" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::RoomInfo), global::RoomInfo.Parser, new[]{ "RoomId", "RoomCode", "RoomMode", "HostId", "UserInfos" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::UserInfo), global::UserInfo.Parser, new[]{ "UserId", "RoleId", "NickName", "ActorEquip", "WorldLevels", "UsedWorldKeys", "UnlockItems" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::CreateRoomRequest), global::CreateRoomRequest.Parser, new[]{ "RoomMode" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EnterRoomRequest), global::EnterRoomRequest.Parser, new[]{ "RoomId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::FastEnterRoomRequest), global::FastEnterRoomRequest.Parser, new[]{ "RoomMode" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::LeaveRoomRequest), global::LeaveRoomRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameStartReadyRequest), global::GameStartReadyRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameEndRequest), global::GameEndRequest.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetRoomInfoRequest), global::GetRoomInfoRequest.Parser, new[]{ "RoomCode" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GetRoomInfoResponse), global::GetRoomInfoResponse.Parser, new[]{ "RetCode", "RoomInfo" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::EnterRoomNotify), global::EnterRoomNotify.Parser, new[]{ "UserInfo" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::LeaveRoomNotify), global::LeaveRoomNotify.Parser, new[]{ "UserId" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameStartReadyNotify), global::GameStartReadyNotify.Parser, null, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameStartNotify), global::GameStartNotify.Parser, new[]{ "RandomCode" }, null, null, null),
          new pbr::GeneratedClrTypeInfo(typeof(global::GameEndNotify), global::GameEndNotify.Parser, null, null, null, null)
        }));
  }
  #endregion
}
