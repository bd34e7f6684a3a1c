using UnityEngine;

/// <summary>
/// A tile or placed prefab of a room asset. isPath marks a walkable floor tile. MapScene sets mapRoom on each placed
/// prefab copy before its Start runs.
/// </summary>
public class MapResourceItem : MonoBehaviour
{
    public bool isPath;

    public MapEditorItemType itemType;

    public bool isPrefab;

    public MapRoom mapRoom;
}
