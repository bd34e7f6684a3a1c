/*
 * Reads attribute conflict rows into the static items dictionary, keyed by both attributes and the
 * type, so a pair of attributes can carry a separate DamageBonus per Type.
 */
using System.Collections.Generic;
using System.IO;

public class AttributeConflictVo
{
        public uint Atribute1;

        public uint Type;

        public uint Atribute2;

        public float DamageBonus;

}


public class AttributeConflictCFG: BaseCFG
{
    public static Dictionary<string, AttributeConflictVo> items = new Dictionary<string, AttributeConflictVo>();

    public static AttributeConflictCFG Instance => _instance;

    private static AttributeConflictCFG _instance = new AttributeConflictCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new AttributeConflictVo();
            vo.Atribute1 = binaryReader.ReadUInt32();
            vo.Type = binaryReader.ReadUInt32();
            vo.Atribute2 = binaryReader.ReadUInt32();
            vo.DamageBonus = binaryReader.ReadSingle();
            // Key order is Atribute1, Type, Atribute2, e.g. 4, 1, 7 gives "4_1_7". Swapping the
            // attributes yields a different key, so "7_1_4" needs its own row.
            items.Add(vo.Atribute1 +"_"+vo.Type +"_"+vo.Atribute2, vo);
        }
   }
} 
