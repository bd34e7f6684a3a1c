using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A burning pond tile left by a fire skill. Every Interval it sets its cell alight and burns the
/// walkers standing in it whom its caster may damage, each once per Interval however many of the skill's
/// tiles it stands on; water puts it out.
/// </summary>
public class PondFire : MonoBehaviour
{
    private SkillLevelVo skillVo;
    private float damageTime;
    private List<Actor> actorList = new List<Actor>();
    private Actor caster;
    // When each walker may burn again by a caster's skill: (caster, skill id, walker).
    private static Dictionary<(Actor, uint, Actor), float> burnTimes = new Dictionary<(Actor, uint, Actor), float>();

    public void SetData(SkillLevelVo skillLevelVo, Actor caster_)
    {
        skillVo = skillLevelVo;
        caster = caster_;
    }

    private void Update()
    {
        if (Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            SceneManager.EnvirFire(MapManager.GetGrid(transform.position), 100);
            for (int i = actorList.Count - 1; i > -1; i--)
            {
                var key = (caster, skillVo.Id, actorList[i]);
                if (actorList[i] != null && !actorList[i].isFly && CommonUtil.CanDamage(caster, actorList[i], skillVo) && (!burnTimes.TryGetValue(key, out float time) || Time.time >= time))
                {
                    burnTimes[key] = Time.time + skillVo.Interval;
                    actorList[i].ReduceHp(skillVo.BaseDamage, skillVo.MianElement, 0, skillVo.Buff, skillVo.BuffFigure);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.gameObject.layer.IsWater())
        {
            Destroy(gameObject);
            return;
        }
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null && !actorList.Contains(actor))
        {
            actorList.Add(actor);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        actorList.Remove(collision.GetComponent<Actor>());
    }
}
