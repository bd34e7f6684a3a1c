/*
 * Loads skill command rows from a binary stream into a static list in file order. Unlike most
 * tables here, each row starts with the Command string before four unsigned integers. Rows are not
 * keyed, so the same SkillId can appear in several rows.
 */
using System.Collections.Generic;
using System.IO;

public class SkillVo
{
    public string Command;
    public uint ComboType;
    public uint SkillId;
    public uint Career;
    public uint Switch;
}
public class SkillCFG : BaseCFG
{
    public static List<SkillVo> items = new List<SkillVo>();

    private static SkillCFG _instance = new SkillCFG();
    public static SkillCFG Instance
    {
        get {
            return _instance;
        }
    }

    public override void Read(BinaryReader binaryReader)
    {
        int count = binaryReader.ReadInt32();
        for (var index = 0; index < count; index++)
        {
            SkillVo temp_item = new SkillVo();   
            temp_item.Command = binaryReader.ReadString();
            temp_item.ComboType = binaryReader.ReadUInt32();
            temp_item.SkillId = binaryReader.ReadUInt32();
            temp_item.Career = binaryReader.ReadUInt32();
            temp_item.Switch = binaryReader.ReadUInt32();
            items.Add(temp_item);
        }
    }
}
