/*
 * A hunting trap that springs on a damageable actor that is not flying: it spawns actors of the
 * kind in SkillValue1 near itself on the caster's side, then removes itself and its effect. It is
 * also removed when a collider on an unavailable layer lies within 0.1 of its center.
 */
using UnityEngine;

public class SpiderTrap : HuntingTrap
{
    /// <summary>
    /// triggered blocks re-entry from other triggers that fire in the same physics step before
    /// destruction.
    /// </summary>
    bool triggered;

    public override void OnTriggerEnter2D(Collider2D collision)
    {
        if (!triggered)
        {
            if (collision.gameObject.layer.IsNotAvailable() && Vector2.Distance(collision.transform.position, transform.position) < 0.1f)
            {
                Destroy(itemFX);
                Destroy(gameObject);
            }
            else
            {
                Actor target = collision.GetComponent<Actor>();
                if (target != null)
                {
                    if (CommonUtil.CanDamage(caster, target, skillVo) && !target.isFly)
                    {
                        triggered = true;

                        if (magicRes.ContainsKey("SubEffect"))
                        {
                            Destroy(Instantiate(magicRes["SubEffect"], transform.position, Quaternion.identity), 1.0f);
                        }

                        // SkillValue2 sets how many actors appear. Each gets its own position from
                        // FindPosByRange around the trap within 2*textSize, the caster's camp,
                        // room and owner, and a lifetime of Duration.
                        for (int i = 0; i < skillVo.SkillValue2; i++)
                        {
                            Vector2 pos = MapManager.FindPosByRange(transform.position, 2 * MapManager.textSize, 0, MathUtil.GetRand(MathRandomEnum.Magic));
                            Singleton<MapManager>.Instance.CreateActor((uint)skillVo.SkillValue1, pos, caster.campType, caster.mapRoom.roomId, caster.ownerId, caster.uid, skillVo.Duration, true);
                        }

                        Destroy(itemFX);
                        Destroy(gameObject);
                    }
                }
            }
        }
    }
}
