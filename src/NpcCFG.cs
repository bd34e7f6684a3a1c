/*
 * Reads NPC rows from a binary stream into a static dictionary keyed by Id as text. Each row is an
 * unsigned Id, six strings, an unsigned EventType and a final EventValue string. Color is kept as
 * text.
 */
using System.Collections.Generic;
using System.IO;

public class NpcVo
{
    public uint Id;
    public string Icon;
    public string DialogBg;
    public string Color;
    public string Name;
    public string Bubble;
    public string Dialogue;
    public uint EventType;
    public string EventValue;
}
public class NpcCFG : BaseCFG
{
    public static Dictionary<string, NpcVo> items = new Dictionary<string, NpcVo>();

    private static NpcCFG _instance = new NpcCFG();
    public static NpcCFG Instance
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
            NpcVo temp_item = new NpcVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Icon = binaryReader.ReadString();
            temp_item.DialogBg = binaryReader.ReadString();
            temp_item.Color = binaryReader.ReadString();
            temp_item.Name = binaryReader.ReadString();
            temp_item.Bubble = binaryReader.ReadString();
            temp_item.Dialogue = binaryReader.ReadString();
            // EventType is the only integer after the Id and sits between Dialogue and EventValue.
            // The read order therefore switches from strings to a 4-byte integer and back here.
            temp_item.EventType = binaryReader.ReadUInt32();
            temp_item.EventValue = binaryReader.ReadString();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
