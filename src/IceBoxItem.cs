/*
 * An ice box that Fire can break only after a delay. The first Fire records breakTime, and Break
 * reaches the base only when more than two seconds have passed since breakTime, which stays 0
 * until that first Fire.
 */
using UnityEngine;

public class IceBoxItem : BurnItem
{
    [HideInInspector]
    public float breakTime;
    [HideInInspector]
    public bool canBreak;
    /// <summary>
    /// 火焰作用
    /// </summary>
    public override void Fire()
    {
        if(canBreak)
        {
            breakTime = Time.time;
            canBreak = false;
        }
        Break();
    }

    protected override void Awake()
    {
        base.Awake();
        canBreak = true;
    }

    public override void BombFire()
    {
       
    }
    /// <summary>
    /// 损坏
    /// </summary>
    public override void Break()
    {
        if (Time.time-breakTime>2f)
        {
            base.Break();
        }
    }
}
