/*
 * Builds one flat-shaded piece of a sphere mesh from a range of another mesh's triangle indices.
 * Each triangle gets its own three vertices, and a colour map in streaming assets is sampled at
 * the triangle's averaged spherical position. The sample is reduced to 0 or 1 and stored as the U
 * of all three corners, so the material gives each triangle one of two looks. The map is a static
 * texture, loaded once and shared by every instance. The other private methods are offline tools:
 * one rewrites the colour map as pure blue and green, and the others turn SVG path lines into
 * angle lists or OBJ band meshes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class SphereMesh : MonoBehaviour
{

    public Material material;
    private static Texture2D heightmap = null;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    /// <summary>
    /// startIdx and endIdx index originalMesh.triangles, and their difference must be a multiple of
    /// 3, because the UV loop reads corners i+1 and i+2. For example, 300..600 gives 100 triangles
    /// and 300 vertices.
    /// </summary>
    public void init(int startIdx, int endIdx, Mesh originalMesh)
    {
        string path = Path.Combine(Application.streamingAssetsPath, "Sphere/colorMap.png");
        // The map is loaded only on the first call; later calls and instances reuse the static
        // texture.
        if (heightmap == null)
        {
            int width = 7200;
            int height = width / 2;

            heightmap = new Texture2D(width, height);
            
            heightmap.LoadImage(File.ReadAllBytes(path));
        }

        transform.localScale = new Vector3(1f, 1f, 1f);

        MeshFilter meshFilter = gameObject.GetComponent<MeshFilter>();
        MeshRenderer mr = gameObject.GetComponent<MeshRenderer>();

        Vector3[] vertices = originalMesh.vertices;
        int[] triangles = originalMesh.triangles;

        // reorganize everything around
        Vector3[] newVertices = new Vector3[endIdx - startIdx];
        int[] newTriangles = new int[endIdx - startIdx];
        for (int i = startIdx; i < endIdx; i++)
        {
            // Corners are copied, not shared, so each triangle can carry its own constant UV; the
            // new index list is just 0, 1, 2, and so on.
            newVertices[i - startIdx] = vertices[triangles[i]];
            newTriangles[i - startIdx] = i - startIdx;
        }

        // UV
        Vector2[] uv = new Vector2[newVertices.Length];
        for (int i = 0; i < uv.Length; i += 3)
        {
            float sumU = 0f;
            float sumV = 0f;
            for (int j = 0; j < 3; j++)
            {
                // Atan gives -π/2..π/2; adding π when x<0 covers the whole circle, and the shift
                // plus modulo keep U in 0..2π. For (1,0,0), U = π/2, so u = 0.5.
                float U = Mathf.Atan(newVertices[i + j].z / newVertices[i + j].x);
                if (newVertices[i + j].x < 0) U += Mathf.PI;
                U += Mathf.PI / 2;
                U %= (2 * Mathf.PI);
                // Vertices are taken to be on the unit sphere; the clamp keeps Acos from returning
                // NaN when rounding pushes y past ±1. y=1 gives v=1, y=-1 gives v=0.
                float V = Mathf.Acos(Mathf.Clamp(newVertices[i + j].y, -1, 1));
                // je crée la moyenne, car le pixel est sur une grande surface, mais on ne veut pas non plus subdiviser indéfiniment !
                // A corner more than half a turn from the ones before it is moved by a whole turn,
                // so a triangle across the seam, where u wraps from 1.25 to 0.25, averages on its
                // own side.
                float u = (Mathf.PI / 2 + U) / (2 * Mathf.PI);
                // With corners at u 1.2 then 0.3, the second check sees 1.2-0.3 = 0.9 > 0.5 and
                // moves 0.3 to 1.3, so the two average 1.25.
                if (j > 0 && u - sumU / j > 0.5f) u -= 1;
                if (j > 0 && sumU / j - u > 0.5f) u += 1;
                sumU += u;
                sumV += (Mathf.PI - V) / (Mathf.PI);
            }

            sumU /= 3;
            sumV /= 3;
            // The green channel is inverted and split at 0.5: g=0.2 gives 0.8 and so 1, g=0.7
            // gives 0.3 and so 0.
            float pixel = 1 - heightmap.GetPixelBilinear(sumU, sumV).g;
            if (pixel > 0.5f) pixel = 1;
            else pixel = 0;

            // création de la moyenne des triangles
            uv[i] = new Vector2(sumU, sumV);
            // All three corners share the same UV, so texture lookups are constant over the
            // triangle and only U, 0 or 1, varies between triangles.
            uv[i] = new Vector2(pixel, 0);
            uv[i + 1] = new Vector2(pixel, 0);
            uv[i + 2] = new Vector2(pixel, 0);
        }

        Mesh newMesh = new Mesh();
        newMesh.vertices = newVertices;
        newMesh.triangles = newTriangles;
        newMesh.uv = uv;
        // On a unit sphere centred at the origin, a vertex position is also its outward normal, so
        // lighting stays smooth even though vertices are not shared.
        newMesh.normals = newVertices; // for lightning
        newMesh.RecalculateBounds(); // for culling

        meshFilter.mesh = newMesh;
        mr.material = material;
    }

    /// <summary>
    /// A pixel turns blue where blue beats green and green otherwise, ties included. The result
    /// overwrites the file init loads, and the static map must already be loaded.
    /// </summary>
    private void createGoodHeightMap(int width, int height)
    {
        Texture2D newMap = new Texture2D(width, height);
        for (int i = 0; i < width; i++)
        {
            for (int j = 0; j < height; j++)
            {
                if (heightmap.GetPixel(i, j).b > heightmap.GetPixel(i, j).g)
                {
                    newMap.SetPixel(i, j, Color.blue);
                }
                else
                {
                    newMap.SetPixel(i, j, Color.green);
                }
            }
        }

        File.WriteAllBytes(Path.Combine(Application.streamingAssetsPath, "Sphere/colorMap.png"), newMap.EncodeToPNG());
    }

    /// <summary>
    /// Only lines after the first 67 that start with the given prefix are used; a fixed prefix and
    /// the last character are cut off, and each remaining path gives one line of output.
    /// </summary>
    private void createAllAngles(int width, int height)
    {
        string[] allLines = File.ReadAllLines("Assets/Resources/Sphere/heightVector.svg");
        string text = "";
        for (int i = 67; i < allLines.Length; i++)
        {
            if (!allLines[i].StartsWith("       d")) continue;
            string pathCommand = allLines[i];
            pathCommand = pathCommand.Substring(10, pathCommand.Length - 10 - 1);
            text += createAngle(width, height, pathCommand) + "\n";
        }

        File.WriteAllText("Assets/Resources/Sphere/allAngles.txt", text);
    }

    private string createAngle(int width, int height, string pathCommand)
    {
        Debug.Log(pathCommand);
        // Splitting on commas and spaces puts each number in its own token; two separators in a
        // row leave an empty token that float.Parse rejects.
        string[] sep = pathCommand.Split(new char[] { ',', ' ' });
        Tuple<float, float> current = new Tuple<float, float>(0f, 0f);
        List<Tuple<float, float>> list = new List<Tuple<float, float>>();
        for (int i = 0; i < sep.Length; i++)
        {
            // A move must be the first token (asserted) and is taken as absolute for either case.
            if (sep[i] == "m" || sep[i] == "M")
            {
                Debug.Assert(i == 0);
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else if (sep[i] == "C")
            {
                // From "C", five steps skip both control points and land on the end x; curves are
                // reduced to their end points.
                i++;
                i++;
                i++;
                i++;
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else if (sep[i] == "c")
            {
                i++;
                i++;
                i++;
                i++;
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                // Lower-case c adds the end point to the current point, as SVG relative
                // coordinates do.
                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
            else if (sep[i] == "z")
            {
                // Close commands add no point; closing happens when the points are used.
                continue;
            }
            else if (sep[i] == "l")
            {
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
            else if (sep[i] == "L")
            {
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else
            {
                // Any other token starts a relative x,y pair: from (10,20), tokens "5" "-3" give
                // (15,17). Other command letters throw in float.Parse.
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
        }
        string text = "";
        foreach (Tuple<float, float> a in list)
        {
            // x runs backwards over a full turn: x=0 gives 2π and x=width gives 0; with width
            // 7200, x=1800 gives 3π/2. V maps y=0..height to 0..π.
            float U = 2 * Mathf.PI - a._1 / width * 2 * Mathf.PI;
            float V = a._2 / height * Mathf.PI;
            text += (U + " " + V + " ");
        }
        return text;
    }

    private void createAllObjs(int width, int height)
    {
        string[] allLines = File.ReadAllLines("Assets/Resources/Sphere/heightVector.svg");
        int j = 0;
        for (int i = 67; i < allLines.Length; i++)
        {
            if (!allLines[i].StartsWith("       d")) continue;
            string pathCommand = allLines[i];
            pathCommand = pathCommand.Substring(10, pathCommand.Length - 10 - 1);
            // One OBJ file per path, numbered in the order the paths are found.
            createObj(width, height, "moule" + j + ".obj", pathCommand);
            j++;
        }
    }

    private void createObj(int width, int height, string file, string pathCommand)
    {
        Debug.Log(pathCommand);
        string[] sep = pathCommand.Split(new char[] { ',', ' ' });
        Tuple<float, float> current = new Tuple<float, float>(0f, 0f);
        List<Tuple<float, float>> list = new List<Tuple<float, float>>();
        for (int i = 0; i < sep.Length; i++)
        {
            if (sep[i] == "m" || sep[i] == "M")
            {
                Debug.Assert(i == 0);
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else if (sep[i] == "C")
            {
                i++;
                i++;
                i++;
                i++;
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else if (sep[i] == "c")
            {
                i++;
                i++;
                i++;
                i++;
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
            else if (sep[i] == "z")
            {
                continue;
            }
            else if (sep[i] == "l")
            {
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
            else if (sep[i] == "L")
            {
                i++;
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(X, Y);
                list.Add(current);
            }
            else
            {
                float X = float.Parse(sep[i]);
                i++;
                float Y = float.Parse(sep[i]);

                current = new Tuple<float, float>(current._1 + X, current._2 + Y);
                list.Add(current);
            }
        }
        string text = "";
        // créer les points représentant la sphère
        foreach (Tuple<float, float> a in list)
        {
            float U = 2 * Mathf.PI - a._1 / width * 2 * Mathf.PI;
            float V = a._2 / height * Mathf.PI;
            // Each point is written twice, at radius 1.1 and 0.9, so the outline becomes a wall
            // that crosses the unit sphere; point i gets OBJ vertices 2i+1 (outer) and 2i+2
            // (inner).
            float radius = 1.1f;
            float x = radius * Mathf.Cos(U) * Mathf.Sin(V);
            float y = radius * Mathf.Cos(V);
            float z = radius * Mathf.Sin(U) * Mathf.Sin(V);
            radius = 0.9f;
            float x2 = radius * Mathf.Cos(U) * Mathf.Sin(V);
            float y2 = radius * Mathf.Cos(V);
            float z2 = radius * Mathf.Sin(U) * Mathf.Sin(V);
            text += "v " + x + " " + y + " " + z + "\n";
            text += "v " + x2 + " " + y2 + " " + z2 + "\n";
        }

        // début des vraies informations
        for (int i = 0; i < list.Count; i++)
        {
            // Quad i joins outer i, inner i, inner i+1 and outer i+1, and the modulo wraps the
            // last back to the first. With 4 points, i=3 gives 7, 8, 2, 1.
            text += "f " + (2 * i + 1) + " " + (2 * i + 2) + " " + ((2 * i + 3) % (2 * list.Count) + 1) + " " + ((2 * i + 2) % (2 * list.Count) + 1) + "\n";
        }

        File.WriteAllText("Assets/Resources/Sphere/" + file, text);
    }

}
