/*
 * Tests SphereCreator, which reads a mesh from D:\blenderData.txt and an outline from an SVG path,
 * then writes the vertices, edges and faces with the outline added to D:\outputData.txt. The
 * remaining tests check the geometry types directly: triangles, segments, contours and vectors.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class SphereTests : SceneTest
{
    // A square of two triangles and its five edges, with one outline; returns what SphereCreator
    // writes.
    private static string[] sphereCreator(string path)
    {
        // Four corners of a unit square, five edges including the diagonal 0 2, and the two
        // triangles on either side of that diagonal.
        File.WriteAllText("D:\\blenderData.txt", "0 0\n1 0\n1 1\n0 1\n#\n0 1\n1 2\n2 3\n3 0\n0 2\n#\n0 1 2\n0 2 3\n");
        Directory.CreateDirectory("Assets/Resources/Sphere");
        File.WriteAllText("Assets/Resources/Sphere/heightVectorSample.svg", "<svg>\n  <path\n       d=\"" + path + "\"\n  />\n</svg>\n");
        Host.build("SphereCreator");
        // Splitting on # gives the vertices, the edges and the faces, in that order.
        return File.ReadAllText("D:\\outputData.txt").Split('#');
    }

    [Fact]
    public void sphereCreatorWritesVerticesEdgesAndFaces()
    {
        // The outline lies inside the triangle 0 1 2.
        string[] parts = sphereCreator("m 2000,1000 l 500,0 c 0,100 0,200 0,500 z");
        // The tool writes done to the status file.
        Assert.Equal("done", File.ReadAllText("D:\\status.txt"));
        string[] vertices = parts[0].Trim().Split('\n');
        // The relative path reaches (2500, 1000) and, at the curve's end point, (2500, 1500), so
        // the outline adds vertices 4, 5 and 6.
        Assert.Equal(7, vertices.Length);
        // x maps 3600 to 2π and y maps 7200 to π, so vertex 6 becomes 2500/3600·2π and
        // 1500/7200·π.
        Assert.Equal((2500f / 3600 * 2 * Mathf.PI) + " " + (1500f / 7200 * Mathf.PI), vertices[6]);
        string[] edges = parts[1].Trim().Split('\n');
        // The outline's edges come first, and all five edges of the square remain.
        Assert.Equal(new[] { "4 5", "5 6", "6 4" }, edges.Take(3));
        Assert.Subset(edges.ToHashSet(), new[] { "0 1", "1 2", "2 3", "3 0", "0 2" }.ToHashSet());
        string[] faces = parts[2].Trim().Split('\n').Select(f => f.Trim()).ToArray();
        // The faces include the outline's triangle 5 6 4 and the square's second triangle with its
        // corners rotated to 3 0 2.
        Assert.Contains("5 6 4", faces);
        Assert.Contains("3 0 2", faces);
    }

    [Fact]
    public void aMoveAfterACloseIsRead()
    {
        // After z, the absolute M starts a second outline at (2600, 1600), which is read as vertex
        // 7. The two outlines add five vertices, making 9.
        string[] vertices = sphereCreator("M 2000,1000 L 2500,1000 L 2500,1500 z M 2600,1600 L 2100,1600 z")[0].Trim().Split('\n');
        Assert.Equal(9, vertices.Length);
        Assert.Equal((2600f / 3600 * 2 * Mathf.PI) + " " + (1600f / 7200 * Mathf.PI), vertices[7]);
    }

    [Fact]
    public void anOriginalEdgeCrossingAnOutlineIsDropped()
    {
        // This outline crosses the diagonal 0 2.
        string[] edges = sphereCreator("M 1000,1000 L 3000,3000 L 1000,3000 z")[1].Trim().Split('\n');
        // The diagonal crosses the outline and is left out, while the edge 0 1 is kept.
        Assert.DoesNotContain("0 2", edges);
        Assert.Contains("0 1", edges);
    }

    [Fact]
    public void triangleRules()
    {
        // a b c has two legs of 4. (3, 3) lies beyond its hypotenuse because 3 + 3 > 4, and (1, 1)
        // is inside with either winding.
        GameVertex a = new GameVertex(0, 0), b = new GameVertex(4, 0), c = new GameVertex(0, 4), d = new GameVertex(4, 4);
        Triangle t = new Triangle(a, b, c);
        Assert.True(t.isPointInside(new GameVertex(1, 1)));
        Assert.True(new Triangle(a, c, b).isPointInside(new GameVertex(1, 1)));
        Assert.False(t.isPointInside(new GameVertex(3, 3)));

        Triangle other = new Triangle(b, d, c);
        // The shared edge comes back as c b. When no vertex is shared, vertexShared returns false
        // and sets its out value to NaN.
        Assert.Equal(new Segment(c, b), t.edgeShared(other));
        Assert.Null(t.edgeShared(new Triangle(d, new GameVertex(5, 5), new GameVertex(6, 4))));
        GameVertex shared;
        Assert.True(t.vertexShared(new Triangle(d, c, new GameVertex(9, 9)), out shared));
        Assert.Same(c, shared);
        Assert.False(t.vertexShared(new Triangle(d, new GameVertex(5, 5), new GameVertex(6, 4)), out shared));
        Assert.True(float.IsNaN(shared.x()));

        // The point (0, 6): 2 from the corner c, 6 from the edge a b.
        GameVertex p = new GameVertex(0, 6);
        Assert.Equal(2, t.minDistanceTo(p), 4);
        Assert.Equal(6, t.maxDistanceTo(p), 4);
        Segment s = new Segment(new GameVertex(6, 0), new GameVertex(6, 4));
        // The segment on x = 6 is 2 from the corner b (4, 0).
        Assert.Equal(2, t.minDistanceTo(s), 4);
        Assert.Equal(6, t.maxDistanceTo(s), 4);
    }

    [Fact]
    public void segmentsCrossTouchOrStayApart()
    {
        Segment s = new Segment(new GameVertex(0, 0), new GameVertex(4, 4));
        // Crossing diagonals and a touch at (2, 2) both count. A segment along y = 0 and a
        // collinear one beyond (4, 4) do not.
        Assert.True(s.intersect(new Segment(new GameVertex(0, 4), new GameVertex(4, 0))));
        Assert.True(s.intersect(new Segment(new GameVertex(2, 2), new GameVertex(5, 0))));
        Assert.False(s.intersect(new Segment(new GameVertex(3, 0), new GameVertex(5, 0))));
        Assert.False(s.intersect(new Segment(new GameVertex(5, 5), new GameVertex(6, 6))));
        Assert.Equal(0, s.distanceTo(new Segment(new GameVertex(0, 4), new GameVertex(4, 0))));
        // (7, 4) lies past the end (4, 0), so the distance is √(3² + 4²) = 5.
        Assert.Equal(5, new Segment(new GameVertex(0, 0), new GameVertex(4, 0)).distanceTo(new GameVertex(7, 4)), 4);
    }

    [Fact]
    public void concaveContourUsesTheEvenOddRule()
    {
        // A U shape: the notch between its arms is outside.
        ContourBuilder builder = new ContourBuilder();
        foreach (int[] p in new[] { new[] { 0, 0 }, new[] { 6, 0 }, new[] { 6, 6 }, new[] { 4, 6 }, new[] { 4, 2 }, new[] { 2, 2 }, new[] { 2, 6 }, new[] { 0, 6 } })
            builder.addVertex(new GameVertex(p[0], p[1]));
        Contour u = builder.build();
        // (3, 5) sits in the notch between x = 2 and x = 4 above y = 2, while (3, 1) is in the
        // base.
        Assert.True(u.isPointInside(new GameVertex(1, 5)));
        Assert.True(u.isPointInside(new GameVertex(5, 5)));
        Assert.False(u.isPointInside(new GameVertex(3, 5)));
        Assert.True(u.isPointInside(new GameVertex(3, 1)));
        // Eight vertices give eight segments, the last one closing back to (0, 0).
        Assert.Equal(8, u.getSegments().Count);
    }

    [Fact]
    public void vectorAngleIsSignedAndPiWhenOpposite()
    {
        Vector x = new Vector(1, 0, 0);
        // The angle is signed: x to y is +π/2 and y to x is −π/2, and opposite vectors give π
        // whatever their lengths.
        Assert.Equal(Mathf.PI / 2, new Vector(0, 1, 0).angle(x) * -1, 4);
        Assert.Equal(Mathf.PI / 2, x.angle(new Vector(0, 1, 0)), 4);
        Assert.Equal(Mathf.PI, x.angle(new Vector(-2, 0, 0)), 4);
    }
}
