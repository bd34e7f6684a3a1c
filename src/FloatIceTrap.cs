using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ice that starts breaking only when an actor steps near its centre, then recovers and waits for
/// the next actor.
/// </summary>
public class FloatIceTrap : TrapBase
{
    public GameObject breakFX;              // 破碎特效
    public GameObject resumeFX;             // 恢复特效
    public FloatIceTrapStatus currStatus;
    public Collider2D selfCollider;
    private float intervalTime = 1f;        // 状态间隔几秒改变
    private float dissaperTime = 0.1f;      // 破碎后多久消失
    private float recoverTime;              // 恢复时间

    public GameObject canStand;
    public GameObject littleBreak;
    public GameObject willBreak;
    public GameObject allBreak;

    private float canStandTime;
    private float littleBreakTime;
    private float willBreakTime;
    private float allBreakTime;
    private float allBreakDissaperTime;

    /// <summary>
    /// True means idle and whole; Update runs the break cycle only while it is false.
    /// </summary>
    private bool isReady;

    private List<Actor> actorList = new List<Actor>();

    private List<SceneBase> sceneBaseList = new List<SceneBase>();

    void Awake()
    {
        canStand.SetActive(true);
        littleBreak.SetActive(false);
        willBreak.SetActive(false);
        allBreak.SetActive(false);
        isReady = true;

        // Recovery time comes from config entry 44, shared with FallTrap.
        recoverTime = float.Parse(ParameterCFG.items["44"].Value);
    }

    void UpdateStatus()
    {
        if (currStatus == FloatIceTrapStatus.CanStand)
        {
            canStand.SetActive(true);
            littleBreak.SetActive(false);
            willBreak.SetActive(false);
            allBreak.SetActive(false);
        }
        else if (currStatus == FloatIceTrapStatus.LittleBreak)
        {
            littleBreakTime = Time.time + intervalTime;

            canStand.SetActive(false);
            littleBreak.SetActive(true);
            willBreak.SetActive(false);
            allBreak.SetActive(false);
        }
        else if (currStatus == FloatIceTrapStatus.WillBreak)
        {
            willBreakTime = Time.time + intervalTime;

            canStand.SetActive(false);
            littleBreak.SetActive(false);
            willBreak.SetActive(true);
            allBreak.SetActive(false);
        }
        else if (currStatus == FloatIceTrapStatus.AllBreak)
        {
            allBreakTime = Time.time + recoverTime;
            allBreakDissaperTime = Time.time + dissaperTime;

            canStand.SetActive(false);
            littleBreak.SetActive(false);
            willBreak.SetActive(false);
            allBreak.SetActive(true);
        }
    }

    void Update()
    {
        if (!isReady)
        {
            if (currStatus == FloatIceTrapStatus.CanStand)
            {
                if (Time.time > canStandTime)
                {
                    currStatus = FloatIceTrapStatus.LittleBreak;
                    UpdateStatus();
                }
            }
            else if (currStatus == FloatIceTrapStatus.LittleBreak)
            {
                if (Time.time > littleBreakTime)
                {
                    currStatus = FloatIceTrapStatus.WillBreak;
                    UpdateStatus();
                }
            }
            else if (currStatus == FloatIceTrapStatus.WillBreak)
            {
                if (Time.time > willBreakTime)
                {
                    currStatus = FloatIceTrapStatus.AllBreak;
                    if (breakFX != null)
                    {
                        // Not parented, so the effect stays where it is if the ice object is
                        // destroyed first.
                        Destroy(Instantiate(breakFX, transform.position, Quaternion.identity), 1f);
                    }
                    UpdateStatus();
                }
            }
            else if (currStatus == FloatIceTrapStatus.AllBreak)
            {
                if (Time.time > allBreakTime)
                {
                    currStatus = FloatIceTrapStatus.CanStand;
                    if (resumeFX != null)
                    {
                        Destroy(Instantiate(resumeFX, transform.position, Quaternion.identity), 1f);
                    }
                    // Go idle again; the next break needs a fresh trigger.
                    isReady = true;
                    UpdateStatus();
                }
                else if (Time.time > allBreakDissaperTime)
                {
                    allBreak.SetActive(false);
                }
            }

            // Actors listed while still off-centre are dropped once they reach within 0.1;
            // removing one does not start a break.
            if (actorList.Count != 0)
            {
                for (int i = actorList.Count - 1; i > -1; i--)
                {
                    if (actorList[i] == null)
                    {
                        continue;
                    }
                    float dis = Vector2.Distance(actorList[i].transform.position, transform.position);
                    if (dis < 0.1f)
                    {
                        Actor actor = actorList[i];
                        actorList.Remove(actor);
                    }
                }
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        var sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            if (!sceneBase.floatIceTraps.Contains(this))
            {
                sceneBase.floatIceTraps.Add(this);
            }

            int index = sceneBaseList.IndexOf(sceneBase);
            if (index == -1)
            {
                sceneBaseList.Add(sceneBase);
            }
        }
        if (actor != null)
        {
            // Entering within 0.2 of the centre starts a break; farther actors are tracked
            // instead.
            if (Vector2.Distance(actor.transform.position, transform.position) < 0.2f)
            {
                var time = Time.time;
                isReady = false;
                // CanStand lasts intervalTime after a step, e.g. 1 s, before the first crack.
                canStandTime = time + intervalTime;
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

    private void OnTriggerStay2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        var sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            if (!sceneBase.floatIceTraps.Contains(this))
            {
                sceneBase.floatIceTraps.Add(this);
            }

            int index = sceneBaseList.IndexOf(sceneBase);
            if (index == -1)
            {
                sceneBaseList.Add(sceneBase);
            }
        }
        if (actor != null)
        {
            // 如果在冰内的话
            if (Vector2.Distance(actor.transform.position, transform.position) < 0.1f)
            {
                if (isReady)
                {
                    isReady = false;
                    canStandTime = Time.time + intervalTime;
                }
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


    private void OnTriggerExit2D(Collider2D collision)
    {
        var sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            sceneBase.floatIceTraps.Remove(this);
            if (sceneBase is Actor && (sceneBase as Actor).isDead)
            {
                return;
            }
            int index = sceneBaseList.IndexOf(sceneBase); ;
            if (index != -1)
            {
                sceneBaseList.RemoveAt(index);
            }
        }
    }
}
