/*
 * A snake trap that fires once and then re-arms. A grounded Actor close enough sets off triggerFX,
 * swaps the status objects and gets the two buffs from parameters 57 and 58. Update re-arms the
 * trap once parameter 59 seconds have passed since the trigger, plays recoverFX and restores the
 * ready visuals.
 */
using UnityEngine;

public class SnakeTrap : TrapBase
{
    public GameObject canTriggerStatus;

    public GameObject recoverStatus;

    private float recoverTime;

    private bool canTrigger;

    protected override void Start()
    {
        base.Start();
        canTrigger = true;
    }

    protected virtual void Update()
    {
        // recoverTime is read only while disarmed, and it is always set when disarming. The
        // parameter is parsed every frame until re-arm.
        if (!canTrigger && Time.time - recoverTime >= float.Parse(ParameterCFG.items["59"].Value))
        {
            if (recoverFX != null)
            {
                GameObject gameObject = Instantiate(recoverFX, transform);
                Destroy(gameObject, 0.5f);
            }

            canTrigger = true;
            canTriggerStatus.SetActive(true);
            recoverStatus.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        // Enter triggers within 0.15 units, and Stay needs the tighter 0.1.
        if (actor != null && !actor.isFly && canTrigger && Vector2.Distance(actor.transform.position, transform.position) < 0.15f)
        {
            // canTrigger is cleared before the trap runs, so a second overlapping collider cannot
            // fire it again before re-arm.
            canTrigger = false;
            if (actor != null)
            {
                TriggerTrap(actor);
                recoverTime = Time.time;
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null && !actor.isFly && canTrigger && Vector2.Distance(actor.transform.position, transform.position) < 0.1f)
        {
            canTrigger = false;
            if (actor != null && !actor.isFly)
            {
                TriggerTrap(actor);
                recoverTime = Time.time;
            }
        }
    }

    protected virtual void TriggerTrap(Actor actor)
    {
        if (triggerFX != null)
        {
            GameObject gameObject = Instantiate(triggerFX, transform);
            Destroy(gameObject, 0.5f);
        }

        canTriggerStatus.SetActive(false);
        recoverStatus.SetActive(true);
        actor.AddBuff(null, ParameterCFG.items["57"].Value);
        actor.AddBuff(null, ParameterCFG.items["58"].Value);
    }
}
