using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A mud tile, placed with the map; water washes it away.
/// </summary>
public class MapMud : MonoBehaviour
{
    /// <summary>
    /// The mud tiles by grid cell; the first tile of a cell keeps it.
    /// </summary>
    public static Dictionary<Vector2, MapMud> mudPos = new Dictionary<Vector2, MapMud>();

    private Vector2 grid;

    private void Start()
    {
        grid = MapManager.GetGrid(transform.position);
        if (!mudPos.ContainsKey(grid))
        {
            mudPos.Add(grid, this);
        }
    }

    public void WaterWash()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (mudPos.ContainsKey(grid) && mudPos[grid] == this)
        {
            mudPos.Remove(grid);
        }
    }
}
