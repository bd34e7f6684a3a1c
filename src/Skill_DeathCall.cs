/*
 * Summons SkillValue2 actors of config id SkillValue1 on the caster's side and in its room. Each
 * one lands at a random spot within ShotRange tiles, and the magic object then destroys itself
 * straight away.
 */
using UnityEngine;

public class Skill_DeathCall : MagicBase
{
	protected override void StartMagic()
	{
		base.StartMagic();
		if (magicRes.ContainsKey("MainEffect"))
		{
			Destroy(Object.Instantiate(magicRes["MainEffect"], caster.transform.position, Quaternion.identity), 2);
		}
		// The fraction of SkillValue2 is dropped; a value of 0 or less summons nothing.
		int num = (int)(skillVo.SkillValue2);

		for(int index = 0; index < num; index++)
		{
			// MapManager.FindPosByRange receives a random value from the Magic stream to pick the
			// spot.
			Vector2 pos = MapManager.FindPosByRange(caster.transform.position, skillVo.ShotRange * MapManager.textSize, MapManager.textSize, MathUtil.GetRand(MathRandomEnum.Magic));
			Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, 0, 0, true);
		}
		Destroy (gameObject);
	}
}
