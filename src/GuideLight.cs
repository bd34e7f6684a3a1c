/*
 * Pushes fireTime 10000 seconds ahead, does nothing on Fire, and makes DeFire go straight to
 * FireOver.
 */
using UnityEngine;

public class GuideLight : BurnItem
{
    protected override void Awake()
    {
        base.Awake();

        fireTime = Time.time + 10000;
    }

    public override void Fire()
    {
        
    }

    public override void DeFire()
    {
        FireOver();
    }
}
