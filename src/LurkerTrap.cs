using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spikes that cycle Up, Flat and Down, each lasting its own time, and hit actors at the centre
/// while Up.
/// </summary>
public class LurkerTrap : TrapBase
{
    public LurkerTrapStatusType currStatus;
    public GameObject upStatus;
    public GameObject downStatus;
    public Collider2D collider2;

    public float appearTime = 1f;
    public float dormantTime = 1f;
    public float disappearTime = 1f;

    private float appearOverTime_;
    private float dormantOverTime_;
    private float disappearOverTime_;

    private List<Actor> actorList = new List<Actor>();

    void Awake()
    {
        // NeverSleep keeps trigger callbacks firing for actors that stand still.
        GetComponent<Rigidbody2D>().sleepMode = RigidbodySleepMode2D.NeverSleep;

        // Sets the first phase's end time; without this Update would change phase at once from
        // time zero.
        UpdateStatus();
    }

    void Update()
    {
        if (currStatus == LurkerTrapStatusType.Up)
        {
            if (Time.time > appearOverTime_)
            {
                currStatus = LurkerTrapStatusType.Flat;
                UpdateStatus();
            }
        }
        else if (currStatus == LurkerTrapStatusType.Flat)
        {
            if (Time.time > dormantOverTime_)
            {
                currStatus = LurkerTrapStatusType.Down;
                UpdateStatus();
            }
        }
        else if (currStatus == LurkerTrapStatusType.Down)
        {
            if (Time.time > disappearOverTime_)
            {
                currStatus = LurkerTrapStatusType.Up;
                UpdateStatus();
            }
        }

        // Actors that entered off-centre are hit once when they reach within 0.1 and then dropped,
        // even if the spikes have gone Flat by then.
        for (int i = actorList.Count - 1; i > -1; i--)
        {
            if (actorList[i] ==  null)
            {
                continue;
            }
            float dis = UnityEngine.Vector2.Distance(actorList[i].transform.position, transform.position);
            if (dis < 0.1f)
            {
                SkillManager.ShowEffect(transform.position, "EnvirFX_SprickHit", 2f);
                Actor actor = actorList[i];
                actorList.Remove(actor);
                actor.ReduceHp(ParameterCFG.items["18"].Value, 0);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only Up spikes react to entering; actors entering in other phases are ignored until they
        // leave and come back.
        if (currStatus == LurkerTrapStatusType.Up)
        {
            Actor actor = collision.GetComponent<Actor>();
            if (actor != null)
            {
                if (UnityEngine.Vector2.Distance(actor.transform.position, transform.position) < 0.1f)
                {
                    SkillManager.ShowEffect(transform.position, "EnvirFX_SprickHit", 2f);
                    actor.ReduceHp(ParameterCFG.items["18"].Value, 0);
                }
                else
                {
                    if (!actorList.Contains(actor))
                    {
                        actorList.Add(actor);
                    }
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor != null)
        {
            actorList.Remove(actor);
        }
    }

    void UpdateStatus()
    {
        upStatus.SetActive(currStatus == LurkerTrapStatusType.Up);

        if (currStatus == LurkerTrapStatusType.Up)
        {
            // The collider is on only while Up; it stays off through Flat and Down.
            collider2.enabled = true;
            SkillManager.ShowEffect(transform.position, "EnvirFX_SprickOut", 2f);
            appearOverTime_ = Time.time + appearTime;
        }
        else if (currStatus == LurkerTrapStatusType.Flat)
        {
            collider2.enabled = false;
            SkillManager.ShowEffect(transform.position, "EnvirFX_SprickOut", 2f);
            dormantOverTime_ = Time.time + dormantTime;
        }
        else if (currStatus == LurkerTrapStatusType.Down)
        {
            disappearOverTime_ = Time.time + disappearTime;
        }
    }
}
