/*
 * A BurnItem used as a sediment tile that switches between Dry and Moist. While Dry, the tile
 * registers itself in the shared burningPos map at its grid cell. DeFire turns it Moist and
 * removes that entry. Update then schedules a return to Dry after parameter 53 seconds. While
 * Moist, grounded actors within 0.2 units get the buff from parameter 52 on enter and on every
 * stay frame. The fire, bomb and break overrides are empty, so the tile never burns or breaks.
 */
using System.Collections.Generic;
using UnityEngine;

public class SedimentTrap : BurnItem
{
    private Animator animator;

    private SedimenteStatus currStatus;

    private bool isChanging;

    /// <summary>
    /// Left empty so the base BurnItem Awake does not run.
    /// </summary>
    protected override void Awake()
    {
    }

    protected override void Start()
    {
        base.Start();
        animator = transform.GetComponentInChildren<Animator>();
        currStatus = SedimenteStatus.Dry;
        isChanging = false;

        // The ContainsKey guard prevents a duplicate-key add when another item already holds this
        // cell.
        if (!burningPos.ContainsKey(gridPos))
        {
            burningPos.Add(gridPos, this);
        }
    }

    protected override void Update()
    {
        if (currStatus == SedimenteStatus.Dry)
        {
            // Replays the animation every frame and keeps re-registering the cell in burningPos
            // while Dry.
            animator.Play("Idle");
            isChanging = false;

            if (!burningPos.ContainsKey(gridPos))
            {
                burningPos.Add(gridPos, this);
            }
        }

        if (currStatus == SedimenteStatus.Moist)
        {
            animator.Play("Moist");

            // isChanging allows only one pending ChangeToDry per moist period. It is cleared only
            // once Dry again.
            if (!isChanging)
            {
                //一段时间后变回干燥状态
                Invoke("ChangeToDry", float.Parse(ParameterCFG.items["53"].Value));
                isChanging = true;
            }
        }
    }

    private void ChangeToDry()
    {
        currStatus = SedimenteStatus.Dry;
    }

    public override void BombFire() { }
    public override void Break() { }
    protected override void BreakOver() { }
    public override void DeFire()
    {
        if (currStatus == SedimenteStatus.Dry)
        {
            //变湿沉状态
            currStatus = SedimenteStatus.Moist;

            // Removing the entry takes this cell out of burningPos until Update re-adds it when
            // Dry.
            if (burningPos.ContainsKey(gridPos))
            {
                //消除火焰
                burningPos.Remove(gridPos);
            }
        }
    }
    public override void Fire() { }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null && !actor.isFly && currStatus == SedimenteStatus.Moist && Vector2.Distance(actor.transform.position, transform.position) < 0.2f)
        {
            // The buff is applied again on every stay frame, with no cooldown.
            actor.AddBuff(null, ParameterCFG.items["52"].Value);
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null && !actor.isFly && currStatus == SedimenteStatus.Moist && Vector2.Distance(actor.transform.position, transform.position) < 0.2f)
        {
            actor.AddBuff(null, ParameterCFG.items["52"].Value);
        }
    }
}
