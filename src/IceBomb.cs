/*
 * An ice bomb with two one-shot outcomes, both guarded by canChange. Fire plays a thaw animation
 * and destroys the bomb after 0.35 seconds. Break plays a burn animation and starts a two-second
 * countdown. Update ends the countdown with BreakOver, which spawns the blast effect and damages
 * and buffs every unit in mapRoom within a configured radius.
 */
using UnityEngine;

public class IceBomb : BurnItem
{
    private Animator animator;
    [HideInInspector]
    public bool canChange;
    [HideInInspector]
    public float breakTime;
    [HideInInspector]
    public bool isCountDown;
    public GameObject boomFX;

    protected override void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        canChange = true;
    }

    protected override void Update()
    {
        // breakTime is set by Break. For example, if it breaks at t=5, BreakOver runs on the first
        // frame at or after t=7, and clearing isCountDown stops it from running again.
        if(isCountDown&&Time.time-breakTime>=2f)
        {
            BreakOver();
            isCountDown = false;
        }
    }
    public override void Fire()
    {
        if (canChange)
        {
            animator.Play("Thaw");
            canChange = false;
            Destroy(transform.gameObject, 0.35f);
        }
    }

    public override void DeFire()
    {
        animator.Play("Idle");
    }

    public override void Break()
    {
        if (canChange)
        {
            animator.Play("Burn");
            canChange = false;
            isCountDown = true;
            breakTime = Time.time;
        }
    }

    protected override void BreakOver()
    {
        if(boomFX != null)
        {
            GameObject effect=Instantiate(boomFX, transform.position, Quaternion.identity);
            Destroy(effect, 2f);
        }
        // The configured radius is multiplied by MapManager.textSize to turn it into world units.
        float distance = float.Parse(ParameterCFG.items["46"].Value)* MapManager.textSize;
        for(int i=0;i< mapRoom.allUnits.Count;i++)
        {
            if(Vector2.Distance(transform.position, mapRoom.allUnits[i].currPos) < distance)
            {
                mapRoom.allUnits[i].ReduceHp(ParameterCFG.items["45"].Value, 5);
                mapRoom.allUnits[i].AddBuff(null, ParameterCFG.items["47"].Value);
            }
        }
        base.BreakOver();
    }

}
