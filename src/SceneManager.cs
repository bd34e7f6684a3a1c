/*
 * Tracks gradual environment reactions on map grid cells. Fire ignites burnables and melts frozen
 * water and dropped ice; water puts out burning items and washes mud; cold freezes water. Each
 * kind keeps a static position list and a value list, aligned by index. An entry is created when
 * an effect first hits a cell and is removed when its value crosses its threshold, which also
 * triggers the object's reaction. Update drifts every value every 8th frame and drops entries that
 * run out of range, so partial progress lapses if not renewed. Clear resets all lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SceneManager : MonoBehaviour
{
    /// <summary>
    /// Every Pos list pairs with the Value list below it; each insert and RemoveAt must touch both
    /// lists at the same index.
    /// </summary>
    public static List<Vector2> mudPos = new List<Vector2>();
    public static List<int> mudValue = new List<int>();

    public static List<Vector2> icePos = new List<Vector2>();
    public static List<int> iceValue = new List<int>();

    public static List<Vector2> burnPos = new List<Vector2>();
    public static List<int> burnValue = new List<int>();

    public static List<Vector2> waterPos = new List<Vector2>();
    public static List<int> waterValue = new List<int>();

    public static List<Vector2> iceBlockPos = new List<Vector2>();
    public static List<int> iceBlockValue = new List<int>();

    private void Update()
    {
        // The decay pass runs once every 8 values of GameData.frameCount.
        if (GameData.frameCount % 8 != 0) return;

        // Runs backward so that RemoveAt does not shift entries that have not been visited yet.
        // Mud washing counts down from 99; decay pushes it back up, and the entry is dropped above
        // 100. A cell left at 49 is dropped after 52 passes.
        for (int i = mudValue.Count - 1; i > -1; i--)
        {
            mudValue[i]++;
            if (mudValue[i] > 100)
            {
                mudPos.RemoveAt(i);
                mudValue.RemoveAt(i);
            }
        }

        // Melt progress on frozen water rises back the same way and is dropped above 100.
        for (int i = iceValue.Count - 1; i > -1; i--)
        {
            iceValue[i]++;
            if (iceValue[i] > 100)
            {
                icePos.RemoveAt(i);
                iceValue.RemoveAt(i);
            }
        }

        // Burn values always decrease here and are dropped below 0. The same list holds ignition
        // entries, which count up from 0, and extinguish entries, which count down from 99.
        for (int i = burnValue.Count - 1; i > -1; i--)
        {
            burnValue[i]--;
            if (burnValue[i] < 0)
            {
                burnPos.RemoveAt(i);
                burnValue.RemoveAt(i);
            }
        }

        // Freeze progress counts up from 0 in EnvirCold, so decay lowers it and drops it below 0.
        for (int i = waterValue.Count - 1; i > -1; i--)
        {
            waterValue[i]--;
            if (waterValue[i] < 0)
            {
                waterPos.RemoveAt(i);
                waterValue.RemoveAt(i);
            }
        }

        // Progress on dropped ice decays upward toward its start value of 99 and is dropped above
        // 100.
        for (int i = iceBlockValue.Count - 1; i > -1; i--)
        {
            iceBlockValue[i]++;
            if (iceBlockValue[i] > 100)
            {
                iceBlockPos.RemoveAt(i);
                iceBlockValue.RemoveAt(i);
            }
        }
    }

    /// <summary>
    /// Empties every Pos list together with its Value list, so the index pairing holds afterwards.
    /// </summary>
    public static void Clear()
    {
        mudPos.Clear();
        mudValue.Clear();

        icePos.Clear();
        iceValue.Clear();

        burnPos.Clear();
        burnValue.Clear();

        waterPos.Clear();
        waterValue.Clear();

        iceBlockPos.Clear();
        iceBlockValue.Clear();
    }

    public static void EnvirProcess(Vector2 pos, string displays, SceneItem sceneItem = null)
    {
        var grid = MapManager.GetGrid(pos);
        // With no sceneItem, the old and new grids are the same, so the effect is applied once.
        var oldGrid = sceneItem == null ? grid : MapManager.GetGrid(sceneItem.transform.position);
        // When the item has moved to another cell, the cell it left receives the effect too.
        bool isMove = grid != oldGrid;

        //火
        List<string> titles = displays.Split(',').ToList();
        List<DisplayType> displayTypes = new List<DisplayType>();
        titles.ForEach(s => {
            if (!string.IsNullOrEmpty(s))
            {
                displayTypes.Add((DisplayType)Int32.Parse(s));
            }
        });
        if (displayTypes.Contains(DisplayType.Fire))
        {
            // An amount of 100 crosses every threshold in one call: ignition goes 0+100=100 > 99,
            // and melting goes 99-100 = -1 < 0.
            EnvirFire(grid, 100);
            if (isMove) EnvirFire(oldGrid, 100);
        }
        //水
        if (displayTypes.Contains(DisplayType.Water))
        {
            EnvirWater(grid, 100);
            if (isMove) EnvirWater(oldGrid, 100);
        }
        //冰
        if (displayTypes.Contains(DisplayType.Cold))
        {
            EnvirCold(grid, 100);
            if (isMove) EnvirCold(oldGrid, 100);
        }
    }

    public static void EnvirFire(Vector2 pos, int value)
    {
        //可燃烧
        if (BurnItem.burnItemPos.ContainsKey(pos) && !BurnItem.burningPos.ContainsKey(pos))
        {
            //存在数值压人集合
            int i = burnPos.IndexOf(pos);
            // New entries go in at index 0, so i is already the correct index without another
            // search.
            if (i == -1)
            {
                i = 0;
                burnPos.Insert(i, pos);
                burnValue.Insert(i, 0);
            }

            //计算数值
            burnValue[i] += value;
            //燃烧
            if (burnValue[i] > 99)
            {
                burnPos.RemoveAt(i);
                burnValue.RemoveAt(i);
                // The entry is removed before Fire is called, so a later hit starts from a fresh
                // value.
                BurnItem.burnItemPos[pos].Fire();
            }
        }

        //融冰
        if (MapWaterFrezon.frezonPos.ContainsKey(pos))
        {
            //存在数值压人集合
            int i = icePos.IndexOf(pos);
            // Melt progress starts at 99 and fires FireDeFrezon once it falls below 0.
            if (i == -1)
            {
                i = 0;
                icePos.Insert(i, pos);
                iceValue.Insert(i, 99);
            }

            //计算数值
            iceValue[i] -= value;
            //融冰
            if (iceValue[i] < 0)
            {
                icePos.RemoveAt(i);
                iceValue.RemoveAt(i);
                MapWaterFrezon.frezonPos[pos].FireDeFrezon();
            }
        }

        // Ice dropped by World2BossIce uses the same countdown from 99 and breaks below 0.
        if (World2BossIce.dropIce.ContainsKey(pos))
        {
            //存在数值压人集合
            int i = iceBlockPos.IndexOf(pos);
            if (i == -1)
            {
                i = 0;
                iceBlockPos.Insert(i, pos);
                iceBlockValue.Insert(i, 99);
            }

            //计算数值
            iceBlockValue[i] -= value;
            //融冰
            if (iceBlockValue[i] < 0)
            {
                iceBlockPos.RemoveAt(i);
                iceBlockValue.RemoveAt(i);
                World2BossIce.dropIce[pos].Break();
            }
        }
    }

    /// <summary>
    /// Only items that are already burning are extinguished; that check keeps this path apart from
    /// the ignition entries in the same burn lists.
    /// </summary>
    public static void EnvirWater(Vector2 pos, int value)
    {
        //石油灭火
        if (BurnItem.burnItemPos.ContainsKey(pos) && BurnItem.burningPos.ContainsKey(pos))
        {
            //存在数值压人集合
            int i = burnPos.IndexOf(pos);
            if (i == -1)
            {
                i = 0;
                burnPos.Insert(i, pos);
                burnValue.Insert(i, 99);
            }

            //计算数值
            burnValue[i] -= value;
            //灭火
            if (burnValue[i] < 0)
            {
                burnPos.RemoveAt(i);
                burnValue.RemoveAt(i);
                BurnItem.burnItemPos[pos].DeFire();
            }
        }

        //清涤污染
        if (MapMud.mudPos.ContainsKey(pos))
        {
            //存在数值压人集合
            int i = mudPos.IndexOf(pos);
            // Mud starts at 99 and WaterWash is called once the value falls below 0.
            if (i == -1)
            {
                i = 0;
                mudPos.Insert(i, pos);
                mudValue.Insert(i, 99);
            }

            //计算数值
            mudValue[i] -= value;
            //清洗
            if (mudValue[i] < 0)
            {
                mudPos.RemoveAt(i);
                mudValue.RemoveAt(i);
                MapMud.mudPos[pos].WaterWash();
            }
        }
    }

    public static void EnvirCold(Vector2 pos, int value)
    {
        //基板也是水面
        Vector2 key = MapManager.GetPos(pos);
        // The terrain test uses MapManager.GetPos(pos), while the frozen-cell lookup and the lists
        // use pos itself.
        if (Singleton<MapManager>.Instance.TerrainIsWater(key, false))
        {
            //存在冰冻区域更新时限
            MapWaterFrezon mapWaterFrezon = null;
            if (MapWaterFrezon.frezonPos.TryGetValue(pos, out mapWaterFrezon))
            {
                // Water that is already frozen only has its timer refreshed with 0.2f; no freeze
                // progress is counted.
                mapWaterFrezon.ReFrezon(0.2f);
            }
            else
            {
                //存在数值压人集合
                int i = waterPos.IndexOf(pos);
                if (i == -1)
                {
                    i = 0;
                    waterPos.Insert(i, pos);
                    waterValue.Insert(i, 0);
                }

                //计算数值
                waterValue[i] += value;
                //冻结
                if (waterValue[i] > 99)
                {
                    waterPos.RemoveAt(i);
                    waterValue.RemoveAt(i);
                    // The frozen tile loads asynchronously and is spawned at the cell's world
                    // position from the callback; it is not added to frezonPos here.
                    Singleton<ResourceManager>.Instance.LoadMapItem("MapWaterFrezon", (ab) =>
                    {
                        GameObject.Instantiate(ab, MapManager.GetPos(pos), Quaternion.identity);
                    });
                }
            }
        }
    }
}
