using UnityEngine;

/// <summary>
/// The passage between two rooms: a trigger over the two cells of the opening, on the rooms' boundary. A unit that
/// leaves it inside the other room enters that room; for the local player the rooms' masks and monsters follow, and
/// any player's hero spawns the room it enters first.
/// </summary>
public class Door : MonoBehaviour
{
    private MapRoomDoor roomDoor;

    public void SetData(MapRoomDoor roomDoor_)
    {
        roomDoor = roomDoor_;
        // The door stands on the boundary at the centre of the opening's first cell; the opening runs one cell on.
        bool horizontal = roomDoor.direct == 1 || roomDoor.direct == 2;
        BoxCollider2D trigger = gameObject.AddComponent<BoxCollider2D>();
        trigger.isTrigger = true;
        trigger.size = (horizontal ? new Vector2(2, 1) : new Vector2(1, 2)) * MapManager.textSize;
        trigger.offset = (horizontal ? Vector2.right : Vector2.up) * (MapManager.textSize / 2);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Actor actor = collision.GetComponent<Actor>();
        if (actor == null || actor.isDead)
        {
            return;
        }
        Vector2 grid = MapManager.GetGrid(actor.transform.position);
        MapRoom room = Contains(roomDoor.room2, grid) ? roomDoor.room2 : Contains(roomDoor.room1, grid) ? roomDoor.room1 : null;
        if (room == null || room == actor.mapRoom)
        {
            return;
        }
        MapRoom oldRoom = actor.mapRoom;
        actor.EnterRoom(room);
        if (actor.uid == NetProxy.userId)
        {
            oldRoom.Leave(actor.transform.position);
            room.Enter(actor.transform.position);
        }
        // Any player's hero spawns the room it enters first (in a match the host's client sends the monsters).
        if (actor is Player)
        {
            room.EnterCreate(actor);
        }
        else if (actor.campType == CampType.Enemy && GameData.myself != null)
        {
            // A monster that follows the hero into its room shows; one that walks out of it hides, as Leave hides a left room's.
            actor.SetVisible(room == GameData.myself.mapRoom);
        }
    }

    private static bool Contains(MapRoom room, Vector2 grid)
    {
        return grid.x >= room.offsetX && grid.x < room.offsetX + room.mapSizeX && grid.y >= room.offsetY && grid.y < room.offsetY + room.mapSizeY;
    }
}
