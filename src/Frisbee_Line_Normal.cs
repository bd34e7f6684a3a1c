using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Thrown shield: flies straight and cuts through the actors in its way, hitting each once; a wall
/// or the end of its flight stops it. The six-argument SetData throws it delay seconds later.
/// </summary>
public class Frisbee_Line_Normal : Cast_Base
{
    protected List<Actor> hitActors = new List<Actor>();
    private float startTime;

    public void SetData(Actor caster_, SkillLevelVo skillVo_, Vector2 direct_, Dictionary<string, GameObject> magicRes_, float addPower_, float delay)
    {
        SetData(caster_, skillVo_, direct_, magicRes_, addPower_);
        startTime = Time.time + delay;
        destoryTime += delay;
    }

    protected override void Update()
    {
        if (Time.time < startTime)
        {
            return;
        }
        base.Update();
    }

    protected override void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (Time.time < startTime || (actor != null && hitActors.Contains(actor)))
        {
            return;
        }
        if (actor != null)
        {
            hitActors.Add(actor);
        }
        base.OnTriggerEnter2D(collision);
    }

    protected override void Dispose(bool bol = false)
    {
        if (bol)
        {
            base.Dispose(bol);
        }
    }
}
