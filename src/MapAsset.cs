/*
 * Unity asset holding a map's grid size, two positions and flat cell data.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapAsset : ScriptableObject
{
    public int sizeX;
    public int sizeY;
    public Vector2 brithPos;
    public Vector2 transPos;
    public List<int> mapdata = new List<int>();

}
