/*
 * Collects rectangles, positions and offsets alongside the triangle, UV and vertex lists of a
 * mesh.
 */
using System.Collections.Generic;
using UnityEngine;

public class MeshData
{
	public List<Rect> rects = new List<Rect>();

	public List<Vector2> posList = new List<Vector2>();

	public List<Vector2> offsetList = new List<Vector2>();

	public List<int> m_triangles = new List<int>();

	public List<Vector2> m_uv = new List<Vector2>();

	public List<Vector3> m_vertices = new List<Vector3>();

	/// <summary>
	/// Empties only the triangle, UV and vertex lists; rects, posList and offsetList keep their
	/// contents.
	/// </summary>
	public void Clear()
	{
		m_triangles.Clear();
		m_uv.Clear();
		m_vertices.Clear();
	}
}
