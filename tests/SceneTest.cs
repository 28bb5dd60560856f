using System;
using System.Drawing;
using System.IO;
using Xunit;

// The scene and the game's state are static: the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Runs each test in a new working directory with an empty D: folder.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        Directory.CreateDirectory(Path.Combine(dir, "D:"));
        Environment.CurrentDirectory = dir;
    }

    protected static void image(string path, int width, int height, Func<int, int, Color> colour)
    {
        Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(path)));
        using (Bitmap bitmap = new Bitmap(width, height))
        {
            for (int x = 0; x < width; x++)
                for (int y = 0; y < height; y++)
                    bitmap.SetPixel(x, y, colour(x, y));
            bitmap.Save(path, path.EndsWith(".bmp") ? System.Drawing.Imaging.ImageFormat.Bmp : System.Drawing.Imaging.ImageFormat.Png);
        }
    }

    protected static Color pixel(string path, int x, int y)
    {
        using (Bitmap bitmap = new Bitmap(path))
            return bitmap.GetPixel(x, y);
    }

    protected static string run(params string[] commands)
    {
        StringWriter output = new StringWriter();
        foreach (string command in commands)
            Host.command(command, output);
        return output.ToString();
    }
}
