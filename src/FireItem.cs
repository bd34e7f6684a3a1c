/*
 * A fire source that starts lit with fireTime set 10000 seconds ahead, ignores Fire, and goes out
 * on DeFire.
 */
using UnityEngine;

public class FireItem : BurnItem
{
    protected override void Awake()
    {
        base.Awake();
        isFire = true;
        fireTime = Time.time+ 10000;
    }
    public override void Fire()
    {
        
    }

    public override void DeFire()
    {
        FireOver();
    }
}
