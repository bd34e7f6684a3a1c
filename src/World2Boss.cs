/*
 * Runs a three-phase boss fight: after an intro delay it summons adds, drops ice at intervals, and
 * blows a wind that pushes the player and, at its two strongest levels, sweeps a freezing line
 * across the room's water tiles. Phase changes come from UpdateStatus, which is called from the
 * intro, from every hit via ReduceHp_, and from DamageDie. Each phase change freezes game time for
 * a camera shake, locks the player, and sets changeStatus so that Update drags the player back to
 * the spawn point before the wind resumes. Update does nothing until the intro coroutine sets
 * showBoss. The two World2BossHand instances deal the melee damage and clear the boss's immunity
 * when they hit its shell.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using DG.Tweening;

public class World2Boss : Monster
{
    public GameObject bossShell;
    public GameObject bossKernel;
    public World2BossHand leftHand;
    public World2BossHand rightHand;
    public GameObject dropEffect;
    public GameObject pushEffect;
    public GameObject bossDieEffect;

    public GameObject terrainFrezonEffect;
    /// <summary>
    /// UpdateStatus indexes this list from 0 to 3, hiding one entry and showing the next on each
    /// phase change, so it needs at least four objects.
    /// </summary>
    public List<GameObject> bossStatusObj = new List<GameObject>();

    /// <summary>
    /// Update picks random prefabs from this list for falling ice, so it must not be empty when the
    /// drop timer fires.
    /// </summary>
    public List<GameObject> bossIce;

    /// <summary>
    /// There is one wind prefab for each strength level and direction: windDirect 1 uses the Left
    /// variants and -1 uses the Right ones.
    /// </summary>
    public GameObject wind1Left;
    public GameObject wind1Right;
    public GameObject wind2Left;
    public GameObject wind2Right;
    public GameObject wind3Left;
    public GameObject wind3Right;
    public GameObject wind4Left;
    public GameObject wind4Right;

    /// <summary>
    /// This is the horizontal sign of the wind, 1 or -1. It scales the sideways push on the player
    /// and tilts the freezing line.
    /// </summary>
    private int windDirect = 1;
    /// <summary>
    /// This is the single live wind effect, parented to the camera. Each replacement destroys the
    /// previous instance first.
    /// </summary>
    private GameObject windEffect;


    World2BossStatus bossStatus;

    Vector2 heroBirthPos;

    float dropIceTime;

    /// <summary>
    /// ready and readyTime make the player wait one second at heroBirthPos before control returns.
    /// </summary>
    bool ready;
    float readyTime;

    float readyBackTime;

    /// <summary>
    /// This stays true while the player is being returned to heroBirthPos after a phase change.
    /// Wind push and freezing are suspended during that time.
    /// </summary>
    bool changeStatus;

    float changeWindDirectTime;
    float frezonTime;

    World2BossWindStatus windStatus;

    /// <summary>
    /// sizeY caches the room height. sizeY_ is the intercept of the freezing line y = windDirect *
    /// x + sizeY_, and each freeze tick lowers it by one.
    /// </summary>
    int sizeY;
    int sizeY_;

    float callTime;

    bool showBoss;

    /// <summary>
    /// This caps the number of live ice pieces. Awake reads it from config entry "13".
    /// </summary>
    uint iceMaxCount;

    protected override void Awake()
    {
        base.Awake();
        isAI = true;
        leftHand.gameObject.SetActive(true);
        rightHand.gameObject.SetActive(true);
        bossKernel.gameObject.SetActive(true);

        // uint.Parse throws if the config value is not a non-negative integer.
        iceMaxCount = uint.Parse(ParameterCFG.items["13"].Value);
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();

        // The wind effect is parented to the camera rather than to the boss, so it has to be
        // destroyed here or it would outlive the fight.
        Destroy(windEffect);

        // This restores the camera effect that the intro turned off. The null check covers a
        // camera manager that is already gone during teardown.
        if (Singleton<CameraManager>.Instance != null)
        {
            Singleton<CameraManager>.Instance.ShowEffect(true);
        }
    }

    protected override void Start()
    {
        base.Start();
        // The intro waits 0.5 s, opens the appear view, waits 3 s more, and then enables the
        // fight.
        StartCoroutine(ShowBossAppear());
    }

    IEnumerator ShowBossAppear()
    {
        yield return new WaitForSeconds(0.5f);

        Singleton<UIManager>.Instance.OpenView("World2BossAppear");
        yield return new WaitForSeconds(3);
        // Update checks this flag before doing anything, including base.Update.
        showBoss = true;

        Singleton<CameraManager>.Instance.ShowEffect(false);

        sizeY = Singleton<MapManager>.Instance.currRoom.mapSizeY;

        // This wind is only shown briefly: changeWindDirectTime starts at 0, so the first Update
        // replaces it.
        windEffect = Instantiate(wind1Left, Singleton<CameraManager>.Instance.transform);

        // This applies the phase that matches the current HP, so a boss that starts below a
        // threshold changes phase at once.
        UpdateStatus();

        heroBirthPos = (Singleton<MapManager>.Instance.currRoom.mapScene.birthPos[0] + new Vector2(Singleton<MapManager>.Instance.currRoom.offsetX, Singleton<MapManager>.Instance.currRoom.offsetY)) * MapManager.textSize;
    }

    protected override void Update()
    {
        if (!showBoss)
            return;

        base.Update();

        if (isDead)
            return;

        // callTime starts at 0, so the first summon happens at once. After that there is at most
        // one summon every 2 seconds, and only while the room holds fewer than 3 enemies.
        if (Time.time > callTime && mapRoom.enemys.Count < 3)
        {
            callTime = Time.time + 2;
            CallMonster();
        }
        //风向发生变化
        if (Time.time > changeWindDirectTime)
        {
            // The next wind change is scheduled 15 to 30 seconds ahead, using the boss random
            // stream.
            changeWindDirectTime = Time.time + MathUtil.Range(15, 30, MathRandomEnum.Boss);

            if (bossStatus == World2BossStatus.Stage2)
            {
                // In Stage2 the level is re-rolled on each change: a roll above 600 in the 0 to
                // 1000 range gives Level2, anything else gives Level3. In other stages the wind
                // keeps the level that UpdateStatus set.
                windStatus = MathUtil.Range(0, 1000, MathRandomEnum.Boss) > 600  ? World2BossWindStatus.Level2 : World2BossWindStatus.Level3;
            }

            windDirect = MathUtil.Range(0, 1000, MathRandomEnum.Boss) > 500 ? -1 : 1;

            // This starts the freezing line just outside the room. For direction 1, y > x +
            // mapSizeY holds for no cell. For -1, the test becomes x + y > mapSizeX + mapSizeY,
            // which also holds for no cell.
            sizeY_ = windDirect == -1 ? Singleton<MapManager>.Instance.currRoom.mapSizeY + Singleton<MapManager>.Instance.currRoom.mapSizeX : Singleton<MapManager>.Instance.currRoom.mapSizeY;

            Destroy(windEffect);

            if (windStatus == World2BossWindStatus.Level1)
            {
                windEffect = Instantiate(windDirect == 1 ? wind1Left : wind1Right, Singleton<CameraManager>.Instance.transform);
            }
            else if (windStatus == World2BossWindStatus.Level2)
            {
                windEffect = Instantiate(windDirect == 1 ? wind2Left : wind2Right, Singleton<CameraManager>.Instance.transform);
            }
            else if (windStatus == World2BossWindStatus.Level3)
            {
                windEffect = Instantiate(windDirect == 1 ? wind3Left : wind3Right, Singleton<CameraManager>.Instance.transform);
            }
            else if (windStatus == World2BossWindStatus.Level4)
            {
                windEffect = Instantiate(windDirect == 1 ? wind4Left : wind4Right, Singleton<CameraManager>.Instance.transform);
            }

            // Vector3.forward places the effect one unit along the camera's local z axis.
            windEffect.transform.localPosition = Vector3.forward;
        }

        if (changeStatus)
        {
            if (Time.time > readyBackTime)
            {
                //回归战场
                Vector2 deltaDir = heroBirthPos - (Vector2)GameData.myself.transform.position;

                Debug.Log(heroBirthPos);

                // Each step is 0.3 units, which is smaller than the 0.4 stop distance, so the
                // player never passes the target point.
                if (deltaDir.magnitude > 0.4f)
                {
                    GameData.myself.transform.position += (Vector3)deltaDir.normalized * 0.3f;
                }
                else
                {
                    if (!ready)
                    {
                        // The first frame at the point only records the time and returns early,
                        // which also skips the ice drop for that frame. Control returns more than
                        // one second later.
                        ready = true;
                        readyTime = Time.time;
                        return;
                    }
                    else if (Time.time - readyTime > 1)
                    {
                        ready = false;
                        changeStatus = false;
                        GameData.myself.isForbid = false;
                        GameData.myself.isImmune = false;
                    }
                }
            }
        }
        else
        {
            if (!GameData.myself.isDead)
            {
                //风对玩家产生影响
                if (windStatus == World2BossWindStatus.Level1)
                {
                    GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.25f, -0.25f);
                }
                else if (windStatus == World2BossWindStatus.Level2)
                {
                    GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.3f, -0.3f);
                }
                else if (windStatus == World2BossWindStatus.Level3)
                {
                    GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.4f, -0.4f);
                }
                else if (windStatus == World2BossWindStatus.Level4)
                {
                    GameData.myself.rigidbody2d.velocity = new Vector2(windDirect * 0.6f, -0.6f);
                }
            }

            // Example with windDirect 1 and sizeY 10: sizeY_ starts at 10, and each tick freezes
            // water cells where y > x + sizeY_ and then lowers sizeY_ by one. The sweep stops when
            // sizeY_ reaches -20 (-sizeY * 2). For direction -1 it stops at -sizeY.
            if (windStatus == World2BossWindStatus.Level3 || windStatus == World2BossWindStatus.Level4)
            {
                if (sizeY_ > -sizeY * (windDirect == -1 ? 1 : 2))
                {
                    if (Time.time > frezonTime)
                    {
                        // A tick happens every 0.07 s, and each tick scans the whole room.
                        frezonTime = Time.time + 0.07f;

                        for (int x = 0; x < Singleton<MapManager>.Instance.currRoom.mapSizeX; x++)
                        {
                            for (int y = 0; y < Singleton<MapManager>.Instance.currRoom.mapSizeY; y++)
                            {
                                if (y > windDirect * x + sizeY_)
                                {
                                    Vector2 currPos = new Vector2(x + Singleton<MapManager>.Instance.currRoom.offsetX, y + Singleton<MapManager>.Instance.currRoom.offsetY);

                                    // Cells already in the static frezonPos table are skipped, so
                                    // each cell gets only one effect instance.
                                    if (Singleton<MapManager>.Instance.TerrainIsWater(currPos, true) && !MapWaterFrezon.frezonPos.ContainsKey(currPos))
                                    {
                                        MapWaterFrezon waterFrezon = Instantiate(terrainFrezonEffect, MapManager.GetPos(currPos), Quaternion.identity).GetComponent<MapWaterFrezon>();

                                        // frezonPos is keyed by absolute map position, which is
                                        // why the room offset was added to currPos.
                                        MapWaterFrezon.frezonPos.Add(currPos, waterFrezon);

                                        waterFrezon.ReFrezon(0.1f);
                                    }
                                }
                            }
                        }
                        sizeY_--;
                    }

                    // Frozen cells in a band from the line up to 1.5 room heights above it have
                    // their freeze refreshed every frame. Cells above that band are not refreshed
                    // here.
                    Vector2 roomOffset = new Vector2(Singleton<MapManager>.Instance.currRoom.offsetX, Singleton<MapManager>.Instance.currRoom.offsetY);
                    foreach (var waterFronzen in MapWaterFrezon.frezonPos)
                    {
                        Vector2 pos = waterFronzen.Key - roomOffset;

                        int sizeY__ = windDirect * (int)pos.x + sizeY_;

                        if (pos.y > sizeY__)
                        {
                            if (pos.y < sizeY__ + sizeY * 1.5f)
                            {
                                waterFronzen.Value.ReFrezon(0.05f);
                            }
                        }
                    }
                }
            }
        }
        // dropIceTime starts at 0, so the first drop happens as soon as the fight begins. The
        // interval is the CD of skill 1, and the drop count is its SkillValue1 truncated to int.
        if (Time.time > dropIceTime)
        {
            dropIceTime = Time.time + actorData.skills[1].skillVo.CD;
            int dropCount = (int)actorData.skills[1].skillVo.SkillValue1;

            for (int i = 0; i < dropCount; i++)
            {
                Instantiate(bossIce[MathUtil.Range(0, bossIce.Count, MathRandomEnum.Boss)]).SetActive(true);
            }

            // An int minus a uint is evaluated as long. With fewer pieces than the cap, the bound
            // is negative and nothing breaks; otherwise the first Count - iceMaxCount list entries
            // are broken.
            for (int i = 0; i < World2BossIce.ices.Count - iceMaxCount; i++)
            {
                World2BossIce.ices[i].Break();
            }
        }
    }

    /// <summary>
    /// This override is empty, so the boss ignores every buff.
    /// </summary>
    public override void AddBuff(Actor caster, uint damageBuffId, uint buffFigure)
    {

    }

    protected override void ReduceHp_(Actor caster, uint damageValue)
    {
        base.ReduceHp_(caster, damageValue);

        // Every hit re-checks the HP thresholds, and this is how phase changes are triggered.
        UpdateStatus();
    }

    public override void DamageDie()
    {
        base.DamageDie();
        UpdateStatus();

        // This destroys every other enemy in the room and then empties the whole list.
        for (int i = 0; i < mapRoom.enemys.Count; i++)
        {
            if (mapRoom.enemys[i] == this)
                continue;

            Destroy(mapRoom.enemys[i].gameObject);
        }

        mapRoom.enemys.Clear();
    }

    /// <summary>
    /// Picks the phase from HP: dead, below 30% Stage3, below 70% Stage2. Each branch first checks
    /// the current phase, so its side effects run once per transition. Example: with maxHp 1000,
    /// currHp 650 gives 0.65 (Stage2) and 250 gives 0.25 (Stage3). A single hit that takes HP from
    /// above 70% to below 30% goes straight to Stage3.
    /// </summary>
    void UpdateStatus()
    {
        if (isDead)
        {
            if (bossStatus != World2BossStatus.Dead)
            {
                bossStatus = World2BossStatus.Dead;
                bossStatusObj[2].SetActive(false);
                bossStatusObj[3].SetActive(true);

                bossKernel.SetActive(false);

                leftHand.enabled = false;
                rightHand.enabled = false;

                Destroy(windEffect);

                Singleton<CameraManager>.Instance.ShowEffect(true);

                // The death effect spawns at the kernel and is removed after one second.
                Destroy(Instantiate(bossDieEffect, bossKernel.transform.position, Quaternion.identity), 1f);
            }
        }
        else if ((float)actorData.currHp / actorData.maxHp < 0.3f)
        {
            if (bossStatus != World2BossStatus.Stage3)
            {
                bossStatus = World2BossStatus.Stage3;
                windStatus = World2BossWindStatus.Level4;
                // changeStatus makes Update pull the player back to heroBirthPos. The player stays
                // locked and immune until that finishes.
                changeStatus = true;
                readyBackTime = Time.time + 0.3f;
                GameData.myself.ClearMagic();
                GameData.myself.isForbid = true;
                GameData.myself.isImmune = true;

                // The boss stays immune until a World2BossHand touches a collider tagged
                // World2BossShell, which clears this flag.
                isImmune = true;
                bossShell.SetActive(true);

                bossStatusObj[1].SetActive(false);
                bossStatusObj[2].SetActive(true);

                // Game time stops during the shake. SetUpdate(true) runs the tween on unscaled
                // time so it can finish and restore timeScale in onComplete.
                Time.timeScale = 0.0f;

                Singleton<CameraManager>.Instance.canCameraMove = false;
                Singleton<CameraManager>.Instance.transform.DOShakePosition(2f, 0.2f, 20, 90, false, true).SetUpdate(true).onComplete = delegate ()
                {
                    Time.timeScale = 1f;
                    Singleton<CameraManager>.Instance.canCameraMove = true;

                    Destroy(Instantiate(pushEffect, transform), 1);
                };
            }
        }
        else if ((float)actorData.currHp / actorData.maxHp < 0.7f)
        {
            if (bossStatus != World2BossStatus.Stage2)
            {
                bossStatus = World2BossStatus.Stage2;
                // Stage2 starts with Level2 wind, and later wind changes in Update switch it
                // between Level2 and Level3.
                windStatus = World2BossWindStatus.Level2;
                changeStatus = true;
                readyBackTime = Time.time + 0.3f;
                GameData.myself.ClearMagic();
                GameData.myself.isForbid = true;
                GameData.myself.isImmune = true;

                bossStatusObj[0].SetActive(false);
                bossStatusObj[1].SetActive(true);
                dropEffect.SetActive(true);

                Time.timeScale = 0.0f;

                Singleton<CameraManager>.Instance.canCameraMove = false;
                Singleton<CameraManager>.Instance.transform.DOShakePosition(2f, 0.2f, 20, 90, false, true).SetUpdate(true).onComplete = delegate ()
                {
                    Time.timeScale = 1f;
                    Singleton<CameraManager>.Instance.canCameraMove = true;

                    Destroy(Instantiate(pushEffect, transform), 1);
                };
            }
        }
    }

    void CallMonster()
    {
        // This spawns the monster whose id is skill 2's SkillValue1, at the room's monsterPos.
        Singleton<MapManager>.Instance.CreateMonster((uint)actorData.skills[2].skillVo.SkillValue1, Singleton<MapManager>.Instance.currRoom.mapScene.monsterPos, 100, 100, mapRoom.roomId);
    }
}
