/*
 * Runs the map tools on images written to D: and reads back pixels of the files they write.
 * HeightMapGenerator uses a source image and sixteen tiles, DiscreteMapGenerator uses a height
 * map, and TerrainMapGenerator uses a height map, a climate image and a chart.
 */
using System.Drawing;
using Xunit;

public class ToolTests : SceneTest
{
    [Fact]
    public void heightMapGeneratorMergesTheSourceAndTheTiles()
    {
        // Source brightness grows with x; tiles are pure red on even i + j, grey otherwise.
        image("D:/heightmap5.jpg", 8, 4, (x, y) => Color.FromArgb(x * 30, x * 30, x * 30));
        // Tiles are named by i then j, from 00 to 33.
        for (int i = 0; i < 4; i++)
            for (int j = 0; j < 4; j++)
                image("D:/" + i + j + ".bmp", 4, 5, (x, y) => (i + j) % 2 == 0 ? Color.FromArgb(255, 0, 0) : Color.FromArgb(40, 40, 40));
        Host.build("HeightMapGenerator");

        // The output is sampled as far out as x = 5000, far larger than the 8×4 source, so
        // positions there are scaled up from the inputs.
        Assert.Equal(Color.FromArgb(0, 0, 0).ToArgb(), pixel("D:/finalHeightMap.png", 100, 100).ToArgb());
        Assert.Equal(Color.FromArgb(120, 0, 0).ToArgb(), pixel("D:/finalHeightMap.png", 5000, 100).ToArgb());
        Assert.Equal(Color.FromArgb(215, 0, 255).ToArgb(), pixel("D:/finalHeightMap.png", 2100, 100).ToArgb());
        Assert.Equal(Color.FromArgb(60, 0, 0).ToArgb(), pixel("D:/finalHeightMap.png", 2100, 1100).ToArgb());
        Assert.Equal(Color.FromArgb(120, 0, 0).ToArgb(), pixel("D:/finalHeightMap.png", 5000, 2100).ToArgb());
    }

    [Fact]
    public void discreteMapGeneratorGivesFourColours()
    {
        // One height colour per pixel: two reds and two blues, each expected to give a different
        // output colour.
        Color[] heights = { Color.FromArgb(150, 0, 0), Color.FromArgb(50, 0, 0), Color.FromArgb(0, 10, 100), Color.FromArgb(0, 10, 200) };
        image("D:/finalHeightMap.png", 4, 1, (x, y) => heights[x]);
        Host.build("DiscreteMapGenerator");

        Assert.Equal(Color.FromArgb(171, 113, 30).ToArgb(), pixel("D:/discreteMap.png", 0, 0).ToArgb());
        Assert.Equal(Color.FromArgb(176, 222, 161).ToArgb(), pixel("D:/discreteMap.png", 1, 0).ToArgb());
        Assert.Equal(Color.FromArgb(0, 68, 143).ToArgb(), pixel("D:/discreteMap.png", 2, 0).ToArgb());
        Assert.Equal(Color.FromArgb(141, 165, 255).ToArgb(), pixel("D:/discreteMap.png", 3, 0).ToArgb());
    }

    [Fact]
    public void terrainMapGeneratorColoursLandByClimate()
    {
        // Land in the first three columns, sea in the last; the climate image is half as wide.
        image("D:/finalHeightMap.png", 8, 2, (x, y) => x < 6 ? Color.FromArgb(90, 0, 0) : Color.FromArgb(30, 0, 255));
        Color[] climates = { Color.FromArgb(251, 167, 251), Color.FromArgb(220, 5, 5), Color.FromArgb(10, 10, 10), Color.White };
        // With the climate image half as wide, x = 1 lies over climate column 0, x = 2 over column
        // 1 and x = 5 over column 2.
        image("D:/koppen.png", 4, 1, (x, y) => climates[x]);
        image("D:/terrainChart.png", 1, 1, (x, y) => Color.White);
        Host.build("TerrainMapGenerator");

        Assert.Equal(Color.FromArgb(0, 255, 0).ToArgb(), pixel("D:/terrainMap.png", 1, 1).ToArgb());
        Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), pixel("D:/terrainMap.png", 2, 0).ToArgb());
        Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), pixel("D:/terrainMap.png", 5, 0).ToArgb());
        // The sea pixel keeps the height map's colour.
        Assert.Equal(Color.FromArgb(30, 0, 255).ToArgb(), pixel("D:/terrainMap.png", 7, 1).ToArgb());
    }
}
