/*
 * On start, splits this object's mesh triangle indices into three consecutive ranges and spawns
 * one sphereMesh copy at the origin for each range, passing it that range and the mesh, then
 * destroys this object.
 */
using UnityEngine;

public class OriginSphereMesh : MonoBehaviour {

	public GameObject sphereMesh;

	// Use this for initialization
	void Start () {
		Mesh mesh = gameObject.GetComponent<MeshFilter> ().mesh;
		int total = mesh.triangles.Length / 3;
		// Range ends are positions in mesh.triangles rounded down to multiples of 3; with 10
		// triangles the ranges are 0–9, 9–18 and 18–30.
		Object.Instantiate (sphereMesh, Vector3.zero, Quaternion.identity).GetComponent<SphereMesh>().init(0, (total / 3) * 3, mesh);
		Object.Instantiate (sphereMesh, Vector3.zero, Quaternion.identity).GetComponent<SphereMesh>().init((total / 3) * 3, (2 * total / 3) * 3, mesh);
		Object.Instantiate (sphereMesh, Vector3.zero, Quaternion.identity).GetComponent<SphereMesh>().init((2 * total / 3) * 3, 3 * total, mesh);

		Object.Destroy (gameObject);
	}

	// Update is called once per frame
	void Update () {
	}
}
