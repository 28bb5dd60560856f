/*
 * On start, recolours the height map that HeightMapGenerator saves into an image of the same size,
 * using one of four fixed colours for each pixel, chosen from that pixel's channel values.
 */
using UnityEngine;

public class DiscreteMapGenerator : MonoBehaviour {

	// Use this for initialization
	void Start () {
		using System.Drawing.Bitmap heightMap = new System.Drawing.Bitmap ("D:/finalHeightMap.png");
		using System.Drawing.Bitmap finalMap = new System.Drawing.Bitmap (heightMap.Width, heightMap.Height);
		for (int x = 0; x < heightMap.Width; x++) {
			for (int y = 0; y < heightMap.Height; y++) {
				System.Drawing.Color pix = heightMap.GetPixel (x, y);
				System.Drawing.Color nc;
				// Zero green picks between the first two colours by red: red 180 gives the first
				// colour and red 100 the second. Nonzero green picks by blue.
				if (pix.G == 0) {
					if (pix.R > 100) {
						nc = System.Drawing.Color.FromArgb (171, 113, 30);
					}
					else {
						nc = System.Drawing.Color.FromArgb (176, 222, 161);
					}
				}
				else {
					if(pix.B < 150) {
						nc = System.Drawing.Color.FromArgb (0, 68, 143);
					}
					else {
						nc = System.Drawing.Color.FromArgb (141, 165, 255);
					}
				}
				finalMap.SetPixel (x, y, nc);
			}
		}
		finalMap.Save ("D:/discreteMap.png");
	}
}
