/*
 * The base class for traps. Start takes mapRoom from the MapResourceItem on the same object and
 * then calls the virtual Mirror, so subclass overrides can read mapRoom. Subclasses must call
 * base.Start to get this setup.
 */
using UnityEngine;

public class TrapBase : MonoBehaviour
{
    protected MapRoom mapRoom;

    public GameObject triggerFX;

    public GameObject recoverFX;

    protected virtual void Start()
    {
        mapRoom = GetComponent<MapResourceItem>().mapRoom;
        Mirror();
    }

    /// <summary>
    /// 镜面化
    /// </summary>
    protected virtual void Mirror()
    {

    }
}
