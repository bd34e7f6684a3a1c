/*
 * Holds one grid cell's world position, cost values and parent link; fValue sums gValue and
 * hValue.
 */
using UnityEngine;

public class AStarNode
{
	public Vector2 mapGird;

	public Vector3 mapPos;

	public int gValue;

	public int hValue;

	public int i;

	public int index;

	public AStarNode parent;

	public float fValue => gValue + hValue;

	public AStarNode(Vector2 grid)
	{
		mapGird = grid;
		mapPos = MapManager.GetPos(mapGird);
	}
}
