/*
 * A two-stage boss whose fight is driven by the host or a single-player client. A stage coroutine
 * casts a random one of six skills while an enemy is within 10 units and rests after a configured
 * number of casts. In stage 2 it also calls up one of three weathers. Hit points settle the stage
 * on every hit. The weather flags are sent each second through NetSend.ShowWeather, and the
 * ShowWeather method applies the rain or sandstorm buffs or the cold-wind push to the local
 * player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class HiddenBoss : Monster
{
    public GameObject rainEffect;
    public GameObject sandStromEffect;
    public GameObject wind1Left;
    public GameObject wind1Right;
    public GameObject wind2Left;
    public GameObject wind2Right;
    public GameObject wind3Left;
    public GameObject wind3Right;
    private GameObject windEffect;
    private GameObject rainObject;
    private GameObject sandObject;
    /// <summary>
    /// Cold-wind strength, rolled again each time the direction timer runs out.
    /// </summary>
    private World2BossWindStatus windStatus;
    private enum BossStatus
    {
        None,
        Stage1,
        Stage2,
    }

    /// <summary>
    /// Set to Stage1 in Awake. The hit handler compares against it, so a stage loop is restarted
    /// only when the stage changes.
    /// </summary>
    private BossStatus currStatus;
    /// <summary>
    /// Casts made since the last rest. It is shared by both stage loops and reset when a stage
    /// starts or a rest ends.
    /// </summary>
    private int releaseNum;
    private bool isColdWind;
    private bool isRainning;
    private bool isSandStrom;
    /// <summary>
    /// Time.time of the next weather broadcast. It starts at 0, so the first Update sends at once.
    /// </summary>
    private float weathTimeInterValue;
    /// <summary>
    /// Time.time after which ColdWind rolls a new strength and direction.
    /// </summary>
    private float changeWindDirectTime;

    private List<SkillLevelVo> Stage1Skills = new List<SkillLevelVo>();
    private List<SkillLevelVo> Stage2Skills = new List<SkillLevelVo>();
    /// <summary>
    /// Either +1 or -1. It scales the horizontal wind velocity and picks the left or right wind
    /// prefab.
    /// </summary>
    private int windDirect = 1;
    protected override void Awake()
    {
        base.Awake();

        currStatus = BossStatus.Stage1;
    }

    protected override void Start()
    {
        base.Start();

        isAI = true;
        // Skills 0-5 form the stage 1 pool and 6-11 the stage 2 pool. Rain and SandStrom read
        // indices 13 and 12, so the skill list needs at least 14 entries.
        for (var i = 0; i < 6; i++)
        {
            Stage1Skills.Add(actorData.skills[i].skillVo);
            var index = i + 6;
            Stage2Skills.Add(actorData.skills[index].skillVo);
        }

        StartCoroutine("ShowBossAppear");
    }

    IEnumerator ShowBossAppear()
    {
        yield return new WaitForSeconds(0.5f);
        UIManager.Instance.OpenView("World99BossAppear");
        yield return new WaitForSeconds(2.0f);

        // Other multiplayer clients only show the intro; casting and stage changes come from the
        // host.
        if (!NetProxy.isMultPlayer || NetProxy.isHosting)
            StartCoroutine(Stage1Function());
    }

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        base.ReduceHp_(caster, damageValue);

        if (isDead)
            isColdWind = isSandStrom = isRainning = false;
        else
        {
            if (!NetProxy.isMultPlayer || NetProxy.isHosting)
            {
                // Config 73 is the lowest hp fraction of stage 1. With 0.5, 600/1000 hp gives 0.6
                // and stays in Stage1, while 400/1000 gives 0.4 and moves to Stage2. Since this
                // runs on every hit, healing back above the threshold returns the boss to stage 1.
                if (CurrHp(float.Parse(ParameterCFG.items["73"].Value),1))
                {
                    if (currStatus != BossStatus.Stage1)
                    {
                        currStatus = BossStatus.Stage1;
                        // The running stage loop is stopped before the new one starts, so two
                        // loops never cast side by side.
                        StopAllCoroutines();

                        StartCoroutine("Stage1Function");
                    }
                }
                else
                {
                    if (currStatus != BossStatus.Stage2)
                    {
                        currStatus = BossStatus.Stage2;
                        StopAllCoroutines();
                        StartCoroutine("Stage2Function");
                    }
                }
            }
        }
    }

    protected override void Update()
    {
        base.Update();

        // Limits the weather broadcast to once per second.
        if (Time.time > weathTimeInterValue)
        {
            weathTimeInterValue = Time.time + 1;
            if (!NetProxy.isMultPlayer || NetProxy.isHosting)
                NetSend.ShowWeather(uid, isRainning, isSandStrom, isColdWind);
        }
    }

    IEnumerator Stage1Function()
    {
        releaseNum = 0;
        while (currStatus == BossStatus.Stage1)
        {
            // Config 74 caps the casts per round, 75 is the wait after each cast, and 76 is the
            // rest length (77 in stage 2). Each value is parsed again on every use.
            if (releaseNum < float.Parse(ParameterCFG.items["74"].Value))
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10.0f);
                if (targetObject != null)
                {
                    NetSend.Stop(uid);
                    // The integer Random.Range excludes 6, so the pick is one of the six pool
                    // entries.
                    var skillIndex = Random.Range(0, 6);
                    NetSend.UseMagic(this,Stage1Skills[skillIndex]);
                    yield return new WaitForSeconds(float.Parse(ParameterCFG.items["75"].Value));

                    // The cast is counted only after its magic has finished.
                    while (hasCreateMagic || magicBase != null)
                        yield return null;

                    releaseNum++;
                }

                // This wait also paces the search when no enemy is near, so the loop never runs
                // twice in one frame.
                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                NetSend.PlayerAnimation(uid, AnimationName.Idle);
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["76"].Value));
                releaseNum = 0;
            }
        }
    }

    IEnumerator Stage2Function()
    {
        releaseNum = 0;

        // Opens stage 2: it casts the last skill in the list, plays the weather animation, then
        // picks weather 0 (rain), 1 (sandstorm) or 2 (cold wind).
        NetSend.UseMagic(this, actorData.skills[actorData.skills.Count - 1].skillVo);
        yield return new WaitForSeconds(2);
        NetSend.PlayerAnimation(uid, "Weather");
        yield return new WaitForSeconds(2);
        NetSend.ChooseWeather(uid, (uint)Random.Range(0, 3));

        while (currStatus == BossStatus.Stage2)
        {
            if (releaseNum < float.Parse(ParameterCFG.items["74"].Value))
            {
                targetObject = CommonUtil.FindEnemy(this, transform.position, 10.0f);
                if (targetObject != null)
                {
                    NetSend.Stop(uid);
                    var skillIndex = Random.Range(0, 6);
                    NetSend.UseMagic(this, Stage2Skills[skillIndex]);
                    yield return new WaitForSeconds(float.Parse(ParameterCFG.items["75"].Value));
                    while (hasCreateMagic || magicBase != null)
                        yield return null;

                    releaseNum++;
                }

                yield return new WaitForSeconds(0.5f);
            }
            else
            {
                NetSend.PlayerAnimation(uid, AnimationName.Idle);
                yield return new WaitForSeconds(float.Parse(ParameterCFG.items["77"].Value));
                releaseNum = 0;
            }

            // After each cast or rest, a new weather is called up only once all three flags have
            // cleared.
            if (!isRainning && !isSandStrom && !isColdWind)
            {
                NetSend.PlayerAnimation(uid, "Weather");
                yield return new WaitForSeconds(2);
                NetSend.ChooseWeather(uid, (uint)Random.Range(0, 3));
            }
        }
    }

    /// <summary>
    /// An index outside 0-2 changes nothing. Rain and sandstorm parent their effect to the local
    /// player, while cold wind only sets its flag and ColdWind spawns its effect. Destroy and the
    /// Close timer share the config 78 duration.
    /// </summary>
    public void ChooseWeather(uint index)
    {
        if (index == 0)
        {
            isRainning = true;
            rainObject = Instantiate(rainEffect, GameData.myself.transform);
            Destroy(rainObject, float.Parse(ParameterCFG.items["78"].Value));
            Invoke("CloseRain", float.Parse(ParameterCFG.items["78"].Value));
        }
        else if (index == 1)
        {
            isSandStrom = true;
            sandObject = Instantiate(sandStromEffect, GameData.myself.transform);
            Destroy(sandObject, float.Parse(ParameterCFG.items["78"].Value));
            Invoke("CloseSandStrom", float.Parse(ParameterCFG.items["78"].Value));
        }
        else if (index == 2)
        {
            isColdWind = true;
            Invoke("CloseColdWind", float.Parse(ParameterCFG.items["78"].Value));
        }
    }

    /// <summary>
    /// Each Close method clears only its own flag but destroys all three effects.
    /// </summary>
    void CloseRain()
    {
        isRainning = false;
        if (rainObject != null)
            Destroy(rainObject);

        if (sandObject != null)
            Destroy(sandObject);

        if (windEffect != null)
            Destroy(windEffect);
    }

    void CloseSandStrom()
    {
        isSandStrom = false;
        if (rainObject != null)
            Destroy(rainObject);

        if (sandObject != null)
            Destroy(sandObject);

        if (windEffect != null)
            Destroy(windEffect);
    }

    void CloseColdWind()
    {
        isColdWind = false;
        if (rainObject != null)
            Destroy(rainObject);

        if (sandObject != null)
            Destroy(sandObject);

        if (windEffect != null)
            Destroy(windEffect);
    }

    /// <summary>
    /// Each flag that is set runs its weather once per call.
    /// </summary>
    public void ShowWeather(bool israin, bool issand, bool iscold)
    {
        if (israin)
            Rain();

        if (issand)
            SandStrom();

        if (iscold)
            ColdWind();
    }

    void Rain()
    {
        // Skill 13 supplies both the target list and the buff that each target receives.
        var damageTargets = CommonUtil.DamageList(this, actorData.skills[13].skillVo);
        for (var i = 0; i < damageTargets.Count; i++)
            damageTargets[i].AddBuff(this, actorData.skills[13].skillVo);
    }

    void SandStrom()
    {
        // Same as Rain, but with skill 12.
        var damageTargets = CommonUtil.DamageList(this, actorData.skills[12].skillVo);
        for (var i = 0; i < damageTargets.Count; i++)
            damageTargets[i].AddBuff(this, actorData.skills[12].skillVo);
    }

    void ColdWind()
    {
        // Every 15 to 30 seconds it rolls a new strength and direction and replaces the old wind
        // effect with one on the camera.
        if (Time.time > changeWindDirectTime)
        {
            changeWindDirectTime = Time.time + MathUtil.Range(15, 30, MathRandomEnum.Boss);

            var index = Random.Range(0, 3);
            if (index == 0)
                windStatus = World2BossWindStatus.Level1;
            else if (index == 1)
                windStatus = World2BossWindStatus.Level2;
            else if (index == 2)
                windStatus = World2BossWindStatus.Level3;

            // A roll above 500 out of 0-1000 gives -1 and the right-hand prefabs. Any other roll
            // gives +1 and the left-hand ones.
            windDirect = MathUtil.Range(0, 1000, MathRandomEnum.Boss) > 500 ? -1 : 1;
            Destroy(windEffect);
            if (windStatus == World2BossWindStatus.Level1)
                windEffect = Instantiate(windDirect == 1 ? wind1Left : wind1Right, CameraManager.Instance.transform);
            else if (windStatus == World2BossWindStatus.Level2)
                windEffect = Instantiate(windDirect == 1 ? wind2Left : wind2Right, CameraManager.Instance.transform);
            else if (windStatus == World2BossWindStatus.Level3)
                windEffect = Instantiate(windDirect == 1 ? wind3Left : wind3Right, CameraManager.Instance.transform);

            // Vector3.forward places the effect one unit along the camera's z axis.
            windEffect.transform.localPosition = Vector3.forward;
        }

        // The local player's velocity is set, not added to. For example, Level2 with windDirect -1
        // gives (-0.3, -0.3).
        if (!GameData.myself.isDead)
        {
            if (windStatus == World2BossWindStatus.Level1)
                GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.25f, -0.25f);
            else if (windStatus == World2BossWindStatus.Level2)
                GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.3f, -0.3f);
            else if (windStatus == World2BossWindStatus.Level3)
                GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.4f, -0.4f);
        }
    }

    protected bool CurrHp(float minHpPercent, float maxHpPercent)
    {
        // Fraction of max hp, so 250/1000 gives 0.25. Both ends of the range check are inclusive.
        var percent = (float) actorData.currHp/(float) actorData.maxHp;
        return percent >= minHpPercent && percent <= maxHpPercent ? true : false;
    }

    protected override void Die()
    {
        base.Die();
        // Its stage loops end with it, so a dead boss calls up no new weather.
        StopAllCoroutines();

        // The host or single-player client removes every other enemy in the room over the network.
        if (!NetProxy.isMultPlayer || NetProxy.isHosting)
        {
            for (int i = 0; i < mapRoom.enemys.Count; i++)
            {
                if (mapRoom.enemys[i] == this)
                    continue;

                NetSend.DestroyItem(mapRoom.enemys[i].uid);
            }
        }

        if (rainObject != null)
            Destroy(rainObject);

        if (sandObject != null)
            Destroy(sandObject);

        if (windEffect != null)
            Destroy(windEffect);
    }

    /// <summary>
    /// The effects are parented to the player or the camera, not to the boss, so they have to be
    /// destroyed here by hand.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        if (rainObject != null)
            Destroy(rainObject);

        if (sandObject != null)
            Destroy(sandObject);

        if (windEffect != null)
            Destroy(windEffect);
    }
}
