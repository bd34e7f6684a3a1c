using System.Collections.Generic;
using System.IO;

public class SkillLevelVo
{
    /// <summary>
    /// Id and Level together form the dictionary key, so the same Id may repeat across levels.
    /// </summary>
    public uint Id;
    public uint Level;
    public string ResName;
    public string Name;
    public string Description;
    public uint Type;
    public uint ComboType;
    public uint SkillType;
    public uint SkillSubType;
    public uint AttackType;
    public string Display;
    public uint CastType;
    public uint IsDamageFly;
    public uint DamageType;
    /// <summary>
    /// CD and the floats that follow are read with ReadSingle as 4-byte IEEE values, while SpGet
    /// and SpCost between them are unsigned integers.
    /// </summary>
    public float CD;
    public uint SpGet;
    public uint SpCost;
    public float DeSpeed;
    public float Angle;
    public float Interval;
    public float Duration;
    public float ReadyTime;
    public float Distance;
    public float ShotRange;
    public float FlyTime;
    public float DamageRange;
    public float BulletSpeed;
    public float TrackValue;
    public float AddHp;
    public float SkillValue1;
    public float SkillValue2;
    public float SkillValue3;
    public float SkillValue4;
    public uint MianElement;
    public string BaseDamage;
    public float ChargeRange;
    public uint ChargeDamage;
    public float ChargeTime;
    public string SelfBuff;
    public string Buff;
    public string BuffFigure;
    public string AimEffect;
    public string PreEffect;
    public string CastEffect;
    public string HitEffect;
    public string MissEffect;
    public string MainEffect;
    public string SubEffect;
    public string MusicStart;
    public string MusicLoop;
    public string MusicOver;
    public string MusicHit;
    public string MusicSpecial;
}
public class SkillLevelCFG : BaseCFG
{
    public static Dictionary<string, SkillLevelVo> items = new Dictionary<string, SkillLevelVo>();

    private static SkillLevelCFG _instance = new SkillLevelCFG();
    public static SkillLevelCFG Instance
    {
        get {
            return _instance;
        }
    }

    /// <summary>
    /// Reads per-level skill definitions from a binary stream into a static dictionary keyed by Id
    /// and Level joined with an underscore. Each record is a long fixed sequence of unsigned
    /// integers, 4-byte floats and length-prefixed strings, consumed in exactly the order the
    /// fields are declared in SkillLevelVo. Nothing in the stream marks field boundaries, so one
    /// read out of place shifts every later field and every later record.
    /// </summary>
    public override void Read(BinaryReader binaryReader)
    {
        int count = binaryReader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            SkillLevelVo temp_item = new SkillLevelVo();   
            // Id, Level and three strings open the record. The strings are length-prefixed, so
            // their byte size varies and only sequential reading can find the later fields.
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Level = binaryReader.ReadUInt32();
            temp_item.ResName = binaryReader.ReadString();
            temp_item.Name = binaryReader.ReadString();
            temp_item.Description = binaryReader.ReadString();
            temp_item.Type = binaryReader.ReadUInt32();
            temp_item.ComboType = binaryReader.ReadUInt32();
            temp_item.SkillType = binaryReader.ReadUInt32();
            temp_item.SkillSubType = binaryReader.ReadUInt32();
            temp_item.AttackType = binaryReader.ReadUInt32();
            temp_item.Display = binaryReader.ReadString();
            temp_item.CastType = binaryReader.ReadUInt32();
            temp_item.IsDamageFly = binaryReader.ReadUInt32();
            temp_item.DamageType = binaryReader.ReadUInt32();
            // CD is the first float. From here through SkillValue4 every read is ReadSingle,
            // except SpGet and SpCost, which stay unsigned integers.
            temp_item.CD = binaryReader.ReadSingle();
            temp_item.SpGet = binaryReader.ReadUInt32();
            temp_item.SpCost = binaryReader.ReadUInt32();
            temp_item.DeSpeed = binaryReader.ReadSingle();
            temp_item.Angle = binaryReader.ReadSingle();
            temp_item.Interval = binaryReader.ReadSingle();
            temp_item.Duration = binaryReader.ReadSingle();
            temp_item.ReadyTime = binaryReader.ReadSingle();
            temp_item.Distance = binaryReader.ReadSingle();
            temp_item.ShotRange = binaryReader.ReadSingle();
            temp_item.FlyTime = binaryReader.ReadSingle();
            temp_item.DamageRange = binaryReader.ReadSingle();
            temp_item.BulletSpeed = binaryReader.ReadSingle();
            temp_item.TrackValue = binaryReader.ReadSingle();
            temp_item.AddHp = binaryReader.ReadSingle();
            temp_item.SkillValue1 = binaryReader.ReadSingle();
            temp_item.SkillValue2 = binaryReader.ReadSingle();
            temp_item.SkillValue3 = binaryReader.ReadSingle();
            temp_item.SkillValue4 = binaryReader.ReadSingle();
            // After the float run, MianElement and the BaseDamage string come before the charge
            // fields, where ChargeDamage is an unsigned integer between two floats.
            temp_item.MianElement = binaryReader.ReadUInt32();
            temp_item.BaseDamage = binaryReader.ReadString();
            temp_item.ChargeRange = binaryReader.ReadSingle();
            temp_item.ChargeDamage = binaryReader.ReadUInt32();
            temp_item.ChargeTime = binaryReader.ReadSingle();
            // The remaining fifteen fields, covering buffs, effects and music, are all strings, so
            // even an empty entry still takes its one-byte length prefix in the stream.
            temp_item.SelfBuff = binaryReader.ReadString();
            temp_item.Buff = binaryReader.ReadString();
            temp_item.BuffFigure = binaryReader.ReadString();
            temp_item.AimEffect = binaryReader.ReadString();
            temp_item.PreEffect = binaryReader.ReadString();
            temp_item.CastEffect = binaryReader.ReadString();
            temp_item.HitEffect = binaryReader.ReadString();
            temp_item.MissEffect = binaryReader.ReadString();
            temp_item.MainEffect = binaryReader.ReadString();
            temp_item.SubEffect = binaryReader.ReadString();
            temp_item.MusicStart = binaryReader.ReadString();
            temp_item.MusicLoop = binaryReader.ReadString();
            temp_item.MusicOver = binaryReader.ReadString();
            temp_item.MusicHit = binaryReader.ReadString();
            temp_item.MusicSpecial = binaryReader.ReadString();
            // Example: Id 101 and Level 3 give key "101_3". The underscore keeps pairs apart,
            // since Id 1 with Level 13 gives "1_13" while Id 11 with Level 3 gives "11_3". A
            // repeated pair makes Add throw and stops the load.
            items.Add(temp_item.Id.ToString() + "_" + temp_item.Level.ToString(), temp_item);
        }
    }
}
