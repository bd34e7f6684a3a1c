/*
 * Reads audio rows, a uint Id and a Value string, from a count-prefixed binary block into the
 * static items dictionary under the Id's decimal text.
 */
using System.Collections.Generic;
using System.IO;

public class AudioVo
{
        public uint Id;

        public string Value;

}


public class AudioCFG: BaseCFG
{
    public static Dictionary<string, AudioVo> items = new Dictionary<string, AudioVo>();

    public static AudioCFG Instance => _instance;

    private static AudioCFG _instance = new AudioCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new AudioVo();
            vo.Id = binaryReader.ReadUInt32();
            vo.Value = binaryReader.ReadString();
            // A repeated Id makes Add throw and ends the load.
            items.Add(vo.Id.ToString(), vo);
        }
   }
} 
