/*
 * A grass tile with three looks. It starts as grass; DeFire freezes it to ice and takes it out of
 * burningPos; Fire melts it to water and destroys the object after 0.2 seconds. Update shows one
 * of the three child objects to match currStatus. Non-flying actors that come close get a slow
 * buff while it is grass, or take timed damage while it is ice. Both trigger callbacks apply the
 * same checks.
 */
using UnityEngine;
using System.Collections.Generic;

public class IceGrassItem : BurnItem
{
    //当前状态
    public IceGrassStatus currStatus;
    public GameObject GrassStatus;
    public GameObject IceStatus;
    public GameObject WaterStatus;
    //冰霜
    private GameObject defireFX;
    protected override void Awake()
    {
        // intervalTime is the gap in seconds between ice damage ticks; base.Awake is not called.
        intervalTime = 2f;
    }

    protected override void Start()
    {
        base.Start();
        if (!burningPos.ContainsKey(gridPos))
            burningPos.Add(gridPos, this);
        currStatus = IceGrassStatus.Grass;
    }
    protected override void Update()
    {
        if (currStatus==IceGrassStatus.Grass)
        {
            GrassStatus.SetActive(true);
            IceStatus.SetActive(false);
            WaterStatus.SetActive(false);
        }
        else if(currStatus==IceGrassStatus.Ice)
        {
            GrassStatus.SetActive(false);
            IceStatus.SetActive(true);
            WaterStatus.SetActive(false);
        }
        else if (currStatus == IceGrassStatus.Water)
        {
            GrassStatus.SetActive(false);
            IceStatus.SetActive(false);
            WaterStatus.SetActive(true);
        }
    }
    public override void DeFire()
    {
        currStatus = IceGrassStatus.Ice;
        if(deFireEffect!=null)
        {
            // The frost effect is parented to this tile and kept in defireFX, so a later Fire can
            // remove it.
            defireFX = Instantiate(deFireEffect, transform);
        }
        // Start is the only place in this class that adds the tile to burningPos, so a frozen tile
        // stays out of it.
        burningPos.Remove(gridPos);
    }

    public override void Fire()
    {
        if(defireFX!=null)
        {
            Destroy(defireFX);
        }
        currStatus = IceGrassStatus.Water;
        if(fireEffect!=null)
        {
            GameObject retX=Instantiate(fireEffect, transform);
            Destroy(retX, 1f);
        }
        Destroy(gameObject, 0.2f);
    }

    /// <summary>
    /// 角色停留
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor currActor = collision.GetComponent<Actor>();
        if (currActor != null && !currActor.isFly)
        {
            //造成伤害
            if (currStatus == IceGrassStatus.Ice)
            {
                // Damage needs the actor within 0.2 units and the cooldown passed. For example, a
                // hit at t=3 sets damageTime to 5, so the next tick can come only after t=5. The
                // cooldown is shared by all actors on this tile.
                if (Vector2.Distance(currActor.transform.position, transform.position) < 0.2f&& Time.time > damageTime)
                {
                    damageTime = Time.time + intervalTime;
                    currActor.ReduceHp(ParameterCFG.items["40"].Value,0,0, ParameterCFG.items["42"].Value, "100");
                }
            }
            //减速
            else if(currStatus==IceGrassStatus.Grass)
            {
                // The slow buff uses a tighter 0.12-unit range and has no cooldown, so it is
                // applied on every trigger callback while the actor is in range.
                if(Vector2.Distance(currActor.transform.position, transform.position)<0.12f)
                    currActor.AddBuff(null, uint.Parse(ParameterCFG.items["39"].Value), 100);
            }
        }
    }
    /// <summary>
    /// 角色停留
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerStay2D(Collider2D collision)
    {
        Actor currActor = collision.GetComponent<Actor>();
        if (currActor != null && !currActor.isFly)
        {
            //造成伤害
            if (currStatus == IceGrassStatus.Ice)
            {
                if (Vector2.Distance(currActor.transform.position, transform.position) < 0.2f && Time.time > damageTime)
                {
                    damageTime = Time.time + intervalTime;
                    currActor.ReduceHp(ParameterCFG.items["40"].Value, 0, 0, ParameterCFG.items["42"].Value, "100");
                }
            }
            //减速
            else if (currStatus == IceGrassStatus.Grass)
            {
                if (Vector2.Distance(currActor.transform.position, transform.position) < 0.12f)
                    currActor.AddBuff(null, uint.Parse(ParameterCFG.items["39"].Value), 100);
            }
        }
    }
}
