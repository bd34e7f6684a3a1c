using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A pond of the skill's element. Every Interval it works the skill's environment effect on its
/// cell and gives the actors standing in it the skill's buffs.
/// </summary>
public class PondArea : MonoBehaviour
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
            SceneManager.EnvirProcess(transform.position, skillVo.Display);
            for (int i = actorList.Count - 1; i > -1; i--)
            {
                if (actorList[i] != null)
                {
                    actorList[i].AddBuff(null, skillVo.Buff, skillVo.BuffFigure);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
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
