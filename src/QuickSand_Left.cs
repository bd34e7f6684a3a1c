/*
 * A quicksand variant that pushes grounded actors left (negative x) at the same configured rate.
 */
using UnityEngine;

public class QuickSand_Left : QuickSandTrap_Up
{
    protected override void EffectActor(Actor actor)
    {
        actor.transform.position = new Vector2(actor.transform.position.x - float.Parse(ParameterCFG.items["56"].Value) * Time.deltaTime, actor.transform.position.y);
    }
}
