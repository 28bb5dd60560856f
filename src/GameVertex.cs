using UnityEngine;

/// <summary>
/// A point of the map; two vertices are the same only when they are the same object.
/// </summary>
public class GameVertex {

	private Vector2 vec;

	public GameVertex(float x, float y) {
		vec = new Vector2 (x, y);
	}

	public GameVertex(Vector2 vec) {
		this.vec = vec;
	}

	public float x() {
		return vec.x;
	}

	public float y() {
		return vec.y;
	}

	public Vector2 getVector() {
		return vec;
	}

	public static Vector operator -(GameVertex a, GameVertex b) {
		return new Vector (a.x () - b.x (), a.y () - b.y (), 0.0f);
	}
}
