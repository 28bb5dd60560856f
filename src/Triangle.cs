/*
 * Holds three vertices and the edge segments joining them in order. Offers a point-inside test,
 * shared edge and shared vertex lookups, and the minimum or maximum distance from its edges to a
 * point or segment. SphereCreator wraps triangles in contours and tests contour points against
 * them.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Triangle {

	protected GameVertex v1;
	protected GameVertex v2;
	protected GameVertex v3;
	/// <summary>
	/// Built once in the constructor from v1, v2 and v3; the indexer's setter ignores writes.
	/// </summary>
	protected List<Segment> segments;

	public Triangle(GameVertex v1, GameVertex v2, GameVertex v3) {
		this.v1 = v1;
		this.v2 = v2;
		this.v3 = v3;
		createSegments();
	}

	void createSegments() {
		segments = new List<Segment>();
		segments.Add(new Segment(v1, v2));
		segments.Add(new Segment(v2, v3));
		segments.Add(new Segment(v3, v1));
	}

	public GameVertex this[int index] {
		get {
			if (index == 0) {
				return v1;
			} else if (index == 1) {
				return v2;
			} else if (index == 2) {
				return v3;
			} else {
				return null;
			}
		}
		set { }
	}

	public Contour getContour() {
		ContourBuilder builder = new ContourBuilder();
		builder.addVertex(v1);
		builder.addVertex(v2);
		builder.addVertex(v3);
		return builder.build();
	}

	/// <summary>
	/// Cross product of p1 − p3 and p2 − p3; its sign tells which side of line p2–p3 the point p1
	/// lies on.
	/// </summary>
	float sign(Vector2 p1, Vector2 p2, Vector2 p3) {
		return (p1.x - p3.x) * (p2.y - p3.y) - (p2.x - p3.x) * (p1.y - p3.y);
	}

	public bool isPointInside(GameVertex p)
	{
		bool b1, b2, b3;

		b1 = sign(p.getVector(), v1.getVector(), v2.getVector()) < 0.0f;
		b2 = sign(p.getVector(), v2.getVector(), v3.getVector()) < 0.0f;
		b3 = sign(p.getVector(), v3.getVector(), v1.getVector()) < 0.0f;

		// A point is inside when it lies on the same side of all three edges, with either winding.
		// For (0,0), (1,0), (0,1), point (0.2,0.2) gives three positive signs; (2,2) gives 2 and
		// then −3, so it is outside.
		return ((b1 == b2) && (b2 == b3));
	}

	/// <summary>
	/// Returns the last of this triangle's segments that Equals one of other's segments, or null
	/// when none match.
	/// </summary>
	public Segment edgeShared(Triangle other)
	{
		Segment segShared = null;

		foreach (Segment seg in segments) {
			foreach (Segment otherSeg in other.segments) {
				if (seg.Equals(otherSeg)) {
					segShared = seg;
				}
			}
		}

		return segShared;
	}

	/// <summary>
	/// Checks vertex pairs in a fixed order and reports the first match. With no match, shared is a
	/// NaN vertex and the result is false.
	/// </summary>
	public bool vertexShared(Triangle other, out GameVertex shared)
	{
		bool foundSharedVertex = false;
		shared = new GameVertex (new Vector2 (float.NaN, float.NaN));
		if (v1 == other.v1) {
			shared = v1;
			foundSharedVertex = true;
		} else if (v1 == other.v2) {
			shared = v1;
			foundSharedVertex = true;
		} else if (v1 == other.v3) {
			shared = v1;
			foundSharedVertex = true;
		} else if (v2 == other.v1) {
			shared = v2;
			foundSharedVertex = true;
		} else if (v2 == other.v2) {
			shared = v2;
			foundSharedVertex = true;
		} else if (v2 == other.v3) {
			shared = v2;
			foundSharedVertex = true;
		} else if (v3 == other.v1) {
			shared = v3;
			foundSharedVertex = true;
		} else if (v3 == other.v2) {
			shared = v3;
			foundSharedVertex = true;
		} else if (v3 == other.v3) {
			shared = v3;
			foundSharedVertex = true;
		}

		return foundSharedVertex;
	}
		

	/// <summary>
	/// Minimum over the three edge distances; the max versions start from float.MinValue in the
	/// same way.
	/// </summary>
	public float minDistanceTo(Segment seg) {
		float minDist = float.MaxValue;
		foreach (Segment verif in segments) {
			minDist = Math.Min(minDist, verif.distanceTo(seg));
		}
		return minDist;
	}

	public float maxDistanceTo(Segment seg) {
		float maxDist = float.MinValue;
		foreach (Segment verif in segments) {
			maxDist = Math.Max(maxDist, verif.distanceTo(seg));
		}
		return maxDist;
	}

	public float minDistanceTo(GameVertex pt) {
		float minDist = float.MaxValue;
		foreach (Segment verif in segments) {
			minDist = Math.Min(minDist, verif.distanceTo(pt));
		}
		return minDist;
	}

	public float maxDistanceTo(GameVertex pt) {
		float maxDist = float.MinValue;
		foreach (Segment verif in segments) {
			maxDist = Math.Max(maxDist, verif.distanceTo(pt));
		}
		return maxDist;
	}
}
