/*
 * On start, drops a DarkHalo with no direction onto every dead unit in the caster's room.
 */
using UnityEngine;

public class Skill_DarkHalo : Skill_Buff
{
	protected override void StartMagic()
	{
		base.StartMagic();
		for (int index = 0; index < caster.mapRoom.allDeadUnits.Count; index ++)
		{
			// A dead unit qualifies only if it lies within ShotRange tiles of the caster, measured
			// in world units through MapManager.textSize.
			if ((caster.transform.position - caster.mapRoom.allDeadUnits[index].transform.position).magnitude  < skillVo.ShotRange * MapManager.textSize)
			{
				GameObject obj = new GameObject();
				obj.transform.position = caster.mapRoom.allDeadUnits[index].transform.position;
				obj.AddComponent<DarkHalo>().SetData(caster, skillVo, Vector2.zero, magicRes, 0);
			}
		}
	}
}
