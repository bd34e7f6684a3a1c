/*
 * Drives a scripted tutorial through one long coroutine, StartGuide, which alternates waits on
 * game state with dialogue, pass-condition text changes, wall removal and walks by the guide
 * character. The waits cover picked-up elements, enemy counts, buffs, an open dialogue and flags.
 * Walks share the paths field: a caller fills it from FindPath plus the next waypoint, MoveTo
 * steps along it and removes points, and StartGuide polls paths.Count until it is empty.
 * OnUpdateGuideStep reacts to step events raised elsewhere; several of its cases freeze the player
 * or set isOpenDoor and callMonster, and StartGuide waits for exactly those changes before going
 * on. OnUse3SkillGuide counts skill-3 uses once StartGuide turns counting on for the final monster
 * wave.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class GuideNpc : MonoBehaviour
{
    /// <summary>
    /// wall1 to wall4 are destroyed one by one as StartGuide's stages are passed; wall5 is only
    /// switched on by the PassFire step, and wall6 is switched on by LockDoor and off by OpenDoor
    /// and GuideEnd.
    /// </summary>
    public GameObject wall1;
    public GameObject wall2;
    public GameObject wall3;
    public GameObject wall4;
    public GameObject wall5;
    public GameObject wall6;
    public GameObject door;
    public GameObject campFire;
    public GameObject campFrieTrapUp;
    /// <summary>
    /// The three locks play their Down animation on OpenDoor and Up on LockDoor, and their objects
    /// are destroyed at GuideEnd.
    /// </summary>
    public DoorLock doorLock1;
    public DoorLock doorLock2;
    public DoorLock doorLock3;
    public GameObject rocks;
    public GameObject holeIn;
    /// <summary>
    /// Used as the camera target before the door breaks, and switched on as the last step of
    /// StartGuide.
    /// </summary>
    public GameObject guideShadow;
    /// <summary>
    /// Consumed from the front: Awake takes entry 0 as the start position and each walk pops one
    /// more, seven removals in all, so the list needs at least seven entries in walking order or
    /// indexing entry 0 throws.
    /// </summary>
    public List<Vector3> guideNpcMovePos;
    /// <summary>
    /// Set by the LockDoor step; StartGuide waits on it before spawning the monster wave.
    /// </summary>
    bool callMonster;
    /// <summary>
    /// Shared by StartGuide, OnUpdateGuideStep and MoveTo: callers assign a fresh path, MoveTo
    /// removes points as they are reached, and Count reaching 0 is how StartGuide learns a walk has
    /// ended.
    /// </summary>
    List<Vector3> paths;
    Animator animator;
    /// <summary>
    /// Counts skill-3 uses in the monster wave; StartGuide also bumps it from 1 to 2 itself when it
    /// shows its hint, so the wave ends on the second counted use.
    /// </summary>
    int skill3Count;
    /// <summary>
    /// Off until the monster wave begins, so skill uses before it are ignored.
    /// </summary>
    bool isCount;
    /// <summary>
    /// Set by the OpenDoor step; it ends StartGuide's door hint loop.
    /// </summary>
    bool isOpenDoor;

    private void Awake()
    {
        // A coroutine runs synchronously up to its first yield, so when MainUI is already open the
        // steps before the first WaitForSeconds run ahead of the rest of Awake; none of them use
        // animator or the waypoints set below.
        StartCoroutine(StartGuide());

        // Starts with no elements, so the later waits for elements 1, 2 and 3 are only satisfied
        // by pickups made during the guide.
        GameData.myData.elements.Clear();
        animator = GetComponentInChildren<Animator>();
        // The guide is placed on the first waypoint and that entry is dropped, so
        // guideNpcMovePos[0] is from here on the next walk target.
        transform.position = guideNpcMovePos[0];
        guideNpcMovePos.RemoveAt(0);
        DataManager.guideStartTime = Time.time;
    }

    private void OnEnable()
    {
        // Handlers are added here and removed in OnDisable, so steps raised while the object is
        // disabled are not received.
        EventSystem.AddEvent(EventType.UseSkill_Guide, OnUse3SkillGuide);
        EventSystem.AddEvent(EventType.UpdateGuideStep, OnUpdateGuideStep);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.UpdateGuideStep, OnUpdateGuideStep);
        EventSystem.RemoveEvent(EventType.UseSkill_Guide, OnUse3SkillGuide);
    }

    public void OnUse3SkillGuide(EventData data)
    {
        // isCount limits counting to the monster wave. data.data is unboxed to uint, so any other
        // boxed type in the payload throws InvalidCastException.
        if (isCount && (uint)data.data == 3)
        {
            skill3Count++;
        }
    }

    IEnumerator StartGuide()
    {
        // Polls once per frame until the MainUI window exists, because the next lines read
        // MainUI's panels.
        while (!Singleton<WindowManager>.Instance.HasWindow("MainUI"))
        {
            yield return null;
        }

        // The top corners stay hidden for the whole guide and are shown again by the GuideEnd
        // step.
        Singleton<MainUI>.Instance.TopLeft.SetActive(false);
        Singleton<MainUI>.Instance.TopRight.SetActive(false);
        Singleton<WindowManager>.Instance.OpenWindow("GuideView", null);
        yield return new WaitForSeconds(0.2f);
        Singleton<LevelPassCondition>.Instance.mainStatus.SetActive(true);
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210174");

        // Turning off movement and attack and setting isForbid freezes the player for a dialogue;
        // this trio recurs throughout, and isForbid = false is what releases the player again.
        GameData.myself.MoveState(false);
        GameData.myself.AttackState(false);
        GameData.myself.isForbid = true;

        yield return new WaitForSeconds(1);
        Talk("170001");
        // The half-second pause after Talk lets the dialogue start showing before
        // Dialogue.isShowing is polled, so the loop does not fall through at once.
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        // Three items, 20001 to 20003, are dropped; the first arcs from its origin to a nearby
        // target, while the other two have the same origin and target.
        DropElement(20001, new Vector3(6.880f, 8.988f, 0.0f), new Vector3(6.697f, 8.771f, 0.0f));
        DropElement(20002, new Vector3(6.054f, 5.631f, 0.0f), new Vector3(6.054f, 5.631f, 0.0f));
        DropElement(20003, new Vector3(9.400f, 5.631f, 0.0f), new Vector3(9.400f, 5.631f, 0.0f));
        Talk("170002");
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        Singleton<GuideView>.Instance.ShowTitle();
        // Player control is back; the guide waits until element 1 has been picked up.
        while (!GameData.myData.elements.Contains(1))
        {
            yield return null;
        }
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210175");

        Singleton<MainUI>.Instance.attackJoystick.gameObject.SetActive(true);

        Talk("170003");
        GameData.myself.MoveState(false);
        GameData.myself.AttackState(false);
        GameData.myself.isForbid = true;
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        Singleton<GuideView>.Instance.ShowSelectFire();
        // This waits on GameData.elements, not on myData.elements used by the other element waits.
        while (GameData.elements.Count == 0)
        {
            yield return null;
        }

        Singleton<GuideView>.Instance.ShowDrag(true);

        // Waits until the current room holds exactly one enemy; any other count, higher or lower,
        // keeps waiting.
        while (Singleton<MapManager>.Instance.currRoom.enemys.Count != 1)
        {
            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210176");
        // Removing wall1 opens the way on; magic held by the player is cleared before the next
        // talk.
        Destroy(wall1);
        GameData.myself.ClearMagic();

        GameData.myself.MoveState(false);
        GameData.myself.AttackState(false);
        GameData.myself.isForbid = true;

        Talk("170005");
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        // The camera follows the guide while it walks and is handed back to the player after the
        // next dialogue.
        Singleton<CameraManager>.Instance.SetTarget(transform);
        // FindPath gives grid-based points, so the exact waypoint is appended as the final stop
        // before it is popped from the queue.
        paths = FindPath(transform.position, guideNpcMovePos[0]);
        paths.Add(guideNpcMovePos[0]);
        guideNpcMovePos.RemoveAt(0);
        // MoveTo runs alongside this coroutine; this loop only watches paths until MoveTo has
        // emptied it.
        StartCoroutine(MoveTo());
        while (paths.Count > 0)
        {
            yield return null;
        }

        Talk("170006");
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        Singleton<CameraManager>.Instance.SetTarget(GameData.myself.transform);
        // Unlike the other walks, this one retries every half second until FindPath returns a
        // non-empty path, so the guide does not start until a route exists.
        do
        {
            paths = FindPath(transform.position, guideNpcMovePos[0]);
            yield return new WaitForSeconds(0.5f);
        } while (paths == null || paths.Count == 0);
        paths.Add(guideNpcMovePos[0]);
        guideNpcMovePos.RemoveAt(0);
        // The player is frozen again while the guide walks.
        GameData.myself.MoveState(false);
        GameData.myself.AttackState(false);
        GameData.myself.isForbid = true;
        StartCoroutine(MoveTo());
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210177");
        while (paths.Count > 0)
        {
            yield return null;
        }

        Talk("170009");
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        while (!GameData.myData.elements.Contains(2))
        {
            yield return null;
        }

        // After element 2, wall2 goes and the guide walks on while the player keeps control.
        Destroy(wall2);
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210178");
        paths = FindPath(transform.position, guideNpcMovePos[0]);
        paths.Add(guideNpcMovePos[0]);
        guideNpcMovePos.RemoveAt(0);
        StartCoroutine(MoveTo());
        // Waits until something freezes the player; the FireTrigger step case below does so, after
        // which its dialogue is awaited.
        while (GameData.myself.isForbid == false)
        {
            yield return null;
        }

        //执行一会儿，等迦萨说完话
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210179");

        // time marks the start of the hint timer; it is reset after each hint and is reused by the
        // door hint loop further down.
        float time = Time.time;
        Singleton<GuideView>.Instance.ShowHoldWater();
        // Runs each frame for as long as the player carries a Fire buff. Each 10 seconds without
        // clearing it shows hint 170014: a buff still on at 10.2 s triggers the hint, and the
        // timer restarts only when that hint closes.
        while (GameData.myself.HasBuffType(BuffType.Fire))
        {
            if (Time.time - time > 10)
            {
                Talk("170014");

                GameData.myself.MoveState(false);
                GameData.myself.AttackState(false);
                GameData.myself.isForbid = true;
                while (Dialogue.isShowing)
                {
                    yield return null;
                }

                time = Time.time;
                GameData.myself.isForbid = false;
            }

            // actorData.currSpValue below 25 triggers hint 170015 and AddEnergy(50); there is no
            // timer here, so the check repeats on any frame where the value is still below 25.
            if (GameData.myself.actorData.currSpValue < 25)
            {
                Talk("170015");
                
                GameData.myself.AddEnergy(50);
                GameData.myself.MoveState(false);
                GameData.myself.AttackState(false);
                GameData.myself.isForbid = true;
                while (Dialogue.isShowing)
                {
                    yield return null;
                }

                GameData.myself.isForbid = false;
            }

            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210178");
        Destroy(wall3);
        // Both lines are sent back to back with a 4-second duration and are not awaited; the guide
        // starts walking right away.
        Talk2("170012", 4);
        Talk2("170013", 4);
        paths = FindPath(transform.position, guideNpcMovePos[0]);
        paths.Add(guideNpcMovePos[0]);
        guideNpcMovePos.RemoveAt(0);
        StartCoroutine(MoveTo());
        // Waits for element 3 while the guide may still be walking.
        while (!GameData.myData.elements.Contains(3))
        {
            yield return null;
        }

        Destroy(wall4);
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210180");

        //执行一会儿，等走动
        while (GameData.myself.isForbid == false)
        {
            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210178");

        //执行一会儿，等迦萨说完话
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        //如果走的过程中，吃到魔法了，要等魔法走完再问话
        if (paths.Count > 0)
        {
            yield return null;
        }

        while (Dialogue.isShowing)
        {
            yield return null;
        }

        // The player is released, and the loop below waits for the next freeze, which the
        // DoorTrigger step case provides.
        GameData.myself.isForbid = false;
        Singleton<CameraManager>.Instance.SetTarget(GameData.myself.transform);
        while (GameData.myself.isForbid == false)
        {
            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210181");

        //执行一会儿，等迦萨说完话
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        GameData.myself.isForbid = false;
        // Runs until the OpenDoor step sets isOpenDoor. The hint repeats at most every 10 seconds,
        // measured from the last value of time, and only while myData.currSpValue, a different
        // field from the actorData one checked in the fire loop, is below 50.
        while (!isOpenDoor)
        {
            if (GameData.myData.currSpValue < 50 && Time.time - time > 10)
            {
                Talk("170020");

                GameData.myself.MoveState(false);
                GameData.myself.AttackState(false);
                GameData.myself.isForbid = true;
                while (Dialogue.isShowing)
                {
                    yield return null;
                }

                time = Time.time;
                GameData.myself.isForbid = false;
            }

            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210178");

        // callMonster is set by the LockDoor step, which also raises wall6 and the locks.
        while (!callMonster)
        {
            yield return null;
        }

        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210182");
        //迦萨说话
        Talk("170023");
        Talk("170024");
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        // Counting starts here, so skill-3 uses before the wave do not count.
        isCount = true;
        // The wave spawns from a copy of the room's monster positions, so monsterPos itself is
        // never what CreateMonster receives; the one copy is shared by these four calls, three of
        // id 90003 and one of 90004.
        List<Vector2> allPos = Singleton<MapManager>.Instance.currRoom.mapScene.monsterPos;
        List<Vector2> posList = new List<Vector2>(allPos);
        Singleton<MapManager>.Instance.CreateMonster(90003, posList, Singleton<MapManager>.Instance.currRoom.offsetX,
            Singleton<MapManager>.Instance.currRoom.offsetY, Singleton<MapManager>.Instance.currRoom.roomId);
        Singleton<MapManager>.Instance.CreateMonster(90003, posList, Singleton<MapManager>.Instance.currRoom.offsetX,
            Singleton<MapManager>.Instance.currRoom.offsetY, Singleton<MapManager>.Instance.currRoom.roomId);
        Singleton<MapManager>.Instance.CreateMonster(90003, posList, Singleton<MapManager>.Instance.currRoom.offsetX,
            Singleton<MapManager>.Instance.currRoom.offsetY, Singleton<MapManager>.Instance.currRoom.roomId);
        Singleton<MapManager>.Instance.CreateMonster(90004, posList, Singleton<MapManager>.Instance.currRoom.offsetX,
            Singleton<MapManager>.Instance.currRoom.offsetY, Singleton<MapManager>.Instance.currRoom.roomId);

        yield return new WaitForSeconds(1);

        // Ends when skill3Count reaches 3. Trace: the first counted use makes it 1, the check
        // below bumps it to 2 and shows hint 170025, the second use makes it 3 and the loop exits.
        // If two uses land between checks, the count goes from 0 to 2 and the hint is skipped.
        do
        {
            // Keeps the room at five enemies, adding one per frame: a 90004 if no enemy has config
            // Id 9005, otherwise a 90003, each from a fresh copy of the positions.
            while (Singleton<MapManager>.Instance.currRoom.enemys.Count != 5)
            {
                yield return null;
                bool has = false;
                for (int i = Singleton<MapManager>.Instance.currRoom.enemys.Count - 1; i > -1; i--)
                {
                    if (Singleton<MapManager>.Instance.currRoom.enemys[i].actorData.cfgVo.Id == 9005)
                    {
                        has = true;
                        break;
                    }
                }

                if (!has)
                {
                    Singleton<MapManager>.Instance.CreateMonster(90004, new List<Vector2>(allPos),
                        Singleton<MapManager>.Instance.currRoom.offsetX,
                        Singleton<MapManager>.Instance.currRoom.offsetY,
                        Singleton<MapManager>.Instance.currRoom.roomId);
                }
                else
                {
                    Singleton<MapManager>.Instance.CreateMonster(90003, new List<Vector2>(allPos),
                        Singleton<MapManager>.Instance.currRoom.offsetX,
                        Singleton<MapManager>.Instance.currRoom.offsetY,
                        Singleton<MapManager>.Instance.currRoom.roomId);
                }
            }

            yield return null;
            if (skill3Count == 1)
            {
                skill3Count++;
                yield return new WaitForSeconds(1);
                Talk2("170025", 4);
            }
        } while (skill3Count < 3);

        yield return new WaitForSeconds(1);
        Talk2("170026", 4);
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        //怪死完，显示通关条件
        Singleton<LevelPassCondition>.Instance.desc.text = LanguageManager.GetText("210183");
        yield return new WaitForSeconds(1);

        while (Dialogue.isShowing)
        {
            yield return null;
        }

        // Enemies are walked backwards, each shown with a teleport effect and destroyed; Destroy
        // only takes effect at the end of the frame and leaves the list alone, so the list is
        // cleared afterwards.
        for (int i = Singleton<MapManager>.Instance.currRoom.enemys.Count - 1; i > -1; i--)
        {
            SkillManager.ShowEffect(Singleton<MapManager>.Instance.currRoom.enemys[i].transform.position,
                "ItemFX_teleportOut", 2f);
            Destroy(Singleton<MapManager>.Instance.currRoom.enemys[i].gameObject);
        }

        Singleton<MapManager>.Instance.currRoom.enemys.Clear();

        yield return new WaitForSeconds(1);
        //镜头移动到门
        Singleton<CameraManager>.Instance.SetTarget(guideShadow.transform);
        yield return new WaitForSeconds(1);
        SkillManager.ShowEffect(door.transform.position, "Camp_destroyRock", 2f);
        Destroy(door);
        Talk2("170027", 4);
        yield return new WaitForSeconds(0.5f);
        while (Dialogue.isShowing)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1);
        // The player stays frozen after this; the GuideEnd step case releases them, and
        // GuideShadow below raises that step when its sequence ends.
        GameData.myself.MoveState(false);
        GameData.myself.AttackState(false);
        GameData.myself.isForbid = true;
        guideShadow.SetActive(true);
    }

    //寻路
    List<Vector3> FindPath(Vector3 pos1, Vector3 pos2)
    {
        // World positions are turned into grid cells before asking MapManager; the result is
        // returned unchanged, and the retry loop in StartGuide treats null and empty alike.
        Vector2 curpoint = MapManager.GetGrid(pos1);
        Vector2 targetPoint = MapManager.GetGrid(pos2);
        List<Vector3> paths = MapManager.FindPath(curpoint, targetPoint, false);
        return paths;
    }

    IEnumerator MoveTo()
    {
        // Steps toward paths[0] by a fixed 0.018 units per frame, so speed depends on frame rate:
        // at 60 frames per second about 1.08 units per second. A point counts as reached within
        // 0.03; a step is shorter than that 0.06-wide zone, so the guide cannot jump over it.
        // paths is read afresh each frame, so a caller that assigns a new list redirects a running
        // walk.
        animator.Play(AnimationName.Run);
        while (paths.Count > 0)
        {
            Vector3 direct = paths[0] - transform.position;
            if (direct.magnitude > 0.03f)
            {
                // Facing flips by y rotation only when the target is left or right; an equal x
                // keeps the current facing.
                if (paths[0].x > transform.position.x)
                {
                    transform.eulerAngles = new Vector3(0, 0, 0);
                }
                else if (paths[0].x < transform.position.x)
                {
                    transform.eulerAngles = new Vector3(0, 180, 0);
                }

                Vector3 movement = direct.normalized * 0.018f;
                transform.position += movement;
            }
            else
            {
                paths.RemoveAt(0);
            }

            yield return null;
        }

        animator.Play(AnimationName.Idle);
    }

    void DropElement(uint element, Vector3 originPos, Vector3 targetPos)
    {
        animator.Play("GiveAway");
        // The uint id is turned into the string key that ItemCFG.items is indexed by.
        var itemVo = ItemCFG.items[element.ToString()];

        // Everything else happens in the load callback, so the item appears only once the sprite
        // is delivered.
        Singleton<ResourceManager>.Instance.LoadItemIcon(itemVo.ItemIcon, (sp) =>
        {
            GameObject go = new GameObject();
            SpriteRenderer sr = go.AddComponent<SpriteRenderer>();
            sr.sprite = sp;
            sr.sortingLayerName = "Scene";
            go.AddComponent<UpdateOrderDynamic>();
            DropItem item = go.AddComponent<DropItem>();
            item.itemVo = itemVo;
            item.dropNum = 1;
            // The control point sits midway in x and 0.3 above the higher end. For the first drop,
            // (6.880, 8.988) to (6.697, 8.771), that gives (6.7885, 9.288).
            Vector3 pos = new Vector3((originPos.x + targetPos.x) / 2, Mathf.Max(originPos.y, targetPos.y) + 0.3f, 0);
            // The tween drives a value from 0 to 1 over 0.3 seconds, and each value is turned into
            // a point on the curve through originPos, pos and targetPos.
            DOTween.To(() => 0, t =>
            {
                item.transform.position = Bezier.CalculateCubicBezierPoint(t, originPos, pos, targetPos);
            }, 1, 0.3f);
        });
    }

    public void OnUpdateGuideStep(EventData data)
    {
        // data.data is cast straight to GuideStepEnum; a step with no case below does nothing.
        GuideStepEnum guideStepEnum = (GuideStepEnum)data.data;
        switch (guideStepEnum)
        {
            case GuideStepEnum.KillOverWall:
                {
                    Talk2("170035", 4);
                    break;
                }
            case GuideStepEnum.PickUpWaterWall:
                {
                    Talk2("170043", 4);
                    break;
                }
            case GuideStepEnum.DeleteFireBuff:
                {
                    Talk2("170037", 4);
                    break;
                }
            case GuideStepEnum.PickUpEarthWall:
                {
                    Talk2("170036", 4);
                    break;
                }
            // Freezing the player here is what StartGuide's wait after wall2 is looking for; the
            // campfire and its trap are switched on with it.
            case GuideStepEnum.FireTrigger:
                {
                    Talk("170010");
                    Talk("170011");
                    campFire.SetActive(true);
                    campFrieTrapUp.SetActive(true);
                    GameData.myself.MoveState(false);
                    GameData.myself.AttackState(false);
                    GameData.myself.isForbid = true;
                    break;
                }
            case GuideStepEnum.FireWall:
                {
                    Talk2("170038", 4);
                    break;
                }
            // Freezes the player, which ends StartGuide's wait after wall4, and starts the next
            // guide walk with the camera on the guide; wall5 is switched on.
            case GuideStepEnum.PassFire:
                {
                    Talk2("170017", 4);
                    GameData.myself.MoveState(false);
                    GameData.myself.AttackState(false);
                    GameData.myself.isForbid = true;
                    Singleton<CameraManager>.Instance.SetTarget(transform);
                    paths = FindPath(transform.position, guideNpcMovePos[0]);
                    paths.Add(guideNpcMovePos[0]);
                    guideNpcMovePos.RemoveAt(0);
                    StartCoroutine(MoveTo());
                    wall5.SetActive(true);
                    break;
                }
            // The freeze here ends StartGuide's wait before the door hint loop.
            case GuideStepEnum.DoorTrigger:
                {
                    Talk2("170018", 4);
                    Talk2("170019", 4);
                    GameData.myself.MoveState(false);
                    GameData.myself.AttackState(false);
                    GameData.myself.isForbid = true;
                    break;
                }
            // isOpenDoor ends the door hint loop; wall6 drops with the locks and the guide walks
            // to its final waypoint.
            case GuideStepEnum.OpenDoor:
                {
                    isOpenDoor = true;
                    wall6.SetActive(false);
                    doorLock1.animator.Play("Down");
                    doorLock2.animator.Play("Down");
                    doorLock3.animator.Play("Down");
                    paths = FindPath(transform.position, guideNpcMovePos[0]);
                    paths.Add(guideNpcMovePos[0]);
                    guideNpcMovePos.RemoveAt(0);
                    StartCoroutine(MoveTo());
                    break;
                }
            // Raises wall6 and the locks again and sets callMonster, which lets StartGuide spawn
            // the monster wave.
            case GuideStepEnum.LockDoor:
                {
                    wall6.SetActive(true);
                    doorLock1.animator.Play("Up");
                    doorLock2.animator.Play("Up");
                    doorLock3.animator.Play("Up");
                    callMonster = true;
                    break;
                }
            // Releases the player frozen at the end of StartGuide, clears the rocks and locks,
            // shows holeIn, restores the top UI hidden at the start and shows the pass object.
            case GuideStepEnum.GuideEnd:
                {
                    wall6.SetActive(false);
                    GameData.myself.isForbid = false;
                    Destroy(rocks);
                    Destroy(doorLock1.gameObject);
                    Destroy(doorLock2.gameObject);
                    Destroy(doorLock3.gameObject);
                    holeIn.SetActive(true);
                    Talk2("170031", 4);

                    Singleton<MainUI>.Instance.TopLeft.SetActive(true);
                    Singleton<MainUI>.Instance.TopRight.SetActive(true);

                    Singleton<LevelPassCondition>.Instance.passObj.SetActive(true);
                    break;
                }
        }
    }

    /// <summary>
    /// Sends the localized text for key str with fixed styling values; callers wait on
    /// Dialogue.isShowing to know when it has closed.
    /// </summary>
    private void Talk(string str)
    {
        EventSystem.DispatchEvent(EventType.ShowDialogue,
            new object[] { true, LanguageManager.GetText(str), "d3c5aa", "Icon_QT_Old", "UI_OldQT" });
    }

    /// <summary>
    /// Same payload as Talk plus time as a sixth element; every caller passes 4, the default.
    /// </summary>
    private void Talk2(string str, float time = 4)
    {
        EventSystem.DispatchEvent(EventType.ShowDialogue,
            new object[] { true, LanguageManager.GetText(str), "d3c5aa", "Icon_QT_Old", "UI_OldQT", time });
    }
}
