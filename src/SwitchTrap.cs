/*
 * A floor switch that fires once, the first time a Player enters. It plays two sounds, swaps the
 * hidden visual for the active one and spawns its content. A Gift type drops one box on a random
 * offset cell. A Monster type spawns monsters on all offset cells. Each time a Player leaves, the
 * active visual changes to the pressed-down one. Mirror, called from TrapBase.Start, transforms
 * the offsets for the room's mirroring before any spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SwitchTrap : TrapBase
{
    public SwitchTrapType trapType;

    public int trapId;

    public List<Vector2> offsetPosList = new List<Vector2>();

    public GameObject hideStatus;

    public GameObject downStatus;

    public GameObject activedStatus;

    private bool isTrigger;

    protected override void Start()
    {
        base.Start();
        hideStatus.SetActive(true);
        downStatus.SetActive(false);
        activedStatus.SetActive(false);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // isTrigger is never reset, so the content appears only once.
        if (isTrigger)
        {
            return;
        }

        Player player = collision.GetComponent<Player>();
        if (player != null)
        {
            Singleton<AudioManager>.Instance.Play(AudioCFG.items["2023"].Value);
            isTrigger = true;
            hideStatus.SetActive(false);
            activedStatus.SetActive(true);
            ShowContent();
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        if (player != null)
        {
            activedStatus.SetActive(false);
            downStatus.SetActive(true);
        }
    }

    private void ShowContent()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2024"].Value);
        if (trapType == SwitchTrapType.Gift)
        {
            uint giftId = Singleton<MapManager>.Instance.GetGiftId((GiftType)trapId);
            // Picks one offset at random. offsetPosList needs at least one entry, or the index is
            // out of range.
            Singleton<MapManager>.Instance.CreateDropBox(giftId, MapManager.GetGrid(transform.position) + offsetPosList[UnityEngine.Random.Range(0, offsetPosList.Count)]);
        }
        else if (trapType == SwitchTrapType.Monster)
        {
            // Turns the offsets into absolute grid cells in place, so the list changes
            // permanently.
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] += MapManager.GetGrid(transform.position);
            }

            Singleton<MapManager>.Instance.CreateMonster((uint)trapId, offsetPosList, 0, 0, mapRoom.roomId);
        }
    }

    /// <summary>
    /// 镜面化
    /// </summary>
    protected override void Mirror()
    {
        base.Mirror();
        if (mapRoom.mirrorType == 1)
        {
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                // Type 1 swaps x and y: (1, 2) becomes (2, 1).
                offsetPosList[i] = new Vector2(offsetPosList[i].y, offsetPosList[i].x);
            }
        }
        else if (mapRoom.mirrorType == 2)
        {
            // Type 2 negates x.
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(-offsetPosList[i].x, offsetPosList[i].y);
            }
        }
        else if (mapRoom.mirrorType == 3)
        {
            // Type 3 negates y.
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(offsetPosList[i].x, -offsetPosList[i].y);
            }
        }
    }
}
