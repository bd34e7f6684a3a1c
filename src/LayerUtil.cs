/// <summary>
/// The project's physics layers (named in the engine's layer table): Unity's Water, then the game's own. Walls stop
/// units and shots; obstacles are the scene items that do the same; water and lava take no placed item. The checks
/// are extension methods on a layer number.
/// </summary>
public static class LayerUtil
{
    private const int WaterLayer = 4;

    private const int PlayerLayer = 8;

    private const int ActorLayer = 9;

    private const int WallLayer = 10;

    private const int ObstacleLayer = 11;

    private const int LavaLayer = 12;

    private const int MudLayer = 13;

    /// <summary>
    /// What a ray for line of sight stops at.
    /// </summary>
    public static int WallMasks()
    {
        return 1 << WallLayer | 1 << ObstacleLayer;
    }

    /// <summary>
    /// What a damaging ray stops at: walls, obstacles and units.
    /// </summary>
    public static int DamageMasks()
    {
        return WallMasks() | 1 << PlayerLayer | 1 << ActorLayer;
    }

    public static bool IsWall(this int layer)
    {
        return layer == WallLayer || layer == ObstacleLayer;
    }

    public static bool IsOnlyWall(this int layer)
    {
        return layer == WallLayer;
    }

    public static bool IsDamageLayer(this int layer)
    {
        return (DamageMasks() & 1 << layer) != 0;
    }

    /// <summary>
    /// A placed item touching this layer cannot stay.
    /// </summary>
    public static bool IsNotAvailable(this int layer)
    {
        return IsWall(layer) || layer == WaterLayer || layer == LavaLayer;
    }

    public static bool IsWater(this int layer)
    {
        return layer == WaterLayer;
    }

    public static bool IsLava(this int layer)
    {
        return layer == LavaLayer;
    }

    public static bool IsMud(this int layer)
    {
        return layer == MudLayer;
    }

    public static int LayerToPlayer()
    {
        return PlayerLayer;
    }

    public static int LayerToActor()
    {
        return ActorLayer;
    }
}
