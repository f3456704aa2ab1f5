using System.Collections.Generic; 
using UnityEngine;

/// <summary>
/// Ear-clipping triangulation of a simple polygon whose points are given in order. Output indices
/// refer to the constructor's array.
/// </summary>
class Triangulator
{
	private List<Vector2> mPoints = new List<Vector2>();
	
	public Triangulator(Vector2[] points)
	{
		mPoints = new List<Vector2>(points);
	}
	
	// Triangulate the vertices of the polygon and return an array of indexes
	// into the array of vertices.
	public int[] Triangulate()
	{
		List<int> indices = new List<int>();
		
		int n = mPoints.Count;
		// Fewer than 3 points give an empty result.
		if (n < 3)
			return indices.ToArray();
		
		int[] V = new int[n];
		// V holds the vertices in counterclockwise order, reversing clockwise input, so the
		// convexity test in Snip works for both windings.
		if (Area() > 0)
		{
			for (int v = 0; v < n; v++)
				V[v] = v;
		}
		else
		{
			for (int v = 0; v < n; v++)
				V[v] = (n - 1) - v;
		}
		
		int nv = n;
		// If 2 * nv attempts pass without clipping an ear, the loop stops and returns the
		// triangles found so far.
		int count = 2 * nv;   // error detection
		int triangleCount = 0;
		
		for (int v = nv - 1; nv > 2; )
		{
			// if we loop, it is probably a non-simple polygon
			if (0 >= (count--))
			{
				// Triangulate: ERROR - probable bad polygon!
				return indices.ToArray();
			}
			
			// three consecutive vertices in current polygon, <u,v,w>
			int u = v; 
			if (nv <= u)
				u = 0;     // previous
			v = u + 1; 
			if (nv <= v)
				v = 0;   // new v    
			int w = v + 1; 
			if (nv <= w)
				w = 0;   // next     
			
			// After an ear is clipped, its middle vertex is removed by shifting V left, and the
			// attempt budget is reset.
			if (Snip(u, v, w, nv, V))
			{
				indices.Add(V[u]);
				indices.Add(V[v]);
				indices.Add(V[w]);
				
				triangleCount++;

				// remove v[i] from the vertex list
				int s = v;
				for (int q = v + 1; q < nv; q++)
				{
					V[s] = V[q];
					s++;
				}
				nv--;
				
				// reset error detection counter
				count = 2 * nv;
			}
		}

		// Reversing the list also turns each triangle from u,v,w into w,v,u, so triangles come out
		// clockwise.
		indices.Reverse();
		return indices.ToArray();
	}
	
	/// <summary>
	/// Shoelace formula. Positive for counterclockwise: the unit square (0,0),(1,0),(1,1),(0,1)
	/// gives 1.
	/// </summary>
	private float Area()
	{
		int n = mPoints.Count;
		float A = 0.0f; 
		int p = n - 1;
		
		for (int q = 0; q < n; p = q++)
		{
			Vector2 pval = mPoints[p];
			Vector2 qval = mPoints[q];
			A += pval.x * qval.y - qval.x * pval.y;
		}
		return (A * 0.5f); 
	} 
	
	// Check if the triangle <u,v,w> is convex and contains no other vertex
	private bool Snip(int u, int v, int w, int n, int[] V)
	{
		int p = 0;
		
		Vector2 A = mPoints[V[u]];
		Vector2 B = mPoints[V[v]];
		Vector2 C = mPoints[V[w]];

		// Reflex and collinear corners are rejected as ears.
		if (Mathf.Epsilon > (((B.x - A.x) * (C.y - A.y)) - ((B.y - A.y) * (C.x - A.x))))
			return false;

		for (p = 0; p < n; p++)
		{
			if ((p == u) || (p == v) || (p == w))
				continue; 
			Vector2 P = mPoints[V[p]];
			if (InsideTriangle(A, B, C, P))
				return false;
		}
		return true;
	}
	
	// Check if the point is in a triangle
	private bool InsideTriangle(Vector2 A, Vector2 B, Vector2 C, Vector2 P)
	{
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

		// A point on an edge counts as inside, so a vertex touching the candidate ear blocks it.
		return ((aCROSSbp >= 0.0f) && (bCROSScp >= 0.0f) && (cCROSSap >= 0.0f));
	}
} 
