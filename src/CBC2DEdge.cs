/*
 * Describes a segment between two points, where each endpoint keeps its own list of connections to
 * other edges by index, with toP1 telling which end of that other edge is joined.
 */
using System.Collections.Generic;
using UnityEngine;

public struct Collider2DEdgeConnection
{
	public int index;

	public bool toP1;

	public Collider2DEdgeConnection(int index, bool toP1)
	{
		this.index = index;
		this.toP1 = toP1;
	}
}

public struct Collider2DEdge
{
	public Vector2 p1;

	public Vector2 p2;

	public List<Collider2DEdgeConnection> p1Connections;

	public List<Collider2DEdgeConnection> p2Connections;

	public bool processed;

	/// <summary>
	/// The lists are created here because a default-constructed struct would leave both connection
	/// lists null.
	/// </summary>
	public Collider2DEdge(Vector2 p1, Vector2 p2)
	{
		this.p1 = p1;
		this.p2 = p2;
		p1Connections = new List<Collider2DEdgeConnection>();
		p2Connections = new List<Collider2DEdgeConnection>();
		processed = false;
	}
}
