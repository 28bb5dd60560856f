using System;

/// <summary>
/// A segment between two map points; equal to another with the same two end points, in either
/// order.
/// </summary>
public class Segment {

	private GameVertex first;
	private GameVertex second;

	public Segment(GameVertex first, GameVertex second) {
		this.first = first;
		this.second = second;
	}

	public GameVertex getFirstPoint() {
		return first;
	}

	public GameVertex getSecondPoint() {
		return second;
	}

	/// <summary>
	/// True when the segments cross or touch.
	/// </summary>
	public bool intersect(Segment other) {
		float d1 = side (other.first, other.second, first);
		float d2 = side (other.first, other.second, second);
		float d3 = side (first, second, other.first);
		float d4 = side (first, second, other.second);
		if (d1 * d2 < 0 && d3 * d4 < 0) {
			return true;
		}
		// An end point on the other segment's line touches it when it lies within that segment.
		return (d1 == 0 && other.spans (first)) || (d2 == 0 && other.spans (second)) ||
			(d3 == 0 && spans (other.first)) || (d4 == 0 && spans (other.second));
	}

	/// <summary>
	/// Twice the signed area of a, b, p: positive when p is left of a to b, zero on the line.
	/// </summary>
	static float side(GameVertex a, GameVertex b, GameVertex p) {
		return (b.x () - a.x ()) * (p.y () - a.y ()) - (b.y () - a.y ()) * (p.x () - a.x ());
	}

	bool spans(GameVertex p) {
		return Math.Min (first.x (), second.x ()) <= p.x () && p.x () <= Math.Max (first.x (), second.x ()) &&
			Math.Min (first.y (), second.y ()) <= p.y () && p.y () <= Math.Max (first.y (), second.y ());
	}

	public float distanceTo(GameVertex p) {
		Vector d = second - first;
		Vector w = p - first;
		float length2 = d.dot (d);
		// The closest point's position along the segment, 0 at the first point and 1 at the second.
		float t = length2 == 0 ? 0 : Math.Max (0, Math.Min (1, w.dot (d) / length2));
		return new Vector (w.x () - t * d.x (), w.y () - t * d.y (), 0.0f).norm ();
	}

	public float distanceTo(Segment other) {
		if (intersect (other)) {
			return 0;
		}
		return Math.Min (Math.Min (distanceTo (other.first), distanceTo (other.second)),
			Math.Min (other.distanceTo (first), other.distanceTo (second)));
	}

	public override bool Equals(object obj) {
		Segment other = obj as Segment;
		return other != null && ((first == other.first && second == other.second) || (first == other.second && second == other.first));
	}

	public override int GetHashCode() {
		return first.GetHashCode () ^ second.GetHashCode ();
	}
}
