/*
 * Wraps a Unity Vector3 with accessors, length, normalising, dot product, scaling and a signed
 * planar angle, which SphereCreator uses to order edges around a vertex.
 */
using UnityEngine;

public class Vector
{

	private Vector3 vec;

	public Vector(Vector3 vec) {
		this.vec = vec;	
	}

	public Vector(float x, float y, float z) {
		vec = new Vector3 (x, y, z);
	}

	public Vector3 getValue() {
		return vec;
	}

	public float x() {
		return vec.x;
	}

	public float y() {
		return vec.y;
	}

	public float z() {
		return vec.z;
	}

	public float norm() {
		return vec.magnitude;
	}

	public Vector normalized() {
		return new Vector (vec.normalized);
	}

	public float dot(Vector other)
	{
		return vec.x * other.vec.x + vec.y * other.vec.y + vec.z * other.vec.z;
	}

	/// <summary>
	/// Ignores z, clamps the dot product so rounding cannot push Acos past ±1, and signs the result
	/// by the 2D cross product, giving (−π, π]. For example, (0,1) against the x axis gives −π/2,
	/// and Mathf.Sign(0) makes opposite vectors give π.
	/// </summary>
	public float angle(Vector other)
	{
		Vector selfZeroZ = new Vector (this.x (), this.y (), 0.0f).normalized ();
		Vector otherZeroZ = new Vector (other.x (), other.y (), 0.0f).normalized ();
		float dot = selfZeroZ.dot (otherZeroZ);
		if (dot > 1.0f) {
			dot = 1.0f;
		}
		if (dot < -1.0f) {
			dot = -1.0f;
		}
		return Mathf.Acos (dot) * Mathf.Sign (selfZeroZ.x () * otherZeroZ.y () - selfZeroZ.y () * otherZeroZ.x ());
	}

	public static Vector operator *(Vector v, float val) {
		return new Vector (v.vec * val);
	}
}
