using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Altar offering two element items: an upgrade of an owned element when possible, else two new
/// ones.
/// </summary>
public class Altar : SceneBase
{
	public List<AltarItem> altarItems = new List<AltarItem>();

	protected override void Start()
	{
		Vector2 grid = MapManager.GetGrid(base.transform.position);
		// Marks the 5x5 grid block centred on the altar (offsets -2..2) as not walkable.
		for (int i = -2; i < 3; i++)
		{
			for (int j = -2; j < 3; j++)
			{
				MapManager.SetPathData(new Vector2((float)i + grid.x, (float)j + grid.y), false);
				MapManager.SetPathHoleData(new Vector2((float)i + grid.x, (float)j + grid.y), false);
			}
		}
	}

	protected override void OnEnable()
	{
		InitData();
	}

	public void InitData()
	{
		List<uint> list = new List<uint>(GameData.myData.elements);
		List<uint> list2 = new List<uint> { 1u, 2u, 3u, 4u, 5u, 6u };
		// list2 ends up holding the elements 1 to 6 the player does not own yet.
		for (int num = list.Count - 1; num > -1; num--)
		{
			list2.Remove(list[num]);
		}
		for (int num = list.Count - 1; num > -1; num--)
		{
			bool flag = true;
			for (uint num2 = 1u; num2 < 4; num2++)
			{
				uint elementLevel = DataManager.GetElementLevel(list[num], num2);
				// An element stays only if some slot 1 to 3 is at level 0 or has a next level in
				// config; fully maxed elements are dropped.
				if (elementLevel == 0 || ElementLevelCFG.items.ContainsKey(list[num] + "_" + num2 + "_" + (elementLevel + 1)))
				{
					flag = false;
				}
			}
			if (flag)
			{
				list.RemoveAt(num);
			}
		}
		// Slot 0 upgrades an owned element (cost type 1), slot 1 offers a new one (cost type 2);
		// item ids are 20000 plus the element id.
		if (list.Count > 0)
		{
			uint num3 = list[Random.Range(0, list.Count)];
			uint num4 = (list2.Count > 0) ? list2[Random.Range(0, list2.Count)] : list[Random.Range(0, list.Count)];
			altarItems[0].SetData(ItemCFG.items[(20000 + num3).ToString()], 1u);
			altarItems[1].SetData(ItemCFG.items[(20000 + num4).ToString()], (list2.Count > 0) ? 2u : 1u);
			return;
		}
		uint num5 = list2[Random.Range(0, list2.Count)];
		// Removing the first pick keeps the two new-element offers distinct.
		list2.Remove(num5);
		uint num6 = list2[Random.Range(0, list2.Count)];
		altarItems[0].SetData(ItemCFG.items[(20000 + num5).ToString()], 2u);
		altarItems[1].SetData(ItemCFG.items[(20000 + num6).ToString()], 2u);
	}
}
