/*
 * A moving tile trap that loops through world waypoints built from grid offsets, waiting pauseTime
 * seconds at each waypoint and carrying nearby SceneBase objects along. TrapBase.Start sets
 * mapRoom and calls Mirror, which fills posList, so base.Start must run before Start reads
 * posList[0]. The trigger callbacks keep sceneBaseList current and register this trap in each
 * object's moveGridTraps. Update moves the tile by direct * speed each frame, drags any listed
 * object within 0.11 units, and switches to the next segment on arrival. The showEffect/isMoving
 * pair plays the smoke effect once at each start and each stop.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MoveGridTrap : TrapBase
{
    public MoveGridTrapPlaceType placeType;

    public int placeId;

    /// <summary>
    /// Distance added per frame in Update; it is not scaled by deltaTime, so the real speed depends
    /// on frame rate.
    /// </summary>
    public float speed = 0.01f;

    public float pauseTime = 2;
    /// <summary>
    /// Grid offsets from the trap's start cell; Mirror transforms them and then scales them by
    /// MapManager.textSize into posList.
    /// </summary>
    public List<Vector2> offsetPosList = new List<Vector2>();

    public List<GameObject> sprites = new List<GameObject>();

    /// <summary>
    /// Unit vector from the previous waypoint toward posList[currIndex].
    /// </summary>
    Vector3 direct;

    private List<SceneBase> sceneBaseList = new List<SceneBase>();

    private List<Vector2> posList = new List<Vector2>();

    private int currIndex;

    /// <summary>
    /// Absolute Time.time until which the tile stays still; UpdateDirect sets it at each arrival.
    /// </summary>
    private float pauseTime_;

    private bool showEffect = false;

    private bool isMoving = false;

    private void Awake()
    {
        for (int i = 0; i < sprites.Count; i++)
        {
            sprites[i].SetActive(false);
        }

        // Integer Random.Range excludes the upper bound, so any index from 0 to Count-1 can be
        // picked; sprites must not be empty.
        sprites[UnityEngine.Random.Range(0, sprites.Count)].SetActive(true);
    }

    protected override void Start()
    {
        base.Start();

        CreatePlace();
        // Needs at least one offset. The tile starts on waypoint 0, and UpdateDirect moves the
        // target to index 1 and starts the first pause.
        transform.position = posList[0];
        UpdateDirect();
    }

    private void Update()
    {
        if (Time.time > pauseTime_)
        {
            if (!isMoving)
            {
                showEffect = false;
                isMoving = true;
            }

            if (!showEffect)
            {
                showEffect = true;
                SkillManager.ShowEffect(this.transform.position, "EnvirFX_MovetileSMK", 2);
            }

            transform.position += direct * speed;

            // Walks the list backwards and skips destroyed (null) entries.
            for (int i = sceneBaseList.Count - 1; i > -1; i--)
            {
                if (sceneBaseList[i] == null)
                {
                    continue;
                }
                // Only objects within 0.11 units of the tile centre ride along, using the same
                // per-frame step as the tile.
                if (Vector2.Distance(sceneBaseList[i].transform.position, transform.position) <= 0.11f)
                {
                    sceneBaseList[i].transform.position += direct * speed;
                }
            }


            // Arrival uses a 0.02 tolerance. UpdateDirect then aims at the next waypoint from the
            // stored waypoint, not from the tile's exact position.
            if (Vector2.Distance(transform.position, posList[currIndex]) < 0.02f)
            {
                UpdateDirect();
                Singleton<AudioManager>.Instance.Play(AudioCFG.items["2020"].Value);
            }
        }
        else
        {
            if (isMoving)
            {
                showEffect = false;
                isMoving = false;
            }

            if (!showEffect)
            {
                showEffect = true;
                SkillManager.ShowEffect(this.transform.position, "EnvirFX_MovetileSMK", 2);
            }
        }
    }

    private void UpdateDirect()
    {
        pauseTime_ = Time.time + pauseTime;

        // Wraps around. With 3 waypoints, arriving at index 2 sets currIndex to 0 and direct to
        // posList[0] - posList[2]. With a single waypoint direct is zero, so the tile never moves.
        currIndex = (currIndex + 1) % posList.Count;
        direct = posList[currIndex] - posList[currIndex == 0 ? (posList.Count - 1) : (currIndex - 1)];
        direct = direct.normalized;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        SceneBase sceneBase = collision.GetComponent<SceneBase>();
        if (sceneBase != null)
        {
            if (!sceneBase.moveGridTraps.Contains(this))
            {
                sceneBase.moveGridTraps.Add(this);
            }

            // IndexOf guard keeps each object in the list only once.
            int index = sceneBaseList.IndexOf(sceneBase);
            if (index == -1)
            {
                sceneBaseList.Add(sceneBase);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        SceneBase sceneBase = collision.GetComponent<SceneBase>();
        if (sceneBase != null)
        {
            sceneBase.moveGridTraps.Remove(this);

            // A dead Actor that leaves the trigger stays in sceneBaseList, so it is still carried
            // whenever it lies within 0.11 units.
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
                // Type 1 swaps x and y, as the room's mirroring does: (1, 0) becomes (0, 1).
                offsetPosList[i] = new Vector2(offsetPosList[i].y, offsetPosList[i].x);
            }
        }
        else if (mapRoom.mirrorType == 2)
        {
            // Type 2 negates x, mirroring the path left to right.
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(-offsetPosList[i].x, offsetPosList[i].y);
            }
        }
        else if (mapRoom.mirrorType == 3)
        {
            // Type 3 negates y, mirroring the path top to bottom.
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(offsetPosList[i].x, -offsetPosList[i].y);
            }
        }

        // Runs for every mirror type, so posList is built even when no mirroring applies. The
        // positions are fixed relative to where the tile sits when Start runs.
        for (int i = 0; i < offsetPosList.Count; i++)
        {
            posList.Add((Vector2)transform.position + (offsetPosList[i] * MapManager.textSize));
        }
    }

    private void CreatePlace()
    {
        // Spawns the gift box or the monster once, on the tile's starting grid cell.
        if (placeType == MoveGridTrapPlaceType.Gift)
        {
            uint giftId = Singleton<MapManager>.Instance.GetGiftId((GiftType)placeId);
            Singleton<MapManager>.Instance.CreateDropBox(giftId, MapManager.GetGrid(transform.position));
        }
        else if (placeType == MoveGridTrapPlaceType.Monster)
        {
            Singleton<MapManager>.Instance.CreateMonster((uint)placeId, new List<Vector2> { MapManager.GetGrid(transform.position) }, 0, 0, mapRoom.roomId);
        }
    }
}
