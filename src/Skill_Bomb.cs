/*
 * Drops a CrossBomb at the centre of the caster's grid cell; for AI casters the skill object lasts
 * Duration.
 */
using System.Collections.Generic;
using UnityEngine;
public class Skill_Bomb : MagicBase
{
    /// <summary>
    /// Shared static list of bombs; it is not filled here.
    /// </summary>
    public static List<CrossBomb> allBombList = new List<CrossBomb>();
    protected override void StartMagic()
    {
        base.StartMagic();
        GameObject go = new GameObject();
        go.transform.position = MapManager.GetPos(MapManager.GetGrid(caster.transform.position));
        go.AddComponent<CrossBomb>().SetData(caster, skillVo, Vector2.zero, magicRes);
        if (caster.isAI) Destroy(gameObject, skillVo.Duration);
    }
}
