using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// One room's terrain: its copy of the room asset, the drawn tiles, the placed prefabs, the walkable cells, the wall
/// colliders and the room mask; it also runs the room's cage and challenge waves. Cells here are room-local; the
/// shared grid keys a cell as (x + offsetX) * 1000 + (y + offsetY).
/// </summary>
public class MapScene : MonoBehaviour
{
    public MapRoom mapRoom;

    public int offsetX;

    public int offsetY;

    public List<MapEditorSortLayer> layers;

    public List<MapLayerItem> layerItems;

    public List<Vector2> walkableList = new List<Vector2>();

    public List<Vector2> birthPos;

    public List<MapAppointItem> appointMonsters;

    public List<MapAppointItem> appointGifts;

    public List<Vector2> monsterPos;

    public List<Vector2> transPos;

    public RoomMask roomMask;

    // The drawn tiles: the floor, each upper layer, the stone wall faces and the hole edges.
    private readonly List<MeshData> meshDatas = new List<MeshData>();

    private readonly List<Vector2> stoneWallList = new List<Vector2>();

    private readonly List<Vector2> edgeList = new List<Vector2>();

    // The wall cells this room owns (its own and its border), for the colliders.
    private readonly HashSet<Vector2> walls = new HashSet<Vector2>();

    private Dictionary<int, MapResourceItem> grid;

    private static readonly Vector2[] sides = { Vector2.up, Vector2.down, Vector2.left, Vector2.right };

    public void Clone(MapSceneAsset asset)
    {
        MapSceneAsset copy = MapSceneAsset.Clone(asset);
        layers = copy.layers;
        layerItems = copy.layerItems;
        birthPos = copy.birthPos;
        appointMonsters = copy.appointMonsters;
        appointGifts = copy.appointGifts;
        monsterPos = copy.monsterPos;
        transPos = copy.transPos;
    }

