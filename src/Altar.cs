/*
 * Blocks the ground around the altar when it starts, and each time it is enabled fills its two
 * AltarItem slots with element offers. The first slot gets an element the player owns and can
 * still level, at cost type 1. The second gets an element from 1 to 6 the player doesn't own, at
 * cost type 2, or another upgradable one at type 1 if every element is owned. With nothing left to
 * upgrade, both slots get two different unowned elements at type 2.
 */
using System.Collections.Generic;
using UnityEngine;

public class Altar : SceneBase
{
	public List<AltarItem> altarItems = new List<AltarItem>();

	protected override void Start()
	{
		Vector2 grid = MapManager.GetGrid(base.transform.position);
		// i and j run from -2 to 2, so a 5x5 block of cells is marked blocked for both path and
		// hole data, e.g. grid (10,4) covers x 8 to 12 and y 2 to 6.
		for (int i = -2; i < 3; i++)
		{
			for (int j = -2; j < 3; j++)
			{
				MapManager.SetPathData(new Vector2(i + grid.x, j + grid.y), false);
				MapManager.SetPathHoleData(new Vector2(i + grid.x, j + grid.y), false);
			}
		}
	}

	protected override void OnEnable()
	{
		InitData();
	}

	public void InitData()
	{
		// A copy, so the RemoveAt below leaves GameData.myData.elements as it is.
		List<uint> upgradable = new List<uint>(GameData.myData.elements);
		List<uint> unowned = new List<uint> { 1u, 2u, 3u, 4u, 5u, 6u };
		// unowned ends up holding the elements 1 to 6 the player does not own yet.
		for (int i = upgradable.Count - 1; i > -1; i--)
		{
			unowned.Remove(upgradable[i]);
		}
		// An element stays only if one of its three slots is at level 0 or has a config entry for
		// the next level, e.g. element 2, slot 3 at level 4 looks up "2_3_5". Going backwards
		// keeps RemoveAt from shifting unvisited indices.
		for (int i = upgradable.Count - 1; i > -1; i--)
		{
			bool maxed = true;
			for (uint slot = 1u; slot < 4; slot++)
			{
				uint level = DataManager.GetElementLevel(upgradable[i], slot);
				if (level == 0 || ElementLevelCFG.items.ContainsKey(upgradable[i] + "_" + slot + "_" + (level + 1)))
				{
					maxed = false;
				}
			}
			if (maxed)
			{
				upgradable.RemoveAt(i);
			}
		}
		if (upgradable.Count > 0)
		{
			uint upgrade = upgradable[Random.Range(0, upgradable.Count)];
			// Both picks are independent, so with no unowned elements both slots can show the same
			// element.
			uint offer = (unowned.Count > 0) ? unowned[Random.Range(0, unowned.Count)] : upgradable[Random.Range(0, upgradable.Count)];
			altarItems[0].SetData(ItemCFG.items[(20000 + upgrade).ToString()], 1u);
			altarItems[1].SetData(ItemCFG.items[(20000 + offer).ToString()], (unowned.Count > 0) ? 2u : 1u);
			return;
		}
		// Needs at least two unowned elements here, since indexing an empty list throws; item keys
		// are 20000 plus the element id, e.g. element 3 reads "20003".
		uint first = unowned[Random.Range(0, unowned.Count)];
		unowned.Remove(first);
		uint second = unowned[Random.Range(0, unowned.Count)];
		altarItems[0].SetData(ItemCFG.items[(20000 + first).ToString()], 2u);
		altarItems[1].SetData(ItemCFG.items[(20000 + second).ToString()], 2u);
	}
}
