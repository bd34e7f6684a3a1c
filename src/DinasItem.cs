/*
 * Models a tile that cycles between dry, moist and drying states. DeFire turns a dry tile moist,
 * Fire starts drying a moist tile, and one second later an Invoke sets it dry again. Update plays
 * the animation for the current state every frame and keeps the tile in burningPos only while it
 * is dry. Break reaches the base only when dry.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 地火
/// </summary>
public class DinasItem : BurnItem
{
    //当前状态
    private DinasStatus currStatus;
    //动画组件
    private Animator animator;

    /// <summary>
    /// Empty override, so base.Awake is not called for this item.
    /// </summary>
    protected override void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
        animator = transform.GetComponentInChildren<Animator>();
        currStatus = DinasStatus.Dry;
        if (!burningPos.ContainsKey(gridPos))
            burningPos.Add(gridPos, this);
    }

    protected override void Update()
    {
        if(currStatus==DinasStatus.Dry)
        {
            animator.Play("Idle");
            if (!burningPos.ContainsKey(gridPos))
                burningPos.Add(gridPos, this);
        }
        if (currStatus == DinasStatus.ChangeToDry)
        {
            animator.Play("ChangeToDry");
            // Update runs every frame in this state, so the IsInvoking check stops it from queuing
            // a second ChangeStatus while one is still pending.
            if (!IsInvoking("ChangeStatus"))
                Invoke("ChangeStatus", 1f);
        }
        if (currStatus == DinasStatus.Moist)
        {
            animator.Play("Moist");
            burningPos.Remove(gridPos);
        }
    }
    public override void Fire()
    {
        if (currStatus == DinasStatus.Moist)
            currStatus = DinasStatus.ChangeToDry;
    }

    //1s后切换状态
    void ChangeStatus()
    {
        currStatus = DinasStatus.Dry;
    }
    public override void BombFire()
    {
        
    }
    public override void DeFire()
    {
        if (currStatus == DinasStatus.Dry)
            currStatus = DinasStatus.Moist;
    }
    public override void Break()
    {
        if (currStatus == DinasStatus.Dry)
           base.Break();
    }

    protected override void Drop()
    {
       
    }
}
