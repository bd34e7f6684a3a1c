/*
 * A merchant NPC with two phases. While not enraged, each hit shows a warning dialogue and grants
 * three seconds of immunity. The third hit sets the shared IsEnrageBlack flag. Once enraged, it
 * takes the items from the market in its room, removes their objects, and hides its sprites. It
 * then teleports to targets that are out of range or in another room, and attacks them otherwise.
 * With no target, it jumps to a random visible room every intervalTime seconds. Teleports are
 * requested over the network and carried out only when the MoveTeleport event for this uid
 * arrives.
 */
using DG.Tweening;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BlackMarketManAI : AIBase
{
    /// <summary>
    /// Sprites told to Disappear when the robbery happens.
    /// </summary>
    public List<BlackMarketSprite> blackMarketSprites = new List<BlackMarketSprite>();

    /// <summary>
    /// Item data taken from the robbed market stalls.
    /// </summary>
    public List<ItemVo> marketItems = new List<ItemVo>();

    /// <summary>
    /// findTargetTime blocks random room jumps for intervalTime after the last sighting;
    /// randRoomTime spaces the jumps apart.
    /// </summary>
    private float findTargetTime;
    private float randRoomTime;

    private float intervalTime;

    private bool isPickUp;

    /// <summary>
    /// Hits taken while calm: 0 and 1 warn, and 2 triggers enrage.
    /// </summary>
    private int hitCount;

    protected override void Awake()
    {
        base.Awake();

        // Keeps targets in other rooms, since this NPC follows them by teleporting.
        ignoreRoom = true;
        // Throws if parameter entry "22" is missing or does not parse as a float.
        intervalTime = float.Parse(ParameterCFG.items["22"].Value);
    }

    /// <summary>
    /// Subscribes on enable and unsubscribes on disable, so a disabled instance ignores teleports.
    /// </summary>
    private void OnEnable()
    {
        EventSystem.AddEvent(EventType.MoveTeleport, OnMoveTeleport);
    }

    private void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.MoveTeleport, OnMoveTeleport);
    }

    protected override IEnumerator StartAI()
    {
        // This one-second wait adds to the one-second Invoke delay in Start.
        yield return new WaitForSeconds(1);
        while (!actor.isDestroy)
        {
            if (!NetProxy.shortInfo.IsEnrageBlack)
            {
                // The calm phase does not check IsLock, so it runs on non-host clients too.
                if (actor.beHitTime != 0)
                {
                    if (hitCount == 0)
                    {
                        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { true, LanguageManager.GetText("210166"), "ded3cb", "Icon_QT_DarkSellerHead", "UI_DarkSellerDiaBG", 2f });
                        actor.isImmune = true;
                        yield return new WaitForSeconds(3);
                        actor.isImmune = false;
                        // beHitTime is reset so the same hit is not counted again on the next
                        // pass.
                        actor.beHitTime = 0f;
                        hitCount++;
                    }
                    else if (hitCount == 1)
                    {
                        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { true, LanguageManager.GetText("210167"), "ded3cb", "Icon_QT_DarkSellerHead", "UI_DarkSellerDiaBG", 2f });
                        actor.isImmune = true;
                        yield return new WaitForSeconds(3);
                        actor.isImmune = false;
                        actor.beHitTime = 0f;
                        hitCount++;
                    }
                    else if (hitCount == 2)
                    {
                        EventSystem.DispatchEvent(EventType.ShowDialogue, new object[] { true, LanguageManager.GetText("210168"), "ded3cb", "Icon_QT_DarkSellerHead", "UI_DarkSellerDiaBG", 2f });
                        actor.isImmune = true;
                        yield return new WaitForSeconds(3);
                        actor.isImmune = false;
                        // beHitTime is left set here, but the enrage flag stops this branch from
                        // running again.
                        hitCount += 1;
                        NetProxy.shortInfo.IsEnrageBlack = true;
                    }
                }
            }

            if (NetProxy.shortInfo.IsEnrageBlack)
            {
                // 抢劫
                if (!isPickUp)
                {
                    // isPickUp makes the robbery run only once per instance; only the first market
                    // in the same room is emptied.
                    isPickUp = true;
                    BlackMarket[] blackMarkets = GameObject.FindObjectsOfType<BlackMarket>();
                    for (int i = 0; i < blackMarkets.Length; i++)
                    {
                        if (blackMarkets[i].mapRoom.roomId == actor.mapRoom.roomId)
                        {
                            for (int j = 0; j < blackMarkets[i].blackMarketList.Count; j++)
                            {
                                marketItems.Add(blackMarkets[i].blackMarketList[j].itemVo);
                                GameObject.Destroy(blackMarkets[i].blackMarketList[j].gameObject);
                            }
                            break;
                        }
                    }
                    for (int i = 0; i < blackMarketSprites.Count; i++)
                    {
                        blackMarketSprites[i].Disappear();
                    }
                }

                while (IsLock())
                {
                    yield return null;
                }

                if (FindTarget())
                {
                    // Each sighting pushes back the random room jumps.
                    findTargetTime = Time.time + intervalTime;
                    if (FindSkill())
                    {
                        float distance = CommonUtil.Distance(actor, actor.targetObject);
                        float shotRangge = actor.currSkillData.skillVo.Distance * MapManager.textSize;
                        // Teleports instead of walking whenever the target is in another room or
                        // out of skill range.
                        if (actor.mapRoom != actor.targetObject.mapRoom || distance > shotRangge)
                        {
                            if (MoveTeleport(out Vector3 pos))
                            {
                                // Requests the teleport with isShow fixed to true; the room id is
                                // the target's room.
                                NetSend.MoveTeleport(actor.uid, pos, actor.targetObject != null ? actor.targetObject.mapRoom.roomId : 0, true);
                            }
                        }
                        else
                        {
                            Attack();
                            yield return null;
                            while (actor.hasCreateMagic || actor.magicBase != null)
                            {
                                yield return null;
                            }
                        }
                    }
                }
                else if (Time.time > findTargetTime && Time.time > randRoomTime)
                {
                    randRoomTime = Time.time + intervalTime;
                    // Rooms of type Hide are excluded; an empty list would make the index pick
                    // fail.
                    List<MapRoom> roomList = Singleton<MapManager>.Instance.allRoomList.Where(map => map.type != RoomType.Hide).ToList();
                    MapRoom room = roomList[MathUtil.Range(0, roomList.Count, MathRandomEnum.Private)];
                    NetSend.MoveTeleport(actor.uid, MapManager.GetPos(room.RandPos()), room.roomId, room.isEnter);
                }
            }
            yield return null;
        }
    }

    /// <summary>
    /// Every instance receives every MoveTeleport event, so the payload {uid, pos, roomId, isShow}
    /// is filtered by uid. Casts throw if the payload holds other types.
    /// </summary>
    public void OnMoveTeleport(EventData data)
    {
        object[] objs = data.data as object[];
        uint uid = (uint)objs[0];
        if (actor.uid == uid)
        {
            Vector2 pos = (Vector2)objs[1];
            int roomId = (int)objs[2];
            bool isShow = (bool)objs[3];
            StartCoroutine(OnMoveTeleport(pos, roomId, isShow));
        }
    }

    /// <summary>
    /// Plays Disappear, waits 0.3 seconds, shows an effect at the old spot, moves, sets visibility,
    /// joins the room if its id is known, then shows an effect at the new spot.
    /// </summary>
    private IEnumerator OnMoveTeleport(Vector2 teleport, int roomId, bool isShow)
    {
        actor.animationManager.Play(AnimationName.Disappear);
        yield return new WaitForSeconds(0.3f);

        SkillManager.ShowEffect(actor.transform.position, "ItemFX_teleportIn", 2f);
        actor.transform.position = teleport;
        actor.SetVisible(isShow);
        if (MapRoom.roomDic.ContainsKey(roomId))
        {
            actor.EnterRoom(MapRoom.roomDic[roomId]);
        }

        SkillManager.ShowEffect(actor.transform.position, "ItemFX_teleportOut", 2f);
    }
}
