/*
 * Splits a simple polygon into triangles by ear clipping, using only x and y, and returns index
 * triples into the input list. Area picks the winding, Snip tests whether three consecutive
 * remaining vertices form a clippable ear, and InsideTriangle is Snip's point test.
 */
using UnityEngine;
using System.Collections.Generic;

/**
 * Triangulates a polygon into a list of triangles
 */
public static class Triangulate {
	/// <summary>
	/// Gets triangles for a given set of points. 
	/// http://wiki.unity3d.com/index.php?title=Triangulator
	/// </summary>
	/// <param name="points">poly outline</param>
	/// <returns>List of triangle indices</returns>
	public static int[] Points (List<Vector3> points) {
		List<int> result = new List<int> ();

		int numberOfPoints = points.Count;

		if (numberOfPoints < 3)
			return result.ToArray ();

		int [] verticesPositioned = new int [numberOfPoints];

		// A positive signed area means counter-clockwise order in the x-y plane. Otherwise the
		// index map is reversed, so clipping always walks counter-clockwise.
		if (Area (points) > 0) {
			for (int v = 0; v < numberOfPoints; v++)  
				verticesPositioned [v] = v;
		} else {
			for (int v = 0; v < numberOfPoints; v++)
				verticesPositioned [v] = (numberOfPoints - 1) - v;
		}

		int numberOfVertices = numberOfPoints;

		/*  remove nv-2 Vertices, creating 1 triangle every time */
		int count = 2 * numberOfVertices;   /* error detection */

		// Each clip resets the budget to twice the remaining count. Running out without a clip
		// returns the triangles found so far.
		for (int k = numberOfVertices - 1; numberOfVertices > 2;) {
			/* if we loop, it is probably a non-simple polygon */
			if ((count--) <= 0) {
				return result.ToArray ();
			}

			int i1 = k;
			if (numberOfVertices <= i1)
				i1 = 0;
			int i2 = i1 + 1;
			if (numberOfVertices <= i2)
				i2 = 0;
			int i3 = i2 + 1;
			if (numberOfVertices <= i3)
				i3 = 0;
			k = i2;

			if (Snip (points, i1, i2, i3, numberOfVertices, verticesPositioned)) {
				int p1 = verticesPositioned [i1];
				int p2 = verticesPositioned [i2];
				int p3 = verticesPositioned [i3];

				// WATCH OUT: the output was switched from clockwise to counter-clockwise.
				result.Add (p1);
				result.Add (p2);
				result.Add (p3);

				// Removes the ear tip from the index map by shifting the later entries down one.
				for (int s = i2, v = i2 + 1; v < numberOfVertices; s++, v++)
					verticesPositioned [s] = verticesPositioned[v];

				numberOfVertices--;

				/* reset error detection counter */
				count = 2 * numberOfVertices;
			}
		}

		// Flips the whole list, so each triple comes out as p3, p2, p1. A square that completes
		// yields 2 triangles, or 6 indices.
		result.Reverse ();
		return result.ToArray ();
	}

  static float Area (List<Vector3> li)
  {
	  int m = li.Count;
	  float A = 0.0f;

	  // Shoelace sum over each edge, wrapping from the last point back to the first.
	  for (int p = m - 1, q = 0; q < m; p = q++) {
		  A += li[p].x * li[q].y - li[q].x * li[p].y;
	  }
	  return (A * 0.5f);
  }

	static bool Snip (List<Vector3> points, int u, int v, int w, int n, int[] vertsPositn) { 
		int p;

		Vector3 lVec1 = points[vertsPositn[u]];
		Vector3 lVec2 = points[vertsPositn[v]];
		Vector3 lVec3 = points[vertsPositn[w]];

		// A cross product below float.Epsilon means the corner at v is reflex or degenerate, so it
		// is not an ear.
		if (float.Epsilon > (((lVec2.x - lVec1.x) * (lVec3.y - lVec1.y)) - ((lVec2.y - lVec1.y) * (lVec3.x - lVec1.x)))) 
			return false; 

		for (p = 0; p < n; p++) {
			if (p == u || p == v || p == w)
				continue;

			Vector3 point = (points[vertsPositn[p]]);

			if (InsideTriangle (lVec1, lVec2, lVec3, point))
				return false;
		}

		return true; 
	} 

	static bool InsideTriangle (Vector2 A, Vector2 B, Vector2 C, Vector2 P) {
		float ax, ay, bx, by, cx, cy, apx, apy, bpx, bpy, cpx, cpy;
		float cCROSSap, bCROSScp, aCROSSbp;

		ax = C.x - B.x; 
		ay = C.y - B.y;
		bx = A.x - C.x; 
		by = A.y - C.y;
		cx = B.x - A.x; 
		cy = B.y - A.y;

		apx = P.x - A.x;
		apy = P.y - A.y;
		bpx = P.x - B.x;
		bpy = P.y - B.y;
		cpx = P.x - C.x;
		cpy = P.y - C.y;

		aCROSSbp = ax * bpy - ay * bpx;
		cCROSSap = cx * apy - cy * apx;
		bCROSScp = bx * cpy - by * cpx;

		// Points on an edge count as inside, so a vertex lying on the candidate's border blocks
		// it.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
}
