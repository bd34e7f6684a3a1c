using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A bomb on a grid cell. After Duration it blows up in a cross, along its row and column for
/// DamageRange cells each way; a wall stops an arm. Every cell of the cross takes the skill's
/// environment effect, units on it are hit once, and bombs on it go off too.
/// </summary>
public class CrossBomb : MagicEffectBase
{
    private bool isBomb;
    private List<Actor> hitActors = new List<Actor>();

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        Skill_Bomb.allBombList.Add(this);
        if (magicRes.ContainsKey("MainEffect"))
        {
            Instantiate(magicRes["MainEffect"], transform);
        }
        Invoke("Bomb", skillVo.Duration);
    }

    public void Bomb()
    {
        if (isBomb) return;
        isBomb = true;
        Skill_Bomb.allBombList.Remove(this);
        Vector2 grid = MapManager.GetGrid(transform.position);
        Blast(grid);
        foreach (Vector2 dir in new[] { Vector2.up, Vector2.down, Vector2.left, Vector2.right })
        {
            float range = skillVo.DamageRange * MapManager.textSize;
            RaycastHit2D hit = Physics2D.Raycast(transform.position, dir, range, LayerUtil.WallMasks());
            if (hit.collider != null)
            {
                range = (hit.point - (Vector2)transform.position).magnitude;
                SceneItem sceneItem = hit.collider.GetComponent<SceneItem>();
                // As for projectiles, only attack types 1 and 2 break scene items.
                if (sceneItem != null && (skillVo.AttackType == 1 || skillVo.AttackType == 2))
                {
                    sceneItem.Break();
                }
            }
            for (int i = 1; i <= skillVo.DamageRange && i * MapManager.textSize <= range; i++)
            {
                Blast(grid + dir * i);
            }
        }
        Destroy(gameObject);
    }

    private void Blast(Vector2 grid)
    {
        Vector2 pos = MapManager.GetPos(grid);
        if (magicRes.ContainsKey("HitEffect"))
        {
            Destroy(Instantiate(magicRes["HitEffect"], pos, Quaternion.identity), 2);
        }
        SceneManager.EnvirProcess(pos, skillVo.Display);
        List<Actor> list = CommonUtil.DamageList(caster, skillVo, pos, MapManager.textSize / 2);
        for (int i = list.Count - 1; i > -1; i--)
        {
            if (!hitActors.Contains(list[i]))
            {
                hitActors.Add(list[i]);
                list[i].ReduceHp(caster, skillVo, (list[i].transform.position - transform.position).normalized, addPower);
            }
        }
        foreach (CrossBomb bomb in Skill_Bomb.allBombList.ToArray())
        {
            if (MapManager.GetGrid(bomb.transform.position) == grid)
            {
                bomb.Bomb();
            }
        }
    }

    private void OnDestroy()
    {
        Skill_Bomb.allBombList.Remove(this);
    }
}
