/*
 * Serializable container for a list of integer positions and a list of resource items.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class MapLayerItem
{
	public List<int> posList = new List<int>();

	public List<MapResourceItem> items = new List<MapResourceItem>();
}
