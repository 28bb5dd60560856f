using System.Collections.Generic;

/// <summary>
/// A closed outline through its points in order, the last joined back to the first.
/// </summary>
public class Contour {

	private List<GameVertex> points;

	public Contour(List<GameVertex> points) {
		this.points = points;
	}

	public Contour(Triangle triangle) : this(new List<GameVertex> { triangle [0], triangle [1], triangle [2] }) {
	}

	public List<Segment> getSegments() {
		List<Segment> segments = new List<Segment> ();
		for (int i = 0; i < points.Count; i++) {
			segments.Add (new Segment (points [i], points [(i + 1) % points.Count]));
		}
		return segments;
	}

	/// <summary>
	/// Even-odd rule: the point is inside when a ray from it toward +x crosses the outline an odd
	/// number of times.
	/// </summary>
	public bool isPointInside(GameVertex p) {
		bool inside = false;
		for (int i = 0, j = points.Count - 1; i < points.Count; j = i++) {
			GameVertex a = points [i];
			GameVertex b = points [j];
			if ((a.y () > p.y ()) != (b.y () > p.y ()) &&
			    p.x () < (b.x () - a.x ()) * (p.y () - a.y ()) / (b.y () - a.y ()) + a.x ()) {
				inside = !inside;
			}
		}
		return inside;
	}
}

public class ContourBuilder {

	private List<GameVertex> points = new List<GameVertex> ();

	public void addVertex(GameVertex vertex) {
		points.Add (vertex);
	}

	public Contour build() {
		return new Contour (points);
	}
}
