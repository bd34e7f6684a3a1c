using System.Collections.Generic;

/// <summary>
/// A terrain effect shared by the actors standing in it; chained skills reach every actor in the list.
/// </summary>
public class MapTerrainBuff
{
    public List<Actor> actorList = new List<Actor>();
}
