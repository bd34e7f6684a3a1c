using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

/// <summary>
/// Base for scene objects: each carries a uid for lookup in sceneDic and an ownerId, and is
/// destroyed when the owning player leaves.
/// </summary>
public class SceneBase : MonoBehaviour
{
    // 行动道具
    public static SceneBase actionItem;

    [HideInInspector]
    public uint uid;
    [HideInInspector]
    public uint ownerId = 0;        // 归属玩家对象id, 0归属地图
    [HideInInspector]
    public bool isDestroy;
    [HideInInspector]
    public List<MoveGridTrap> moveGridTraps = new List<MoveGridTrap>();
    public List<FloatIceTrap> floatIceTraps = new List<FloatIceTrap>();
    public List<FallTrap> fallTraps = new List<FallTrap>();

    public float size = 0.1f;

    /// <summary>
    /// The id generators only avoid ids in this list; sceneDic keys are not checked, so ids must be
    /// added here to stay unique.
    /// </summary>
    public static List<uint> allUids = new List<uint>();
    public static Dictionary<uint, SceneBase> sceneDic = new Dictionary<uint, SceneBase>();

    /// <summary>
    /// 获取唯一id
    /// </summary>
    /// <returns></returns>
    public static uint GetUniqueId()
    {
        uint id;
        // Retries until it draws an id not in allUids; draws lie in 0 to 999999, and the loop
        // never ends if all of them are taken.
        do
        {
            // Uses the Actor random stream, so the id sequence follows that stream rather than
            // Unity's global random state.
            id = (uint)MathUtil.Range(0, 1000000, MathRandomEnum.Actor);
        } while (allUids.Contains(id));
        return id;
    }
    // 随机
    public static uint RandUniqueId()
    {
        uint id;
        do
        {
            // Unity's global random is used here, so these ids are not reproducible across clients
            // the way GetUniqueId's are.
            id = (uint)UnityEngine.Random.Range(0, 1000000);
        } while (allUids.Contains(id));
        return id;
    }

    public static SceneBase Find(uint uid)
    {
        if (sceneDic.ContainsKey(uid))
        {
            return sceneDic[uid];
        }
        return null;
    }

    public bool isOnMoveGridTrap
    {
        get
        {
            // A unit counts as standing on a trap only within 0.15 of its centre, not merely
            // touching its trigger.
            for (int i = moveGridTraps.Count - 1; i > -1; i--)
            {
                var trap = moveGridTraps[i];
                if (Vector2.Distance(trap.transform.position, transform.position) <= 0.15f)
                {
                    return true;
                }
            }
            return false;
        }
    }

    public bool isOnFloatIceTrap
    {
        get
        {
            if (floatIceTraps.Count != 0)
            {
                for (int i = floatIceTraps.Count - 1; i > -1; i--)
                {
                    var trap = floatIceTraps[i];
                    // A fully broken ice tile no longer counts as ground under the unit.
                    if (Vector2.Distance(trap.transform.position, transform.position) <= 0.15f && trap.currStatus != FloatIceTrapStatus.AllBreak)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    public bool isOnFallTrap
    {
        get
        {
            if (fallTraps.Count != 0)
            {
                for (int i = fallTraps.Count - 1; i > -1; i--)
                {
                    var trap = fallTraps[i];
                    if (Vector2.Distance(trap.transform.position, transform.position) <= 0.15f && trap.currStatus != FallTrapStatus.AllBreak)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }

    protected virtual void Awake()
    {

    }

    protected virtual void Start()
    {
        
    }

    protected virtual void OnEnable()
    {
        // Subscribe in OnEnable and unsubscribe in OnDisable so disabled or destroyed objects stop
        // receiving leave events.
        EventSystem.AddEvent(EventType.Net_PlayerLeave, OnPlayerLeave);
    }

    protected virtual void OnDisable()
    {
        EventSystem.RemoveEvent(EventType.Net_PlayerLeave, OnPlayerLeave);
    }
    
    protected virtual void Update()
    {

    }

    public void OnPlayerLeave(EventData data)
    {
        if (ownerId == (uint)data.data)
        {
            Destroy(gameObject);
        }
    }

    public void Register()
    {
        // Re-registering the same uid replaces the earlier object instead of throwing.
        if (!sceneDic.ContainsKey(uid))
        {
            sceneDic.Add(uid, this);
        }
        else
        {
            sceneDic[uid] = this;
        }
    }

    public void UnRegister()
    {
        if (sceneDic.ContainsKey(uid))
        {
            sceneDic.Remove(uid);
        }
    }

    public virtual void CancelAction()
    {
        
    }

    protected virtual void OnDestroy()
    {
        // Set before unregistering so code holding a reference can see the object is gone.
        isDestroy = true;
        UnRegister();
    }
}
