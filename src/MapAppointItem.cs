using System;
using UnityEngine;

/// <summary>
/// A spawn placed by the designer in a room asset: a monster group id, or a GiftType for a chest, at a room-local
/// cell.
/// </summary>
[Serializable]
public class MapAppointItem
{
    public uint id;

    public Vector2 pos;
}
