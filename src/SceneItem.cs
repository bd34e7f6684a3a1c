/*
 * In Start, sets mapRoom from a MapResourceItem on the same object and falls back to MapManager's
 * current room if it is still null. Break does nothing by default.
 */
using UnityEngine;

public class SceneItem : MonoBehaviour
{
    public MapRoom mapRoom;

    protected virtual void Start()
    {
        MapResourceItem mri = GetComponent<MapResourceItem>();
        if(mri != null)
        {
            mapRoom = mri.mapRoom;
        }
        if(mapRoom == null)
        {
            mapRoom = Singleton<MapManager>.Instance.currRoom;
        }
    }

    public virtual void Break()
    {

    }
}
