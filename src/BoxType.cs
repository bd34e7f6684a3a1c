/// <summary>
/// Chest sizes, in the order of GiftType: GRID_3X3 is the biggest, so larger ids are not chests.
/// </summary>
public enum BoxType
{
    GRID_3X3 = 2,
}
