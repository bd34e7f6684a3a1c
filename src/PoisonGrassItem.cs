/*
 * Grass that starts idle and sits in burningPos. DeFire poisons idle grass, and Fire destroys only
 * poisoned grass after 0.2 seconds. Update plays the animation for the current state and re-adds
 * idle grass to burningPos every frame. It spawns the poison effect only once, guarded by
 * BePoisonIsOK. While the grass is poisoned, any non-flying actor that enters within 0.2 units
 * receives two configured buffs.
 */
using UnityEngine;
/// <summary>
/// 抗毒草
/// </summary>
public class PoisonGrassItem : BurnItem
{
    private PoisonGrassStatus currStatus;
    private Animator animator;
    public GameObject poisonFX;
    private GameObject poisoneffect;
    private bool BePoisonIsOK;
    protected override void Awake()
    {
        // The Animator is read from this object itself, not from a child, and base.Awake is not
        // called.
        animator = transform.GetComponent<Animator>();
    }
    protected override void Start()
    {
        base.Start();
        if (!burningPos.ContainsKey(gridPos))
            burningPos.Add(gridPos, this);
        currStatus = PoisonGrassStatus.Idle;
        BePoisonIsOK = true;
    }

    protected override void Update()
    {
        if (currStatus == PoisonGrassStatus.Idle)
        {
            animator.Play("Idle");
            if (!burningPos.ContainsKey(gridPos))
                burningPos.Add(gridPos, this);
        }
        if (currStatus == PoisonGrassStatus.BePosion&&BePoisonIsOK)
        {
            animator.Play("BePoison");
            if(poisonFX!=null)
            {
                poisoneffect = Instantiate(poisonFX, transform);
            }
            // Clearing the flag stops Update from spawning a new poison effect every frame while
            // the grass is poisoned.
            BePoisonIsOK = false;
        }
        if (currStatus == PoisonGrassStatus.NoPosion)
        {
            animator.Play("NoPoison");
        }
    }
    /// <summary>
    /// Sets the no-poison state, in which Update only plays its animation, and destroys the poison
    /// effect if one was spawned.
    /// </summary>
    void ChangeToNoPoison()
    {
        currStatus = PoisonGrassStatus.NoPosion;
        if (poisoneffect != null)
        {
            Destroy(poisoneffect);
        }
    }
    public override void DeFire()
    {
        // Water only poisons idle grass, which then leaves the burning list so that fire can reach it.
        if (currStatus == PoisonGrassStatus.Idle)
        {
            currStatus = PoisonGrassStatus.BePosion;
            burningPos.Remove(gridPos);
        }
    }

    public override void Fire()
    {
        if (currStatus == PoisonGrassStatus.BePosion)
        {
            Destroy(gameObject,0.2f);
        }
    }
    /// <summary>
    /// 角色停留
    /// </summary>
    /// <param name="collision"></param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor currActor = collision.GetComponent<Actor>();
        if (currActor != null &&!currActor.isFly &&currStatus==PoisonGrassStatus.BePosion)
        {
            if (Vector2.Distance(currActor.transform.position, transform.position) < 0.2f )
            {
                currActor.AddBuff(null, ParameterCFG.items["50"].Value);
                currActor.AddBuff(null, ParameterCFG.items["51"].Value);
            }
        }
    }
}
