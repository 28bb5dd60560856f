/*
 * Rebuilds the object's mesh with UVs taken from each vertex's direction on a sphere, duplicating
 * the corners of triangles that straddle the u wrap seam, then applies the material.
 */
using UnityEngine;
using System.Collections.Generic;

public class TestSphere : MonoBehaviour {

    public Material material;

    // Use this for initialization
    void Start ()
    {
        MeshFilter m = gameObject.GetComponent<MeshFilter>();
        MeshRenderer r = gameObject.GetComponent<MeshRenderer>();
        Vector3[] vertices = m.mesh.vertices;
        int[] triangles = m.mesh.triangles;

        List<Vector2> uvs = new List<Vector2>(vertices.Length);
        for(int i = 0; i < vertices.Length; ++i)
        {
            // Adding PI when x is negative turns the half-range arctangent into a full turn, so u
            // runs from 0 to 1 around the axis.
            float phi = Mathf.Atan(vertices[i].z / vertices[i].x);
            if (vertices[i].x < 0)
                phi += Mathf.PI;
            // Treats y as the cosine of the polar angle, which holds for unit radius; the clamp
            // keeps Acos in its domain.
            float theta = Mathf.Acos(Mathf.Clamp(vertices[i].y,-1,1));

            float u = (Mathf.PI / 2 + phi) / (2 * Mathf.PI);
            float v = (Mathf.PI - theta) / Mathf.PI;

            uvs.Add(new Vector2(u, v));
        }

        List<Vector3> verts = new List<Vector3>();
        verts.AddRange(vertices);
        for (int i=0;i<triangles.Length; i+=3)
        {
            // A summed u spread above 0.5 means the corners sit on both sides of the wrap, e.g.
            // 0.95 and 0.02.
            float x = Mathf.Abs(uvs[triangles[i]].x - uvs[triangles[i + 1]].x) + Mathf.Abs(uvs[triangles[i]].x - uvs[triangles[i + 2]].x) + Mathf.Abs(uvs[triangles[i + 1]].x - uvs[triangles[i + 2]].x);
            if (x > 0.5f)
            {
                for(int j=0;j<3;++j)
                {
                    verts.Add(vertices[triangles[i + j]]);
                    // Shifting u above 0.5 down by one puts 0.95 at -0.05, beside 0.02.
                    if (uvs[triangles[i + j]].x > 0.5f)
                        uvs.Add(new Vector2(uvs[triangles[i + j]].x - 1, uvs[triangles[i + j]].y));
                    else
                        uvs.Add(uvs[triangles[i + j]]);
                    // Only this triangle uses the copy, so neighbours keep the original vertex.
                    triangles[i + j] = verts.Count - 1;
                }
            }
        }

        Mesh mesh = new Mesh();
        mesh.vertices = verts.ToArray();
        mesh.triangles = triangles;
        mesh.uv = uvs.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        m.mesh = mesh;
        r.material = material;
    }


}
