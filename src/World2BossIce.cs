/*
 * Drops one ice block, using the boss's second skill for damage, element and lifetime, onto a
 * random free walkable cell within four cells of a chosen player. While the block exists, that
 * cell is closed to pathing. Awake starts the lifetime timer and Start picks the cell and runs the
 * fall tweens. The landing callback then arms a short damage window, which FixedUpdate and
 * LateUpdate count down. All blocks share static registries keyed by grid cell; OnDestroy removes
 * the block from them and reopens the cell.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class World2BossIce : SceneItem
{
    public World2Boss world2Boss;
    public GameObject meltEffect;
    public GameObject breakEffect;
    public GameObject iceFly;
    public GameObject iceDrop;
    public GameObject iceShadow;
    public Collider2D collider2;
    /// <summary>
    /// Physics steps left in which a touching actor takes damage; 0 means harmless. The landing
    /// callback sets it to 2.
    /// </summary>
    private int canDamage;
    /// <summary>
    /// Set by FixedUpdate so that LateUpdate counts down only in frames that followed a physics
    /// step, tying the window to physics rather than frame rate.
    /// </summary>
    private bool physicsStepped;
    private Vector2 gridPos;
    private GameObject meltEffect_;
    private Actor target;

    private void Awake()
    {
        // The lifetime runs from creation, so the block breaks after the skill's Duration seconds
        // even if it never hits anyone.
        StartCoroutine(Break_());
    }

    protected override void Start()
    {
        base.Start();
        DropIce();
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2111"].Value);
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // canDamage is set to 2 when the block lands and counted down in LateUpdate once per
        // physics step, so only contacts within about two physics steps of impact deal damage.
        if (canDamage == 0)
        {
            return;
        }
        Actor component = collision.GetComponent<Actor>();
        if (component != null && !component.isDead && !component.isImmune)
        {
            component.ReduceHp(CommonUtil.GetDamage(world2Boss.actorData.skills[1].skillVo.BaseDamage, 0), world2Boss.actorData.skills[1].skillVo.MianElement, string.Empty, string.Empty);
            Break();
        }
    }

    private void FixedUpdate()
    {
        physicsStepped = true;
    }

    private void LateUpdate()
    {
        if (canDamage > 0 && physicsStepped)
        {
            canDamage--;
        }
        physicsStepped = false;
    }

    /// <summary>
    /// Shared by all blocks. dropIce maps each occupied cell to its block, so DropIce skips taken
    /// cells. OnDestroy removes a block from ices, dropIce and meltIce.
    /// </summary>
    public static List<World2BossIce> ices = new List<World2BossIce>();

    public static Dictionary<Vector2, World2BossIce> dropIce = new Dictionary<Vector2, World2BossIce>();

    public static Dictionary<Vector2, World2BossIce> meltIce = new Dictionary<Vector2, World2BossIce>();

    private void DropIce()
    {
        FindTarget();
        Vector2 grid = MapManager.GetGrid(target.transform.position);
        // Offsets run from -4 to 4 on each axis, giving a 9x9 square. With the target at grid
        // (10,10), candidates span x and y from 6 to 14, minus cells already in dropIce or absent
        // from mapPathData.
        int reach = 5;
        List<Vector2> cells = new List<Vector2>();
        int dx = -reach + 1;
        if (dx < reach)
        {
            while (true)
            {
                int dy = -reach + 1;
                if (dy < reach)
                {
                    while (true)
                    {
                        Vector2 cell = new Vector2(dx + grid.x, dy + grid.y);
                        if (!dropIce.ContainsKey(cell) && MapManager.mapPathData.ContainsKey(cell))
                        {
                            cells.Add(cell);
                        }
                        dy++;
                        if (dy >= reach)
                        {
                            break;
                        }
                    }
                }
                dx++;
                if (dx >= reach)
                {
                    break;
                }
            }
        }
        if (cells.Count > 0)
        {
            // The upper bound is passed as cells.Count, so the pick is taken to exclude it and
            // index within the list.
            gridPos = cells[MathUtil.Range(0, cells.Count, MathRandomEnum.Boss)];
            base.transform.position = MapManager.GetPos(gridPos);
            ices.Add(this);
            dropIce.Add(gridPos, this);
            // Blocks the cell for pathing while the block lives; OnDestroy opens it again.
            MapManager.SetPathData(gridPos, false);
        }
        else
        {
            Object.Destroy(base.gameObject);
        }
        // The shadow grows from 0.3 to full size over 2 seconds. The ice sprite appears after a
        // 1.5 second delay and falls from local y 1 to 0.2 in 0.5 seconds, so the impact lands as
        // the shadow reaches full size.
        DOTween.To(() => 0.3f, delegate (float scale)
        {
            iceShadow.transform.localScale = new Vector3(scale, scale, 0f);
        }, 1f, 2f);
        DOTween.To(() => 1f, delegate (float y)
        {
            iceFly.transform.localPosition = new Vector3(iceFly.transform.localPosition.x, y, 0f);
        }, 0.2f, 0.5f).SetDelay(1.5f).SetEase(Ease.InExpo).OnStart(delegate ()
        {
            iceFly.SetActive(true);
        }).onComplete = delegate ()
        {
            iceFly.SetActive(false);
            iceDrop.SetActive(true);
            iceShadow.SetActive(false);
            collider2.enabled = true;
            canDamage = 2;
            if (MapWaterFrezon.frezonPos.ContainsKey(gridPos))
            {
                Object.Destroy(MapWaterFrezon.frezonPos[gridPos].gameObject);
                MapWaterFrezon.frezonPos.Remove(gridPos);
            }
        };
    }

    private void FindTarget()
    {
        if (NetProxy.isMultPlayer)
        {
            List<ActorData> players = NetProxy.actorDatas.Values.ToList();
            // Online, the target is a random entry among all players' data; offline, it is the
            // local player.
            target = players[MathUtil.Range(0, players.Count, MathRandomEnum.Actor)].actor;
            return;
        }
        target = GameData.myself;
    }

    public void FireMelt(bool melt)
    {
        // Repeated true calls keep the one existing melt effect, and false removes it.
        if (melt)
        {
            if (meltEffect_ == null)
            {
                meltEffect_ = Object.Instantiate(meltEffect, base.transform);
            }
        }
        else
        {
            Object.Destroy(meltEffect_);
        }
    }

    private IEnumerator Break_()
    {
        yield return new WaitForSeconds(world2Boss.actorData.skills[1].skillVo.Duration);
        Break();
    }

    public override void Break()
    {
        Singleton<AudioManager>.Instance.Play(AudioCFG.items["2119"].Value);
        Object.Destroy(base.gameObject);
        // The break effect is placed at the cell's world position rather than parented to the
        // block, so it outlives the block and is removed after 2 seconds.
        Object.Destroy(Object.Instantiate(breakEffect, MapManager.GetPos(gridPos), Quaternion.identity), 2f);
    }

    private void OnDestroy()
    {
        ices.Remove(this);
        dropIce.Remove(gridPos);
        meltIce.Remove(gridPos);
        Object.Destroy(meltEffect_);
        MapManager.SetPathData(gridPos, true);
    }
}
