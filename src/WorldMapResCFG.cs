/*
 * Reads map resource rows from a binary stream into a static list, keeping them in file order.
 */
using System.IO;
using System.Collections.Generic;

public class WorldMapResVo
{
	public uint World;
	public uint Type;
	public uint Level;
	public string ResName;
	public uint Size;
}

public class WorldMapResCFG : BaseCFG
{
	private static WorldMapResCFG _instance = new WorldMapResCFG();
	public  static WorldMapResCFG Instance { get { return _instance; } }
	public WorldMapResCFG() { }
	public static List<WorldMapResVo> items = new List<WorldMapResVo>();
	/// <summary>
	/// Reads a count, then five fields per record in file order. With no key, duplicate rows are
	/// all kept, and a second Read appends to the same list.
	/// </summary>
	public override void Read(BinaryReader binaryReader)
	{
		int count = binaryReader.ReadInt32();
		for (int i = 0; i < count; i++)
		{
			WorldMapResVo vo = new WorldMapResVo();
			vo.World = binaryReader.ReadUInt32();
			vo.Type = binaryReader.ReadUInt32();
			vo.Level = binaryReader.ReadUInt32();
			vo.ResName = binaryReader.ReadString();
			vo.Size = binaryReader.ReadUInt32();
			items.Add(vo);
		}
	}
}
