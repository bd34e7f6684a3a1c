using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Floor that cycles CanStand, LittleBreak, WillBreak, AllBreak on its own timer, then recovers
/// after recoverTime.
/// </summary>
public class FallTrap : TrapBase
{
    public FallTrapStatus currStatus;
    public Collider2D selfCollider;
    public float intervalTime = 1f;     // 状态间隔几秒改变
    public float dissaperTime = 0.1f;   // 破碎后多久消失
    public float recoverTime;

    public GameObject canStand;
    public GameObject littleBreak;
    public GameObject willBreak;
    public GameObject allBreak;
    public GameObject breakFX;

    private float canStandTime;
    private float littleBreakTime;
    private float willBreakTime;
    private float allBreakTime;
    private float allBreakDissaperTime;

    private bool canStart;
    private List<Actor> actorList = new List<Actor>();
    private List<SceneBase> sceneBaseList = new List<SceneBase>();

    void Awake()
    {
        canStand.SetActive(true);
        littleBreak.SetActive(false);
        willBreak.SetActive(false);
        allBreak.SetActive(false);

        canStart = true;

        // Recovery time comes from config entry 44; a missing key or non-numeric value throws
        // here.
        recoverTime = float.Parse(ParameterCFG.items["44"].Value);
    }

    void UpdateStatus()
    {
        if (currStatus == FallTrapStatus.CanStand)
        {
            canStand.SetActive(true);
            littleBreak.SetActive(false);
            willBreak.SetActive(false);
            allBreak.SetActive(false);
        }
        else if (currStatus == FallTrapStatus.LittleBreak)
        {
            // Each stage lasts intervalTime; with 1 s, a full break comes about 3 s after CanStand
            // begins.
            littleBreakTime = Time.time + intervalTime;

            canStand.SetActive(false);
            littleBreak.SetActive(true);
            willBreak.SetActive(false);
            allBreak.SetActive(false);
        }
        else if (currStatus == FallTrapStatus.WillBreak)
        {
            willBreakTime = Time.time + intervalTime;

            canStand.SetActive(false);
            littleBreak.SetActive(false);
            willBreak.SetActive(true);
            allBreak.SetActive(false);
        }
        else if (currStatus == FallTrapStatus.AllBreak)
        {
            // Broken shards hide after dissaperTime, while the tile stays broken until recoverTime
            // passes.
            allBreakTime = Time.time + recoverTime;
            allBreakDissaperTime = Time.time + dissaperTime;

            canStand.SetActive(false);
            littleBreak.SetActive(false);
            willBreak.SetActive(false);
            allBreak.SetActive(true);
        }
        
    }

    void AddTime()
    {
        canStandTime = Time.time + intervalTime;
    }
    
    void Update()
    {
        // canStart keeps pushing canStandTime forward until the first CanStand frame, so the
        // countdown starts from that frame.
        if (canStart)
        {
            AddTime();
        }

        if (currStatus == FallTrapStatus.CanStand)
        {
            canStart = false;

            if (Time.time > canStandTime)
            {
                currStatus = FallTrapStatus.LittleBreak;
                UpdateStatus();
            }
        }
        else if (currStatus == FallTrapStatus.LittleBreak)
        {
            if (Time.time > littleBreakTime)
            {
                currStatus = FallTrapStatus.WillBreak;
                UpdateStatus();
            }
        }
        else if (currStatus == FallTrapStatus.WillBreak)
        {
            if (Time.time > willBreakTime)
            {
                currStatus = FallTrapStatus.AllBreak;

                if (breakFX != null)
                {
                    // Parented to the trap and removed after 1 s.
                    Destroy(Instantiate(breakFX, transform), 1f);
                }

                UpdateStatus();
            }
        }
        else if (currStatus == FallTrapStatus.AllBreak)
        {
            if (Time.time > allBreakTime)
            {
                currStatus = FallTrapStatus.CanStand;
                // Restart the CanStand countdown on the next frame.
                canStart = true;             // 倒计时开启
                UpdateStatus();
            }
            else if (Time.time > allBreakDissaperTime)
            {
                allBreak.SetActive(false);
            }
        }

        for (int i = actorList.Count - 1; i > -1; i--)
        {
            float dis = UnityEngine.Vector2.Distance(actorList[i].transform.position, transform.position);
            if (dis < 0.1f)
            {
                Actor actor = actorList[i];
                actorList.Remove(actor);
            }
        }
    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Registers itself on the unit so SceneBase.isOnFallTrap can check it.
        SceneBase sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            if (!sceneBase.fallTraps.Contains(this))
            {
                sceneBase.fallTraps.Add(this);
            }

            int index = sceneBaseList.IndexOf(sceneBase);
            if (index == -1)
            {
                sceneBaseList.Add(sceneBase);
            }
        }
    }

    /// <summary>
    /// Stay repeats Enter so units already inside when the trap spawns or recovers are still
    /// registered.
    /// </summary>
    private void OnTriggerStay2D(Collider2D collision)
    {
        SceneBase sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            if (!sceneBase.fallTraps.Contains(this))
            {
                sceneBase.fallTraps.Add(this);
            }

            int index = sceneBaseList.IndexOf(sceneBase);
            if (index == -1)
            {
                sceneBaseList.Add(sceneBase);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        SceneBase sceneBase = collision.GetComponent<SceneBase>();       // 怪以外的单位
        if (sceneBase != null)
        {
            sceneBase.fallTraps.Remove(this);
            // Dead actors leave the trap's list untouched.
            if (sceneBase is Actor && (sceneBase as Actor).isDead)
            {
                return;
            }
            int index = sceneBaseList.IndexOf(sceneBase);
            if (index != -1)
            {
                sceneBaseList.RemoveAt(index);
            }
        }
    }
}
