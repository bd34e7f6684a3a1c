/*
 * A quicksand variant that pushes grounded actors down (negative y) at the same configured rate.
 */
using UnityEngine;

public class QuickSand_Down : QuickSandTrap_Up
{
    protected override void EffectActor(Actor actor)
    {
        actor.transform.position = new Vector2(actor.transform.position.x, actor.transform.position.y - float.Parse(ParameterCFG.items["56"].Value) * Time.deltaTime);
    }
}
