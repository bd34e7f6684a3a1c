/*
 * Reads game tip rows, each an unsigned Id and a length-prefixed string, from a binary stream into
 * a static dictionary keyed by the Id's decimal text. A duplicate Id makes Add throw and ends the
 * load.
 */
using System.Collections.Generic;
using System.IO;

public class GameTipVo
{
    public uint Id;
    public string Desc;
}
public class GameTipCFG : BaseCFG
{
    public static Dictionary<string, GameTipVo> items = new Dictionary<string, GameTipVo>();

    private static GameTipCFG _instance = new GameTipCFG();
    public static GameTipCFG Instance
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
            GameTipVo temp_item = new GameTipVo();   
            temp_item.Id = binaryReader.ReadUInt32();
            temp_item.Desc = binaryReader.ReadString();
            items.Add(temp_item.Id.ToString(), temp_item);
        }
    }
}
