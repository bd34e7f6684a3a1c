using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A frozen water tile: while it lasts its cell carries units (deep water does not swallow them). It melts by itself
/// after frezonTime unless cold refreshes it, or at once in fire.
/// </summary>
public class MapWaterFrezon : MonoBehaviour
{
    /// <summary>
    /// The frozen tiles by grid cell. A tile adds itself in Start unless its cell is already taken (World2Boss adds
    /// its own right after Instantiate), and leaves on destroy.
    /// </summary>
    public static Dictionary<Vector2, MapWaterFrezon> frezonPos = new Dictionary<Vector2, MapWaterFrezon>();

    public float frezonTime = 5f;

    private Vector2 grid;

    private float meltTime;

    private void Awake()
    {
        meltTime = Time.time + frezonTime;
    }

    private void Start()
    {
        grid = MapManager.GetGrid(transform.position);
        if (!frezonPos.ContainsKey(grid))
        {
            frezonPos.Add(grid, this);
        }
    }

    private void Update()
    {
        if (Time.time > meltTime)
        {
            Destroy(gameObject);
        }
    }

    public static bool IsFrezon(Vector2 grid)
    {
        return frezonPos.ContainsKey(grid);
    }

    /// <summary>
    /// Cold again: the tile stays frozen that many seconds longer, at most frezonTime from now.
    /// </summary>
    public void ReFrezon(float time)
    {
        meltTime = Mathf.Min(meltTime + time, Time.time + frezonTime);
    }

    public void FireDeFrezon()
    {
        Destroy(gameObject);
    }

    private void OnDestroy()
    {
        if (frezonPos.ContainsKey(grid) && frezonPos[grid] == this)
        {
            frezonPos.Remove(grid);
        }
    }
}
