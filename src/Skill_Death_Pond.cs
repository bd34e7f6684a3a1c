/*
 * Places one pond on the caster's map cell when that cell exists in MapManager.mapGird. The pond
 * is a static trigger circle whose behaviour depends on SkillSubType: 1 is fire, 2 is water
 * terrain and 3 is mud terrain. The pond and this object both expire after Duration seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class Skill_Death_Pond : MagicBase
{
	public List<GameObject> pondSud = new List<GameObject>();
	protected override void StartMagic()
	{
		base.StartMagic();

		Vector2 grid = MapManager.GetGrid(caster.transform.position);
		// Each loop runs only once, for index -1, and neither index is used, so a single pond is
		// placed on the caster's own cell.
		for (int indexX = -1; indexX < 0; indexX++) 
		{
			for (int indexY = -1; indexY < 0; indexY++) 
			{
                // Cells are keyed as x*1000 + y, so a cell at grid (12, 7) is key 12007.
                if (Singleton<MapManager>.Instance.mapGird.ContainsKey((int)(grid.x * 1000) + (int)(grid.y)))
                {
					GameObject fire = Instantiate (magicRes["MainEffect"], MapManager.GetPos(grid), Quaternion.identity);
					Rigidbody2D rigidbody = fire.AddComponent<Rigidbody2D> ();
					// The static Rigidbody2D lets the trigger collider on the pond receive
					// contacts.
					rigidbody.bodyType = RigidbodyType2D.Static;

					CircleCollider2D collider = fire.AddComponent<CircleCollider2D> ();
					collider.radius = 0.12f;
					collider.isTrigger = true;

					if (skillVo.SkillSubType == 1) 
					{
						fire.AddComponent<PondFire> ().SetData(skillVo, caster);
					}
					else if (skillVo.SkillSubType == 2) 
					{
						fire.AddComponent<PondTerrain> ().SetData(skillVo, MapEditorItemType.Water);
					}
					if (skillVo.SkillSubType == 3) 
					{
						fire.AddComponent<PondTerrain> ().SetData(skillVo, MapEditorItemType.Mud);
					}  
					Destroy (fire, skillVo.Duration);
				}
			}
		}
		Destroy (gameObject, skillVo.Duration);
	}
}
