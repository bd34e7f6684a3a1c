using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One hand-made room: its size, its tile layers and the room-local cells of its spawns. layerItems runs parallel to
/// layers, and a layer's posList packs each cell as x * 1000 + y.
/// </summary>
public class MapSceneAsset : ScriptableObject
{
    public int mapSizeX;

    public int mapSizeY;

    public List<Vector2> forbidDoorPos = new List<Vector2>();

    public List<MapEditorSortLayer> layers = new List<MapEditorSortLayer>();

    public List<MapLayerItem> layerItems = new List<MapLayerItem>();

    public List<MapAppointItem> appointMonsters = new List<MapAppointItem>();

    public List<MapAppointItem> appointGifts = new List<MapAppointItem>();

    public List<Vector2> birthPos = new List<Vector2>();

    public List<Vector2> monsterPos = new List<Vector2>();

    public List<Vector2> transPos = new List<Vector2>();

    /// <summary>
    /// A deep copy, so that mirroring it and consuming its spawn lists leave the loaded asset as it is. The tiles
    /// themselves are shared.
    /// </summary>
    public static MapSceneAsset Clone(MapSceneAsset asset)
    {
        MapSceneAsset copy = new MapSceneAsset();
        copy.name = asset.name;
        copy.mapSizeX = asset.mapSizeX;
        copy.mapSizeY = asset.mapSizeY;
        copy.forbidDoorPos.AddRange(asset.forbidDoorPos);
        copy.layers.AddRange(asset.layers);
        for (int i = 0; i < asset.layerItems.Count; i++)
        {
            MapLayerItem layerItem = new MapLayerItem();
            layerItem.posList.AddRange(asset.layerItems[i].posList);
            layerItem.items.AddRange(asset.layerItems[i].items);
            copy.layerItems.Add(layerItem);
        }
        copy.appointMonsters = asset.appointMonsters.ConvertAll(a => new MapAppointItem { id = a.id, pos = a.pos });
        copy.appointGifts = asset.appointGifts.ConvertAll(a => new MapAppointItem { id = a.id, pos = a.pos });
        copy.birthPos.AddRange(asset.birthPos);
        copy.monsterPos.AddRange(asset.monsterPos);
        copy.transPos.AddRange(asset.transPos);
        return copy;
    }

    /// <summary>
    /// Mirrors this copy in place, by a type drawn from the map stream so that every client of a room draws the same:
    /// 0 leaves it, 1 swaps x and y (and the sizes), 2 flips x, 3 flips y. Every cell stays inside the room.
    /// </summary>
    public int MirrorMap()
    {
        int mirrorType = MathUtil.Range(0, 4, MathRandomEnum.Map);
        for (int i = 0; i < layerItems.Count; i++)
        {
            List<int> posList = layerItems[i].posList;
            for (int j = 0; j < posList.Count; j++)
            {
                Vector2 pos = Mirror(new Vector2(posList[j] / 1000, posList[j] % 1000), mirrorType);
                posList[j] = (int)pos.x * 1000 + (int)pos.y;
            }
        }
        forbidDoorPos = forbidDoorPos.ConvertAll(pos => Mirror(pos, mirrorType));
        birthPos = birthPos.ConvertAll(pos => Mirror(pos, mirrorType));
        monsterPos = monsterPos.ConvertAll(pos => Mirror(pos, mirrorType));
        transPos = transPos.ConvertAll(pos => Mirror(pos, mirrorType));
        appointMonsters.ForEach(a => a.pos = Mirror(a.pos, mirrorType));
        appointGifts.ForEach(a => a.pos = Mirror(a.pos, mirrorType));
        if (mirrorType == 1)
        {
            int sizeX = mapSizeX;
            mapSizeX = mapSizeY;
            mapSizeY = sizeX;
        }
        return mirrorType;
    }

    private Vector2 Mirror(Vector2 pos, int mirrorType)
    {
        if (mirrorType == 1)
        {
            return new Vector2(pos.y, pos.x);
        }
        if (mirrorType == 2)
        {
            return new Vector2(mapSizeX - 1 - pos.x, pos.y);
        }
        if (mirrorType == 3)
        {
            return new Vector2(pos.x, mapSizeY - 1 - pos.y);
        }
        return pos;
    }
}
