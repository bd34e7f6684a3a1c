/*
 * Unity asset holding a list of map resource items.
 */
using System.Collections.Generic;
using UnityEngine;


public class MapResourceAsset : ScriptableObject
{
    public List<MapResourceItem> items;
}
