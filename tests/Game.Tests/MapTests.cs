/*
 * Checks map logic without copied data: room mirroring, world choice from World.bytes, crossing
 * between rooms through a door, and two CommonUtil damage rules. The constructor fixes MathUtil's
 * seed and clears the static room registry. Rooms and actors are built by hand with Room and Unit.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

public class MapTests : Frames
{
    public MapTests()
    {
        MathUtil.SetSeed(1);
        MapRoom.roomDic.Clear();
    }

    [Fact]
    public void AMirroredRoomKeepsEveryListInsideTheRoom()
    {
        // A 6 x 3 floor whose 18 cells are keyed x * 1000 + y: i = 7 gives 2 * 1000 + 1, cell (2,
        // 1).
        MapSceneAsset asset = new MapSceneAsset { mapSizeX = 6, mapSizeY = 3 };
        MapLayerItem floor = new MapLayerItem();
        for (int i = 0; i < 18; i++)
        {
            floor.posList.Add(i / 3 * 1000 + i % 3);
            floor.items.Add(null);
        }
        asset.layers.Add(MapEditorSortLayer.Floor1);
        asset.layerItems.Add(floor);
        // The cells (5, 2) and (5, 0) lie on the room's far edges and go into every position list,
        // so a mirror that misplaces the far edge puts a cell outside the room.
        List<Vector2> corners = new List<Vector2> { new Vector2(0, 0), new Vector2(5, 2), new Vector2(5, 0) };
        foreach (List<Vector2> list in new[] { asset.forbidDoorPos, asset.birthPos, asset.monsterPos, asset.transPos })
        {
            list.AddRange(corners);
        }
        asset.appointMonsters.Add(new MapAppointItem { id = 1, pos = corners[1] });
        asset.appointGifts.Add(new MapAppointItem { id = 2, pos = corners[2] });

        HashSet<int> mirrorTypes = new HashSet<int>();
        // Seeds are tried in turn until MirrorMap has returned four different types. Each result
        // comes from a fresh clone that must keep every cell in range and the 18 floor cells
        // distinct.
        for (int seed = 0; mirrorTypes.Count < 4; seed++)
        {
            MathUtil.SetSeed(seed);
            MapSceneAsset room = MapSceneAsset.Clone(asset);
            mirrorTypes.Add(room.MirrorMap());
            List<Vector2> cells = room.layerItems[0].posList.Select(p => new Vector2(p / 1000, p % 1000))
                .Concat(room.forbidDoorPos).Concat(room.birthPos).Concat(room.monsterPos).Concat(room.transPos)
                .Concat(room.appointMonsters.Select(a => a.pos)).Concat(room.appointGifts.Select(a => a.pos)).ToList();
            Assert.All(cells, c => Assert.True(c.x >= 0 && c.x < room.mapSizeX && c.y >= 0 && c.y < room.mapSizeY));
            Assert.Equal(18, room.layerItems[0].posList.Distinct().Count());
        }
        // The source asset keeps its positions, so Clone does not share these lists or items with
        // the clone.
        Assert.Equal(corners, asset.birthPos);
        Assert.Equal(corners[1], asset.appointMonsters[0].pos);
    }

    [Theory]
    [InlineData(3, new uint[] { 1, 2, 3, 4 })]
    [InlineData(4, new uint[] { 1, 2, 3, 4, 99 })]
    public void EachLevelGetsAWorldByPriorityAndTheLastTheHiddenWorldOnlyWithTheOtherWorldsKeysUsed(int usedKeys, uint[] worlds)
    {
        string dir = System.AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(dir, "Game.sln"))) dir = Path.GetDirectoryName(dir);
        // World.bytes is read straight from the repository's data/config.
        using (FileStream stream = File.OpenRead(Path.Combine(dir, "data", "config", "World.bytes")))
        {
            WorldCFG.Instance.Read(new BinaryReader(stream));
        }
        // A new account's world levels: every world of the table.
        List<WorldLevel> levels = WorldCFG.items.Values.Select(o => new WorldLevel { Id = o.Id, Level = 1 }).ToList();
        // Keys are consecutive ids from 50001. Three keys give worlds 1 to 4; four keys add 99 as
        // the last world.
        List<uint> keys = Enumerable.Range(50001, usedKeys).Select(k => (uint)k).ToList();

        Assert.Equal(worlds, CommonUtil.GetRandWorlds(levels, keys));
    }

    [Fact]
    public void ADoorMovesThePlayerIntoTheNextRoomsLists()
    {
        MapRoom left = Room(100);
        MapRoom right = Room(104);
        GameObject door = new GameObject("door");
        // The door at x 103.5 lies between the left room's last column (103) and the right room's
        // first (104).
        door.transform.position = MapManager.GetPos(new Vector2(103.5f, 100));
        door.AddComponent<Door>().SetData(new MapRoomDoor(4, new Vector2(103.5f, 100), left, right));
        Player player = Unit<Player>(CampType.Friend);
        player.uid = NetProxy.userId + 1;
        player.mapRoom = left;
        left.friends.Add(player);
        left.allUnits.Add(player);

        // One frame on each side of the door moves the player from the left room's lists into the
        // right room's.
        player.transform.position = MapManager.GetPos(new Vector2(103, 100));
        Host.Step();
        player.transform.position = MapManager.GetPos(new Vector2(105, 100));
        Host.Step();

        Assert.Same(right, player.mapRoom);
        Assert.Contains(player, right.friends);
        Assert.Contains(player, right.allUnits);
        Assert.DoesNotContain(player, left.allUnits);

        // A monster hidden with the room the hero left shows again once it follows the hero into its room.
        GameData.myself = player;
        ActorCFG.items["77_1"] = new ActorVo { Id = 77, Level = 1, Skills = "", MaxHp = 10 };
        Monster chaser = Unit<Monster>(CampType.Enemy);
        chaser.actorData = new ActorData(77);
        chaser.uid = NetProxy.userId + 2;
        chaser.EnterRoom(left);
        // The chaser starts hidden in the left room. GameData.myself is the player, already in the
        // right room, while the chaser crosses, and it is cleared again before the check.
        chaser.SetVisible(false);
        chaser.transform.position = MapManager.GetPos(new Vector2(103, 100));
        Host.Step();
        chaser.transform.position = MapManager.GetPos(new Vector2(105, 100));
        Host.Step();
        GameData.myself = null;
        Assert.True(chaser.isVisible);
    }

    [Fact]
    public void GetDamageParsesBaseDamageAndAddsThePower()
    {
        Assert.Equal(120u, CommonUtil.GetDamage("120"));
        // The power adds a share of the base: 120 * (1 + 0.5) = 180. An empty string gives 0.
        Assert.Equal(180u, CommonUtil.GetDamage("120", 0.5f));
        Assert.Equal(0u, CommonUtil.GetDamage(string.Empty));
    }

    [Fact]
    public void CanDamageRefusesFriendsTheDeadAndTheImmune()
    {
        Actor caster = Unit<Actor>(CampType.Friend);
        Actor enemy = Unit<Actor>(CampType.Enemy);
        Actor dead = Unit<Actor>(CampType.Enemy);
        Actor immune = Unit<Actor>(CampType.Enemy);
        dead.isDead = true;
        immune.isImmune = true;

        // Only a live, non-immune target of another camp may be damaged; the same camp, the caster
        // itself and null are refused.
        Assert.True(CommonUtil.CanDamage(caster, enemy, null));
        Assert.False(CommonUtil.CanDamage(caster, Unit<Actor>(CampType.Friend), null));
        Assert.False(CommonUtil.CanDamage(caster, dead, null));
        Assert.False(CommonUtil.CanDamage(caster, immune, null));
        Assert.False(CommonUtil.CanDamage(caster, caster, null));
        Assert.False(CommonUtil.CanDamage(caster, null, null));
    }

    private static MapRoom Room(int offsetX)
    {
        // Rooms are 4 x 2 at y offset 100, so Room(100) covers columns 100 to 103 and Room(104)
        // starts right after.
        MapRoom room = new MapRoom(RoomType.Normal, offsetX, 100);
        room.mapSizeX = 4;
        room.mapSizeY = 2;
        return room;
    }

    private static T Unit<T>(CampType campType) where T : Actor
    {
        // The actor gets only a body, a collider, the actor component and its camp; callers set
        // actorData and the room themselves.
        GameObject go = new GameObject(typeof(T).Name);
        go.AddComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        go.AddComponent<CircleCollider2D>().radius = 0.05f;
        T unit = go.AddComponent<T>();
        unit.campType = campType;
        return unit;
    }
}
