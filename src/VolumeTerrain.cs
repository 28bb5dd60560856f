/*
 * Builds a GRID_SIZE × GRID_SIZE height-field mesh over GameController's x and y bounds, sampling
 * altitudeAt at each grid point. The mesh goes to both a MeshFilter and a MeshCollider on a new
 * object whose renderer is disabled.
 */
using System.Collections.Generic;
using UnityEngine;

public class VolumeTerrain
{
	private MeshFilter filter;

	public VolumeTerrain ()
	{
		GameObject terrain = new GameObject ();

		MeshRenderer meshRenderer = terrain.AddComponent<MeshRenderer> ();
		meshRenderer.enabled = false;

		filter = terrain.AddComponent<MeshFilter> ();

		List<Vector3> vertices = new List<Vector3> ();
		List<int> triangles = new List<int> ();

		for(int i = 0 ; i < Constants.GRID_SIZE; i++)
		{
			for(int j = 0 ; j < Constants.GRID_SIZE ; j++)
			{
				// Steps are span / (GRID_SIZE - 1), so the last row and column reach maxX and maxY.
				float x = GameController.minX + i * (GameController.maxX - GameController.minX) / (Constants.GRID_SIZE - 1);
				float y = GameController.minY + j * (GameController.maxY - GameController.minY) / (Constants.GRID_SIZE - 1);
				float z = GameController.altitudeAt(new GameVertex(x, y));
				// Altitude is stored negated, so higher ground lies toward negative z.
				vertices.Add (new Vector3(x, y, -z));
			}
		}

		for(int i = 0 ; i < Constants.GRID_SIZE-1; i++)
		{
			for(int j = 0; j < Constants.GRID_SIZE-1 ; j++)
			{
				// Each grid cell gives two triangles; index = i * GRID_SIZE + j matches the order
				// vertices were added.
				triangles.Add (i * Constants.GRID_SIZE + j);
				triangles.Add (i * Constants.GRID_SIZE + j + 1);
				triangles.Add ((i+1) * Constants.GRID_SIZE + j);

				// With GRID_SIZE 3, cell (0,0) yields triangles 0,1,3 and 4,3,1, which share the
				// diagonal from 1 to 3.
				triangles.Add ((i+1) * Constants.GRID_SIZE + j + 1);
				triangles.Add ((i+1) * Constants.GRID_SIZE + j);
				triangles.Add (i * Constants.GRID_SIZE + j + 1);
			}
		}

		Mesh mesh = new Mesh ();
		mesh.vertices = vertices.ToArray ();
		mesh.triangles = triangles.ToArray ();
		mesh.RecalculateNormals ();
		filter.mesh = mesh;

		MeshCollider collider = terrain.AddComponent<MeshCollider> ();
		collider.sharedMesh = mesh;

		// Layer 2 is Unity's built-in Ignore Raycast layer, so default raycasts skip this
		// collider.
		terrain.layer = 2;
	}
}
