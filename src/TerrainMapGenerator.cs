/*
 * A Start method that builds a new image the size of the first bitmap. Pixels with zero blue are
 * recoloured from the second bitmap, and all others are copied unchanged. The result is written to
 * disk once, and the bitmaps are disposed at the end of Start.
 */
using UnityEngine;

// tous ces scripts ne sont pas importants : ils n'ont servi qu'à construire la carte et autres
public class TerrainMapGenerator : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

        using System.Drawing.Bitmap map = new System.Drawing.Bitmap("D:/finalHeightMap.png");
        using System.Drawing.Bitmap koppen = new System.Drawing.Bitmap("D:/koppen.png");
        using System.Drawing.Bitmap terrainChart = new System.Drawing.Bitmap("D:/terrainChart.png");

        using System.Drawing.Bitmap newMap = new System.Drawing.Bitmap(map.Width, map.Height);
        for (int i = 0; i < map.Width; i++)
        {
            for (int j = 0; j < map.Height; j++)
            {
                System.Drawing.Color c = map.GetPixel(i, j);
                // Coordinates are scaled so the two images may differ in size, with integer
                // division flooring: at 4000 and 2000 wide, i=3 gives 1.
                System.Drawing.Color koppenColor = koppen.GetPixel(i * koppen.Width / map.Width, j * koppen.Height / map.Height);
                System.Drawing.Color d = c;
                // Only zero-blue pixels are recoloured: green for one exact colour, blue for
                // strongly red samples, red for the rest.
                if (c.B == 0)
                {
                    d = System.Drawing.Color.FromArgb(255, 0, 0);
                    if (koppenColor.R == 251 && koppenColor.G == 167 && koppenColor.B == 251) d = System.Drawing.Color.FromArgb(0, 255, 0);
                    else if (koppenColor.R > 210 && koppenColor.G < 10 && koppenColor.B < 10) d = System.Drawing.Color.FromArgb(0, 0, 255);
                }
                else d = c;

                newMap.SetPixel(i, j, d);
            }
        }

        // Written once per Start.
        newMap.Save("D:/terrainMap.png");

    }

}
