/// <summary>
/// WorldMapRes room types: MAKE_UP is the birth room, where every player of a room starts.
/// </summary>
public enum MapLvType
{
    MAKE_UP = 1,
}
