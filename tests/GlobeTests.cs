/*
 * Builds the globe scene over a colour map that is sea on its left half and land on its right. The
 * tests then check the meshes it leaves: the sphere split into pieces, each triangle's land-or-sea
 * uv, the seam copies on TestSphere, and the camera's zoom and stop at the pole. pieces() collects
 * every root clone of SphereMesh, and a test skips the three built with the scene to reach the
 * pieces it adds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class GlobeTests : SceneTest
{
    public GlobeTests()
    {
        // Blue (sea) on the left half of the map, green (land) on the right.
        image("Assets/StreamingAssets/Sphere/colorMap.png", 64, 32, (x, y) => x < 32 ? System.Drawing.Color.Blue : System.Drawing.Color.Lime);
        Host.build("globe");
    }

    private static Mesh[] pieces()
    {
        // Each clone's MeshFilter mesh is taken, one mesh per piece.
        return SceneManager.GetActiveScene().GetRootGameObjects().Where(g => g.name == "SphereMesh(Clone)").Select(g => g.GetComponent<MeshFilter>().mesh).ToArray();
    }

    [Fact]
    public void originSphereMeshSplitsTheMeshInThreeAndRemovesItself()
    {
        Assert.Null(GameObject.Find("Sphere"));
        // The Sphere object is gone once split, and each of its three pieces holds 192 triangles.
        Assert.Equal(new[] { 192, 192, 192 }, pieces().Select(m => m.triangles.Length / 3));

        // Ten triangles: 3, 3 and 4, each piece's corners in the original order.
        Mesh sphere = Host.sphere(12, 24);
        Mesh small = new Mesh();
        small.vertices = sphere.vertices;
        small.triangles = sphere.triangles.Take(30).ToArray();
        GameObject origin = new GameObject("Small", typeof(MeshFilter), typeof(OriginSphereMesh));
        origin.GetComponent<MeshFilter>().mesh = small;
        origin.GetComponent<OriginSphereMesh>().sphereMesh = GameObject.Find("SphereMesh");
        // One frame lets OriginSphereMesh split the mesh and destroy its own object. Each piece
        // lays its triangles' corners out three at a time, so the flattened pieces give small's
        // indices in order.
        run("frames 1");

        Mesh[] split = pieces().Skip(3).ToArray();
        Assert.Equal(new[] { 3, 3, 4 }, split.Select(m => m.triangles.Length / 3));
        Assert.Equal(small.triangles.Select(i => small.vertices[i]), split.SelectMany(m => m.vertices));
        Assert.Null(GameObject.Find("Small"));
    }

    [Fact]
    public void eachTriangleTakesLandOrSeaFromTheColourMap()
    {
        int land = 0, sea = 0;
        foreach (Mesh piece in pieces())
        {
            Vector3[] vertices = piece.vertices;
            for (int i = 0; i < vertices.Length; i += 3)
            {
                // With x > 0, z > 0 falls on the map's right half and z < 0 on its left half.
                Vector3[] corners = vertices.Skip(i).Take(3).ToArray();
                // Triangles near x = 0 or z = 0, or with corners on both sides of z = 0, are
                // skipped, because they straddle the edge of a half.
                if (corners.Any(v => v.x < 0.1f || Mathf.Abs(v.z) < 0.1f) || corners.Any(v => v.z > 0) != corners.All(v => v.z > 0)) continue;
                // Land gets u = 0 and sea gets u = 1, and a triangle's first and third corners
                // share one uv.
                Assert.Equal(corners[0].z > 0 ? 0 : 1, piece.uv[i].x);
                Assert.Equal(piece.uv[i], piece.uv[i + 2]);
                if (corners[0].z > 0) land++; else sea++;
            }
        }
        // Both halves must be sampled, and show reports the 192 triangles.
        Assert.True(land > 10 && sea > 10);
        Assert.Contains("192 triangles", run("show"));
    }

    [Fact]
    public void testSphereCopiesTheSeamTrianglesCorners()
    {
        Mesh before = Host.sphere(12, 24);
        Mesh after = GameObject.Find("TestSphere").GetComponent<MeshFilter>().mesh;
        // Host.sphere gives the mesh without the seam copies, so the extra vertices of TestSphere
        // come in whole triangles.
        int added = after.vertices.Length - before.vertices.Length;
        Assert.True(added > 0 && added % 3 == 0);
        // Each copy stands where its corner stands, its u shifted by -1 when above 0.5.
        Vector3[] vertices = after.vertices;
        for (int v = before.vertices.Length; v < vertices.Length; v++)
        {
            // IndexOf finds the first vertex at the same position, which is the original, since
            // copies are appended after it.
            float u = after.uv[System.Array.IndexOf(vertices, vertices[v])].x;
            Assert.Equal(u > 0.5f ? u - 1 : u, after.uv[v].x);
        }
        // At least one copy was shifted below 0.
        Assert.Contains(after.uv.Skip(before.vertices.Length), uv => uv.x < 0);
        int[] triangles = after.triangles;
        // Within each triangle, the first and third corners are both originals or both copies.
        for (int i = 0; i < triangles.Length; i += 3)
            Assert.Equal(triangles[i] < before.vertices.Length, triangles[i + 2] < before.vertices.Length);
    }

    [Fact]
    public void sphereManagerZoomsAndStopsAtThePole()
    {
        Transform camera = GameObject.Find("Main Camera").transform;
        // The camera starts 2.5 from the centre, and a zoom axis of 0.2 for one frame brings it
        // closer.
        Assert.Equal(2.5f, camera.position.magnitude, 3);
        run("axis Zoom 0.2", "frames 1");
        Assert.True(camera.position.magnitude < 2.5f);

        // Holding Vertical for 200 frames climbs until the camera stops, where y is cos(0.05)
        // times the distance, that is 0.05 radians from the pole.
        run("axis Zoom 0", "axis Vertical 1", "frames 200");
        Assert.Equal(Mathf.Cos(0.05f) * camera.position.magnitude, camera.position.y, 3);
        run("axis Vertical 0");
    }
}
