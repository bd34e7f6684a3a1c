/*
 * Lays a mine that lasts for the skill's Duration and, when a damageable actor touches it, bursts
 * into terrain pieces over the 3×3 grid cells around it. OnTriggerEnter2D either discards the mine
 * on an unavailable layer or calls Explosion. Explosion sets isExplosion before destroying the
 * mine. OnDestroy reads that flag, so MissEffect plays only when the mine timed out or was
 * discarded, not when it went off.
 */
using System.Collections.Generic;
using UnityEngine;

public class PondMine : MagicEffectBase
{
    public bool isExplosion;

    public override void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_ = 0)
    {
        base.SetData(caster_, skillVo_, direct_, magicRes_, addPower_);

        // A kinematic body lets the trigger report overlaps without physics forces moving the
        // mine.
        var rigidbody2D = gameObject.AddComponent<Rigidbody2D>();
        rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

        var collider2D = gameObject.AddComponent<CircleCollider2D>();
        collider2D.isTrigger = true;
        collider2D.radius = 0.05f;

        GameObject go;

        go = Instantiate(magicRes["MainEffect"], transform);

        // Without a detonation the mine is removed after Duration; that path goes through
        // OnDestroy and shows MissEffect.
        Destroy(gameObject, skillVo.Duration);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsNotAvailable())
        {
            Destroy(gameObject);
        }
        else
        {
            Actor target = collision.GetComponent<Actor>();
            if (CommonUtil.CanDamage(caster, target, skillVo))
            {
                Explosion();
            }
        }
    }

    public void Explosion()
    {
        isExplosion = true;

        if (magicRes.ContainsKey("HitEffect"))
        {
            Destroy(Instantiate(magicRes["HitEffect"], transform.position, Quaternion.identity), 2.0f);
        }

        // Covers the nine cells from grid-1 to grid+1 on both axes; a mine in cell (12,7) covers x
        // 11–13 and y 6–8.
        Vector2 grid = MapManager.GetGrid(transform.position);

        for (int x = -1; x < 2; x++)
        {
            for (int y = -1; y < 2; y++)
            {
                Vector2 pos = new Vector2(grid.x + x, grid.y + y);
                // The cell key packs x*1000 + y, as PondTerrain does, so cell (11,6) is 11006;
                // cells missing from mapGird get no piece.
                int index = (int)(pos.x * 1000) + (int)pos.y;
                if (Singleton<MapManager>.Instance.mapGird.ContainsKey(index))
                {
                    GameObject go = Instantiate(magicRes["SubEffect"], MapManager.GetPos(pos), Quaternion.identity);

                    // Each piece gets its own kinematic body and a 0.12 trigger, so the component
                    // added below can react to overlaps.
                    var rigidbody2D = go.AddComponent<Rigidbody2D>();
                    rigidbody2D.bodyType = RigidbodyType2D.Kinematic;

                    var polygonCollider2D = go.AddComponent<CircleCollider2D>();
                    polygonCollider2D.radius = 0.12f;
                    polygonCollider2D.isTrigger = true;

                    // SkillSubType picks the terrain: 1 for fire, 2 for water, 3 for mud, 4 for an
                    // element pond; any other value leaves a bare visual with a collider.
                    if (skillVo.SkillSubType == 1)
                    {
                        go.AddComponent<PondFire>().SetData(skillVo, caster);
                    }
                    else if (skillVo.SkillSubType == 2)
                    {
                        go.AddComponent<PondTerrain>().SetData(skillVo, MapEditorItemType.Water);
                    }
                    else if (skillVo.SkillSubType == 3)
                    {
                        go.AddComponent<PondTerrain>().SetData(skillVo, MapEditorItemType.Mud);
                    }
                    else if (skillVo.SkillSubType == 4)
                    {
                        go.AddComponent<PondArea>().SetData(skillVo);
                    }

                    // Every piece expires after the same Duration as the mine, whatever component
                    // it received.
                    Destroy(go, skillVo.Duration);
                }
            }
        }

        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (!isExplosion)
        {
            GameObject go;
            go = Instantiate(magicRes["MissEffect"], transform.position, Quaternion.identity);

            Destroy(go, 2.0f);
        }
    }
}
