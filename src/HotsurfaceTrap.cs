using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Burning floor that applies the buff in config entry 38 to grounded actors, cools when doused and
/// reignites after the time in config entry 48.
/// </summary>
public class HotsurfaceTrap : BurnItem
{
    private Animator animator;

    private HotsurfaceStatus currStatus;
    private float recoverTime;
    public GameObject coolFX;
    public GameObject recoverFX;
    /// <summary>
    /// Left empty so the base Awake does not run.
    /// </summary>
    protected override void Awake()
    {

    }
    protected override void Start()
    {
        base.Start();
        animator = transform.GetComponentInChildren<Animator>();
        currStatus = HotsurfaceStatus.Fire;
        // While burning the tile stays in burningPos; DeFire removes it.
        if (!burningPos.ContainsKey(gridPos))
        {
            burningPos.Add(gridPos, this);
        }
    }

    protected override void Update()
    {
        if (currStatus == HotsurfaceStatus.Fire)
        {
            animator.Play("Idle");
            if (!burningPos.ContainsKey(gridPos))
            {
                burningPos.Add(gridPos, this);
            }
        }
        if (currStatus == HotsurfaceStatus.Cooling)
        {
            animator.Play("Cooling");
            if (!IsInvoking("ChangeToCooled"))
                Invoke("ChangeToCooled", 0.4f);
        }
        if (currStatus == HotsurfaceStatus.Cooled)
        {
            animator.Play("Cooled");
            // Counts down from the value set in DeFire; it is only meaningful after a DeFire.
            recoverTime -= Time.deltaTime;
            if (recoverTime < 0f)
            {
                currStatus = HotsurfaceStatus.Fire;
                if (recoverFX != null)
                {
                    Destroy(Instantiate(recoverFX, transform), 0.5f);
                }
            }
        }
    }

    void ChangeToCooled()
    {
        currStatus = HotsurfaceStatus.Cooled;
        if (coolFX != null)
        {
            Destroy(Instantiate(coolFX, transform), 0.5f);
        }
    }
    /// <summary>
    /// Empty overrides keep the base burn and break behaviour from acting on this floor.
    /// </summary>
    public override void BombFire()
    {
        
    }

    public override void Break()
    {
        
    }

    protected override void BreakOver()
    {
        
    }

    public override void DeFire()
    {
        if(currStatus == HotsurfaceStatus.Fire)
        {
            currStatus = HotsurfaceStatus.Cooling;
            recoverTime = float.Parse(ParameterCFG.items["48"].Value);
            if (burningPos.ContainsKey(gridPos))
            {
                burningPos.Remove(gridPos);
            }
        }
    }

    public override void Fire()
    {
        
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.gameObject.GetComponent<Actor>();
        if (actor != null)
        {
            if (!actor.isFly && currStatus == HotsurfaceStatus.Fire)
            {
                // On entry an actor within 0.2 is burned; while staying it must be within 0.1, so
                // only units near the centre keep burning.
                if (UnityEngine.Vector2.Distance(actor.transform.position, transform.position) < 0.2f)
                {
                    EffectActor(actor);
                }
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        Actor actor = collision.gameObject.GetComponent<Actor>();
        if (actor != null)
        {
            if (!actor.isFly && currStatus == HotsurfaceStatus.Fire)
            {
                if (UnityEngine.Vector2.Distance(actor.transform.position, transform.position) < 0.1f)
                {
                    EffectActor(actor);
                }
            }
        }
    }

    void EffectActor(Actor actor)
    {
        actor.AddBuff(null, ParameterCFG.items["38"].Value);
    }
}
