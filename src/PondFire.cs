using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A burning pond tile left by a fire skill. Every Interval it sets its cell alight and burns the
/// walkers standing in it; water puts it out.
/// </summary>
public class PondFire : MonoBehaviour
{
    private SkillLevelVo skillVo;
    private float damageTime;
    private List<Actor> actorList = new List<Actor>();

    public void SetData(SkillLevelVo skillLevelVo)
    {
        skillVo = skillLevelVo;
    }

    private void Update()
    {
        if (Time.time > damageTime)
        {
            damageTime = Time.time + skillVo.Interval;
            SceneManager.EnvirFire(MapManager.GetGrid(transform.position), 100);
            for (int i = actorList.Count - 1; i > -1; i--)
            {
                if (actorList[i] != null && !actorList[i].isFly)
                {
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
