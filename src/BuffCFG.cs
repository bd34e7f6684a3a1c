/*
 * Reads buff rows into the static items dictionary keyed by Id as decimal text. Each row is a
 * fixed run of four uints, four strings, one uint, four floats and three strings. Read must
 * consume them in that exact order, or every later row is misread.
 */
using System.Collections.Generic;
using System.IO;

public class BuffVo
{
        public uint Id;

        public uint Group;

        public uint Type;

        public uint DmgType;

        public string Display1;

        public string Display2;

        public string Display3;

        public string ScrDisplay;

        public uint DisplayType;

        public float Duration;

        public float Interval;

        public float ParamValue1;

        public float ParamValue2;

        /// <summary>
        /// ParamValue3 to ParamValue5 are strings while ParamValue1 and ParamValue2 are floats, so
        /// the reads switch from ReadSingle to ReadString at this point.
        /// </summary>
        public string ParamValue3;
        public string ParamValue4;
        public string ParamValue5;
}


public class BuffCFG: BaseCFG
{
    public static Dictionary<string, BuffVo> items = new Dictionary<string, BuffVo>();

    public static BuffCFG Instance => _instance;

    private static BuffCFG _instance = new BuffCFG();

    public override void Read(BinaryReader binaryReader)
    {
        var count = binaryReader.ReadInt32();
        for (int i = 0; i < count; i++)
        {
            var vo = new BuffVo();
            vo.Id = binaryReader.ReadUInt32();
            vo.Group = binaryReader.ReadUInt32();
            vo.Type = binaryReader.ReadUInt32();
            vo.DmgType = binaryReader.ReadUInt32();
            vo.Display1 = binaryReader.ReadString();
            vo.Display2 = binaryReader.ReadString();
            vo.Display3 = binaryReader.ReadString();
            vo.ScrDisplay = binaryReader.ReadString();
            vo.DisplayType = binaryReader.ReadUInt32();
            vo.Duration = binaryReader.ReadSingle();
            vo.Interval = binaryReader.ReadSingle();
            vo.ParamValue1 = binaryReader.ReadSingle();
            vo.ParamValue2 = binaryReader.ReadSingle();
            vo.ParamValue3 = binaryReader.ReadString();
            vo.ParamValue4 = binaryReader.ReadString();
            vo.ParamValue5 = binaryReader.ReadString();
            // A repeated Id makes Add throw.
            items.Add(vo.Id.ToString(), vo);
        }
   }
} 
