using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Grass patch that hops each second to a random neighbouring grass tile and releases monsters when
/// a player touches it.
/// </summary>
public class GrassMoveTrap : TrapBase
{
    public int groupId;
    public List<Vector2> offsetPosList = new List<Vector2>();
    public Animator animator;

    private GrassItem grassItem;
    private float pauseTime;
    private bool isReady;
    protected override void Start()
    {
        base.Start();
        // The trap must start on a burnable tile; otherwise it stays inert for good.
        Vector2 pos = MapManager.GetGrid(transform.position);
        if (!BurnItem.burnItemPos.ContainsKey(pos))
        {
            isReady = false;
            Debug.LogError("草移动陷阱配置出错");
        }
        else
        {
            isReady = true;
        }
    }

    void Update()
    {
        if (isReady)
        {
            // Stops moving while the grass under it is burning.
            if (grassItem == null || !grassItem.isFire)
            {
                if (Time.time > pauseTime)
                {
                    pauseTime = Time.time + 1f;
                    // Tries the four directions in random order and moves to the first neighbour
                    // that is grass; stays put if none is.
                    List<int> dirs = new List<int> { 1, 2, 3, 4 };
                    while (dirs.Count > 0)
                    {
                        int i = dirs[MathUtil.Range(0, dirs.Count, MathRandomEnum.Trap)];
                        dirs.Remove(i);
                        Vector2 posOffset = MapManager.GetGrid(transform.position);
                        posOffset += (i == 1 ? UnityEngine.Vector2.up : i == 2 ? UnityEngine.Vector2.down : i == 3 ? UnityEngine.Vector2.left : UnityEngine.Vector2.right);

                        if (BurnItem.burnItemPos.ContainsKey(posOffset))
                        {
                            if (BurnItem.burnItemPos[posOffset] is GrassItem)
                            {
                                if (grassItem != null)
                                {
                                    // Release the previous grass so only one grass item points at
                                    // this trap.
                                    grassItem.grassMoveTrap = null;
                                }

                                grassItem = BurnItem.burnItemPos[posOffset] as GrassItem;
                                grassItem.grassMoveTrap = this;
                                transform.position = MapManager.GetPos(posOffset);
                                animator.Play("Move");
                                break;
                            }
                        }                        
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        if (player != null)
        {
            TriggerTrap();
        }
    }

    public void TriggerTrap()
    {
        for (int i = 0; i < offsetPosList.Count; i++)
        {
            // Offsets become absolute grid cells, e.g. offset (1,0) from cell (5,5) gives (6,5);
            // this changes the list itself, so a second call would add again.
            offsetPosList[i] += MapManager.GetGrid(transform.position);
        }
        // Copy taken before CreateMonster, which may remove cells from offsetPosList; cells
        // missing afterwards get the grass-out effect.
        List<Vector2> canNotStandList = new List<Vector2>(offsetPosList);
        MapManager.Instance.CreateMonster((uint)groupId, offsetPosList, 0, 0, mapRoom.roomId);

        for (int i = 0; i < canNotStandList.Count; i++)
        {
            if (!offsetPosList.Contains(canNotStandList[i]))
            {
                SkillManager.ShowEffect(MapManager.GetPos(canNotStandList[i]), "EnvirFX_GrassOut", 2f);
            }
        }

        Destroy(gameObject);
    }

    protected override void Mirror()
    {
        base.Mirror();

        // Type 1 swaps the axes, type 2 flips x and type 3 flips y, matching the room's mirroring.
        if (mapRoom.mirrorType == 1)
        {
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(offsetPosList[i].y, offsetPosList[i].x);
            }
        }
        else if (mapRoom.mirrorType == 2)
        {
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(-offsetPosList[i].x, offsetPosList[i].y);
            }
        }
        else if (mapRoom.mirrorType == 3)
        {
            for (int i = 0; i < offsetPosList.Count; i++)
            {
                offsetPosList[i] = new Vector2(offsetPosList[i].x, -offsetPosList[i].y);
            }
        }
    }
}
