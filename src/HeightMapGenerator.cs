/*
 * On start, builds an 8192×4096 map by sampling a base image and a 4×4 grid of tile bitmaps at the
 * same relative position for each output pixel. A pure red tile pixel (red 255, green 0) puts the
 * base image's brightness into red, with blue 0. Any other tile pixel puts its inverted brightness
 * into red, with blue 255. The saved PNG is the file DiscreteMapGenerator reads.
 */
using UnityEngine;
using System.Drawing;

public class HeightMapGenerator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		using System.Drawing.Bitmap originalMap = new System.Drawing.Bitmap ("D:/heightmap5.jpg");

		int R = 4, C = 4;

		Bitmap[,] scaleMaps = new Bitmap[R, C];
		for(int i = 0 ; i < R ; i++)
		{
			for (int j = 0; j < C; j++) {
				scaleMaps [i, j] = new Bitmap ("D:/" + i + j + ".bmp");
			}
		}

		int width = scaleMaps [0, 0].Width;
		int height = scaleMaps [0, 0].Height-1;

		using System.Drawing.Bitmap finalMap = new System.Drawing.Bitmap (8192, 4096);
		for (int finalX = 0; finalX < finalMap.Width; finalX++) {
			for (int finalY = 0; finalY < finalMap.Height; finalY++) {
				float x = (float) finalX / finalMap.Width;
				float y = (float) finalY / finalMap.Height;

				int xBis = (int)(x * originalMap.Width);
				int yBis = (int)(y * originalMap.Height);

				System.Drawing.Color originalPixel = originalMap.GetPixel (xBis, yBis);

				// R tiles span x and C tiles span y. For example, x = 0.5 with tile width 1000
				// gives xPix 2000, which is tile column 2, pixel 0.
				int xPix = (int)(x * R * width);
				int yPix = (int)(y * C * height);

				System.Drawing.Color usedPixel = scaleMaps [xPix / width, yPix / height].GetPixel (xPix % width, yPix % height);
				if (usedPixel.R == 255 && usedPixel.G == 0) {
					finalMap.SetPixel (finalX, finalY, System.Drawing.Color.FromArgb ((int)(originalPixel.GetBrightness () * 255.0f), 0, 0));
				}
				else {
					finalMap.SetPixel (finalX, finalY, System.Drawing.Color.FromArgb ((int)((1 - usedPixel.GetBrightness ()) * 255.0f), 0, 255));
				}
			}
		}
		finalMap.Save ("D:/finalHeightMap.png");
		foreach (Bitmap scaleMap in scaleMaps)
			scaleMap.Dispose ();
	}

}
