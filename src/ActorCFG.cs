/*
 * Loads actor rows from a binary table into the static items dictionary, one ActorVo per row keyed
 * by Id and Level. Read takes a 32-bit row count, then reads every field in a fixed run of uint,
 * float and length-prefixed string values. The table's byte layout is therefore exactly the order
 * of the assignments in Read. The Instance singleton supplies the object Read is called on, while
 * the rows themselves live in the static items shared by every caller.
 */
using System.Collections.Generic;
using System.IO;

/// <summary>
/// One row as read. String fields such as Skills, Drop and ImmuneBuff stay raw text, with no
/// splitting or parsing here.
/// </summary>
public class ActorVo
{
        public uint Id;

        public uint Level;

        public uint Type;

        public uint Color;

        public uint Race;

        public uint Family;

        public uint LevelUp;

        public string Name;

        public string Desc;

        public string GetHitAudio;

        public string DieAudio;

        public string FallAudio;

        public uint Mass;

        public uint Fly;

        public string KillerIcon;

        public string MonsterIcon;

        public string ResName;

        public string Skills;

        public string DeadSkill;

        public string WeaknessAttribute;
        public string ImmuneAttribute;
        public string ParameterValue;
        public uint MaxHp;

        public float MoveSpeed;

        public float AttackInterval;

        public string AIRes;

        public float PatrolRange;

        public float FindRange;

        public string Drop;

        public string ImmuneBuff;

        public uint Buff101;

        public uint Buff101Reduce;

        public uint Buff102;

        public uint Buff102Reduce;

        public uint Buff103;

        public uint Buff103Reduce;

        public uint Buff107;

        public uint Buff107Reduce;

        public uint Buff123;

        public uint Buff123Reduce;

        public uint Buff411;

        public uint Buff411Reduce;

        public uint Buff412;

        public uint Buff412Reduce;

}


public class ActorCFG: BaseCFG
{
    /// <summary>
    /// Static and never cleared in this class, so a second Read of the same rows throws on the
    /// first repeated key.
    /// </summary>
    public static Dictionary<string, ActorVo> items = new Dictionary<string, ActorVo>();

    public static ActorCFG Instance => _instance;

    private static ActorCFG _instance = new ActorCFG();

    public override void Read(BinaryReader binaryReader)
    {
        // A zero or negative count adds nothing, since the loop does not run.
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new ActorVo();
            vo.Id = binaryReader.ReadUInt32();
            vo.Level = binaryReader.ReadUInt32();
            vo.Type = binaryReader.ReadUInt32();
            vo.Color = binaryReader.ReadUInt32();
            vo.Race = binaryReader.ReadUInt32();
            vo.Family = binaryReader.ReadUInt32();
            vo.LevelUp = binaryReader.ReadUInt32();
            // ReadString reads a 7-bit encoded length and then the bytes, so a string field may be
            // empty but is never null.
            vo.Name = binaryReader.ReadString();
            vo.Desc = binaryReader.ReadString();
            vo.GetHitAudio = binaryReader.ReadString();
            vo.DieAudio = binaryReader.ReadString();
            vo.FallAudio = binaryReader.ReadString();
            vo.Mass = binaryReader.ReadUInt32();
            vo.Fly = binaryReader.ReadUInt32();
            vo.KillerIcon = binaryReader.ReadString();
            vo.MonsterIcon = binaryReader.ReadString();
            vo.ResName = binaryReader.ReadString();
            vo.Skills = binaryReader.ReadString();
            vo.DeadSkill = binaryReader.ReadString();
            vo.WeaknessAttribute = binaryReader.ReadString();
            vo.ImmuneAttribute = binaryReader.ReadString();
            vo.ParameterValue = binaryReader.ReadString();
            vo.MaxHp = binaryReader.ReadUInt32();
            // ReadSingle and ReadUInt32 both take four bytes, so swapping them keeps later fields
            // aligned but misreads this value.
            vo.MoveSpeed = binaryReader.ReadSingle();
            vo.AttackInterval = binaryReader.ReadSingle();
            vo.AIRes = binaryReader.ReadString();
            vo.PatrolRange = binaryReader.ReadSingle();
            vo.FindRange = binaryReader.ReadSingle();
            vo.Drop = binaryReader.ReadString();
            vo.ImmuneBuff = binaryReader.ReadString();
            vo.Buff101 = binaryReader.ReadUInt32();
            vo.Buff101Reduce = binaryReader.ReadUInt32();
            vo.Buff102 = binaryReader.ReadUInt32();
            vo.Buff102Reduce = binaryReader.ReadUInt32();
            vo.Buff103 = binaryReader.ReadUInt32();
            vo.Buff103Reduce = binaryReader.ReadUInt32();
            vo.Buff107 = binaryReader.ReadUInt32();
            vo.Buff107Reduce = binaryReader.ReadUInt32();
            vo.Buff123 = binaryReader.ReadUInt32();
            vo.Buff123Reduce = binaryReader.ReadUInt32();
            vo.Buff411 = binaryReader.ReadUInt32();
            vo.Buff411Reduce = binaryReader.ReadUInt32();
            vo.Buff412 = binaryReader.ReadUInt32();
            vo.Buff412Reduce = binaryReader.ReadUInt32();
            // The key is Id, an underscore, then Level, e.g. Id 1001 at Level 3 is "1001_3". A
            // repeated pair makes Add throw, leaving the earlier rows in items.
            items.Add(vo.Id +"_"+vo.Level, vo);
        }
   }
} 
