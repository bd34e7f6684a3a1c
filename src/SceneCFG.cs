/*
 * Loads scene rows from a binary stream into a static list in file order, so several rows may
 * share an Id. Each row is Id, Type and ScenceName as unsigned integers, then the SceneResName
 * string, Weather as an unsigned integer, and finally four strings.
 */
using System.Collections.Generic;
using System.IO;

public class SceneVo
{
    public uint Id;
    public uint Type;
    public uint ScenceName;
    public string SceneResName;
    public uint Weather;
    public string StartMusic;
    public string LoopMusic;
    public string ParamValue1;
    public string ParamValue2;
}
public class SceneCFG : BaseCFG
{
    public static List<SceneVo> items = new List<SceneVo>();

    private static SceneCFG _instance = new SceneCFG();
    public static SceneCFG Instance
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
            SceneVo temp_item = new SceneVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Type = binaryReader.ReadUInt32();
            // ScenceName is read as a 4-byte number, unlike the SceneResName string read right
            // after it.
            temp_item.ScenceName = binaryReader.ReadUInt32();
            temp_item.SceneResName = binaryReader.ReadString();
            temp_item.Weather = binaryReader.ReadUInt32();
            temp_item.StartMusic = binaryReader.ReadString();
            temp_item.LoopMusic = binaryReader.ReadString();
            temp_item.ParamValue1 = binaryReader.ReadString();
            temp_item.ParamValue2 = binaryReader.ReadString();
            // Rows are only appended, never replaced, so calling Read again adds a second copy of
            // every row.
            items.Add(temp_item);
        }
    }
}
