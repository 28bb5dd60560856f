// A plain stand-in for the Unity engine: meshes, textures and the components that hold them.
// Nothing is drawn; textures are read and written with System.Drawing.
using System;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public class Mesh : Object
    {
        private Vector3[] vertexArray = new Vector3[0];
        private int[] triangleArray = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector3[] normals = new Vector3[0];

        // As in Unity, the arrays are copied in and out.
        public Vector3[] vertices { get { return (Vector3[])vertexArray.Clone(); } set { vertexArray = (Vector3[])value.Clone(); } }
        public int[] triangles { get { return (int[])triangleArray.Clone(); } set { triangleArray = (int[])value.Clone(); } }

        // Each vertex takes the mean of the normals of the triangles around it.
        public void RecalculateNormals()
        {
            Vector3[] sums = new Vector3[vertexArray.Length];
            for (int i = 0; i + 2 < triangleArray.Length; i += 3)
            {
                Vector3 u = vertexArray[triangleArray[i + 1]] - vertexArray[triangleArray[i]];
                Vector3 v = vertexArray[triangleArray[i + 2]] - vertexArray[triangleArray[i]];
                Vector3 n = new Vector3(u.y * v.z - u.z * v.y, u.z * v.x - u.x * v.z, u.x * v.y - u.y * v.x);
                for (int j = 0; j < 3; j++) sums[triangleArray[i + j]] += n;
            }
            normals = sums.Select(s => s.normalized).ToArray();
        }

        // Nothing is culled here, so there are no bounds to keep.
        public void RecalculateBounds() { }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh;
    }

    public class MeshRenderer : Component
    {
        public Material material;
        public bool enabled = true;
    }

    public class MeshCollider : Component
    {
        public Mesh sharedMesh;
    }

    public class Material : Object { }

    public class Camera : Behaviour { }

    // Pixel (0, 0) is the bottom-left corner.
    public class Texture2D : Object
    {
        private Color[] pixels;
        public int width { get; private set; }
        public int height { get; private set; }

        public Texture2D(int width, int height)
        {
            this.width = width;
            this.height = height;
            pixels = new Color[width * height];
        }

        // Decodes a PNG or JPEG image and takes its size.
        public bool LoadImage(byte[] data)
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(new MemoryStream(data)))
            {
                width = image.Width;
                height = image.Height;
                pixels = new Color[width * height];
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        System.Drawing.Color c = image.GetPixel(x, height - 1 - y);
                        pixels[y * width + x] = new Color(c.R / 255f, c.G / 255f, c.B / 255f, c.A / 255f);
                    }
                }
            }
            return true;
        }

        public byte[] EncodeToPNG()
        {
            using (System.Drawing.Bitmap image = new System.Drawing.Bitmap(width, height))
            using (MemoryStream stream = new MemoryStream())
            {
                for (int x = 0; x < width; x++)
                {
                    for (int y = 0; y < height; y++)
                    {
                        Color c = GetPixel(x, y);
                        image.SetPixel(x, height - 1 - y, System.Drawing.Color.FromArgb(channel(c.a), channel(c.r), channel(c.g), channel(c.b)));
                    }
                }
                image.Save(stream, ImageFormat.Png);
                return stream.ToArray();
            }
        }

        private static int channel(float value)
        {
            return (int)Math.Round(Mathf.Clamp(value, 0, 1) * 255);
        }

        // Coordinates out of the image wrap around.
        public Color GetPixel(int x, int y)
        {
            return pixels[wrap(y, height) * width + wrap(x, width)];
        }

        public void SetPixel(int x, int y, Color color)
        {
            pixels[wrap(y, height) * width + wrap(x, width)] = color;
        }

        private static int wrap(int i, int n)
        {
            return (i % n + n) % n;
        }

        // u and v run from 0 to 1 across the image; pixel centres sit half a pixel in.
        public Color GetPixelBilinear(float u, float v)
        {
            float x = u * width - 0.5f, y = v * height - 0.5f;
            int x0 = (int)Math.Floor(x), y0 = (int)Math.Floor(y);
            float fx = x - x0, fy = y - y0;
            return lerp(lerp(GetPixel(x0, y0), GetPixel(x0 + 1, y0), fx), lerp(GetPixel(x0, y0 + 1), GetPixel(x0 + 1, y0 + 1), fx), fy);
        }

        private static Color lerp(Color a, Color b, float t)
        {
            return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
        }
    }
}
