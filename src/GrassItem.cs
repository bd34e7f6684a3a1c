/*
 * Burnable grass that goes out through FireOver on DeFire and, after breaking, triggers its linked
 * grassMoveTrap if one is set.
 */
using UnityEngine;

public class GrassItem : BurnItem {
    public GrassMoveTrap grassMoveTrap;
    public override void DeFire()
    {
        FireOver();
    }
    protected override void BreakOver()
    {
        base.BreakOver();
        if (grassMoveTrap != null)
            grassMoveTrap.TriggerTrap();
    }
}