    /// <summary>
    /// The door corridors MapRoom cut into the shared grid (world cells) become the path tile on Floor1 here too, and
    /// the blocking items of the upper layers on them go.
    /// </summary>
    public void FlagDoor(List<Vector2> openCells, MapResourceItem pathItem)
    {
        int floor = layers.IndexOf(MapEditorSortLayer.Floor1);
        for (int i = 0; i < openCells.Count; i++)
        {
            int pos = ((int)openCells[i].x - offsetX) * 1000 + (int)openCells[i].y - offsetY;
            for (int j = 0; j < layerItems.Count; j++)
            {
                MapLayerItem layerItem = layerItems[j];
                for (int k = layerItem.posList.Count - 1; k > -1; k--)
                {
                    if (layerItem.posList[k] != pos)
                    {
                        continue;
                    }
                    if (j == floor)
                    {
                        layerItem.items[k] = pathItem;
                    }
                    else if (!layerItem.items[k].isPath)
                    {
                        layerItem.posList.RemoveAt(k);
                        layerItem.items.RemoveAt(k);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Automatic tiling: a stone face on every wall cell above open ground, and an edge on every hole or deep water
    /// cell below solid ground.
    /// </summary>
    public void GenerateStoneWallAndEdge()
    {
        int floor = layers.IndexOf(MapEditorSortLayer.Floor1);
        if (floor == -1)
        {
            return;
        }
        Dictionary<Vector2, MapResourceItem> tiles = new Dictionary<Vector2, MapResourceItem>();
        for (int i = 0; i < layerItems[floor].posList.Count; i++)
        {
            tiles[Cell(layerItems[floor].posList[i])] = layerItems[floor].items[i];
        }
        foreach (KeyValuePair<Vector2, MapResourceItem> tile in tiles)
        {
            MapResourceItem next;
            if (IsWall(tile.Value) && tiles.TryGetValue(tile.Key + Vector2.down, out next) && !IsWall(next))
            {
                stoneWallList.Add(tile.Key);
            }
            if (IsHole(tile.Value) && tiles.TryGetValue(tile.Key + Vector2.up, out next) && !IsHole(next))
            {
                edgeList.Add(tile.Key);
            }
        }
    }

    /// <summary>
    /// Draws the floor of the room and of its border from the shared grid, then the upper layers; places the prefab
    /// items; lists the walkable cells (path floor with nothing blocking on it); and creates the room mask.
    /// </summary>
    public void CreateScene(Dictionary<int, MapResourceItem> grid, List<Vector2> borderList)
    {
        this.grid = grid;
        HashSet<int> blocked = new HashSet<int>();
        MeshData floor = new MeshData();
        meshDatas.Add(floor);
        for (int i = 0; i < layers.Count; i++)
        {
            MapLayerItem layerItem = layerItems[i];
            MeshData meshData = new MeshData();
            if (layers[i] != MapEditorSortLayer.Floor1)
            {
                meshDatas.Add(meshData);
            }
            for (int j = 0; j < layerItem.posList.Count; j++)
            {
                MapResourceItem item = layerItem.items[j];
                if (item.isPrefab)
                {
                    GameObject go = Instantiate(item.gameObject, MapManager.GetPos(Cell(layerItem.posList[j]) + new Vector2(offsetX, offsetY)), Quaternion.identity);
                    go.name = item.name;
                    go.GetComponent<MapResourceItem>().mapRoom = mapRoom;
                }
                else if (layers[i] != MapEditorSortLayer.Floor1)
                {
                    Draw(meshData, Cell(layerItem.posList[j]));
                }
                if (layers[i] != MapEditorSortLayer.Floor1 && !item.isPath)
                {
                    blocked.Add(layerItem.posList[j]);
                }
            }
        }

        List<Vector2> cells = new List<Vector2>(borderList);
        for (int x = 0; x < mapRoom.mapSizeX; x++)
        {
            for (int y = 0; y < mapRoom.mapSizeY; y++)
            {
                cells.Add(new Vector2(x, y));
            }
        }
        for (int i = 0; i < cells.Count; i++)
        {
            MapResourceItem tile = Tile(cells[i]);
            if (tile == null)
            {
                continue;
            }
            if (!tile.isPrefab)
            {
                Draw(floor, cells[i]);
            }
            if (IsWall(tile))
            {
                walls.Add(cells[i]);
            }
            else if (tile.isPath && i >= borderList.Count && !blocked.Contains((int)cells[i].x * 1000 + (int)cells[i].y))
            {
                walkableList.Add(cells[i]);
            }
        }
        meshDatas.Add(new MeshData());
        stoneWallList.ForEach(cell => Draw(meshDatas[meshDatas.Count - 1], cell));
        meshDatas.Add(new MeshData());
        edgeList.ForEach(cell => Draw(meshDatas[meshDatas.Count - 1], cell));

        GameObject mask = new GameObject("RoomMask");
        mask.AddComponent<Renderer>();
        roomMask = mask.AddComponent<RoomMask>();
        roomMask.SetSize(mapRoom.isBossDoor, mapRoom.nextDoorDirect, offsetX, offsetY, new Vector2(mapRoom.mapSizeX, mapRoom.mapSizeY) * MapManager.textSize);
    }

    /// <summary>
    /// The wall colliders: every side between a wall cell of this room and an open cell, joined into straight runs
    /// through the edges' connections, gets one solid box on the Wall layer, a cell deep on the wall's side.
    /// </summary>
    public void UpdateCollider()
    {
        List<Collider2DEdge> edges = new List<Collider2DEdge>();
        Dictionary<Vector2, List<int>> starts = new Dictionary<Vector2, List<int>>();
        foreach (Vector2 cell in walls)
        {
            foreach (Vector2 side in sides)
            {
                MapResourceItem next = Tile(cell + side);
                if (next == null || IsWall(next))
                {
                    continue;
                }
                // Each side runs with the wall on its right, so that runs only join edges facing the same way.
                Vector2 middle = cell + new Vector2(0.5f, 0.5f) + side * 0.5f;
                Vector2 along = new Vector2(side.y, -side.x) * 0.5f;
                edges.Add(new Collider2DEdge(middle - along, middle + along));
                if (!starts.ContainsKey(middle - along))
                {
                    starts.Add(middle - along, new List<int>());
                }
                starts[middle - along].Add(edges.Count - 1);
            }
        }
        for (int i = 0; i < edges.Count; i++)
        {
            List<int> next;
            if (starts.TryGetValue(edges[i].p2, out next))
            {
                next.ForEach(j => { edges[i].p2Connections.Add(new Collider2DEdgeConnection(j, true)); edges[j].p1Connections.Add(new Collider2DEdgeConnection(i, false)); });
            }
        }

        int wallLayer = LayerMask.NameToLayer("Wall");
        for (int i = 0; i < edges.Count; i++)
        {
            if (edges[i].processed)
            {
                continue;
            }
            Vector2 direct = edges[i].p2 - edges[i].p1;
            int first = Follow(edges, i, direct, false);
            int last = Follow(edges, i, direct, true);
            Vector2 start = edges[first].p1;
            Vector2 end = edges[last].p2;
            Vector2 inside = new Vector2(direct.y, -direct.x);

            GameObject wall = new GameObject("Wall");
            wall.layer = wallLayer;
            wall.transform.SetParent(transform);
            wall.transform.position = ((start + end) / 2 + inside * 0.5f + new Vector2(offsetX, offsetY)) * MapManager.textSize;
            BoxCollider2D box = wall.AddComponent<BoxCollider2D>();
            box.size = new Vector2(Mathf.Abs(end.x - start.x) + Mathf.Abs(inside.x), Mathf.Abs(end.y - start.y) + Mathf.Abs(inside.y)) * MapManager.textSize;
        }
    }

    /// <summary>
    /// Each group is one wave, spawned on the room's monster cells; the next comes once the room is clear, and the
    /// room locks lift (CageOver) after the last.
    /// </summary>
    public void StartCage(List<string> groups)
    {
        StartCoroutine(Cage(groups));
    }

    /// <summary>
    /// Each entry is one wave (its MonGroup a comma list of groups), announced by its Wave text. The host reports a
    /// win after the last wave, or a loss once every player is down.
    /// </summary>
    public void StartChallenge(List<ChallengeLevelVo> waves)
    {
        StartCoroutine(Challenge(waves));
    }

    private IEnumerator Cage(List<string> groups)
    {
        for (int i = 0; i < groups.Count; i++)
        {
            Singleton<MapManager>.Instance.CreateMonster(uint.Parse(groups[i]), new List<Vector2>(monsterPos), offsetX, offsetY, mapRoom.roomId);
            // Monsters can arrive over the network, so the room counts as clear only after they had time to appear.
            yield return new WaitForSeconds(1f);
            while (mapRoom.enemys.Count > 0)
            {
                yield return null;
            }
        }
        EventSystem.DispatchEvent(EventType.CageOver, mapRoom);
    }

    private IEnumerator Challenge(List<ChallengeLevelVo> waves)
    {
        for (int i = 0; i < waves.Count; i++)
        {
            // A pause before each wave: the host's next wave would otherwise reach a guest with the last kill, and
            // the guest, never seeing the room clear, would stay on the wave before.
            yield return new WaitForSeconds(1f);
            string[] groups = waves[i].MonGroup.Split(',');
            for (int j = 0; j < groups.Length; j++)
            {
                Singleton<MapManager>.Instance.CreateMonster(uint.Parse(groups[j]), new List<Vector2>(monsterPos), offsetX, offsetY, mapRoom.roomId);
            }
            yield return new WaitForSeconds(1f);
            // Announced after the wave has had time to appear, so the HUD opened after the scene hears the first.
            EventSystem.DispatchEvent(EventType.UpdateChallengeStatus, LanguageManager.GetText(waves[i].Wave));
            while (mapRoom.enemys.Count > 0)
            {
                if (NetProxy.actorDatas.Values.All(o => o.currHp == 0))
                {
                    if (NetProxy.isHosting)
                    {
                        NetSend.ChallengeResult(false);
                    }
                    yield break;
                }
                yield return null;
            }
        }
        if (NetProxy.isHosting)
        {
            NetSend.ChallengeResult(true);
        }
    }

    /// <summary>
    /// The last edge of the straight run through edge i, forward (toward p2) or backward, marking the run processed.
    /// </summary>
    private static int Follow(List<Collider2DEdge> edges, int i, Vector2 direct, bool forward)
    {
        while (true)
        {
            Collider2DEdge edge = edges[i];
            edge.processed = true;
            edges[i] = edge;
            int next = -1;
            foreach (Collider2DEdgeConnection connection in forward ? edge.p2Connections : edge.p1Connections)
            {
                Collider2DEdge other = edges[connection.index];
                if (!other.processed && other.p2 - other.p1 == direct)
                {
                    next = connection.index;
                }
            }
            if (next == -1)
            {
                return i;
            }
            i = next;
        }
    }

    /// <summary>
    /// A tile's quad, in world units, with its cell.
    /// </summary>
    private void Draw(MeshData meshData, Vector2 cell)
    {
        Vector2 min = (cell + new Vector2(offsetX, offsetY)) * MapManager.textSize;
        int index = meshData.m_vertices.Count;
        meshData.posList.Add(cell);
        meshData.rects.Add(new Rect(min.x, min.y, MapManager.textSize, MapManager.textSize));
        meshData.m_vertices.Add(min);
        meshData.m_vertices.Add(min + Vector2.up * MapManager.textSize);
        meshData.m_vertices.Add(min + Vector2.one * MapManager.textSize);
        meshData.m_vertices.Add(min + Vector2.right * MapManager.textSize);
        meshData.m_uv.AddRange(new[] { Vector2.zero, Vector2.up, Vector2.one, Vector2.right });
        meshData.m_triangles.AddRange(new[] { index, index + 1, index + 2, index, index + 2, index + 3 });
    }

    private MapResourceItem Tile(Vector2 cell)
    {
        MapResourceItem tile;
        grid.TryGetValue(((int)cell.x + offsetX) * 1000 + (int)cell.y + offsetY, out tile);
        return tile;
    }

    private static Vector2 Cell(int pos)
    {
        return new Vector2(pos / 1000, pos % 1000);
    }

    /// <summary>
    /// Solid ground that is not walkable: not water, lava, mud or a hole.
    /// </summary>
    private static bool IsWall(MapResourceItem item)
    {
        return !item.isPath && !IsHole(item) && item.itemType != MapEditorItemType.Water && item.itemType != MapEditorItemType.Lava && item.itemType != MapEditorItemType.Mud;
    }

    private static bool IsHole(MapResourceItem item)
    {
        return item.itemType == MapEditorItemType.Hole || item.itemType == MapEditorItemType.DeepWater;
    }
}
